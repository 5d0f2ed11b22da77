// Stand-in for the Adjust and UMeng analytics SDKs: each event is printed.
using UnityEngine;

public static class Adjust
{
    public static void OnEvent(string token) { Debug.Log("[adjust] " + token); }
    public static void BuyCar(int carId) { Debug.Log("[adjust] buy car " + carId); }
    public static void UpgradeCar(int carId, int level) { Debug.Log("[adjust] upgrade car " + carId + " to " + level); }
    public static void EndLevel(int levelId) { Debug.Log("[adjust] end level " + levelId); }
}

public static class UMengConstant
{
    static void Log(string evt) { Debug.Log("[umeng] " + evt); }

    public static void OnEvent(string id, string label) { Log(id + " " + label); }
    public static void Buy(string item, int amount, int price) { Log("buy " + item + " x" + amount + " for " + price); }
    public static string FormatFPS(float minimum, float average) { return string.Format("{0:F0}_{1:F0}", minimum, average); }

    public static void CheckFirstCarUpView() { Log("CheckFirstCarUpView"); }
    public static void CheckFirstClickCar() { Log("CheckFirstClickCar"); }
    public static void CheckFirstClickLevel() { Log("CheckFirstClickLevel"); }
    public static void CheckFirstClickLoading() { Log("CheckFirstClickLoading"); }
    public static void CheckFirstCoinView() { Log("CheckFirstCoinView"); }
    public static void CheckFirstExamView() { Log("CheckFirstExamView"); }
    public static void CheckFirstGarageView() { Log("CheckFirstGarageView"); }
    public static void CheckFirstHelpView() { Log("CheckFirstHelpView"); }
    public static void CheckFirstIntoCar() { Log("CheckFirstIntoCar"); }
    public static void CheckFirstLevelView() { Log("CheckFirstLevelView"); }
    public static void CheckFirstMainView() { Log("CheckFirstMainView"); }
    public static void CheckFirstN2OView() { Log("CheckFirstN2OView"); }
    public static void CheckFirstPersonalView() { Log("CheckFirstPersonalView"); }
    public static void CheckFirstRankView() { Log("CheckFirstRankView"); }
    public static void CheckFirstVisitMainView() { Log("CheckFirstVisitMainView"); }
}
