/*
 * Drives the race result screen. Create instantiates the result prefab and passes the race
 * registers to Init, which finds the hero and calls AnalyzeResult once. AnalyzeResult sends
 * analytics, decides win or loss and stars by race type, saves a new record time, fills the view
 * and plays the matching sound. Awake wires the view's buttons to handlers that leave for other
 * scenes, restart the race (buying an exam ticket first when needed) or play a rewarded video, and
 * isWinner, set by AnalyzeResult, later picks which video reward is granted.
 */
using System;
using UnityEngine;


public class NewResultController : AbstractController
{
    private NewResultView resultView;
    private RaceRegister[] registers;
    private RaceRegister hero;
    private bool isPass;
    private int medalCount;
    private CarInfo carInfo;

    private bool isWinner;
	private UIEventListener.VoidDelegate delBack;
	public AudioClip resultAudio;
	public AudioClip winAudio;
	public AudioClip loseAudio;
	public AudioClip starAudio;
	
    private void Awake()
    {
        // Awake runs during the Instantiate in Create, so resultView and its delegates are ready
        // before Init calls AnalyzeResult.
        gameObject.name = "UI Root (2D)";
        resultView = GetComponent<NewResultView>();
        resultView.delBackToCarView = BackToCarView;
        resultView.delRetry = Retry;
        resultView.delContinue = Continue;
        resultView.delReturnToLevel = ReturnToLevel;
        resultView.delViewOnline = ShowOnlineView;
        resultView.delVideo = ShowVideoAds;
        // The back action does the same as the return-to-level button.
        delBack = ReturnToLevel;
    }

    private void Start()
    {
        PushView(this);
    }

    public override void Update() {
		base.Update ();	
	}

    private void BackToCarView(GameObject button)
    {
        // Tells the car scene it was entered from the result screen before switching to common
        // scene 1.
        CarController.entry = (int)CarController.EntryEnum.result;
        SceneConstant.ShowCommonScene(1);        
    }

    private void Continue(GameObject button)
    {
        Debug.Log("GameSettings.IsDemoLevelFinished" + GameSettings.IsDemoLevelFinished);
        // The first finish of the demo level marks it done and loads the main scene instead of the
        // usual navigation.
        if (!GameSettings.IsDemoLevelFinished)
        {
            GameSettings.IsDemoLevelFinished = true;
            Application.LoadLevel("MainScene");
            return;
        }
        else
        {
            // Exam results continue to common scene 2; all other levels return to level selection.
            if (LevelInfoManager.GetSelectedLevelInfo().ChapterId == LevelInfoManager.EXAM_CHAPTER)
            {
               
                SceneConstant.ShowCommonScene(2);
                return;
            }
            else
            {
                ReturnToLevel(null);
            }           
             
        }
    }

    private void ReturnToLevel(GameObject btn)
    {
        SceneConstant.ShowCommonScene(0);
    }

    private void RetrySuccess(string msg)
    {
        // Removes this screen and destroys its object; Unity carries out Destroy at the end of the
        // frame, so the rest of this method still runs.
        Remove();
        Destroy(gameObject);
        // An exam retry records the ticket purchase before the race restarts.
        if (LevelInfoManager.GetSelectedLevelInfo().ChapterId == LevelInfoManager.EXAM_CHAPTER)
        {
            LevelInfoManager.BuyExam(LevelInfoManager.GetSelectedLevelInfo().Id);
        }
        RaceManager.instance.raceUI.RestartRace();
    }

    private void Retry(GameObject button)
    {
        // Exam levels need a ticket for each attempt, bought through BuyInfoModel with
        // RetrySuccess as the success callback; with no fail callback, a cancelled or failed
        // purchase leaves this screen open.
        if (LevelInfoManager.GetSelectedLevelInfo().ChapterId == LevelInfoManager.EXAM_CHAPTER)
        {
            BuyInfoModel.Buy(LevelInfoManager.GetSelectedLevelInfo().TicketInfo.BuyInfo, this, RetrySuccess, null);
        }
        else
        {
            RetrySuccess(null);
        }
    }

    private void NextLevel(GameObject btn)
    {
        // When the next level ID would be the first exam level, the player returns to common scene
        // 0 instead of advancing into the exam.
        if (LevelInfoManager.GetSelectedLevelInfo().Id + 1 == LevelInfoManager.GetExamChapter().LevelInfos[0].Id)
        {
            SceneConstant.ShowCommonScene(0);
            return;
        }
        LevelInfoManager.SetSelectedLevelInfo(LevelInfoManager.GetSelectedLevelInfo().Id + 1);

        LevelInfo current = LevelInfoManager.GetSelectedLevelInfo();
        VehicleInfo heroVehicle = new VehicleInfo(true, GameSettings.HeroName, GameSettings.HeroHead, CarInfoManager.GetCurrentCarInfo(), null);
        AIInfo[] aiInfos = AIInfoManager.GetAIInfosByLevelId(current.Id);

        // The racer count is the level's AI opponents plus the hero.
        RaceGhostManager.StartNormalLevel(RaceConfig.GetLevelConfig(current, heroVehicle), heroVehicle, aiInfos.Length + 1, true);
    }

    private void Init(RaceRegister[] registers)
    {
        this.registers = registers;
        // Picks the racer flagged as hero; if several are flagged the last one is kept, and
        // AnalyzeResult needs one to be present.
        for (int i = 0; i < this.registers.Length; i++)
        {
            RaceRegister racer = registers[i];
            if (racer.vehicle.isHero)
            {
                hero = racer;
                carInfo = racer.vehicle.carInfo;
            }
        }

        AnalyzeResult();
    }

    //播放弹出星星的音效
    protected void PlayStarSound() {
        NGUITools.PlaySound(starAudio, NGUITools.soundVolume);
    }

    /// <summary>
    /// Each event is sent once: the FPSR event per level GID, only for the exam chapter and chapter
    /// 0, and the FPSC event once overall, each guarded by a PlayerPrefs flag.
    /// </summary>
    private void UpdateResultUMeng()
    {
        LevelInfo current = LevelInfoManager.GetSelectedLevelInfo();
        if (current.ChapterId == LevelInfoManager.EXAM_CHAPTER || current.ChapterId == 0)
        {
            string flag = "FPSR" + current.GID;
            if (PlayerPrefs.GetInt(flag, 0) == 0)
            {
                PlayerPrefs.SetInt(flag, 1);
                UMengConstant.OnEvent("FPSR", string.Format("{0}_FPS_{1}_{2}", current.GID, UMengConstant.FormatFPS(FPSCounter2.minimumFPS, FPSCounter2.averageFPS), QualityManager.GetQualityLevel()));
            }
        }
        if (PlayerPrefs.GetInt("FPSC", 0) == 0)
        {
            PlayerPrefs.SetInt("FPSC", 1);
            UMengConstant.OnEvent("FPSC", string.Format("FPS_{0}_{1}_{2}", UMengConstant.FormatFPS(QualityManager.minimumFPS, QualityManager.averageFPS), UMengConstant.FormatFPS(FPSCounter2.minimumFPS, FPSCounter2.averageFPS), QualityManager.GetQualityLevel()));
        }
    }

    private void AnalyzeResult()
    {
        UpdateResultUMeng();

        LevelInfo current = LevelInfoManager.GetSelectedLevelInfo();
        Adjust.EndLevel(current.Id);
        if (current.ChapterId != LevelInfoManager.EXAM_CHAPTER)
        {
            if(current.Id == 0)
            {
                Adjust.OnEvent("myatag");
            }
            
        }

        // Counts above 10 are reported as 10, and smaller ones are zero-padded to two digits, so 7
        // N2O uses send GID_N2_07.
        if (hero.TotalN2OFireCount > 10)
        {
            UMengConstant.OnEvent("Tool", string.Format("{0}_N2_{1}", current.GID, "10"));
        }
        else
        {
            UMengConstant.OnEvent("Tool", string.Format("{0}_N2_{1}", current.GID, string.Format("{0:D2}", hero.TotalN2OFireCount)));
        }

        if (hero.TotalCrashRoadCount > 10)
        {
            UMengConstant.OnEvent("Crash", string.Format("{0}_Crash_{1}", current.GID, "10"));
        }
        else
        {
            UMengConstant.OnEvent("Crash", string.Format("{0}_Crash_{1}", current.GID, string.Format("{0:D2}", hero.TotalCrashRoadCount)));
        }

        // Only control way and drive view values 0 and 1 send an event; other values send nothing.
        if (GameSettings.ControlWay == 0)
        {
            UMengConstant.OnEvent("Drive", string.Format("{0}_GS", current.GID));
        }
        else if (GameSettings.ControlWay == 1)
        {
            UMengConstant.OnEvent("Drive", string.Format("{0}_TS", current.GID));
        }


        if (GameSettings.DriveView == 0)
        {
            UMengConstant.OnEvent("Drive", string.Format("{0}_Near", current.GID));
        }
        else if (GameSettings.DriveView == 1)
        {
            UMengConstant.OnEvent("Drive", string.Format("{0}_Far", current.GID));
        }

        // When isAwardRank is set, the award-rank flow below runs instead, with no stars, record
        // saving or progress update.
        if (!SceneConstant.isAwardRank)//正常关卡流程
        {
            // Set on every normal result, win or lose, before the outcome is decided.
            GameSettings.MaxRaceLevelPassed = current.GID;
            LevelInfoManager.UseExam(current.Id);
            NGUITools.PlaySound(resultAudio, NGUITools.soundVolume);

            isWinner = false;
            bool isFirstSWin = false;
            int star = 0;

            // Type 0 needs a top-three place, type 1 needs only finishedStatus 0, and type 2 needs
            // finishedStatus 0 and a top-two place; stars are given only outside the exam chapter.
            switch (current.RaceType.Id)
            {
                case 0:
                    if (hero.standing < 3)
                    {
                        isWinner = true;
                        if (current.ChapterId != LevelInfoManager.EXAM_CHAPTER)
                        {
                            // standing is zero-based, so first place gives 3 stars, second 2 and
                            // third 1.
                            star = 3 - hero.standing;
                            // isFirstSWin marks a win on a level whose UnlockStars is still 0.
                            if (current.UnlockStars == 0)
                            {
                                isFirstSWin = true;
                            }
                        }
                    }
                    break;
                case 1:
                    if (hero.finishedStatus == 0)
                    {
                        isWinner = true;
                        if (current.ChapterId != LevelInfoManager.EXAM_CHAPTER)
                        {
                            // Example: with thresholds 60 and 90, a time of 75 is not under 60 but
                            // is under 90, so it gets 2 stars; 90 or more gets 1.
                            if (hero.totalTime < current.TimeLimitPassStandard[0])
                            {
                                star = 3;
                            }
                            else if (hero.totalTime < current.TimeLimitPassStandard[1])
                            {
                                star = 2;
                            }
                            else
                            {
                                star = 1;
                            }

                            if (current.UnlockStars == 0)
                            {
                                isFirstSWin = true;
                            }
                        }
                    }
                    break;
                case 2:
                    if (hero.finishedStatus == 0 && hero.standing < 2 )
                    {
                        isWinner = true;
                        if (current.ChapterId != LevelInfoManager.EXAM_CHAPTER)
                        {
                            // Here standing is 0 or 1, giving 3 or 2 stars.
                            star = 3 - hero.standing;
                            if (current.UnlockStars == 0)
                            {
                                isFirstSWin = true;
                            }
                        }
                    }
                    break;
            }

            // An exam is won only by finishing first, whatever the race-type rule decided.
            if (current.ChapterId == LevelInfoManager.EXAM_CHAPTER)
            {
                if (hero.standing != 0)
                {
                    isWinner = false;
                }
            }


            //处理赛车记录
            float recordTime = current.RecordTime;
            if (isWinner)
            {
				// A record of 0 or less means none is stored, so any winning time is saved;
				// otherwise only a faster time replaces it.
				if (recordTime <= 0 || hero.totalTime < recordTime)
				{
					current.SaveRecord(hero);
				}
            }


            // The place is passed one-based for display.
            resultView.UpdateResult(isWinner, hero.standing + 1, hero, registers, isFirstSWin, star);


			if (isWinner)
			{
                // The won exam or level ID is remembered so that ShowOnlineView can pass it as the
                // other tab's ID.
                if(current.ChapterId == LevelInfoManager.EXAM_CHAPTER)
				{
                    ViewOnline.CurrentExam = current.Id;
                }
                else
                {
                    ViewOnline.CurrentLevel = current.Id;
                } 
				NGUITools.PlaySound(winAudio, NGUITools.soundVolume);

				OnlineController.Instance.UpdateAll();
			}
			else
			{
				NGUITools.PlaySound(loseAudio, NGUITools.soundVolume);	
			}
        }
        else //领取冠军奖励渠道,特殊处理
        {
            // Award-rank flow: it is a win only when there is no record yet or the hero beats it,
            // and nothing is saved.
            isWinner = false;

            float recordTime = current.RecordTime;
            if (recordTime <= 0 || hero.totalTime < recordTime)
            {
                isWinner = true;
            }

            if (isWinner)
            {
                NGUITools.PlaySound(winAudio, NGUITools.soundVolume);
            }
            else
            {
                NGUITools.PlaySound(loseAudio, NGUITools.soundVolume);	
            }

            resultView.UpdateResult(isWinner, hero.standing + 1, hero, registers, false, 0);
        }

        // Both flows end by requesting an interstitial tagged with the outcome.
        if (isWinner)
        {
            PlatformUtil.QX_ShowInterstitial("success");
        }
        else
        {
            PlatformUtil.QX_ShowInterstitial("fail");
        }
    }


    private void RateGame(GameObject go)
    {
    }

    /// <summary>
    /// Opens the online view on the exam or level tab for the selected level and passes the
    /// remembered ID for the other tab.
    /// </summary>
    private void ShowOnlineView(GameObject go)
    {
        if (LevelInfoManager.GetSelectedLevelInfo().ChapterId == LevelInfoManager.EXAM_CHAPTER)
        {
            ViewOnline.Show(null, resultView.parentPan, ViewOnline.TabEnum.Exam, ViewOnline.CurrentLevel, LevelInfoManager.GetSelectedLevelInfo().Id);
        }
        else
        {
            ViewOnline.Show(null, resultView.parentPan, ViewOnline.TabEnum.Level, LevelInfoManager.GetSelectedLevelInfo().Id, ViewOnline.CurrentExam);
        }
    }

    /// <summary>
    /// Runs delBack, which Awake sets to ReturnToLevel.
    /// </summary>
    public override void Back(GameObject button) {
		delBack(button);
	}

    /// <summary>
    /// Init runs right after instantiation, so the result is already analyzed when the caller gets
    /// the controller.
    /// </summary>
    public static AbstractController Create(RaceRegister[] registers)
    {	
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/View/NewViewResult"));
        go.GetComponent<NewResultController>().Init(registers);
        return go.GetComponent<NewResultController>();
    }
 
    /// <summary>
    /// 请求视频广告
    /// </summary>
    /// <param name="button"></param>
    public void ShowVideoAds(GameObject button)
    {
        // Starts only when a video is available, and the callback registered after it always
        // reports completion.
        if (PlatformUtil.QX_HasVideo())
        {
            Adunion4Unity.Instance.ShowVideoAd("20");
            AdVedioCallBack.Instance.SetCallback(videoCallbackCommon);
        }
    }

    /// <summary>
    /// 视频关闭的回调,msg为"true"时发放奖励
    /// </summary>
    /// <param name="msg"></param>
    public void OnVideoClosed(string msg)
    {
        // Only the string true grants a reward: a winner gets the last result's coins and skill
        // points, and a loser gets 3 N2O; the video button is hidden in every case.
        if (msg.Equals("true"))
        {
            if (isWinner)
            {
				ToastWidget.Toast(resultView.parentPan, "get " + GameData.VAL_LAST_RESULT_COIN + " coins \nget " + GameData.VAL_LAST_RESULT_EXP + "skill points"); 
                GameSettings.AddCountCoin(GameData.VAL_LAST_RESULT_COIN);
                ArchiveInfoManager.AddSkillPoint(GameData.VAL_LAST_RESULT_EXP);
            }
            else
            {
                ToastWidget.Toast(resultView.parentPan, "get 3 N2Os ");
                GameSettings.AddCountN2O(3);
            }

        }
        resultView.ShowVideoButton(false, string.Empty, string.Empty);
    }


    /// <summary>
    /// 视频回调
    /// </summary>
    public void videoCallbackCommon()
    {
        // Every callback counts as a finished video, so the reward is always granted.
        OnVideoClosed("true");
    }
}
