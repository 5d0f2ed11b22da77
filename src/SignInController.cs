using System;
using UnityEngine;

/// <summary>
/// The daily sign-in: it shows the day of the sign-in cycle, then records today and the next day
/// of the cycle, and calls back.
/// </summary>
public class SignInController
{
    public const int CYCLE_DAYS = 7;

    public static void ShowSignIn(AbstractController parent, UIEventListener.VoidDelegate callback)
    {
        int day = GameSettings.LoginDayCount;
        ComponentConstant.CreateAlert(null, parent, i18n.GetString(680), string.Format(i18n.GetString(681), day), button =>
        {
            GameSettings.SignInDataTime = DateTime.Now.Date.ToString("yyyy-MM-dd");
            GameSettings.LoginDayCount = day % CYCLE_DAYS + 1;
            callback(button);
        }, null);
    }
}
