/*
 * Presents the garage screen. CarController assigns the del* delegates, and SetNeededController
 * then binds them to the buttons and fills in the title bar and player badges. UpdateCar and
 * UpdateCarInfo read the current car from CarInfoManager on every call, so after any ChangeCar
 * they show the new car with no other state to update. Show4Paint rebuilds the paint buttons; a
 * tap changes the car's paint and redraws the preview. MoveOut and Resume slide the side panels
 * out and back in, and Resume also redraws the car.
 */
using UnityEngine;

/// <summary>
/// The garage's view: the current car's name, class, price or upgrade price, its speed and
/// acceleration levels, its paints, and the buttons that CarController's delegates serve.
/// </summary>
public class CarView : AbstractView
{
    /// <summary>
    /// These are the values of entry; its start value of 0 matches neither of them.
    /// </summary>
    public const int ENTRY_MAIN = 1;
    public const int ENTRY_RESULT_FAIL = 2;

    /// <summary>Where the garage was opened from: ENTRY_MAIN, or ENTRY_RESULT_FAIL after a lost race.</summary>
    public static int entry = 0;

    public LabelButtonWidget btnPrev;
    public LabelButtonWidget btnNext;
    public LabelButtonWidget btnBuy;
    public LabelButtonWidget btnPaint;
    public LabelButtonWidget btnUpgrade;
    public LabelButtonWidget btnStart;
    public LabelButtonWidget btnLevel;
    public LabelButtonWidget btnBack;
    public LabelButtonWidget btnFreeCoins;
    public LabelButtonWidget btnFreeN2O;
    public LabelButtonWidget btnQuit;
    public LabelButtonWidget btnSetting;
    public LabelButtonWidget btnArchive;
    public LabelButtonWidget btnUserInfo;

    public UILabel labelName;
    public UILabel labelClass;
    public UILabel labelPrice;
    public ProgressDisperseWidget barSpeed;
    public ProgressDisperseWidget barAccele;
    public SwitchWidget panelLeft;
    public SwitchWidget panelRight;
    public GameObject panelPaint;
    public GameObject upgradeHighLight;
    public GameObject panelMain;
    public NewTitleBarInfoWidget titleBar;
    public DrawerAnimationWidget panelAvatar;
    public DrawerAvatar drawerAvatar;
    public AudioClip soundContinue;
    public AudioClip soundUpgrade;

    /// <summary>
    /// This is not set in the layout and stays null until something assigns it, which is why
    /// UpdateCarPaint checks it.
    /// </summary>
    [HideInInspector]
    public CarShowWidget carShowWidget;

    /// <summary>
    /// These must be set before SetNeededController runs, because that method hands each one to its
    /// button.
    /// </summary>
    public UIEventListener.VoidDelegate delSelectPrev;
    public UIEventListener.VoidDelegate delSelectNext;
    public UIEventListener.VoidDelegate delBuyCar;
    public UIEventListener.VoidDelegate delChangePaint;
    public UIEventListener.VoidDelegate delUpgrade;
    public UIEventListener.VoidDelegate delStartGame;
    public UIEventListener.VoidDelegate delGotoLevelView;
    public UIEventListener.VoidDelegate delBack;
    public UIEventListener.VoidDelegate delFreeCoins;
    public UIEventListener.VoidDelegate delFreeN2O;
    public UIEventListener.VoidDelegate delQuit;
    public UIEventListener.VoidDelegate delSetting;

    /// <summary>
    /// Text ids handed to every stat bar's ResetLayout.
    /// </summary>
    private static readonly int[] levelNames = { 690, 691, 692, 693, 694, 695 };

    public bool IsResultFailEntry
    {
        // True only when both this view's entry and CarController.entry name the lost-race path.
        get { return entry == ENTRY_RESULT_FAIL && CarController.entry == (int)CarController.EntryEnum.result; }
    }

    /// <summary>Binds the buttons to the controller's delegates, which it set in its Awake.</summary>
    public void SetNeededController(CarController controller, CommonController commonController)
    {
        titleBar.SetNeededController(controller, commonController);
        btnPrev.SetDelegate(delSelectPrev);
        btnNext.SetDelegate(delSelectNext);
        btnBuy.SetDelegate(delBuyCar);
        btnPaint.SetDelegate(delChangePaint);
        btnUpgrade.SetDelegate(delUpgrade);
        btnStart.SetDelegate(delStartGame);
        btnLevel.SetDelegate(delGotoLevelView);
        btnBack.SetDelegate(delBack);
        btnFreeCoins.SetDelegate(delFreeCoins);
        btnFreeN2O.SetDelegate(delFreeN2O);
        btnQuit.SetDelegate(delQuit);
        btnSetting.SetDelegate(delSetting);
        btnUserInfo.SetLabel(GameSettings.HeroName);
        btnUserInfo.SetFGImg(GameSettings.HeroHead);
        btnArchive.SetLabel(ArchiveInfoManager.SkillPoint.ToString());
        btnArchive.SetFGImg(ArchiveInfoManager.GetCurrentArchivement().Icon);
        // Marks the garage as open in the shared game data.
        GameData.IS_IN_GARAGE = true;
    }

    /// <summary>Shows the current car, in its selected paint.</summary>
    public void UpdateCar()
    {
        // Closes the paint list and the upgrade highlight so the shown car starts without them.
        panelPaint.SetActive(false);
        upgradeHighLight.SetActive(false);
        CarInfo car = CarInfoManager.GetCurrentCarInfo();
        UpdateCarPaint(car.GetCurrentSelectedPaint());
        UpdateCarInfo();
    }

    public void UpdateCarInfo()
    {
        CarInfo car = CarInfoManager.GetCurrentCarInfo();
        labelName.text = car.CarName;
        labelClass.text = car.ClassType.Name;
        // Exactly one of Buy and Start is shown: Buy for a locked car, Start for an owned one.
        btnBuy.gameObject.SetActive(car.IsLocked);
        btnStart.gameObject.SetActive(!car.IsLocked);
        if (car.IsLocked)
        {
            labelPrice.text = ComponentConstant.GetPriceText(car.BuyShopInfo.BuyInfo);
        }
        else
        {
            // A negative upgrade price leaves the price label empty; otherwise the price is
            // formatted with text 459, the same text GetPriceText uses for coin prices.
            labelPrice.text = car.UpgradeCarCurrency < 0 ? string.Empty : string.Format(i18n.GetString(459), car.UpgradeCarCurrency);
        }
        ShowLevel(barSpeed, 635, car.CurrentMaxSpeedLevel, car.CurrentMaxSpeed);
        ShowLevel(barAccele, 636, car.CurrentAcceleLevel, car.CurrentAccele);
    }

    void ShowLevel(ProgressDisperseWidget bar, int nameId, int level, int value)
    {
        // The bar's label shows the stat's name and its raw value, while the filled segments show
        // the level.
        bar.Init(i18n.GetString(nameId) + " " + value);
        bar.ResetLayout(UpgradeInfoData.LEVEL_COUNT, 4, 300, levelNames, null);
        bar.SetValue(level);
    }

    public void UpdateCarPaint(PaintInfo paint)
    {
        // Until carShowWidget is assigned, a paint change is not shown anywhere.
        if (carShowWidget != null)
        {
            carShowWidget.ShowPaint(CarInfoManager.GetCurrentCarInfo(), paint);
        }
    }

    /// <summary>Lists the car's paints; a tap paints the car with one, a locked one on trial.</summary>
    public void Show4Paint()
    {
        panelPaint.SetActive(true);
        // Clears the buttons from an earlier call. Unity destroys them only at the end of the
        // frame, so they still exist while the new ones are added.
        foreach (Transform child in panelPaint.transform)
        {
            Destroy(child.gameObject);
        }
        CarInfo car = CarInfoManager.GetCurrentCarInfo();
        foreach (PaintInfo paint in car.PaintArray)
        {
            LabelButtonWidget button = ((GameObject)Instantiate(Resources.Load("Prefab/Component/Button"))).GetComponent<LabelButtonWidget>();
            // The buttons are named Paint0, Paint1 and so on, so they can be found by name.
            button.name = "Paint" + paint.Index;
            button.transform.parent = panelPaint.transform;
            button.SetLabel(string.Format(i18n.GetString(paint.IsLocked ? 633 : 624), paint.Index + 1));
            // Each loop pass gets its own copy, so each button's handler keeps its own paint
            // index.
            int index = paint.Index;
            button.SetDelegate(go => UpdateCarPaint(car.ChangePaint(index)));
        }
    }

    /// <summary>Whether the current car is of a stronger class than the selected level allows.</summary>
    public bool CheckLimit()
    {
        // Lower class ids are stronger: with a level limit of 2, cars of class 0 or 1 are refused.
        return CarInfoManager.GetCurrentCarInfo().ClassType.Id < LevelInfoManager.GetSelectedLevelInfo().LimitClass;
    }

    /// <summary>Moves to the next owned car that the selected level allows.</summary>
    public void ChangeToLimitCar(GameObject button)
    {
        // The loop body runs at least once, so the car always changes, and ChangeCar wraps from
        // the last car to the first. The loop ends only when it reaches an owned car that meets
        // the limit.
        do
        {
            CarInfoManager.ChangeCar(1);
        }
        while (CheckLimit() || CarInfoManager.GetCurrentCarInfo().IsLocked);
        ToastWidget.Toast(string.Format(i18n.GetString(634), CarInfoManager.GetCurrentCarInfo().CarName));
        UpdateCar();
    }

    public void MoveOut()
    {
        panelLeft.Out();
        panelRight.Out();
    }

    public void Resume()
    {
        panelLeft.In();
        panelRight.In();
        UpdateCar();
    }

    public void Refresh()
    {
        UpdateCarInfo();
    }
}
