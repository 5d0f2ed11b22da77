/*
 * Checks the main menu: the demo race on first launch, the profile and daily sign-in on later
 * launches, the pages and dialogs the menu opens, and the scenes its buttons lead to. Tests reach
 * the menu with LaunchToMenu, tap buttons by name, and read labels, button sprites and the avatar
 * drawer's anchor offset through two helpers. Some tests change saved settings and call Launch
 * again to see how the next start of the game treats them.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Returns the sprite name of the widget's foreground image, such as the avatar shown on
    /// btnUserInfo.
    /// </summary>
    static string Img(string path)
    {
        return Find(path).GetComponent<LabelButtonWidget>().imgFG.spriteName;
    }

    /// <summary>
    /// Returns the x offset of the avatar drawer's anchor; the tests expect 0 when it is open and
    /// -600 when it is closed.
    /// </summary>
    static float Drawer()
    {
        return Get<MainView>().drawerAvatar.GetComponent<UIAnchor>().pixelOffset.x;
    }

    [Fact]
    public void FirstLaunchRacesDemoThenMenuShowsProfileAndSignsInOncePerDay()
    {
        // The base constructor's first launch starts the demo race on level 0 instead of the menu.
        Assert.Equal(0, RaceGhostManager.config.levelInfo.Id);
        Assert.NotNull(Get<RaceManager>());
        Assert.Null(Get<MainView>());
        GameSettings.HeroName = "Ann";
        GameSettings.AvatarIndex = 3;
        ArchiveInfoManager.AddSkillPoint(35);
        log.GetStringBuilder().Clear();
        LaunchToMenu();
        Assert.Equal("Ann", Text("btnUserInfo"));
        Assert.Equal("Avatar_3", Img("btnUserInfo"));
        Assert.Equal("35", Text("btnArchive"));
        Assert.Equal("Archive_2", Img("btnArchive"));
        Assert.Equal("Career", Text("btnOffline"));
        Assert.Equal("Exit", Text("btnQuit"));
        // Nothing starts the game server in these tests, so the user info request fails and the
        // failure is logged.
        Assert.True(Logged("request User info fail"));
        Assert.Null(Find("labelDetail"));
        // Yesterday's date with 3 sign-in days shows the day 3 dialog. Confirming stores today's
        // date and raises the count to 4.
        GameSettings.SignInDataTime = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        GameSettings.LoginDayCount = 3;
        Launch();
        Assert.Equal("Day 3 of your sign-in.", Text("labelDetail"));
        Run("tap btnConfirm");
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), GameSettings.SignInDataTime);
        Assert.Equal(4, GameSettings.LoginDayCount);
        Launch();
        Assert.Null(Find("labelDetail"));
        // The test expects no dialog for a date long past when the count is 0.
        GameSettings.SignInDataTime = "2000-01-01";
        GameSettings.LoginDayCount = 0;
        Launch();
        Assert.Null(Find("labelDetail"));
    }

    [Fact]
    public void PastTheDateTheMenuWiresNothingAndQuits()
    {
        // deadTime is a private static field of Constant, which is not among the fields Launch
        // resets, so the finally block restores it for later tests.
        FieldInfo field = typeof(Constant).GetField("deadTime", BindingFlags.NonPublic | BindingFlags.Static);
        object date = field.GetValue(null);
        try
        {
            field.SetValue(null, DateTime.Now.Date.AddDays(-1));
            LaunchToMenu();
            Assert.True(Host.QuitRequested);
            // The menu view still exists, but when the date has passed delAbout is never set.
            Assert.Null(Get<MainView>().delAbout);
        }
        finally
        {
            field.SetValue(null, date);
        }
    }

    [Fact]
    public void PagesOpenOverTheMenuAndCloseBackToIt()
    {
        LaunchToMenu();
        // Each page closes its own way: btnClose for About and Settings, back for Help and
        // Service.
        foreach ((string button, string title, string close) in new[] { ("btnAbout", "About", "tap btnClose"), ("btnHelp", "Help", "back"), ("btnService", "Service", "back"), ("btnSetting", "Settings", "tap btnClose") })
        {
            Run("tap " + button);
            Assert.Equal(title, Text("labelTitle"));
            if (button == "btnSetting")
            {
                Run("tap btnMusic", "tap btnControl", "tap btnView");
                // One tap each turns music off and sets the control and view settings to 1.
                Assert.Equal((0, 1, 1), (GameSettings.MusicSwitch, GameSettings.ControlWay, GameSettings.DriveView));
                Assert.Equal("Music: off", Text("btnMusic"));
                Assert.True(Logged("Music stops: SoundBackground"));
            }
            Run(close);
            Assert.Null(Find("labelTitle"));
            Assert.NotNull(Find("ViewMain"));
        }
        // Back on the bare menu asks whether to leave the game.
        Run("back");
        Assert.Equal("Do you want to leave the game?", Text("labelDetail"));
    }

    [Fact]
    public void CareerLevelAndGarageOpenTheCommonScene()
    {
        LaunchToMenu();
        Run("tap btnOffline");
        // The career list has no Level4; the exam list opened further down does have it but not
        // Level1.
        Assert.Null(Find("Level4"));
        Run("tap Level1");
        Assert.Equal(1, LevelInfoManager.GetSelectedLevelInfo().Id);
        Assert.Equal("V01 Paint 1", Text("carView"));
        Run("back");
        Assert.NotNull(Find("Level1"));
        Run("back");
        Assert.NotNull(Find("ViewMain"));
        Run("tap btnExam");
        Assert.Null(Find("Level1"));
        Run("tap Level4");
        // Opening Level4 from the exam list sets the garage entry to exam. Back then returns to
        // the exam list, where Level5 is found.
        Assert.Equal((int)CarController.EntryEnum.exam, CarController.entry);
        Run("back");
        Assert.NotNull(Find("Level5"));
        Run("back", "tap btnGarage");
        Assert.Equal("Camaro", Text("labelName"));
        Run("back");
        Assert.NotNull(Find("ViewMain"));
    }

    [Fact]
    public void AvatarDrawerAndAchievements()
    {
        LaunchToMenu();
        Run("tap btnUserInfo");
        Assert.Equal(0f, Drawer());
        Run("back");
        Assert.Equal(-600f, Drawer());
        Assert.Null(Find("labelDetail"));
        // Picking an avatar in the drawer and closing it stores index 1 and updates btnUserInfo's
        // sprite.
        Run("tap btnUserInfo", "tap btnAvatar", "tap DrawerAvatar/btnClose");
        Assert.Equal(1, GameSettings.AvatarIndex);
        Assert.Equal("Avatar_1", Img("btnUserInfo"));
        Assert.Equal(-600f, Drawer());
        // btnArchive, tapped with the drawer open, closes the drawer and shows the achievements
        // with 0 skill points.
        Run("tap btnUserInfo", "tap btnArchive");
        Assert.Equal(-600f, Drawer());
        Assert.Equal("Achievements: skill points 0", Text("labelTitle"));
        Run("tap btnConfirm");
        Assert.Null(Find("labelTitle"));
        // After btnCoin opens the store, the drawer stays closed when btnUserInfo is tapped.
        Run("tap btnCoin", "tap btnUserInfo");
        Assert.True(GameData.IS_STORE_OPEN);
        Assert.Equal(-600f, Drawer());
    }

    [Fact]
    public void WatchedVideoGivesCoins()
    {
        LaunchToMenu();
        int coins = GameSettings.CountCoin;
        Run("tap btnOnline");
        Assert.Equal("Watch a video to get 1000 coins?", Text("labelDetail"));
        Run("tap btnConfirm");
        // VAL_VIDEO_COIN is the 1000 named in the dialog, and it is added once on confirm.
        Assert.Equal(coins + GameData.VAL_VIDEO_COIN, GameSettings.CountCoin);
        Assert.Equal(GameSettings.CountCoin.ToString(), Text("btnCoin"));
    }

    [Fact]
    public void RemoveAdsUnpaidShowsFailure()
    {
        LaunchToMenu();
        int coins = GameSettings.CountCoin;
        // Launch sets AdPayCallback.Paid to false, so the payment for item 2 fails and the coins
        // are unchanged.
        Run("tap btnRemoveAds");
        Assert.Equal("Remove Ads", Text("labelTitle"));
        Run("tap btnConfirm");
        Assert.True(Logged("[pay] item 2 unpaid"));
        Assert.Equal("Payment failed", Text("labelTitle"));
        Assert.Equal(coins, GameSettings.CountCoin);
    }

    [Fact]
    public void GiftsOpenTheirDialogsAndAGotGiftHidesItsButton()
    {
        LaunchToMenu();
        Run("tap btnGiftFirst");
        Assert.Equal("First gift: 20000 coins", Text("labelTitle"));
        Assert.StartsWith("Get 20000 coins.\n", Text("labelDetail"));
        Run("tap btnCancel", "tap btnSuperGift");
        Assert.Equal("Big gift: 200000 coins", Text("labelTitle"));
        // With Paid set to true, the big gift is bought: shop entry 75 is marked as got and its
        // button is removed.
        AdPayCallback.Paid = true;
        Run("tap btnConfirm");
        Assert.True(ShopInfoData.datas[75].IsGot);
        Assert.Null(Find("btnSuperGift"));
        // Marking entry 73 as got before a relaunch hides the first gift button.
        ShopInfoData.datas[73].IsGot = true;
        Launch();
        Assert.Null(Find("btnGiftFirst"));
    }

    [Fact]
    public void BackAsksToExit()
    {
        LaunchToMenu();
        // Cancel closes the exit dialog and keeps the game running.
        Run("back", "tap btnCancel");
        Assert.False(Host.QuitRequested);
        Assert.Null(Find("labelDetail"));
        Run("back", "tap btnConfirm");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void MusicPlaysOnAcrossMenuVisits()
    {
        LaunchToMenu();
        Run("tap btnOffline", "back", "wait 1");
        Assert.NotNull(Find("btnOffline"));
        // After a visit to the career list and back, the background music source is still playing.
        Assert.True(GameObject.FindGameObjectWithTag("SoundBackground").audio.isPlaying);
    }
}
