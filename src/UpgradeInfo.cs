/// <summary>
/// One level of a car's upgrades: the car's values at that level, and what reaching it costs.
/// </summary>
public class UpgradeInfo
{
    private int mCarId;
    private int mMaxSpeed;
    private int mAccele;
    private BuyInfo mUpgradeBuyInfo;
    private ShopInfo mMaxSpeedShopInfo;
    private ShopInfo mAcceleShopInfo;

    public UpgradeInfo(int carId, int level, int maxSpeed, int accele, int price)
    {
        mCarId = carId;
        mMaxSpeed = maxSpeed;
        mAccele = accele;
        mUpgradeBuyInfo = new BuyInfo(-1, 41006, 1, price, TypeInfoData.T_URD, level);
        mUpgradeBuyInfo.Desc = mUpgradeBuyInfo.Name = string.Format(i18n.GetString(617), level + 1);
        mMaxSpeedShopInfo = new ShopInfo(-1, null, 618, 617, level + 1, new BuyInfo(-1, 41006, 1, price / 2, TypeInfoData.T_URD, level));
        mAcceleShopInfo = new ShopInfo(-1, null, 619, 617, level + 1, new BuyInfo(-1, 41006, 1, price / 2, TypeInfoData.T_URD, level));
    }

    public int CarId { get { return mCarId; } }

    public int MaxSpeed { get { return mMaxSpeed; } }

    public int Accele { get { return mAccele; } }

    /// <summary>The acceleration the race's physics uses, in m/s².</summary>
    public float RealAccele { get { return mAccele / 10f; } }

    public BuyInfo UpgradeBuyInfo { get { return mUpgradeBuyInfo; } }

    public ShopInfo MaxSpeedShopInfo { get { return mMaxSpeedShopInfo; } }

    public ShopInfo AcceleShopInfo { get { return mAcceleShopInfo; } }
}
