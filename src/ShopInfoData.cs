/// <summary>
/// The offers, each at the index of its id: 0, 1 and 3 the coin packs, 4 and 5 the N2O packs, 2
/// the remove-ads purchase, 6-21 the cars to buy and 22-37 to try (CarInfoData names them), 38
/// the exam ticket, 73 the first gift and 75 the big gift.
/// </summary>
public class ShopInfoData
{
    public const int SHOP_EXAM_TICKET = 38;

    public static readonly ShopInfo[] datas = Create();

    private static ShopInfo[] Create()
    {
        string coin = ShopInfoManager.ShopType.SHOP_COIN.ToString();
        string n2o = ShopInfoManager.ShopType.SHOP_N2O.ToString();
        ShopInfo[] d = new ShopInfo[76];
        d[0] = new ShopInfo(0, coin, 459, 462, 5000, new BuyInfo(0, 40001, 0, 199, TypeInfoData.T_COIN, 5000));
        d[1] = new ShopInfo(1, coin, 459, 462, 20000, new BuyInfo(1, 40001, 0, 499, TypeInfoData.T_COIN, 20000));
        d[2] = new ShopInfo(2, null, 606, 607, 500000, new BuyInfo(2, 40001, 0, 499, TypeInfoData.T_COIN, 500000));
        d[3] = new ShopInfo(3, coin, 459, 462, 60000, new BuyInfo(3, 40001, 0, 999, TypeInfoData.T_COIN, 60000));
        d[4] = new ShopInfo(4, n2o, 463, 466, 5, new BuyInfo(4, 40004, 1, 1000, TypeInfoData.T_N2O, 5));
        d[5] = new ShopInfo(5, n2o, 463, 466, 20, new BuyInfo(5, 40004, 1, 3500, TypeInfoData.T_N2O, 20));
        for (int car = 0; car < CarInfoData._ID_MAX; car++)
        {
            int gid = CarInfoData.datas[car].GID;
            d[6 + car] = new ShopInfo(6 + car, null, 610, 470, gid, new BuyInfo(6 + car, gid, 1, (car + 1) * 4000, TypeInfoData.T_CAR, 1));
            d[22 + car] = new ShopInfo(22 + car, null, 611, 612, gid, new BuyInfo(22 + car, gid, 1, 500, TypeInfoData.T_CAR, 1));
        }
        d[SHOP_EXAM_TICKET] = new ShopInfo(SHOP_EXAM_TICKET, null, 613, 614, 1, new BuyInfo(SHOP_EXAM_TICKET, 41008, 0, 99, TypeInfoData.T_TKT, 1));
        d[73] = new ShopInfo(73, null, 615, 460, 20000, new BuyInfo(73, 40001, 0, 99, TypeInfoData.T_COIN, 20000));
        d[75] = new ShopInfo(75, null, 616, 460, 200000, new BuyInfo(75, 40001, 0, 699, TypeInfoData.T_COIN, 200000));
        return d;
    }
}
