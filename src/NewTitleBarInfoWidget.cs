/*
 * Runs the top title bar: coin, N2O and skill-point counters, a store panel, the achievement
 * dialog, and a daily rewarded-video offer of free coins. Awake resets the daily video count,
 * fills the store with coin and N2O goods, wires the achievement button and shows the current
 * counters. btnCoin and btnN2O swap their delegate between ShowStore and HideStore, so the same
 * tap opens or closes the store. RefreshGetCoins turns the daily count into rewardCoins and tier
 * highlights. A finished video reaches OnVideoClosed through videoCallbackCommon, which pays the
 * reward and steps the count down. The header can show one-line, two-line or class-select buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NewTitleBarInfoWidget : AbstractWidget
{

    private const String FORMAT_MEDAL = "[ffcc00]{0:D2}[-] / {1:D2}";
    private AbstractController parentController;
    private CommonController commonController;

    public LabelButtonWidget btnBack;
    
    public LabelButtonWidget btnCoin;

    public DrawerAnimationWidget panelCoinShop;
    public GameObject containerCoinShopItems;
    public LabelButtonWidget btnCloseCoinShop;

    public LabelButtonWidget btnN2O;
    public DrawerAnimationWidget panelN2OShop;
    public GameObject containerN2OShopItems;
    public LabelButtonWidget btnCloseN2OShop;
    
    public LabelButtonWidget btnDailyFreeCoin;

    public SwitchScaleWidget PanelStore;
    public GameObject containerShopItems;
    public LabelButtonWidget btnCloseShop;
    
    public UILabel[] labelShopFreeCoins;
    public UISprite[] imgShopFreeCoins;
    public LabelButtonWidget btnShopGetFreeCoins;
    
    public LabelButtonWidget btnArchivement;
    public UILabel labelArchivementHint;
    public GameObject parentPanel;
    public UIEventListener.VoidDelegate delBackToLastView;
    public LabelButtonWidget btnSingleLine;
    public LabelButtonWidget btnDoubleLine;
    public UILabel labelBtnTop;
    public UILabel labelBtnBottom;
    public GameObject panelClassSelect;
    public LabelButtonWidget btnS;
    public LabelButtonWidget btnA;
    public LabelButtonWidget btnB;
    public LabelButtonWidget btnC;
    public UILabel labelCoinCancel;
    public UILabel labelN2oCancel;
    public  AudioClip soundMenu;
    /// <summary>
    /// Coins paid for the next video view. RefreshGetCoins sets it (0 when no views remain), and
    /// ShowVideo, OnVideoConfirm and OnVideoClosed read it.
    /// </summary>
    private int rewardCoins;
    /// <summary>
    /// In RefreshGetCoins, brown marks the tier now on offer and yellow marks a tier already
    /// passed.
    /// </summary>
    private Color32 yellow = new Color32(241, 190, 21, 255);
    private Color32 brown = new Color32(106, 57, 10, 255);
    
    /// <summary>
    /// CheckDailyVideoTime runs before UpdateData, so the count is reset before any counters are
    /// shown.
    /// </summary>
    private void Awake ()
    {
        Adunion4Unity.Instance.plusLog("NewTitleBarInfoWidget.Awake");
        CheckDailyVideoTime ();
        InitStore ();
        InitArchivement ();
        UpdateData ();
    }

    public override void Start ()
    {
        base.Start ();
        ParticleConstant.ShowEffectItemLight (btnCoin.gameObject, btnCoin.imgFG.GetComponent<UIWidget> ());
        ParticleConstant.ShowEffectItemLight (btnN2O.gameObject, btnN2O.imgFG.GetComponent<UIWidget> ());
        PanelStore.gameObject.SetActive(false);
    }


    private void Update ()
    {
    }

    /// <summary>
    /// 道具商店
    /// </summary>
    private void InitStore ()
    {	

        //----------商店列表数据生成----------
        UIPanel uiPanel = this.gameObject.GetComponent<UIPanel>();
        List<ShopInfo> data = ShopInfoManager.GetShopInfoByShopType(ShopInfoManager.ShopType.SHOP_COIN.ToString());
        for (int i = 0; i < data.Count; i++)
        {
            // Coin goods are indexed from 0, in ShopInfoManager's order.
            ItemNewStoreGoodsWidget goodItem = ItemNewStoreGoodsWidget.Create(parentController, containerShopItems, data[i], i, new UIEventListener.VoidDelegate(BuySuccess));
            if (null != uiPanel)
			{
				// Each item's own UIPanel takes this widget's panel depth so the goods draw on the
				// same layer. The step is skipped when this object has no UIPanel.
				goodItem.gameObject.GetComponent<UIPanel>().depth = uiPanel.depth;
			}
        }


        List<ShopInfo> data2 = ShopInfoManager.GetShopInfoByShopType(ShopInfoManager.ShopType.SHOP_N2O.ToString());
        for (int i = 0; i < data2.Count; i++)
        {
            // N2O goods share the same container and are indexed from 3 however many coin goods
            // there are, so the second N2O item gets index 4.
            ItemNewStoreGoodsWidget goodItem = ItemNewStoreGoodsWidget.Create(parentController, containerShopItems, data2[i], i + 3, new UIEventListener.VoidDelegate(BuySuccess));
            if (null != uiPanel)
            {
                goodItem.gameObject.GetComponent<UIPanel>().depth = uiPanel.depth;
            }
        }

		// The three tier labels match the rewardCoins values in RefreshGetCoins: index 0 is paid
		// at count 3, index 1 at count 2, index 2 at count 1.
		labelShopFreeCoins [0].text = "1500";
		labelShopFreeCoins [1].text = "2000";
		labelShopFreeCoins [2].text = "2500";
		btnCloseShop.SetDelegate (HideStore);

		// Both counters open one shared store panel.
		btnN2O.SetDelegate(ShowStore);
		btnCoin.SetDelegate(ShowStore);
    }

    private void InitArchivement ()
    {
        btnArchivement.SetLabel (ArchiveInfoManager.SkillPoint + "");
        btnArchivement.SetFGImg (ArchiveInfoManager.GetCurrentArchivement ().Icon);
        btnArchivement.SetDelegate (ShowArchivement);
    }

    
    /// <summary>
    /// Passed to every store item as its purchase callback. It closes the panels and re-reads the
    /// counters so a purchase shows up at once.
    /// </summary>
    private void BuySuccess(GameObject obj)
    {
        HideAllPanels();
        UpdateData(null);
    }

    public void UpdateData (GameObject obj = null)
    {
        btnN2O.SetLabel (GameSettings.CountN2O+"");
        btnCoin.SetLabel (GameSettings.CountCoin+"");
        btnArchivement.SetLabel (ArchiveInfoManager.SkillPoint+"");
    }

    void GoBack (GameObject button)
    {
        // PopView is delayed 0.1 s through Invoke, which looks the method up by name, so renaming
        // GoBackInvoke would silently stop it.
        Invoke ("GoBackInvoke", 0.1f);
    }
    protected void GoBackInvoke ()
    {
        parentController.PopView ();
    }

    void ShowArchivement (GameObject button)
    {
        Adunion4Unity.Instance.plusLog("NewTitleBarInfoWidget.ShowArchivement");
        UMengConstant.CheckFirstRankView ();
        // HideAllPanels also calls HideArchivement, so an open achievement dialog is removed
        // before a new one is created.
        HideAllPanels ();
        ComponentConstant.CreateArchiveDialog (parentPanel, parentController, HideArchivement);

        Adunion4Unity.Instance.HiddenVideoIcon();
    }

    void HideArchivement (GameObject button)
    {
        Adunion4Unity.Instance.plusLog("NewTitleBarInfoWidget.HideArchivement");
        ComponentConstant.RemoveDialogArchive ();
        // The free-car icon comes back only while the garage is shown.
        if(GameData.IS_IN_GARAGE){
            Adunion4Unity.Instance.showFreeCarIcon();
        }
    }
	void ShowStore (GameObject button)
	{
        // GameObject.Find only returns active objects, so an already hidden DrawerAvatar is left
        // alone.
        if (GameObject.Find("DrawerAvatar") != null)
        {
            GameObject.Find("DrawerAvatar").SetActive(false);
        }
        Adunion4Unity.Instance.plusLog("NewTitleBarInfoWidget.ShowStore");
		Adjust.OnEvent ("8mz5ar");
		UMengConstant.CheckFirstCoinView ();
		UMengConstant.CheckFirstN2OView ();
		// HideAllPanels runs HideStore, which resets the button delegates, clears IS_STORE_OPEN
		// and hides the close button. The steps below must come after it to undo those changes.
		HideAllPanels ();

        PanelStore.gameObject.SetActive(true);
        PanelStore.In();
        
		btnN2O.SetDelegate (HideStore);
		btnCoin.SetDelegate (HideStore);		

		AudioUtil.PlaySoundEffect (soundMenu);
		// The tier display is rebuilt from the stored count each time the store opens.
		RefreshGetCoins (GameSettings.DailyFreeCoinsCount);
		btnCloseShop.gameObject.SetActive (true);
        GameData.IS_STORE_OPEN = true;
        Adunion4Unity.Instance.plusLog("NewTitleBarInfoWidget.ShowStore,IS_STORE_OPEN= " + GameData.IS_STORE_OPEN);
        Adunion4Unity.Instance.HiddenVideoIcon();
	}

	void HideStore (GameObject button)
	{
        Adunion4Unity.Instance.plusLog("NewTitleBarInfoWidget.HideStore");
        GameData.IS_STORE_OPEN = false;
        PanelStore.Out();
        // The panel stays active during Out so its shrink animation, driven by SwitchScaleWidget's
        // FixedUpdate, can still play.
        PanelStore.gameObject.SetActive(true);	

		btnN2O.SetDelegate (ShowStore);
		btnCoin.SetDelegate (ShowStore);		

		AudioUtil.PlaySoundEffect (soundMenu);
		btnCloseShop.gameObject.SetActive (false);

        // IS_STORE_OPEN was cleared at the top, so only IS_IN_GARAGE decides here.
        if (GameData.IS_IN_GARAGE&&!GameData.IS_STORE_OPEN)
        {
            Adunion4Unity.Instance.showFreeCarIcon();
        }

	}



    /// <summary>
    /// 关闭全部的panel
    /// </summary>
    public void HideAllPanels ()
    {
        HideArchivement (null);
        HideStore(null);
        
    }

    public void ShowBtnBack()
    {
        btnBack.gameObject.SetActive(true);
        // FindChild looks up the child by name. The back button and ImgHome are shown one at a
        // time, and the ImgHome step is skipped when no such child exists.
        if (transform.FindChild("ImgHome"))
        {
            transform.FindChild("ImgHome").gameObject.SetActive(false);
        }
    }

    public void HideBtnBack()
    {
        btnBack.gameObject.SetActive(false);
        if (transform.FindChild("ImgHome"))
        {
            transform.FindChild("ImgHome").gameObject.SetActive(true);
        }
    }
    
    public override void OutView ()
    {
        // OutView and InView shift by a fixed 100 units and track no state, so calls must be
        // paired. For example, two OutView calls and one InView leave the bar 100 units high.
        transform.localPosition += new Vector3 (0, 100, 0);
    }

    public override void InView ()
    {
        Debug.Log("InView");
        transform.localPosition -= new Vector3 (0, 100, 0);
    }

    /// <summary>
    /// After closing panels and running delBackToLastView, it refreshes every tagged title bar, not
    /// just this one.
    /// </summary>
    public void OnBack (GameObject obj)
    {
        InView ();
        HideAllPanels ();
        if (delBackToLastView != null) {
            delBackToLastView (null);
        }

        UpdateDataAfterGetReward ();
    }

    public void SetNeededController(AbstractController abstractController, CommonController commonController)
    {
        this.parentController = abstractController;
        this.commonController = commonController;
    }

    public void Init (AbstractController abstractController, CommonController commonController)
    {
        SetNeededController (abstractController, commonController);
    }

    /// <summary>
    /// The one-line, two-line and class-select header modes exclude each other. Each setter hides
    /// the other two, checking for null first.
    /// </summary>
    public void SetStateSingleLine (string label, UIEventListener.VoidDelegate delClick)
    {
        btnSingleLine.gameObject.SetActive (true);
        btnSingleLine.SetLabel (label);
        btnSingleLine.SetDelegate (delClick);
        if (btnDoubleLine != null) {
            btnDoubleLine.gameObject.SetActive (false);
        }
        if (panelClassSelect != null) {
            panelClassSelect.SetActive (false);
        }
    }

    public void SetStateDoubleLine (string labelTop, string labelBottom, UIEventListener.VoidDelegate delClick)
    {
        btnDoubleLine.gameObject.SetActive (true);
        btnDoubleLine.SetDelegate (delClick);
        labelBtnTop.text = labelTop;
        labelBtnBottom.text = labelBottom;
        if (btnSingleLine != null) {
            btnSingleLine.gameObject.SetActive (false);
        }
        if (panelClassSelect != null) {
            panelClassSelect.SetActive (false);
        }
    }

    public UIEventListener.VoidDelegate SetChangeClass (UIEventListener.VoidDelegate delC, UIEventListener.VoidDelegate delB, UIEventListener.VoidDelegate delA, UIEventListener.VoidDelegate delS)
    {
        panelClassSelect.SetActive (true);
        btnS.SetDelegate (delS);
        btnA.SetDelegate (delA);
        btnB.SetDelegate (delB);
        btnC.SetDelegate (delC);
        if (btnSingleLine != null) {
            btnSingleLine.gameObject.SetActive (false);
        }
        if (btnDoubleLine != null) {
            btnDoubleLine.gameObject.SetActive (false);
        }

        // The returned handler OnUiUpdate has an empty body.
        return this.OnUiUpdate;
    }
    
    void OnUiUpdate (GameObject obj)
    {
    }

    /// <summary>
    /// 这是一个静态方法，用来为UI类创建prefab实例
    /// 跳出函数后prefab会自动销毁，请将其赋予全局变量
    /// </summary> 
    public static void Create (GameObject panelRoot, AbstractController controller, CommonController commonController)
    {	
        // The prefab is loaded from Resources and placed at y = 300 under panelRoot, with the
        // root's scale and rotation. The prefab must carry a NewTitleBarInfoWidget for Init to
        // run.
        GameObject instance = (GameObject)Instantiate (Resources.Load ("Prefab/Component/TitleBarInfo"));
        // 将新的实例加入场景树
        instance.transform.parent = panelRoot.transform;
        // 设置位置
        instance.transform.localPosition = new Vector3 (0, 300, 0);
        // 继承缩放比例XD
        instance.transform.localScale = panelRoot.transform.localScale;
        // 继承旋转
        instance.transform.localEulerAngles = panelRoot.transform.localEulerAngles;
        // Set Needed Controller
        instance.GetComponent<NewTitleBarInfoWidget> ().Init (controller, commonController);
    }

    public static void UpdateDataAfterGetReward ()
    {
        // Update Coin And N2o
        GameObject[] titleBarInfos = GameObject.FindGameObjectsWithTag ("TitleBarInfo");
        if (titleBarInfos != null && titleBarInfos.Length > 0) {
            foreach (GameObject titleBarInfo in titleBarInfos) {
                if (titleBarInfo.GetComponent<NewTitleBarInfoWidget> () != null) {
                    titleBarInfo.GetComponent<NewTitleBarInfoWidget> ().UpdateData (null);
                }
            }
        }
    }

    private void ShowVideo (GameObject Button)
    {
        Debug.Log ("++++++showvideo++++++++++");
        Adunion4Unity.Instance.plusLog("NewTitleBarInfoWidget.ShowVideo");
        // The confirm dialog appears only when a video is available. Its message formats i18n
        // string 46 with rewardCoins.
        if(PlatformUtil.QX_HasVideo())
        {
            ComponentConstant.CreateDialog (null, parentPanel, this.GetComponentInParent<AbstractController> (), i18n.GetString (45), string.Format (i18n.GetString (46), rewardCoins), this.OnVideoConfirm, null);
        }
    }

    void OnVideoConfirm (GameObject go)
    {
        if(PlatformUtil.QX_HasVideo())
        {
            // Each reward tier sends its own tracking event. Any other value, including 0, sends
            // none.
            switch(rewardCoins)
            {
            case 1500:
                Adjust.OnEvent("r9ea0z");
                break;
            case 2000:
                Adjust.OnEvent("g7je92");
                break;
            case 2500:
                Adjust.OnEvent("cg2sbp");
                break;
            }

            Adunion4Unity.Instance.ShowVideoAd("25");
            // videoCallbackCommon is registered as the video callback. It always reports success,
            // so every callback pays rewardCoins.
            AdVedioCallBack.Instance.SetCallback(videoCallbackCommon);
        }
    }

    public void OnVideoClosed (string msg)
    {
        Debug.Log ("OnVideoClosed:" + msg);
        // Only the message "true" pays coins and lowers the count. Any other message just
        // refreshes the display.
        if (msg.Equals ("true")) {

            ToastWidget.Toast (String.Format ("get {0} coins", rewardCoins));
            GameSettings.AddCountCoin (rewardCoins);
            // Each rewarded view counts down from 3. For example, 3 becomes 2 and the offer moves
            // from 1500 to 2000. The count stays at 0 until CheckDailyVideoTime sets it to 3 on a
            // later day.
            if (GameSettings.DailyFreeCoinsCount > 0) {
                GameSettings.DailyFreeCoinsCount -= 1;
                if (GameSettings.DailyFreeCoinsCount == 0) {
                    GameSettings.DailyFreeCoinsCount = 0;
                    RefreshGetCoins (0);
                }
            } else {
                GameSettings.DailyFreeCoinsCount = 0;
                RefreshGetCoins (0);
            }
        }
        // For example, with the count at 2, a paid view lowers it to 1, and this call then offers
        // 2500 coins.
        RefreshGetCoins (GameSettings.DailyFreeCoinsCount);
        UpdateData (null);
    }

    /// <summary>
    /// Checks the daily video time.
    /// </summary>
    public void CheckDailyVideoTime ()
    {
        // 默认3 小于0不显示视频图标
        if ((DateTime.Now.Date - DateTime.Parse (GameSettings.SignInDataTime)).Days > 0) {
            GameSettings.DailyFreeCoinsCount = 3;
        }
        // Without video support the count is forced to 0, so the offer is never shown.
        if(!PlatformUtil.QX_HasVideo())
        {
            GameSettings.DailyFreeCoinsCount = 0;
        }
    }
    /// <summary>
    /// Refreshs the get coins.
    /// </summary>
    /// <param name="dailyFreeCoinsCount">Daily free coins count.</param>
    public void RefreshGetCoins (int dailyFreeCoinsCount)
    {
        Adunion4Unity.Instance.plusLog("NewTitleBarInfoWidget.RefreshGetCoins(dailyFreeCoinsCount)"+dailyFreeCoinsCount);
        // The mapping is 3 → 1500, 2 → 2000, 1 → 2500 and 0 → no offer. Any other count changes
        // nothing. Each case recolors only the current tier and the one before it, so it relies on
        // the state left by the case above it.
        switch (dailyFreeCoinsCount) {
        case 0:
            labelShopFreeCoins [2].color = yellow;
            imgShopFreeCoins [2].spriteName = "BgShopReward";

            btnDailyFreeCoin.label.text=string.Empty;

            rewardCoins = 0;
            // At count 0 the video button loses its handler and turns gray.
            btnDailyFreeCoin.SetDelegate(null);
            btnDailyFreeCoin.imgBG.spriteName="BgShopVideoGray";
            break;
        case 1:
            labelShopFreeCoins [2].color = brown;
			labelShopFreeCoins [1].color = yellow;
            imgShopFreeCoins [2].spriteName = "BgShopCurrentReward";
            imgShopFreeCoins [1].spriteName = "BgShopReward";
    
            rewardCoins = 2500;
            btnDailyFreeCoin.SetDelegate(ShowVideo);
            btnDailyFreeCoin.imgBG.spriteName="BgShopVideo";
            break;
        case 2:
            labelShopFreeCoins [1].color = brown;
			labelShopFreeCoins [0].color = yellow;
            imgShopFreeCoins [1].spriteName = "BgShopCurrentReward";
            imgShopFreeCoins [0].spriteName = "BgShopReward";

            rewardCoins = 2000;
            btnDailyFreeCoin.SetDelegate(ShowVideo);
            btnDailyFreeCoin.imgBG.spriteName="BgShopVideo";
            break;
        case 3:
            labelShopFreeCoins [0].color = brown;
            imgShopFreeCoins [0].spriteName = "BgShopCurrentReward";
            // Only case 3 writes the button text. Cases 1 and 2 keep whatever text is already
            // there.
            btnDailyFreeCoin.label.text="GET COINS";

            rewardCoins = 1500;
            btnDailyFreeCoin.SetDelegate(ShowVideo);
            btnDailyFreeCoin.imgBG.spriteName="BgShopVideo";
            break;
        }
    }


    public void videoCallbackCommon()
    {
        OnVideoClosed ("true");
    }
}
