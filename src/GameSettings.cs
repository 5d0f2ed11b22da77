using System;
using UnityEngine;

/// <summary>
/// The player's state, kept in PlayerPrefs under the property's name.
/// </summary>
public class GameSettings
{
    public const int ProtocolVer = 1;

    /// <summary>Every title bar shows the new count of coins or N2O at once.</summary>
    public static int CountCoin { get { return PlayerPrefs.GetInt("CountCoin", 2000); } set { PlayerPrefs.SetInt("CountCoin", value); NewTitleBarInfoWidget.UpdateDataAfterGetReward(); } }
    public static int CountN2O { get { return PlayerPrefs.GetInt("CountN2O", 3); } set { PlayerPrefs.SetInt("CountN2O", value); NewTitleBarInfoWidget.UpdateDataAfterGetReward(); } }
    public static string HeroName { get { return PlayerPrefs.GetString("HeroName", "Player"); } set { PlayerPrefs.SetString("HeroName", value); } }
    public static int AvatarIndex { get { return PlayerPrefs.GetInt("AvatarIndex", 0); } set { PlayerPrefs.SetInt("AvatarIndex", value); } }
    public static string HeroHead { get { return "Avatar_" + AvatarIndex; } }
    public static bool IsDemoLevelFinished { get { return PlayerPrefs.GetInt("IsDemoLevelFinished", 0) == 1; } set { PlayerPrefs.SetInt("IsDemoLevelFinished", value ? 1 : 0); } }
    public static int IsFirstGame { get { return PlayerPrefs.GetInt("IsFirstGame", 1); } set { PlayerPrefs.SetInt("IsFirstGame", value); } }
    /// <summary>The day of the last sign-in; a player who never signed in gets a day long past.</summary>
    public static string SignInDataTime { get { return PlayerPrefs.GetString("SignInDataTime", "2000-01-01"); } set { PlayerPrefs.SetString("SignInDataTime", value); } }
    /// <summary>The day of the sign-in cycle that the next sign-in gives, from 1.</summary>
    public static int LoginDayCount { get { return PlayerPrefs.GetInt("LoginDayCount", 1); } set { PlayerPrefs.SetInt("LoginDayCount", value); } }
    public static int DailyFreeCoinsCount { get { return PlayerPrefs.GetInt("DailyFreeCoinsCount", 3); } set { PlayerPrefs.SetInt("DailyFreeCoinsCount", value); } }
    public static int FirstPay { get { return PlayerPrefs.GetInt("FirstPay", 1); } set { PlayerPrefs.SetInt("FirstPay", value); } }
    public static int PayWay { get { return PlayerPrefs.GetInt("PayWay", 1); } set { PlayerPrefs.SetInt("PayWay", value); } }
    /// <summary>1 plays the background music, 0 stops it.</summary>
    public static int MusicSwitch { get { return PlayerPrefs.GetInt("MusicSwitch", 1); } set { PlayerPrefs.SetInt("MusicSwitch", value); } }
    /// <summary>0 steers by the gravity sensor, 1 by touch.</summary>
    public static int ControlWay { get { return PlayerPrefs.GetInt("ControlWay", 0); } set { PlayerPrefs.SetInt("ControlWay", value); } }
    /// <summary>0 the near camera, 1 the far one.</summary>
    public static int DriveView { get { return PlayerPrefs.GetInt("DriveView", 0); } set { PlayerPrefs.SetInt("DriveView", value); } }
    public static bool GravitySensorEnable { get { return PlayerPrefs.GetInt("GravitySensorEnable", 0) == 1; } set { PlayerPrefs.SetInt("GravitySensorEnable", value ? 1 : 0); } }
    public static int MaxRaceLevelPassed { get { return PlayerPrefs.GetInt("MaxRaceLevelPassed", 0); } set { PlayerPrefs.SetInt("MaxRaceLevelPassed", value); } }
    public static string PhoneNumber { get { return PlayerPrefs.GetString("PhoneNumber", string.Empty); } set { PlayerPrefs.SetString("PhoneNumber", value); } }
    public static string RealName { get { return PlayerPrefs.GetString("RealName", string.Empty); } set { PlayerPrefs.SetString("RealName", value); } }

    public static void AddCountCoin(int count)
    {
        CountCoin += count;
    }

    public static void AddCountN2O(int count)
    {
        CountN2O += count;
    }

    /// <summary>
    /// Takes the coins when there are enough, else takes nothing and answers false.
    /// </summary>
    public static bool SubCountCoin(int count)
    {
        if (CountCoin < count)
        {
            return false;
        }
        CountCoin -= count;
        return true;
    }
}
