using System;

/// <summary>
/// The player's net worth: owned cars at their price, owned paints, coins and N2O, each weighed by
/// its WEALTH_RATIO_ constant of OnlineSettings.
/// </summary>
public class WealthManager
{
    public static int Wealth;

    public static void UpdateWealth()
    {
        int wealth = GameSettings.CountCoin * OnlineSettings.WEALTH_RATIO_COIN + GameSettings.CountN2O * OnlineSettings.WEALTH_RATIO_N2O;
        foreach (CarInfo car in CarInfoData.datas)
        {
            if (!car.IsLocked)
            {
                wealth += car.BuyShopInfo.BuyInfo.Currency * OnlineSettings.WEALTH_RATIO_CAR;
            }
        }
        wealth += Math.Min(PaintInfoManager.GetUnlockedPaints().Length, OnlineSettings.MAX_PAINT_COUNT) * OnlineSettings.WEALTH_RATIO_PAINT;
        Wealth = wealth;
    }
}
