using System.Collections.Generic;

public class ShopInfoManager
{
    public enum ShopType
    {
        SHOP_COIN,
        SHOP_N2O,
    }

    /// <summary>The pay way that a failed payment may switch to.</summary>
    public static int savedPayWay = 0;

    public static List<ShopInfo> GetShopInfoByShopType(string shopType)
    {
        List<ShopInfo> list = new List<ShopInfo>();
        foreach (ShopInfo info in ShopInfoData.datas)
        {
            if (info != null && info.ShopType == shopType)
            {
                list.Add(info);
            }
        }
        return list;
    }

    /// <summary>
    /// The smallest offer that gives at least the amount lacking, else the largest one.
    /// </summary>
    public static ShopInfo GetSuitedShopInfo(string shopType, int lack)
    {
        ShopInfo suited = null;
        foreach (ShopInfo info in GetShopInfoByShopType(shopType))
        {
            if (suited == null
                || suited.GoodAmountOrId < lack && info.GoodAmountOrId > suited.GoodAmountOrId
                || info.GoodAmountOrId >= lack && info.GoodAmountOrId < suited.GoodAmountOrId)
            {
                suited = info;
            }
        }
        return suited;
    }
}
