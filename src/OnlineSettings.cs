/*
 * Keeps online-account values in PlayerPrefs under the keys below and maps absence to null: an int
 * equal to NOT_EXISTS and an empty string both read back as null. The setters ignore null, so a
 * stored value can be replaced but never cleared through them. IsBlackUser and UserID build on the
 * int helpers; the other constants are wealth ratios, a paint limit and bracketed label color
 * tags.
 */
using System;
using UnityEngine;

public class OnlineSettings
{
    /// <summary>
    /// Default passed to PlayerPrefs.GetInt; a key holding exactly this number reads as missing.
    /// </summary>
    private const Int32 NOT_EXISTS = -100000000;

    // Parameters of Net Worth
    public const int WEALTH_RATIO_CAR = 1;
    public const int WEALTH_RATIO_PAINT = 1;
    public const int WEALTH_RATIO_COIN = 1;
    public const int WEALTH_RATIO_N2O = 1;
    public const int MAX_PAINT_COUNT = 1000;

    public const string COL_HILI_COLOR = "[" + "FFFF00" + "]";
    public const string COL_HEADER_COLOR = "[" + "949494" + "]";

    // keys
    public const string KEY_USER_STATUS = "OL_STATUS";
    public const string KEY_USERID = "OL_USERID";
    public const string KEY_USERNAME = "OL_USERNAME";
    public const string KEY_USERICON = "OL_ICON";
    public const string KEY_IMEI = "OL_IMEI";
    public const string KEY_IMSI = "OL_IMSI";
    public const string KEY_SKILLPOINT = "OL_SKILLPOINT";
    public const string KEY_STARCOUNT = "OL_STARCOUNT";
    public const string KEY_EXAMPASSCOUNT = "OL_EXAMPASSCOUNT";
    public const string KEY_CARIDS = "OL_CARIDS";
    public const string KEY_COINCOUNT = "OL_COINCOUNT";
    public const string KEY_N2OCOUNT = "OL_N2OCOUNT";
    public const string KEY_PAINTIDS = "OL_PAINTIDS";
    public const string KEY_SMSPAY = "OL_SMSPAY";
    public const string KEY_THIRDPAY = "OL_THIRDPAY";
    public const string KEY_WEALTH = "OL_WEALTH";
    public const string KEY_MAC = "OL_MAC";
    public const string KEY_GSM = "OL_GSM";
    public const string KEY_VER = "OL_VER";

    ////////// Data saved
    public static void SetIntProperty(string name, Int32? v)
    {
        if (v != null)
        {
            PlayerPrefs.SetInt(name, (int)v);
        }
    }

    public static Int32? GetIntProperty(string name)
    {
        int v = PlayerPrefs.GetInt(name, NOT_EXISTS);

        return (v == NOT_EXISTS) ? null : (Int32?)v;
    }

    public static void SetStringProperty(string name, string v)
    {
        if (v != null)
        {
            PlayerPrefs.SetString(name, v);
        }
    }

    public static string GetStringProperty(string name)
    {
        string v = PlayerPrefs.GetString(name);

        // An empty stored string reads as null, the same as a missing key.
        return (v.Length < 1) ? null : v;
    }

    /// <summary>
    /// True only when the status saved by OnUpdateUserInfoCallback is -1. With no stored status,
    /// the user is not treated as blacklisted.
    /// </summary>
    public static bool IsBlackUser()
    {
        int? status = GetIntProperty(KEY_USER_STATUS);

        return (status.HasValue && status.Value == -1);
    }

    public static Int32? UserID
    {
        get
        {
            return GetIntProperty(KEY_USERID);
        }
        // Assigning null leaves the stored id in place.
        set
        {
            SetIntProperty(KEY_USERID, value);
        }
    }
}
