/*
 * Holds the main-menu widgets and the handler delegates that MainController assigns in Awake.
 * Start binds each delegate to its button, sets labels from numeric ids or literal text, and shows
 * the user's avatar and name. It also hides widgets based on the language, the channel id and
 * whether delMoreGame was set. Update reapplies the online button's visibility every frame, and
 * PlayBackgroundMusic starts or stops the tagged background audio according to MusicSwitch.
 */
using UnityEngine;

public class MainView : AbstractView
{
	public LabelButtonWidget btnAbout;
	public LabelButtonWidget btnHelp;
	public LabelButtonWidget btnQuit;
	public LabelButtonWidget btnSetting;
	public LabelButtonWidget btnService;
	public LabelButtonWidget btnGarage;
    public LabelButtonWidget btnExam;
	public LabelButtonWidget btnOffline;
	public LabelButtonWidget btnMoreGame;

	public NewTitleBarInfoWidget titleBar;

	public LabelButtonWidget btnAwardRank;
	public LabelButtonWidget btnArchive;
	public LabelButtonWidget btnUserInfo;
    public LabelButtonWidget btnSuperGift;
    public LabelButtonWidget btnGiftFirst;
    public LabelButtonWidget btnOnline;
    public LabelButtonWidget btnRate;
    public LabelButtonWidget btnRemoveAds;

	public GameObject panelMain;
	
	public DrawerAnimationWidget panelAvatar;
	public DrawerAvatar drawerAvatar;
	
	/// <summary>
	/// These fields must be set before Start runs, since Start passes their current values to the
	/// buttons and later reassignments do not reach them. delOnline is the exception, because
	/// UpdateBtnVideo binds it again on every frame.
	/// </summary>
	public UIEventListener.VoidDelegate delAbout;
	public UIEventListener.VoidDelegate delHelp;
	public UIEventListener.VoidDelegate delQuit;
	public UIEventListener.VoidDelegate delSetting;
	public UIEventListener.VoidDelegate delOffline;
	public UIEventListener.VoidDelegate delShowGarage;
    public UIEventListener.VoidDelegate delExam;
	public UIEventListener.VoidDelegate delService;
	public UIEventListener.VoidDelegate delMoreGame;
    public UIEventListener.VoidDelegate delOnline;
    public UIEventListener.VoidDelegate delRate;
	public UIEventListener.VoidDelegate delAwardRank;

    public AudioClip soundContinue;
    public GameObject logoSmall2;
    public GameObject logoSmall;
	void Start(){

        // The online button starts hidden; UpdateBtnVideo runs every frame and shows it again
        // while ShouldShowFreeCoins returns true, unless the user is blacklisted.
        btnOnline.gameObject.SetActive(false);
		btnAbout.SetDelegate (delAbout);
		btnAbout.SetLabel (246);

		btnQuit.SetDelegate (delQuit);
		btnQuit.SetLabel (68);

		btnSetting.SetDelegate (delSetting);
		btnSetting.SetLabel (263);

		btnHelp.SetDelegate (delHelp);
        btnOffline.SetDelegate(delOffline);
        btnOffline.SetLabel ("Career");

        btnExam.SetDelegate(delExam);
		btnExam.SetLabel ("Level");
        btnRemoveAds.SetLabel("Remove Ads");

        btnGarage.SetDelegate(delShowGarage);

		btnService.SetDelegate (delService);

		btnArchive.SetLabel (ArchiveInfoManager.SkillPoint.ToString());
		btnArchive.SetFGImg (ArchiveInfoManager.GetCurrentArchivement().Icon);
		btnUserInfo.SetLabel (GameSettings.HeroName);
		btnUserInfo.SetFGImg ("Avatar_" + GameSettings.AvatarIndex);
		// The button is shown only when delMoreGame was assigned, and SetDelegate is called either
		// way.
		if (delMoreGame != null)
		{
			btnMoreGame.gameObject.SetActive(true);
		}
		else
		{
			btnMoreGame.gameObject.SetActive(false);
		}
		btnMoreGame.SetDelegate(delMoreGame);
        btnRate.SetLabel(48);
		btnRate.SetDelegate (delRate);
		// UpdateBtnVideo reapplies this blacklist test on every frame, so this branch only sets
		// the initial label and binding.
		if (OnlineSettings.IsBlackUser()) {
            btnOnline.gameObject.SetActive(false);
		}
		else{
            btnOnline.SetDelegate (delOnline);
            btnOnline.SetLabel (45);
			}

        // logoSmall2 is hidden when the channel id starts with "103".
        if (Payment.GetWMChannelID().StartsWith("103"))
        {
            logoSmall2.SetActive(false);
        }
        // Any language other than 0 hides both logos and the service button, and refreshes the
        // video button right away.
        if (i18n.CurrentLanguage != 0) 
        {
            logoSmall.SetActive(false);
            logoSmall2.SetActive(false);
            btnService.gameObject.SetActive(false);
                UpdateBtnVideo();
        }
	}
    void Update()
    {
        UpdateBtnVideo();
    }
	public static bool ShouldShowFreeCoins()
	{
		// Always returns true, so UpdateBtnVideo depends only on the blacklist check.
		return true;
	}

	public static bool ShouldShowFreeN2O()
	{
		// Returns true exactly when QX_HasVideo does.
		if (PlatformUtil.QX_HasVideo())
		{
			return true;
		}
		return false;
	}

	public void UpdateBtnVideo()
	{
		if (ShouldShowFreeCoins() && !OnlineSettings.IsBlackUser())
		{
			// The event is sent only when the button goes from inactive to active. Start hides it,
			// so the first update sends the event once, and later frames find it already active.
			if (!btnOnline.gameObject.activeSelf)
			{
				Adjust.OnEvent("16etht");
			}
			btnOnline.gameObject.SetActive(true);
			btnOnline.SetDelegate(delOnline);
		}
		else
		{
			btnOnline.gameObject.SetActive(false);
		}
	}
    public void PlayBackgroundMusic()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("SoundBackground");
        
        if (null != obj)
        {
            // With MusicSwitch 1 the audio plays if it is stopped, and with 0 it stops if it is
            // playing. Any other value, or a missing tagged object, changes nothing.
            switch (GameSettings.MusicSwitch)
            {
                case 1:
                    {
                        if (!obj.audio.isPlaying)
                        {
                            obj.audio.Play();
                        }
                    }
                    break;
                case 0:
                    {
                        if (obj.audio.isPlaying)
                        {
                            obj.audio.Stop();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

    }
}
