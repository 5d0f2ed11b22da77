/*
 * Drives the garage screen with text commands and then checks its labels, the car table and how
 * the race is set up. Tests reach the garage from the menu, a level list or a race result, tap
 * buttons by name and read the shown car through Car, which follows whatever the garage currently
 * displays. Coins and ranked-event data are assigned straight to the game's static settings before
 * the taps that read them, so the order of those assignments and the Run calls matters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests : GameTest
{
    static CarInfo Car
    {
        get { return CarInfoManager.GetCurrentCarInfo(); }
    }

    /// <summary>
    /// The tests see btnBuy on a locked car and btnStart on an owned one, so either button being
    /// present means the garage is on screen.
    /// </summary>
    static bool InGarage
    {
        get { return Find("btnStart") != null || Find("btnBuy") != null; }
    }

    [Fact]
    public void OpensFromResultLevelListAndMenuWithTheCurrentCar()
    {
        // A time of 70 against 55, 60 and 65 loses the race, and the garage opened from that
        // result shows the car's name but no car model.
        Run("finish 70 55 60 65", "tap btnGarage");
        Assert.Equal("Camaro", Text("labelName"));
        Assert.Null(Find("carView"));
        Run("tap btnPrev");
        Assert.Equal("Shelby", Text("labelName"));
        // The two taps go to Camaro, then Tesla; back from this garage lands on a level list,
        // where Level2 is found.
        Run("tap btnNext", "tap btnNext", "back", "wait 1");
        Assert.NotNull(Find("Level2"));
        Run("back", "wait 1", "tap btnOffline", "tap Level1");
        // The car last shown, Tesla, is still selected when the garage opens again from Level1,
        // and here carView is present and names its model and paint.
        Assert.Equal("Tesla", Text("labelName"));
        Assert.Equal("V02 Paint 1", Text("carView"));
        Run("tap btnNext", "back", "wait 1", "back", "wait 1", "tap btnGarage");
        // Porsche 911 is picked, and leaving twice back to the menu keeps it for the menu's
        // garage.
        Assert.Equal("Porsche 911", Text("labelName"));
        Assert.Equal("Class C", Text("labelClass"));
    }

    [Fact]
    public void OnlyTheGarageOfALostRaceHidesTheCar()
    {
        Run("finish 70 55 60 65", "tap btnGarage");
        Assert.Null(Find("carView"));
        Run("back", "wait 1", "tap Level1");
        // Opened from a level instead of a lost result, the same garage shows the car model again.
        Assert.Equal("V01 Paint 1", Text("carView"));
    }

    [Fact]
    public void BuyingACarUnlocksItForGoodAndWantsCoins()
    {
        LaunchToMenu();
        Run("tap btnGarage", "tap btnNext", "tap btnBuy");
        // Buying without enough coins opens a dialog instead of unlocking, and cancelling leaves
        // the car locked.
        Assert.Equal("Not enough coins", Text("labelTitle"));
        Run("tap btnCancel");
        Assert.True(Car.IsLocked);
        GameSettings.CountCoin = 10000;
        Run("tap btnBuy");
        Assert.False(Car.IsLocked);
        Assert.NotNull(Find("btnStart"));
        Assert.Null(Find("btnBuy"));
        // 10000 coins less the price leaves 2000, so this car cost 8000.
        Assert.Equal("2000", Text("btnCoin"));
        // The relaunch rereads PlayerPrefs and the car table, so both the purchase and the
        // selection must have been saved.
        Launch();
        Run("tap btnGarage");
        Assert.Equal("Tesla", Text("labelName"));
        Assert.NotNull(Find("btnStart"));
    }

    [Fact]
    public void UpgradeRaisesAnOwnedCarToTheTop()
    {
        LaunchToMenu();
        // With the starting coins, upgrading the car reached by btnPrev only logs toast 104, and
        // its level stays 0.
        Run("tap btnGarage", "tap btnPrev", "tap btnUpgrade");
        Assert.True(Logged("Toast: " + i18n.GetString(104)));
        Assert.Equal(0, Car.CurrentMaxSpeedLevel);
        GameSettings.CountCoin = 16000;
        Run("tap btnNext", "tap btnUpgrade");
        Assert.True(Logged("Sound: soundUpgrade"));
        // Levels are stored from 0 and shown from 1, so stored level 1 reads Lv 2. Going from
        // 16000 to 15000 shows this upgrade cost 1000, and the next one is priced at 2000.
        Assert.Equal("Lv 2", Text("barSpeed/labelValue"));
        Assert.Equal("Speed 205", Text("barSpeed/labelItem"));
        Assert.Equal("Lv 2", Text("barAccele/labelValue"));
        Assert.Equal("2000 coins", Text("labelPrice"));
        Assert.Equal("15000", Text("btnCoin"));
        // Five more upgrades spend 14000 and bring speed and acceleration to stored level 5 (Lv
        // 6). That is the top, so no price is shown.
        Run("tap btnUpgrade", "tap btnUpgrade", "tap btnUpgrade", "tap btnUpgrade", "tap btnUpgrade");
        Assert.Equal(5, Car.CurrentMaxSpeedLevel);
        Assert.Equal(5, Car.CurrentAcceleLevel);
        Assert.Equal("Lv 6", Text("barSpeed/labelValue"));
        Assert.Equal("", Text("labelPrice"));
        Assert.Equal("1000", Text("btnCoin"));
    }

    [Fact]
    public void PaintIsPickedAndALockedOneFallsBackAtTheStart()
    {
        LaunchToMenu();
        Run("tap btnGarage", "tap btnPaint");
        // Paint labels count from 1 and object names from 0, so Paint2 is Paint 3.
        Assert.Equal("Paint 1", Text("Paint0"));
        Assert.Equal("Paint 4 (locked)", Text("Paint3"));
        Run("tap Paint2");
        Assert.Equal(2, Car.GetCurrentSelectedPaintIndex());
        Assert.Equal("V01 Paint 3", Text("carView"));
        // Starting the race resets the choice to paint 0, both in the car table and on the
        // player's racer, as the test name says for a locked paint.
        Run("tap btnStart");
        Assert.Equal(0, Car.GetCurrentSelectedPaintIndex());
        Assert.Equal(0, RaceManager.instance.registers[0].vehicle.paint.Index);
    }

    [Fact]
    public void StartSwapsACarOverTheLimitThenRacesTheLevel()
    {
        LaunchToMenu();
        GameSettings.CountCoin = 30000;
        // Six taps of btnNext from the level's first car reach Mercedes SLS, which is then bought
        // with the 30000 coins.
        Run("tap btnOffline", "tap Level1", "tap btnNext", "tap btnNext", "tap btnNext", "tap btnNext", "tap btnNext", "tap btnNext", "tap btnBuy");
        Assert.Equal("Mercedes SLS", Text("labelName"));
        // The first start swaps the car for Camaro and stays in the garage; only the second start
        // leaves for the race.
        Run("tap btnStart");
        Assert.Equal("Camaro", Text("labelName"));
        Assert.True(Logged("Toast: Switched to Camaro"));
        Assert.True(InGarage);
        Run("tap btnStart");
        Assert.False(InGarage);
        RaceRegister[] racers = RaceManager.instance.registers;
        Assert.Equal(1, RaceGhostManager.config.levelInfo.Id);
        // Level 1 sets the player on car 0, marked as hero, against three named opponents on cars
        // 2 to 4.
        Assert.Equal(new[] { "Player", "Blake", "Casey", "Drew" }, racers.Select(r => r.vehicle.name));
        Assert.Equal(new[] { 0, 2, 3, 4 }, racers.Select(r => r.vehicle.carInfo.Id));
        Assert.True(racers[0].vehicle.isHero);
    }

    [Fact]
    public void FreeN2OBeforeTheStartRacesAfterTheVideo()
    {
        LaunchToMenu();
        Run("tap btnGarage");
        // FreeN2OBeforeStart is called directly with null. Confirming the video and waiting 3
        // seconds gives 5 N2O and starts the race.
        Get<CarController>().FreeN2OBeforeStart(null);
        Run("tap btnConfirm", "wait 3");
        Assert.Equal(5, GameSettings.CountN2O);
        Assert.False(InGarage);
        Assert.NotNull(Get<RaceManager>());
    }

    [Fact]
    public void ARankedEventStartsItsMatchLevel()
    {
        LaunchToMenu();
        Run("tap btnGarage", "tap btnPaint", "tap Paint1");
        // Ranked mode, its event and its opponents are set as statics before the start; Launch
        // puts them back for the next test.
        SceneConstant.isAwardRank = true;
        AwardRankManager.CurrentEntity = new EntityAwardRank { matchId = 7, trackId = 50001, trackDir = 1, trackLap = 2 };
        AwardRankManager.CurrentAIInfo = new ResponseAIInfo { aiList = new List<EntityAwardRankAIInfo>
        {
            new EntityAwardRankAIInfo { aiName = "Ann", aiIcon = 2, carId = 30002, carPaint = 31011 },
            new EntityAwardRankAIInfo { aiName = "Bo", aiIcon = 3, carId = 30003, carPaint = 5 },
        } };
        Run("tap btnStart");
        LevelInfoMatch level = Assert.IsType<LevelInfoMatch>(RaceGhostManager.config.levelInfo);
        Assert.Equal(7, level.MatchId);
        // The event's trackId of 50001 is not passed through as is: the match level's TrackId
        // reads 0, while direction and laps are copied.
        Assert.Equal(0, level.TrackId);
        Assert.Equal(1, level.TrackDir);
        Assert.Equal(2, level.TrackLap);
        Assert.Same(AwardRankManager.CurrentEntity, RaceGhostManager.config.entity);
        RaceRegister[] racers = RaceManager.instance.registers;
        // There are three racers: the player and the two listed opponents. The player's paint is 0
        // even though Paint1 was picked in the garage.
        Assert.Equal(3, racers.Length);
        Assert.Equal(0, racers[0].vehicle.paint.Index);
        Assert.Equal("Ann", racers[1].vehicle.name);
        Assert.Equal("Tesla", racers[1].vehicle.carInfo.CarName);
        // The test expects Ann to drive Tesla with paint index 1 and Bo to use paint index 0.
        Assert.Equal(1, racers[1].vehicle.paint.Index);
        Assert.Equal(0, racers[2].vehicle.paint.Index);
    }

    [Fact]
    public void BackClosesTheShopElseReturnsWhereTheGarageOpened()
    {
        LaunchToMenu();
        Run("tap btnGarage", "back", "wait 1");
        Assert.NotNull(Find("btnOffline"));
        Assert.False(InGarage);
        Run("tap btnOffline", "tap Level1", "back", "wait 1");
        Assert.NotNull(Find("Level1"));
        Assert.False(InGarage);
        // Picking Level2 and then btnLevel moves to another level list, where Level3 appears.
        Run("tap Level2", "tap btnLevel");
        Assert.NotNull(Find("Level3"));
        Run("tap Level1");
        // The coin shop panel is opened directly, and the first back after it closes the shop but
        // keeps the garage open.
        Get<CarView>().titleBar.panelCoinShop.In();
        Run("wait 1", "back", "wait 1");
        Assert.True(InGarage);
    }

    [Fact]
    public void FreeRewardsSettingsDrawerAchievementsAndExit()
    {
        LaunchToMenu();
        Run("tap btnGarage", "tap btnFreeCoins");
        Assert.Equal("Free coins", Text("labelTitle"));
        Run("tap btnConfirm", "wait 2", "tap btnFreeN2O", "tap btnConfirm", "wait 2");
        // Free coins and free N2O each need a confirm and a wait, after which the test expects
        // 3000 coins and 5 N2O.
        Assert.Equal("3000", Text("btnCoin"));
        Assert.Equal("5", Text("btnN2O"));
        Run("tap btnSetting");
        Assert.NotNull(Find("btnMusic"));
        Run("back");
        Assert.Null(Find("btnMusic"));
        Assert.True(InGarage);
        CarView view = Get<CarView>();
        Run("tap btnUserInfo");
        // The avatar panel's anchor offset shows whether the panel is in or out. While it is in,
        // btnQuit closes it instead of asking to exit.
        Assert.Equal(view.panelAvatar.positionOffSetIn, view.panelAvatar.GetComponent<UIAnchor>().pixelOffset);
        Run("tap btnQuit");
        Assert.Equal(view.panelAvatar.positionOffSetOut, view.panelAvatar.GetComponent<UIAnchor>().pixelOffset);
        Run("tap btnArchive");
        Assert.StartsWith("Achievements", Text("labelTitle"));
        // With nothing else open, btnQuit asks to exit, and confirming sets Host.QuitRequested.
        Run("tap btnConfirm", "tap btnQuit");
        Assert.Equal("Exit", Text("labelTitle"));
        Run("tap btnConfirm");
        Assert.True(Host.QuitRequested);
    }
}
