/*
 * Runs the main menu. Awake fills MainView's delegates with handlers that push sub-controllers,
 * switch scenes or open dialogs, but if Constant.IsDeadTime reports true it quits instead. The
 * static isFirstIn and isShowed keep their values while the app runs, so first-entry work happens
 * once and the sign-in dialog is shown once until BackToMainView clears isShowed. UpdateUIButtons
 * refreshes the remove-ads, video and two gift buttons from ShopInfoData. It runs again after each
 * gift, video reward and purchase callback.
 */
using System;
using UnityEngine;

public class MainController : AbstractController {

	private string sceneNameCurrent;
	/// <summary>
	/// Set in Awake. When it is true, no handlers are wired and Back quits the application.
	/// </summary>
	private bool isDead = false;
	[HideInInspector]
    public MainView mainView;
    private BigGiftDialogController bigGiftController = null;
    private GiftDialogController giftController = null;
    /// <summary>
    /// Static. It gates the view-car creation and interstitial in Awake, and CheckSignin clears it
    /// the first time it runs, after calling Init.
    /// </summary>
    private static bool isFirstIn = true;
    /// <summary>
    /// Static. It is set once the sign-in dialog has been shown and cleared by BackToMainView,
    /// which is the return callback for most of the views opened here.
    /// </summary>
    private static bool isShowed = false;
    public GameObject DrawAvatar;

	// Use this for initialization
	void Awake () {
        // The drawer's active flag is what HideAvatar and ShowArchive use to decide whether it is
        // open.
        DrawAvatar = GameObject.Find("DrawerAvatar");
        mainView = GetComponent<MainView>();
		sceneNameCurrent = Application.loadedLevelName;
		isDead = Constant.IsDeadTime ();
        // The handlers must be assigned in Awake, because MainView.Start hands these delegate
        // fields to its buttons, and Unity runs a scene's Awake calls before any Start.
        if (!isDead)
        {
            mainView.delAbout = ShowAbout;
            mainView.delHelp = ShowHelp;
            mainView.delSetting = ShowSetting;
            mainView.delOffline = ShowOfflineMode;
            mainView.delQuit = Back;
            mainView.delShowGarage = ShowGarage;
            mainView.delService = ShowService;
	    	mainView.delExam = ShowExamMode;
            if (PlatformUtil.NeedShowMoreGames())
            {
                // When this is left null, MainView.Start hides btnMoreGame.
                mainView.delMoreGame = ShowMoreGames;
            }
            // These buttons are bound here directly because MainView.Start does not bind them.
            mainView.btnArchive.SetDelegate(ShowArchive);
            mainView.btnUserInfo.SetDelegate(ShowAvatar);
            mainView.drawerAvatar.btnClose.SetDelegate(HideAvatar);
            mainView.drawerAvatar.delupdate = UpdateUserInfo;
            mainView.delAwardRank = ShowAwardRank;
            mainView.delOnline = ShowOnline;
            mainView.delRate = RateGame;
            UpdateUIButtons();
        }
        else
        {
            // Awake still continues past this call and runs the code below.
            Application.Quit();
        }
        if (isFirstIn && GameSettings.IsDemoLevelFinished)
        {
            // Creates the current car as a view car at x = -1000000. Together with the
            // interstitial, this runs only while isFirstIn is still true.
            CarFactory.CreateViewCar(CarInfoManager.GetCurrentCarInfo().Alias, new Vector3(-1000000, 0, 0), Quaternion.identity);
            PlatformUtil.QX_ShowInterstitial("home");
        }
        Adunion4Unity.Instance.plusLog("MainController.Awake");
        Adunion4Unity.Instance.ShowFullScreenAd("10");
        // GetComponentsInChildren also returns this object's own transform. Any descendant named
        // "Rate" or "BtnAwardRank" is deactivated, so their handlers set above have no visible
        // button.
        Transform[] paths = base.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform trans in paths)
        {

            if (trans.name == "Rate" || trans.gameObject.name == "BtnAwardRank")
            {
                trans.gameObject.SetActive(false);
 			}
        }
	}
	void Start(){
        // Registers this controller on the view stack before the sign-in check can push a dialog
        // over it.
        PushView(this);
        UMengConstant.CheckFirstMainView();
        UMengConstant.CheckFirstVisitMainView();
        if (GameSettings.IsDemoLevelFinished)
            CheckSignin();
        OnlineController.Instance.UpdateAll();
	}
    void OnApplicationFocus(bool isFocus)
    {
        // Runs on both gaining and losing focus, and unlike Start it skips the IsDemoLevelFinished
        // check.
        CheckSignin();
    }
    private void CheckSignin()
    {
        Adunion4Unity.Instance.plusLog("MainController.CheckSignin");
        // Any positive IsFirstGame value is replaced by -1 at this point.
        if (GameSettings.IsFirstGame > 0)
        {
            GameSettings.IsFirstGame = -1;
        }
        if (isFirstIn)
        {
            isFirstIn = false;
            Init();
        }
        Debug.Log("get SignInDataTime");
        // Takes today's midnight minus the stored time and counts only whole days. A stored time
        // of yesterday 18:00 gives 6 hours, so Days is 0 and no dialog is shown. DateTime.Parse
        // throws FormatException on an unparsable string.
        if ((DateTime.Now.Date - DateTime.Parse(GameSettings.SignInDataTime)).Days > 0 && !isShowed && GameSettings.LoginDayCount > 0)
        {
            SignInController.ShowSignIn(this, BackToMainView);
            isShowed = true;
        }
    }
	public override void Back(GameObject button)
	{
		if (isDead) {
			CancelDeadline(button);
	    	return;
	    }
		// The drawer counts as open when its anchor offset equals the panel's "in" offset, and in
		// that case Back closes it instead of offering to exit.
		if(mainView.panelAvatar.positionOffSetIn == mainView.drawerAvatar.gameObject.GetComponent<UIAnchor>().pixelOffset)
		{
			HideAvatar(null);
			return;
		}
        ExitGame();
	}
    private void Init()
    {
        AudioUtil.PlayBackgroundMusic();
    }

    public override void Update()
    {
        base.Update();
        // Once any nonzero acceleration reading is seen, the flag is set to true and never cleared
        // here.
        if (!GameSettings.GravitySensorEnable)
        {
            Vector3 v = new Vector3(0, 0, 0);
            if (!v.Equals(Input.acceleration))
            {
                GameSettings.GravitySensorEnable = true;
            }
        }
    }
    private void ExitGame()
    {
        Adunion4Unity.Instance.ShowFullScreenAd("13");
        // The confirm button quits the application; the cancel button only runs BackToMainView.
        ComponentConstant.CreateDialog(null,this, i18n.GetString(68), i18n.GetString(282), ConfirmExit, BackToMainView);
    }

    private void ConfirmExit(GameObject button)
    {
        Application.Quit();
    }
	/// <summary>
	/// Along with CancelDeadline, this forms the deadline pair; Back calls CancelDeadline when
	/// isDead is true.
	/// </summary>
	public void ConfirmDeadline(GameObject button)
	{
		ShowAbout(button);
	}

	public void CancelDeadline(GameObject button)
	{
		Application.Quit();
	}

	/// <summary>
	/// The drawer calls this through delupdate, so the menu button shows the latest avatar and
	/// name.
	/// </summary>
	public void UpdateUserInfo(GameObject obj)
	{
		mainView.btnUserInfo.SetFGImg("Avatar_" + GameSettings.AvatarIndex);
		mainView.btnUserInfo.SetLabel(GameSettings.HeroName);
 	}

	void ShowAvatar(GameObject btn)
	{    if (GameData.IS_STORE_OPEN)
        {
            Adunion4Unity.Instance.plusLog("MainController.ShowAvatar Fail,because Store is Opened");
            return;
        }
        Adunion4Unity.Instance.plusLog("MainController.ShowAvatar");
		UMengConstant.CheckFirstPersonalView ();
		HideArchive (null);
        DrawAvatar.SetActive(true);
		mainView.panelAvatar.In ();
		// Rebinding the button makes the same button toggle the drawer.
		mainView.btnUserInfo.SetDelegate (HideAvatar);
	}

	void HideAvatar(GameObject btn)
	{
        // If the drawer object is inactive, calling this opens it instead of closing it. It
        // applies the same store check but skips the analytics and HideArchive.
        if (!DrawAvatar.active)
        {
            if (GameData.IS_STORE_OPEN)
            {
                Adunion4Unity.Instance.plusLog("MainController.ShowAvatar Fail,because Store is Opened");
                return;
            }
            DrawAvatar.SetActive(true);
            mainView.panelAvatar.In();
            mainView.btnUserInfo.SetDelegate(HideAvatar);
            return;
        }
        Adunion4Unity.Instance.plusLog("MainController.HideAvatar");
		mainView.panelAvatar.Out ();
		// The drawer is slid out but left active, and the button goes back to ShowAvatar.
		mainView.btnUserInfo.SetDelegate(ShowAvatar);
	}

	void ShowArchive(GameObject btn)
	{
		// Closes an open avatar drawer first so the achievements dialog does not open over it;
		// HideAvatar would open an inactive one.
		if (DrawAvatar.active)
		{
			HideAvatar (null);
		}
		UMengConstant.CheckFirstRankView ();
		ComponentConstant.CreateArchiveDialog (mainView.panelMain, this, HideArchive);
	}

	void HideArchive(GameObject btn)
	{
		ComponentConstant.RemoveDialogArchive ();
	}

	void ShowAbout(GameObject button)
	{
		// Each sub-view here is created with BackToMainView as its return callback, so coming back
		// clears isShowed and lets CheckSignin show the sign-in dialog again.
		AbstractController about = NewAboutController.Create(BackToMainView);
		PushView (about);
	}

	void ShowService(GameObject button)
	{
        Adunion4Unity.Instance.plusLog("MainController.ShowService");
        AbstractController help = NewHelpController.Create(BackToMainView);
		PushView (help);
	}

	void ShowHelp(GameObject button)
	{
		UMengConstant.CheckFirstHelpView ();
		AbstractController help = HelpController.Create(BackToMainView);
		PushView (help);
	}

	void ShowSetting(GameObject button)
	{
		AbstractController setting = NewSettingController.Create(BackToMainView);
		PushView (setting);
	}

	void ShowOfflineMode(GameObject button)
	{
        Adunion4Unity.Instance.plusLog("MainController.ShowOfflineMode");
		AudioUtil.PlaySoundEffect (mainView.soundContinue);
        UMengConstant.CheckFirstLevelView();
		UMengConstant.CheckFirstClickLevel ();
		SceneConstant.ShowCommonScene (0);
	}

    void ShowExamMode(GameObject button)
    {
		UMengConstant.CheckFirstExamView ();
        AudioUtil.PlaySoundEffect(mainView.soundContinue);
        SceneConstant.ShowCommonScene(2);
    }
	void ShowGarage(GameObject button)
	{
		UMengConstant.CheckFirstGarageView ();
		// These static entry markers are set before ShowCommonScene(1), so they already hold the
		// main-menu values when that call runs.
		CarController.entry = (int)CarController.EntryEnum.main;
    	CarView.entry = CarView.ENTRY_MAIN;
        UMengConstant.CheckFirstClickCar();
		SceneConstant.isAwardRank = false;
		SceneConstant.ShowCommonScene (1);
	}

	void ShowMoreGames(GameObject go)
	{
		PlatformUtil.ShowMoreGames ();
	}

    void ShowAwardRank(GameObject button)
    {
        // Only logs the button name.
        Adunion4Unity.Instance.plusLog("MainController.ShowAwardRank: " + button.name); 
    }

	void ShowBigGift(GameObject go)
    {
        
        // The id 75 matches ShopInfoData.datas[75], which UpdateUIButtons checks to decide whether
        // this button stays visible.
        bigGiftController = ComponentConstant.CreateBigGiftDialog(
            75, 
            null, 
            this, 
            HideBigGift);

        // After the gift is taken, UpdateUIButtons runs and hides the button.
        bigGiftController.SetOnGiftGotHandler(OnBigGiftGot);
    }

    void OnBigGiftGot(GameObject go)
    {
        UpdateUIButtons();
    }

    void HideBigGift(GameObject go)
    {
        // The null check and reset make repeated calls harmless.
        if (bigGiftController != null)
        {
            bigGiftController.Remove();
            bigGiftController = null;
        }
    }

    void ShowGiftFirst(GameObject go)
    {
        
        // The id 73 matches ShopInfoData.datas[73], which UpdateUIButtons checks.
        giftController = ComponentConstant.CreateGiftDialog(
            73,
            null,
            this,
            HideGift);

        giftController.SetOnGiftGotHandler(OnGiftGot);
    }
    void OnGiftGot(GameObject go)
    {
        UpdateUIButtons();
    }

    void HideGift(GameObject go)
    {
        // The null check and reset make repeated calls harmless.
        if (giftController != null)
        {
            giftController.Remove();
            giftController = null;
        }
    }
    private void BackToMainView(GameObject obj)
    {
        // Clears only the shown flag and changes no view state.
        isShowed = false;
    }

    void RateGame(GameObject go)
    {
    }

    private void ShowOnline(GameObject go)
    {
        Adunion4Unity.Instance.plusLog("MainController.ShowOnline");
        // The message embeds GameData.VAL_VIDEO_COIN. Only the confirm button has a handler.
        ComponentConstant
            .CreateDialog(
                null,
                this,
                i18n.GetString(45),
                string.Format(
                    i18n.GetString(46),
                    GameData.VAL_VIDEO_COIN),
                OnVideoConfirm,
                null);
    }

    private void OnVideoConfirm(GameObject go)
    {
        // Does nothing when no video is available. Otherwise it shows the ad and then registers
        // VideoCallBackAddCoin as the callback.
        if (PlatformUtil.QX_HasVideo())
        {
            Adunion4Unity.Instance.ShowVideoAd("24");
            AdVedioCallBack.Instance.SetCallback(VideoCallBackAddCoin);
            
        }
    }

    public void OnVideoClosed(string msg)
    {
        Debug.Log("OnVideoClosed:" + msg);
        // Coins are added only when msg is exactly "true"; a null msg throws
        // NullReferenceException. Buttons are refreshed in either case.
        if (msg.Equals("true")){
            ToastWidget.Toast("get " + GameData.VAL_VIDEO_COIN + " coins ");
            GameSettings.AddCountCoin(GameData.VAL_VIDEO_COIN);
        }
        UpdateUIButtons();
    }

    private void UpdateRemoveAds()
    {
        // When ads are disabled, the button is hidden and never bound.
        if (PlatformUtil.DonotShowAds())
        {
            mainView.btnRemoveAds.gameObject.SetActive(false);
            return;
        }
        mainView.btnRemoveAds.SetDelegate(RemoveAdsRequest);
    }

    private void RemoveAdsRequest(GameObject button)
    {
        Adjust.OnEvent("iu7fwt");
        
        // Confirming leads to OnRemoveAdsClicked, which buys ShopInfoData.datas[2] and refreshes
        // the buttons on success.
        ComponentConstant.CreateDialog(null, this,
            "Remove Ads",
            " 4.99 $ to Remove Ads AND get 500000 coins",
            OnRemoveAdsClicked, null);
    }

    private void OnRemoveAdsClicked(GameObject go)
    {
        Adjust.OnEvent("cg4g8l");
        BuyInfoModel.Buy(ShopInfoData.datas[2].BuyInfo, this, RemoveAdsSuccess);
    }

    private void RemoveAdsSuccess(String msg)
    {
        UpdateUIButtons();
        // Shows the message passed in by the purchase callback as a toast.
        ToastWidget.Toast(msg);
    }

    private void UpdateUIButtons()
    {
        // Each gift button is either bound or deactivated, depending on its shop entry's IsGot.
        // Once deactivated, it is never reactivated here.
        UpdateRemoveAds();
        mainView.UpdateBtnVideo();
        ShopInfo info = ShopInfoData.datas[75];
        Debug.Log("gift:" + info.Id + "got:" + info.IsGot);
        if (!info.IsGot)
        {
            mainView.btnSuperGift.SetDelegate(ShowBigGift);
        }
        else
        {
            mainView.btnSuperGift.gameObject.SetActive(false);
        }
        info = ShopInfoData.datas[73];
        Debug.Log("gift:" + info.Id + "got:" + info.IsGot);
        if (!info.IsGot)
        {
            mainView.btnGiftFirst.SetDelegate(ShowGiftFirst);
        }
        else
        {
            mainView.btnGiftFirst.gameObject.SetActive(false);
        }
    }
    public static void StartFirstLevel()
    {
        // Does nothing once the demo level is finished. The racer count is the AI count plus the
        // user, so 3 AI infos give 4.
        if (!GameSettings.IsDemoLevelFinished)
        {
            LevelInfo levelInfo = LevelInfoManager.GetLevelInfoByLevelId(0);
            AIInfo[] aiInfos = AIInfoManager.GetAIInfosByLevelId(levelInfo.Id);
            VehicleInfo userInfo = new VehicleInfo(true, GameSettings.HeroName, GameSettings.HeroHead, CarInfoManager.GetCarInfoById(0));
            RaceGhostManager.StartNormalLevel(RaceConfig.GetLevelConfig(levelInfo, userInfo), userInfo, aiInfos.Length + 1);
        }
    }
    /**
     * 视频观看完成的后续动作 
     */

    public void VideoCallBackAddCoin()
    {
        // Passes "true", so OnVideoClosed grants GameData.VAL_VIDEO_COIN and refreshes the
        // buttons.
        OnVideoClosed("true");
	}
}
