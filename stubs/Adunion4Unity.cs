// Stand-in for the Adunion4Unity ad and billing SDK with its pay and video callbacks. A payment in
// real money answers unpaid, as a refusing store would; only a test may set Paid. A video is
// always ready and reports itself watched. Ads and icons only print.
using System;
using UnityEngine;

public class Adunion4Unity
{
    public static readonly Adunion4Unity Instance = new Adunion4Unity();

    public string curIconName = string.Empty;

    public void plusLog(string msg)
    {
        Debug.Log("[ads] " + msg);
    }

    public void Pay(int shopId)
    {
        Debug.Log("[pay] item " + shopId + (AdPayCallback.Paid ? " paid" : " unpaid"));
        AdPayCallback.answer = AdPayCallback.Paid;
    }

    public void ShowVideoAd(string place)
    {
        Debug.Log("[ads] video " + place + " watched");
        AdVedioCallBack.watched = true;
    }

    public void ShowFullScreenAd(string place)
    {
        Debug.Log("[ads] full screen ad " + place);
    }

    public void HiddenVideoIcon()
    {
        Debug.Log("[ads] video icon hidden");
    }

    public void showFreeCarIcon()
    {
        Debug.Log("[ads] free car icon shown");
    }
}

/// <summary>The pay answer's receiver, on the object "ObjPay".</summary>
public class AdPayCallback : MonoBehaviour
{
    public static AdPayCallback Instance;

    /// <summary>What the store answers; only a test's own call sets it.</summary>
    public static bool Paid;

    internal static bool? answer;

    void Awake()
    {
        Instance = this;
    }

    public void SetCallback(Action<bool> callback)
    {
        if (answer is bool paid)
        {
            answer = null;
            callback(paid);
        }
    }
}

public class AdVedioCallBack
{
    public static readonly AdVedioCallBack Instance = new AdVedioCallBack();

    internal static bool watched;

    public void SetCallback(Action callback)
    {
        if (watched)
        {
            watched = false;
            callback();
        }
    }
}
