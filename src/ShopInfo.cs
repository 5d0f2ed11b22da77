using UnityEngine;

/// <summary>
/// One offer of a shop. IsGot is kept in PlayerPrefs as "Shop_Got" followed by the id.
/// </summary>
public class ShopInfo
{
    private int mId;
    private string mShopType;
    private int mGoodNameId;
    private int mHintId;
    private int mGoodAmountOrId;
    private BuyInfo mBuyInfo;

    public ShopInfo(int id, string shopType, int goodNameId, int hintId, int goodAmountOrId, BuyInfo buyInfo)
    {
        mId = id;
        mShopType = shopType;
        mGoodNameId = goodNameId;
        mHintId = hintId;
        mGoodAmountOrId = goodAmountOrId;
        mBuyInfo = buyInfo;
        mBuyInfo.Name = string.Format(i18n.GetString(goodNameId), goodAmountOrId);
        mBuyInfo.Desc = string.Format(i18n.GetString(hintId), goodAmountOrId);
    }

    public int Id { get { return mId; } }

    public string ShopType { get { return mShopType; } }

    public int GoodNameId { get { return mGoodNameId; } }

    public int HintId { get { return mHintId; } }

    /// <summary>The amount of coins or N2O, or the GID of the car, that the offer gives.</summary>
    public int GoodAmountOrId { get { return mGoodAmountOrId; } }

    public BuyInfo BuyInfo { get { return mBuyInfo; } }

    public bool IsGot
    {
        get { return PlayerPrefs.GetInt("Shop_Got" + mId, 0) == 1; }
        set { PlayerPrefs.SetInt("Shop_Got" + mId, value ? 1 : 0); }
    }
}
