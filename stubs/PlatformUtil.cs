// Stand-in for the device layer: fixed plain identifiers, a video that is always ready, no
// more-games page; interstitials only print.
using UnityEngine;

public class PlatformUtil
{
    public static readonly PlatformUtil Instance = new PlatformUtil();

    public static bool QX_HasVideo() { return true; }
    public static void QX_ShowInterstitial(string place) { Debug.Log("[ads] interstitial " + place); }
    public static bool NeedShowMoreGames() { return false; }
    public static void ShowMoreGames() { Debug.Log("[ads] more games"); }
    public static bool DonotShowAds() { return false; }

    public string Sys_GetIMEI() { return "000000000000000"; }
    public string Sys_GetIMSI() { return "000000000000000"; }
    public string Sys_GetMAC() { return "00:00:00:00:00:00"; }
    public string Sys_GetGSM() { return "0"; }
    public string Sys_GetSign() { return "0"; }
    public string Sys_GetVersionName() { return "1.0.0"; }
    public string Pay_GetWMChannelID() { return Payment.GetWMChannelID(); }
    public string Pay_GetUMengChannelID() { return "1001"; }
}
