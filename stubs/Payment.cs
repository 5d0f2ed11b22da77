// Stand-in for the billing layer: no payment plugin takes money, so nothing is ever paid.
public static class Payment
{
    public static int current3rdPayID;
    public static int CurrencyPayedBySMS;
    public static int CurrencyPayedBy3RD;

    public static string GetWMChannelID() { return "1001"; }
    public static bool NeedShowConfirmDialog() { return true; }
    public static bool NeedChangePayWay() { return false; }
    public static void SetActivePlugin(int payWay) { current3rdPayID = payWay; }
}
