/*
 * Runs the car selection screen. Awake wires the CarView delegates and buttons to the handlers
 * here. Create builds the controller once from a prefab, or reuses it, and calls Init with the
 * shared CommonController; Start then registers the view. Buy and upgrade handlers hand off to the
 * current CarInfo and pass success callbacks that refresh the title bar, car info and common view.
 * StartGame builds a level configuration for either the award-rank match or the selected level and
 * starts the race. Back and BackInvoke pick the next scene from the static entry value and the
 * last scene.
 */
using UnityEngine;

/// <summary>
/// 车选择页面的控制类
/// </summary>
public class CarController : AbstractController
{
	
	/// <summary>
	/// Start compares entry with level and exam, and BackInvoke compares it with result, each cast
	/// to int.
	/// </summary>
	public enum EntryEnum
	{
		main = 0,
		level = 1,
		exam = 2,
		result = 3,
		awardrank = 4
	}
	
	private CarView carView;
	
	/// <summary>
	/// Static, so one value is shared by every instance; it is compared with EntryEnum values cast
	/// to int.
	/// </summary>
	public static int entry = 0;
	
	/// <summary>
	/// Assigned only in Init, which Create calls after instantiation, so Awake runs while this is
	/// still null and Start reads it afterwards.
	/// </summary>
	private CommonController commonController;

	private bool bIsStart = false;
	
	//static instance
	private static CarController instance;
	
	#region loop method
	
	/// <summary>
	/// Runs inside the Instantiate call in Create, before Init, so the view's delegates are bound
	/// before Init calls UpdateCar.
	/// </summary>
	private void Awake()
	{
		this.carView = this.GetComponent<CarView>();
		this.carView.delSelectPrev = this.SelectPrev;
		this.carView.delSelectNext = this.SelectNext;
		this.carView.delBuyCar = this.BuyCar;
		this.carView.delChangePaint = this.ChangePaint;
		this.carView.delUpgrade = this.Upgrade;
		this.carView.delStartGame = this.StartGame;
		this.carView.delGotoLevelView = this.GotoLevelView;
		this.carView.delBack = this.Back;
		this.carView.delFreeCoins = this.OnVideoButtonClicked;
		this.carView.delFreeN2O = this.OnFreeN2OClicked;
		this.carView.delQuit = Close;
		this.carView.delSetting = ShowSetting;

		// The user button starts bound to ShowAvatar; ShowAvatar and HideAvatar swap this binding
		// each time the drawer opens or closes.
		this.carView.btnArchive.SetDelegate(ShowArchive);
		this.carView.btnUserInfo.SetDelegate(ShowAvatar);
		this.carView.drawerAvatar.btnClose.SetDelegate(HideAvatar);
        this.carView.drawerAvatar.delupdate = this.UpdateUserInfo;
	}
	
	// Use this for initialization
	void Start()
    {
		PushView(this);
        this.carView.SetNeededController(this, this.commonController);
        
        // Only level and exam entries make the CheckFirstIntoCar call; other entry values skip it.
        if (entry == (int)EntryEnum.level || entry == (int)EntryEnum.exam)
        {
            UMengConstant.CheckFirstIntoCar();
        }

        // Init can store null, and this guard keeps EnableView from being called on a null
        // controller.
        if (commonController != null)
        {
            commonController.EnableView();
        }
    }
	
	
	#endregion
	
	#region Interface for CarView.ControllerInterface
	
	/// <summary>
	/// SelectNext is the same with +1; both change the current car index first and then redraw
	/// through UpdateCar.
	/// </summary>
	public void SelectPrev(GameObject button)
	{
		CarInfoManager.ChangeCar(-1);
		carView.UpdateCar();
	}
	
	public void SelectNext(GameObject button)
	{
		CarInfoManager.ChangeCar(1);
		carView.UpdateCar();
	}
	
	public void BuyCar(GameObject button)
	{
		// UnlockCar returns without buying while an earlier purchase on this car is still pending,
		// so repeated taps start only one purchase.
		CarInfoManager.GetCurrentCarInfo().UnlockCar(this, BuyCarSuccess);
	}
	
	/// <summary>
	/// Uses BuyCarSuccess as its callback rather than UpgradeSuccess, so no upgrade sound plays and
	/// the upgrade highlight is turned on. UpgradeAccele below follows the same pattern.
	/// </summary>
	private void UpgradeMaxSpeed(GameObject obj)
	{
		CarInfoManager.GetCurrentCarInfo().UpgradeCarMaxSpeed(this, BuyCarSuccess);
	}
	
	private void UpgradeAccele(GameObject obj)
	{
		CarInfoManager.GetCurrentCarInfo().UpgradeCarAccele(this, BuyCarSuccess);
	}

	/// <summary>
	/// A locked car cannot be upgraded, so the toast shows string 104 instead. Otherwise UpgradeCar
	/// raises max speed and acceleration together and calls UpgradeSuccess once the purchase
	/// succeeds.
	/// </summary>
	public void Upgrade(GameObject obj)
	{
		if (CarInfoManager.GetCurrentCarInfo().IsLocked)
		{
			ToastWidget.Toast(GameObject.FindGameObjectWithTag("PanelRoot"), i18n.GetString(104));
		}
		else
		{
			CarInfoManager.GetCurrentCarInfo().UpgradeCar(this, UpgradeSuccess);
		}
		
	}

    /// <summary>
    /// Refreshes the title bar, turns on the upgrade highlight, redraws the car info and then
    /// re-enables the common view.
    /// </summary>
    public void BuyCarSuccess(GameObject obj)
    {
        this.carView.titleBar.UpdateData();

        this.carView.upgradeHighLight.SetActive(true);
        this.carView.UpdateCarInfo();
        this.commonController.EnableView();
    }

    //bind on close dialog
    private void CloseDialog(GameObject obj)
    {
        Adunion4Unity.Instance.plusLog("CarController.CloseDialog");
        ComponentConstant.RemoveDialog();
    }

    public void ChangePaint(GameObject button)
    {
        carView.Show4Paint();
    }
    
    /// <summary>
    /// Works like BuyCarSuccess, but it plays the upgrade sound and leaves the upgrade highlight as
    /// it is.
    /// </summary>
    public void UpgradeSuccess(GameObject obj)
    {
        AudioUtil.PlaySoundEffect(this.carView.soundUpgrade);

        this.carView.titleBar.UpdateData();

        this.carView.UpdateCarInfo();
        this.commonController.EnableView();
    }
    
    /// <summary>
    /// Has two paths. In award-rank mode it builds a match level and starts at once, without the
    /// limit check. Otherwise it runs the car limit check first.
    /// </summary>
    public void StartGame(GameObject button)
    {
        Adunion4Unity.Instance.plusLog("CarController.StartGame");

		if (SceneConstant.isAwardRank)
		{
			// If the selected paint is locked, the car falls back to paint index 0 before the
			// race, and the view is updated to match.
			if (CarInfoManager.GetCurrentCarInfo().GetCurrentSelectedPaint().IsLocked)
            {
                CarInfoManager.GetCurrentCarInfo().ChangePaint(0);
                carView.UpdateCarPaint(CarInfoManager.GetCurrentCarInfo().PaintArray[0]);
            }
			AudioUtil.PlaySoundEffect(this.carView.soundContinue);

            UMengConstant.CheckFirstClickLoading();
			// The first two arguments are fixed. The rest come from the current award-rank entity,
			// including the user's record for that match cast to int.
			LevelInfoMatch levelInfo = new LevelInfoMatch(63, 20001, AwardRankManager.CurrentEntity.matchId.Value, 0, AwardRankManager.CurrentEntity.GetTrackInfo().Id, AwardRankManager.CurrentEntity.trackDir.Value, AwardRankManager.CurrentEntity.trackLap.Value, (int)EntityAwardRank.GetUserRecord(AwardRankManager.CurrentEntity.matchId.Value));
			//设置场景信息，后期会用这些数据承载当前信息
            RaceGhostManager.currentLevelInfo = levelInfo;

            VehicleInfo heroInfo = new VehicleInfo(true, GameSettings.HeroName, GameSettings.HeroHead, CarInfoManager.GetCurrentCarInfo());
			LevelConfig config = RaceConfig.GetLevelConfig(levelInfo, heroInfo, AwardRankManager.CurrentAIInfo, AwardRankManager.CurrentEntity);
			// The racer count is the AI list plus one for the player; for example, 5 AI entries
			// give a count of 6.
			RaceGhostManager.StartNormalLevel(config, heroInfo, AwardRankManager.CurrentAIInfo.aiList.Count + 1);
			return;
		}
		
        // When CheckLimit returns true, the view switches to a limit car and no race is started.
        if (carView.CheckLimit())
        {
            carView.ChangeToLimitCar(null);
            return;
        }
        StartGameInvoke();
    }

    /// <summary>
    /// Points the ad handler's refresh delegate at this view before the dialog opens. Confirming
    /// goes through StartGameafterAds and a delayed retry, while the second callback calls
    /// StartGame directly.
    /// </summary>
    public void FreeN2OBeforeStart(GameObject button)
    {
        //sorry dear,n2o is not enough,i will prepare free for you.
        CommonSceneAdsHandler.instance.delRefresh = this.carView.Refresh;
        ComponentConstant.CreateDialog(null, this, "Free N2Os", "Watch video to get 3 N2Os.", StartGameafterAds, this.StartGame, "Watch", "Play");
    }

    void StartGameafterAds(GameObject button)
    {
        CommonSceneAdsHandler.instance.OnFreeN2OConfirm(null);
        // Waits 3 seconds after the video confirmation before retrying StartGame; Invoke calls only
        // a method without parameters, so it names StartGameDelayed.
        Invoke("StartGameDelayed", 3);
    }

    void StartGameDelayed()
    {
        StartGame(null);
    }

    /// <summary>
    /// Starts a normal level with the same paint fallback and sound as the award-rank path. Here
    /// the level comes from the selected level info, and the racer count comes from that level's AI
    /// infos.
    /// </summary>
    protected void StartGameInvoke()
    {
        if (CarInfoManager.GetCurrentCarInfo().GetCurrentSelectedPaint().IsLocked)
        {
            CarInfoManager.GetCurrentCarInfo().ChangePaint(0);
            carView.UpdateCarPaint(CarInfoManager.GetCurrentCarInfo().PaintArray[0]);
        }
        AudioUtil.PlaySoundEffect(this.carView.soundContinue);

        UMengConstant.CheckFirstClickLoading();

        //设置场景信息，后期会用这些数据承载当前信息
        LevelInfo levelInfo = LevelInfoManager.GetSelectedLevelInfo();
        RaceGhostManager.currentLevelInfo = levelInfo;

        // The racer count is the number of AI entries plus one; for example, three AIInfo entries
        // give a count of 4.
        AIInfo[] aiInfos = AIInfoManager.GetAIInfosByLevelId(levelInfo.Id);

        VehicleInfo heroInfo = new VehicleInfo(true, GameSettings.HeroName, GameSettings.HeroHead, CarInfoManager.GetCurrentCarInfo());
        LevelConfig config = RaceConfig.GetLevelConfig(levelInfo, heroInfo);
        RaceGhostManager.StartNormalLevel(config, heroInfo, aiInfos.Length + 1);
    }
    
    #endregion

    /// <summary>
    /// Runs on every Create, both the first and each reuse. It rebinds the common controller, takes
    /// its car display widget and redraws the car.
    /// </summary>
    public void Init(CommonController controller)
    {
        this.commonController = controller;

        //implicate for gameScene controller button event
        if (commonController)
        {
            commonController.ShowOperateView();
        }

        this.carView.carShowWidget = commonController.carShowWidget;
		// On a fail-result entry, the widget's carView object is deactivated before the car is
		// redrawn.
		if (carView.IsResultFailEntry)
		{
			carView.carShowWidget.carView.SetActive(false);
		}
        this.carView.UpdateCar();
    }
    
    /// <summary>
    /// Back has two outcomes. If either shop panel's positionOffSetIn equals its anchor's current
    /// pixelOffset, it only closes the panels. Otherwise it leaves the garage, slides the view out
    /// and changes scene 0.1 seconds later.
    /// </summary>
    public override void Back(GameObject button)
    {
        Adunion4Unity.Instance.plusLog("CarController.back");
        Adunion4Unity.Instance.HiddenVideoIcon();
        if (this.carView.titleBar.panelN2OShop.positionOffSetIn == carView.titleBar.panelN2OShop.gameObject.GetComponent<UIAnchor>().pixelOffset
            || this.carView.titleBar.panelCoinShop.positionOffSetIn == carView.titleBar.panelCoinShop.gameObject.GetComponent<UIAnchor>().pixelOffset)
        {
            this.carView.titleBar.HideAllPanels();
        }
        else
        {
            GameData.IS_IN_GARAGE = false;
            this.carView.MoveOut();
            Invoke("BackInvoke", 0.1f);
        }
    }
    
    /// <summary>
    /// Destinations are checked in order. A remembered last scene wins. Next, a result entry goes
    /// to scene 2 for the exam chapter, or to scene 0 for any other chapter. Anything else loads
    /// MainScene by name.
    /// </summary>
    protected void BackInvoke()
    {
        if (SceneConstant.SceneLast != -1)
        {
            SceneConstant.ReplaceScene(this, 1, SceneConstant.SceneLast);
            return;
        }
        else if (entry == (int)EntryEnum.result)
        {
            if (LevelInfoManager.GetSelectedLevelInfo().ChapterId == LevelInfoManager.EXAM_CHAPTER)
            {
                SceneConstant.ReplaceScene(this, 1, 2);
            }
            else
            {
                SceneConstant.ReplaceScene(this, 1, 0);
            }
            return;
        }
        Application.LoadLevel("MainScene");
    }
    
    /// <summary>
    /// Goes to scene 0, the same scene BackInvoke uses for a result entry outside the exam chapter.
    /// </summary>
    private void GotoLevelView(GameObject button)
    {
        GameData.IS_IN_GARAGE = false;
        Adunion4Unity.Instance.plusLog("CarController.GotoLevelView");
        Adunion4Unity.Instance.HiddenVideoIcon();
        SceneConstant.ReplaceScene(this, 1, 0);
    }
    
    #region static method
    
    /// <summary>
    /// The first call instantiates the ViewCar prefab, and its Awake binds the delegates before
    /// Init runs. Later calls also resume the view and reactivate the object.
    /// </summary>
    public static void Create(CommonController commonController)
    {
        if (instance == null)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/View/ViewCar"));
            instance = obj.GetComponent<CarController>();
            instance.Init(commonController);
        }
        else
        {
            instance.Init(commonController);
            instance.carView.Resume();
            instance.gameObject.SetActive(true);
        }
    }
    #endregion

    //blind on videobutton
    private void OnVideoButtonClicked(GameObject go)
    {
        CommonSceneAdsHandler.instance.delRefresh = this.carView.Refresh;
        Adunion4Unity.Instance.plusLog("CarController.OnVideoButtonClicked");
        Adunion4Unity.Instance.HiddenVideoIcon();
        ComponentConstant.CreateDialog(null, this, i18n.GetString(45), string.Format(i18n.GetString(46), GameData.VAL_VIDEO_COIN), CommonSceneAdsHandler.instance.OnVideoConfirm, (dgo) => {
            Adunion4Unity.Instance.plusLog("Video dialog cancle");
            Adunion4Unity.Instance.plusLog("NewTitleBarInfoWidget.ShowStore,IS_STORE_OPEN= " + GameData.IS_STORE_OPEN);
            if (GameData.IS_IN_GARAGE && !GameData.IS_STORE_OPEN)
            {
                Adunion4Unity.Instance.showFreeCarIcon();
            }  });

    }

    //bind on free N2O button
    private void OnFreeN2OClicked(GameObject go)
    {
        CommonSceneAdsHandler.instance.delRefresh = this.carView.Refresh;
        ComponentConstant.CreateDialog(null, this, "Free N2Os", "Watch video to get 2 N2Os.", CommonSceneAdsHandler.instance.OnFreeN2OConfirm, null);
    }

    /// <summary>
    /// BacktoCarView is passed to the settings controller as its callback, and the new controller
    /// is pushed as a view.
    /// </summary>
    private void ShowSetting(GameObject button)
    {
        AbstractController setting = NewSettingController.Create(BacktoCarView);
        PushView(setting);
        Adunion4Unity.Instance.plusLog("CarController.ShowSetting");
        Adunion4Unity.Instance.HiddenVideoIcon();
    }

    /// <summary>
    /// If the avatar panel's positionOffSetIn equals the drawer anchor's pixelOffset, the button
    /// only hides the avatar. Otherwise it opens the exit dialog.
    /// </summary>
    private void Close(GameObject button)
    {
        Adunion4Unity.Instance.plusLog("NewTitleBarInfoWidget.Close");
        if (carView.panelAvatar.positionOffSetIn == carView.drawerAvatar.gameObject.GetComponent<UIAnchor>().pixelOffset)
        {
            HideAvatar(null);
        }
        else
        {
            ExitGame();
        }
    }
    
    /// <summary>
    /// Also serves as the exit dialog's cancel callback. It shows the free-car icon again unless
    /// the store is open.
    /// </summary>
    private void BacktoCarView(GameObject obj)
    {
        Adunion4Unity.Instance.plusLog("CarController.BackToCarView");
        if (!GameData.IS_STORE_OPEN)
        {
            Adunion4Unity.Instance.showFreeCarIcon();
        }
    }
    
    private void ExitGame()
    {
        Adunion4Unity.Instance.plusLog("CarController.ExitGame");
        // show exit dialog
        ComponentConstant.CreateDialog(null, this, i18n.GetString(68), i18n.GetString(282), ConfirmExit, BacktoCarView);
    }

    private void ConfirmExit(GameObject button)
    {
        Application.Quit();
    }

    /// <summary>
    /// Builds the avatar sprite name from the saved index; for example, index 3 gives "Avatar_3".
    /// The hero name becomes the label.
    /// </summary>
    public void UpdateUserInfo(GameObject obj)
    {
        carView.btnUserInfo.SetFGImg("Avatar_" + GameSettings.AvatarIndex);
        carView.btnUserInfo.SetLabel(GameSettings.HeroName);
    }
    
    /// <summary>
    /// Refuses while the store is open. Otherwise it closes the archive dialog, activates and
    /// slides in the drawer, and rebinds the user button so the next tap hides the avatar.
    /// </summary>
    void ShowAvatar(GameObject btn)
    {
        if (GameData.IS_STORE_OPEN)
        {
            Adunion4Unity.Instance.plusLog("MainController.ShowAvatar Fail,because Store is Opened");
            return;
        }
        CarInfo car = CarInfoManager.GetCurrentCarInfo();
		Debug.Log("+++ curCarId== " + car.Id);
        UMengConstant.CheckFirstPersonalView();
        HideArchive(null);
        carView.drawerAvatar.gameObject.SetActive(true);
        Adunion4Unity.Instance.plusLog("CarController.showAvatar");
        carView.panelAvatar.In();
        carView.btnUserInfo.SetDelegate(HideAvatar);
    }

    /// <summary>
    /// Works as a toggle. An active drawer slides out and the button is rebound to ShowAvatar. An
    /// inactive drawer is opened the way ShowAvatar opens it, but without closing the archive or
    /// making the first-view call.
    /// </summary>
    void HideAvatar(GameObject btn)
    {
        if (carView.drawerAvatar.gameObject.active)
        {
            Adunion4Unity.Instance.plusLog("CarController.hideAvatar");
            carView.panelAvatar.Out();
            carView.btnUserInfo.SetDelegate(ShowAvatar);
        }
        else
        {
            if (GameData.IS_STORE_OPEN)
            {
                Adunion4Unity.Instance.plusLog("MainController.ShowAvatar Fail,because Store is Opened");
                return;
            }
            carView.drawerAvatar.gameObject.SetActive(true);
            carView.panelAvatar.In();
            carView.btnUserInfo.SetDelegate(HideAvatar);
        }
    }

    void ShowArchive(GameObject btn)
    {
        // HideAvatar opens an inactive drawer, so it is called only to close an active one.
        if (carView.drawerAvatar.gameObject.active)
        {
            HideAvatar(null);
        }
        Adunion4Unity.Instance.plusLog("CarController.ShowArchive");
        UMengConstant.CheckFirstRankView();
		ComponentConstant.CreateArchiveDialog(carView.panelMain, this, HideArchive);
    }
    /// <summary>
    /// ShowAvatar also calls this, so the archive dialog is removed whenever the avatar drawer
    /// opens.
    /// </summary>
    void HideArchive(GameObject btn)
    {
        Adunion4Unity.Instance.plusLog("CarController.HideArchive");
        ComponentConstant.RemoveDialogArchive();
    }
}
