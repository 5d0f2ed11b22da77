/*
 * Checks the game's data classes: the car table across a relaunch, the coin pack offered when a
 * car costs too much, a ranked event's rules, prizes and saved records, and the online settings
 * kept in PlayerPrefs. Most tests change data through the garage or direct calls, then call Launch
 * so PlayerPrefs and the car table are read again, and compare what survived. Event and Prize
 * build ranked-event data with fixed fields for these checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ModelTests : GameTest
{
    [Fact]
    public void CarTableSurvivesRestart()
    {
        GameSettings.CountCoin = 20000;
        LaunchToMenu();
        Run("tap btnGarage", "tap btnNext", "tap btnBuy", "tap btnUpgrade", "tap btnPaint", "tap Paint2");
        // Paints 3 and 4 of car 0 are picked directly, and the test expects neither choice to
        // survive the relaunch, which reads back 0.
        CarInfoData.datas[0].ChangePaint(3);
        CarInfoData.datas[0].ChangePaint(4);
        Launch();
        // 20000 less 8000 for the car and 1000 for its first upgrade leaves 11000.
        Assert.Equal(11000, GameSettings.CountCoin);
        CarInfo car = CarInfoManager.GetCurrentCarInfo();
        // The car is Tesla, id 1, at stored level 1 on both bars, with paint 2 as picked before
        // the relaunch.
        Assert.Equal(new[] { 1, 1, 1, 2 }, new[] { car.Id, car.CurrentMaxSpeedLevel, car.CurrentAcceleLevel, car.GetCurrentSelectedPaintIndex() });
        Assert.Equal(0, CarInfoData.datas[0].GetCurrentSelectedPaintIndex());
        Assert.True(CarInfoData.datas[2].IsLocked);
        Assert.Equal(new[] { 30001, 30002 }, CarInfoManager.GetUnlockCars());
        Run("tap btnGarage");
        Assert.Equal("Tesla", Text("labelName"));
        Assert.Equal("Lv 2", Text("barSpeed/labelValue"));
        Assert.True(Logged("Toast: Upgrade to level 2"));
    }

    [Fact]
    public void LackingCoinsOffersTheSmallestPackThatCovers()
    {
        GameSettings.CountCoin = 44000;
        LaunchToMenu();
        // The car before the first costs more than 44000, and the dialog offers the smallest coin
        // pack that covers the shortfall.
        Run("tap btnGarage", "tap btnPrev", "tap btnBuy");
        Assert.EndsWith("Buy 20000 coins for $4.99?", Text("labelDetail"));
        GameSettings.CountCoin = 1000;
        Run("tap btnCancel", "tap btnBuy");
        // At 1000 coins the shortfall is 43000 larger than before, which is past 20000, so the
        // 60000 pack is offered.
        Assert.EndsWith("Buy 60000 coins for $9.99?", Text("labelDetail"));
        Run("tap btnCancel", "tap btnNext");
        Assert.Equal("Camaro", Text("labelName"));
        // Cancelling twice buys nothing: the coins stay the same and table entry 15 stays locked.
        Assert.Equal(1000, GameSettings.CountCoin);
        Assert.True(CarInfoData.datas[15].IsLocked);
    }

    static EntityAwardRank Event()
    {
        // begin and end are in milliseconds, 0 and one day apart.
        return new EntityAwardRank { matchId = 7, begin = 0, end = 86400000, trackId = 50002, carLimitType = 43002, carLimitValue = 42003, skillPoint = 2, costType = 1, costValue = 100 };
    }

    static EntityAwardRankResult Prize(int no, int gid, int num, bool user = false)
    {
        return new EntityAwardRankResult { matchNo = no, awardType = 4, awardGid = gid, awardNum = num, isUser = user, award = "p" + no };
    }

    [Fact]
    public void RankedEventRules()
    {
        EntityAwardRank e = Event();
        // The test expects times eight hours ahead of UTC: 0 ms is 08:00 on 1 January 1970, and
        // 86400000 ms is the same hour one day later.
        Assert.Equal(new DateTime(1970, 1, 1, 8, 0, 0), e.GetMatchBegin());
        Assert.Equal(new DateTime(1970, 1, 2, 8, 0, 0), e.GetMatchEnd());
        Assert.Equal("Mountain", e.GetRoadName());
        Assert.Equal("Track_1", e.GetRoadImageName());
        Assert.Equal(1, e.GetLimitTypeId());
        Assert.Equal(2, e.GetLimitClassId());
        // With skillPoint 2 and a cost of 100, the event is not free at 10 skill points but is at
        // 30.
        ArchiveInfoManager.AddSkillPoint(10);
        Assert.False(e.isMatchFree());
        ArchiveInfoManager.AddSkillPoint(20);
        Assert.True(e.isMatchFree());
        e = Event();
        e.trackId = 1;
        e.carLimitType = 1;
        e.carLimitValue = null;
        // An unknown track and a missing limit value give empty names and zero ids instead of
        // failing.
        Assert.Equal("", e.GetRoadName() + e.GetRoadImageName());
        Assert.Equal(0, e.GetLimitTypeId() + e.GetLimitClassId());
        e.skillPoint = 3;
        e.costType = 0;
        // A cost type of 0, or a cost value of 0, makes the event free.
        Assert.True(e.isMatchFree());
        e.costType = 1;
        e.costValue = 0;
        Assert.True(e.isMatchFree());
    }

    [Fact]
    public void RankedEventKeepsThePlayersPrizesAndRecords()
    {
        LaunchToMenu();
        EntityAwardRank e = Event();
        e.awardList = new List<EntityAwardRankResult> { Prize(1, 40001, 9000), Prize(5, 40001, 500, true), Prize(2, 40004, 9) };
        // Sorting orders the prizes by matchNo: 1, 2, 5.
        e.SortAwardList();
        Assert.Equal(new[] { 1, 2, 5 }, e.awardList.Select(a => a.matchNo.Value));
        e.awardList.AddRange(new[] { Prize(5, 40004, 7, true), Prize(5, 40053, 1, true), Prize(5, 30011, 1, true) });
        Assert.False(e.GetPrefabValue(EntityAwardRank.InterfaceEnum.writeAwardInfo));
        // After writeAwardInfo is set, the test expects the isUser prizes to have been paid. The
        // counts include only the player's prizes, not the 9000 and 9 of ranks 1 and 2.
        e.SetPrefabValue(EntityAwardRank.InterfaceEnum.writeAwardInfo, 1);
        Assert.True(e.GetPrefabValue(EntityAwardRank.InterfaceEnum.writeAwardInfo));
        Assert.Equal(new[] { 2500, 10 }, new[] { GameSettings.CountCoin, GameSettings.CountN2O });
        Assert.False(CarInfoData.datas[7].IsLocked || PaintInfoManager.GetPaintList(5)[3].IsLocked);
        Assert.True(Logged("Toast: 500 coins") && Logged("Toast: LaFerrari is yours."));
        // A match with no saved record reads -1, and so does the car gid of match 8, which was
        // never set.
        Assert.Equal(-1, EntityAwardRank.GetUserRecord(7));
        EntityAwardRank.SetUserRecord(7, 61.5f);
        EntityAwardRank.SetUserCarGid(7, 30003);
        EntityAwardRank.SetUserN2oCount(7, 4);
        EntityAwardRank.SetUserCrashCount(7, 2);
        // The records are written to PlayerPrefs, so they survive the relaunch.
        Launch();
        Assert.Equal(61.5f, EntityAwardRank.GetUserRecord(7));
        Assert.Equal(new[] { 30003, 4, 2, -1 }, new[] { EntityAwardRank.GetUserCarGid(7), EntityAwardRank.GetUserN2oCount(7), EntityAwardRank.GetUserCrashCount(7), EntityAwardRank.GetUserCarGid(8) });
    }

    [Fact]
    public void OnlineSettingsKeepValuesAndBlockOnlyStatusMinusOne()
    {
        Assert.Null(OnlineSettings.UserID);
        // Setting UserID to null afterwards does not clear it: 42 is read back after the relaunch.
        OnlineSettings.UserID = 42;
        OnlineSettings.UserID = null;
        // The test expects this negative coin count to read back as null, a null name to keep Ann,
        // and an empty IMEI to read back as null.
        OnlineSettings.SetIntProperty(OnlineSettings.KEY_COINCOUNT, -100000000);
        OnlineSettings.SetStringProperty(OnlineSettings.KEY_USERNAME, "Ann");
        OnlineSettings.SetStringProperty(OnlineSettings.KEY_USERNAME, null);
        OnlineSettings.SetStringProperty(OnlineSettings.KEY_IMEI, "");
        Assert.False(OnlineSettings.IsBlackUser());
        // Only status -1 marks a blocked user; -2 does not.
        OnlineSettings.SetIntProperty(OnlineSettings.KEY_USER_STATUS, -2);
        Assert.False(OnlineSettings.IsBlackUser());
        OnlineSettings.SetIntProperty(OnlineSettings.KEY_USER_STATUS, -1);
        Launch();
        Assert.Equal(42, OnlineSettings.UserID);
        Assert.Null(OnlineSettings.GetIntProperty(OnlineSettings.KEY_COINCOUNT));
        Assert.Equal("Ann", OnlineSettings.GetStringProperty(OnlineSettings.KEY_USERNAME));
        Assert.Null(OnlineSettings.GetStringProperty(OnlineSettings.KEY_IMEI));
        Assert.True(OnlineSettings.IsBlackUser());
    }
}
