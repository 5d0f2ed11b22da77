/*
 * Drives race-result screens through scripted commands and checks what they show, save and log.
 * Each test sends taps, back presses, waits and a finish command that carries the player's time
 * and then the rivals' times. It then reads labels, level records, counts and the log. Race
 * selects a level and passes through the garage before finishing, so the finish is booked to that
 * level. Result joins the result, place and star labels into one string so a single assertion can
 * check them. Tests that finish straight away book the result to level 0, the demo level.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
    /// <summary>
    /// Selecting the level before the garage and start taps makes the finish count for that level.
    /// The times string lists the player's seconds first, then the rivals'; an empty string
    /// finishes with no times at all.
    /// </summary>
    static void Race(int level, string times)
    {
        LevelInfoManager.SetSelectedLevelInfo(level);
        Run("tap btnGarage", "tap btnStart", "finish " + times);
    }

    static string Result()
    {
        // The three labels are joined with single spaces, so a loss with no stars ends in a
        // trailing space, as the expected strings show.
        return Text("labelResult") + " " + Text("labelPlace") + " " + Text("labelStars");
    }

    [Fact]
    public void DemoRaceWinIsShownAndSavedAndItsUploadFailsWithoutAServer()
    {
        // With 50 55 60 65 the player finishes first at 50 seconds, ahead of rivals at 55, 60 and
        // 65, which gives place 1 and three stars.
        Run("finish 50 55 60 65");
        Assert.Equal("You win! First win of this level! Place 1, time 0:50.00 ***", Result());
        Assert.Equal("2. Alex 0:55.00", Text("labelRacers1"));
        Assert.Equal(50f, LevelInfoManager.GetLevelInfoByLevelId(0).RecordTime);
        Assert.True(Logged("Sound: winAudio"));
        // No server is started here, so the upload after the win is expected to fail and to log
        // that failure.
        Assert.True(Logged("request User info fail"));
    }

    [Fact]
    public void ARaceEndsOnceAndFinishWithoutARaceChangesNothing()
    {
        // The second finish arrives while the first result is still open. Only one result
        // controller may exist, and the 40-second time must not replace the 50-second record.
        Run("finish 50 55 60 65", "finish 40 55 60 65");
        Assert.Single(Host.Roots, r => r.GetComponent<NewResultController>() != null);
        Assert.Equal(50f, LevelInfoManager.GetLevelInfoByLevelId(0).RecordTime);
        // After leaving the result, a finish with no race running is logged and ignored: no result
        // label appears and the record is untouched.
        Run("tap btnContinue", "tap btnConfirm", "finish 10 20 30 40");
        Assert.True(Logged("no race is running"));
        Assert.Null(Find("labelResult"));
        Assert.Equal(50f, LevelInfoManager.GetLevelInfoByLevelId(0).RecordTime);
    }

    [Fact]
    public void AReplayedDemoIsBookedToTheDemoLevel()
    {
        // Losing the demo, opening level 2 and relaunching must still book the next finish to
        // level 0 rather than to the level last tapped.
        Run("finish 60 55 60 65", "back", "tap Level2");
        Launch();
        Run("finish 50 55 60 65");
        Assert.Equal(50f, LevelInfoManager.GetLevelInfoByLevelId(0).RecordTime);
        Assert.Equal(0f, LevelInfoManager.GetLevelInfoByLevelId(2).RecordTime);
    }

    [Fact]
    public void EachRaceTypeWinsByItsRules()
    {
        LaunchToMenu();
        // On level 1, 62 seconds against rivals at 50, 60 and 65 is third place yet counts as a
        // win with one star, while 70 seconds falls to fourth and loses.
        Race(1, "62 50 60 65");
        Assert.Equal("You win! First win of this level! Place 3, time 1:02.00 *", Result());
        Race(1, "70 50 60 65");
        Assert.Equal("You lose. Place 4, time 1:10.00 ", Result());
        Assert.True(Logged("Sound: loseAudio"));
        // 55 seconds beats the earlier 62 and becomes the record. The later 58 takes first place
        // with three stars, but the record stays 55 because 58 is slower.
        Race(1, "55 50 60 65");
        Assert.Equal("You win! Place 2, time 0:55.00 **", Result());
        Assert.Equal(55f, LevelInfoManager.GetLevelInfoByLevelId(1).RecordTime);
        Race(1, "58 59 60 65");
        Assert.Equal("You win! Place 1, time 0:58.00 ***", Result());
        Assert.Equal(55f, LevelInfoManager.GetLevelInfoByLevelId(1).RecordTime);
        // Level 2 grades by time instead of place: 120 seconds earns one star even in fourth, 99
        // earns two and 79 earns three.
        Race(2, "120 50 60 65");
        Assert.Equal("You win! First win of this level! Place 4, time 2:00.00 *", Result());
        Race(2, "99 50 60 65");
        Assert.Equal("**", Text("labelStars"));
        Race(2, "79 50 60 65");
        Assert.Equal("***", Text("labelStars"));
        // An empty time list ends the race as a loss, and the player row shows a dash instead of a
        // time.
        Race(2, "");
        Assert.Equal("You lose.", Text("labelResult"));
        Assert.Equal("1. Player -", Text("labelRacers0"));
        // Level 3 wins in second place with two stars and loses in third, and its unlock stars
        // keep the two earned by the win.
        Race(3, "60 55 65 70");
        Assert.Equal("You win! First win of this level! Place 2, time 1:00.00 **", Result());
        Race(3, "60 55 50 65");
        Assert.Equal("You lose. Place 3, time 1:00.00 ", Result());
        Assert.Equal(2, LevelInfoManager.GetLevelInfoByLevelId(3).UnlockStars);
    }

    [Fact]
    public void ExamWinsOnlyInFirstPlaceWithoutStars()
    {
        LaunchToMenu();
        // In the exam, second place loses and stores no record. First place wins, leaves unlock
        // stars at zero and makes 40 seconds the record.
        Race(4, "60 55 70 75");
        Assert.Equal("You lose. Place 2, time 1:00.00 ", Result());
        Assert.Equal(0f, LevelInfoManager.GetLevelInfoByLevelId(4).RecordTime);
        Race(4, "40 55 50 65");
        Assert.Equal("You win! Place 1, time 0:40.00 ", Result());
        Assert.Equal(0, LevelInfoManager.GetLevelInfoByLevelId(4).UnlockStars);
        Assert.Equal(40f, LevelInfoManager.GetLevelInfoByLevelId(4).RecordTime);
    }

    [Fact]
    public void RankedRaceWinsWithoutRecordOrByBeatingIt()
    {
        LaunchToMenu();
        LevelInfoManager.SetSelectedLevelInfo(2);
        Run("tap btnGarage", "tap btnStart");
        // isAwardRank is switched on after the race starts and before it finishes, so it governs
        // how this finish is judged.
        SceneConstant.isAwardRank = true;
        // With no record yet, fourth place at 120 seconds still wins, and no record is stored.
        Run("finish 120 50 60 65");
        Assert.Equal("You win! Place 4, time 2:00.00 ", Result());
        Assert.Equal(0f, LevelInfoManager.GetLevelInfoByLevelId(2).RecordTime);
        // Turning ranking off for one retry lets a 90-second run set the record. With ranking on
        // again, 95 seconds fails to beat it and 85 beats it.
        SceneConstant.isAwardRank = false;
        Run("tap btnRetry", "finish 90 50 60 65");
        SceneConstant.isAwardRank = true;
        Run("tap btnRetry", "finish 95 50 60 65");
        Assert.Equal("You lose.", Text("labelResult"));
        Run("tap btnRetry", "finish 85 50 60 65");
        Assert.Equal("You win!", Text("labelResult"));
    }

    [Fact]
    public void RetryRestartsTheRace()
    {
        // Retry from a loss removes the result screen, and the next finish counts as the level's
        // first win.
        Run("finish 70 55 60 65", "tap btnRetry");
        Assert.Null(Find("labelResult"));
        Run("finish 50 55 60 65");
        Assert.Equal("You win! First win of this level!", Text("labelResult"));
    }

    [Fact]
    public void ExamRetryBuysATicketFirst()
    {
        LaunchToMenu();
        // Retrying an exam buys a ticket first. While payment fails, the failure dialog opens over
        // the result and no ticket is added. Once AdPayCallback.Paid is set, retry buys one ticket
        // and leaves the result screen.
        Race(4, "60 55 50 65");
        Run("tap btnRetry");
        Assert.Equal("Payment failed", Text("labelTitle"));
        Assert.NotNull(Find("labelResult"));
        Assert.Equal(0, LevelInfoManager.GetExamTickets(4));
        Run("tap btnCancel");
        AdPayCallback.Paid = true;
        Run("tap btnRetry");
        Assert.Null(Find("labelResult"));
        Assert.Equal(1, LevelInfoManager.GetExamTickets(4));
    }

    [Fact]
    public void ContinueAfterDemoOpensMainMenu()
    {
        Run("finish 50 55 60 65", "tap btnContinue");
        Assert.True(GameSettings.IsDemoLevelFinished);
        Assert.Equal("Career", Text("btnOffline"));
    }

    [Fact]
    public void ButtonsLeadToTheListsAndGarage()
    {
        LaunchToMenu();
        // Continue opens the list for the level's own chapter: after the exam it shows exam
        // entries, and after level 1 the exam entry is absent.
        Race(4, "40 55 50 65");
        Run("tap btnContinue");
        Assert.Equal("Exam 4: Race, best 0:40.00", Text("Level4"));
        Run("back");
        Race(1, "50 55 60 65");
        Run("tap btnContinue");
        Assert.Equal("Level 1: Race, 3 stars, best 0:50.00", Text("Level1"));
        Assert.Null(Find("Level4"));
        // From a result, btnGarage returns to the garage with its start button, and btnLevel
        // returns to the level list.
        Run("tap Level1", "tap btnStart", "finish 50 55 60 65", "tap btnGarage");
        Assert.NotNull(Find("btnStart"));
        Run("tap btnStart", "finish 50 55 60 65", "tap btnLevel");
        Assert.NotNull(Find("Level1"));
    }

    [Fact]
    public void LeaderboardListsServerRecordsByPage()
    {
        // The server reads its events file from the test output folder and is stopped in finally,
        // so later tests run without it.
        GameServer.Server.Start(Path.Combine(AppContext.BaseDirectory, "events.json"));
        try
        {
            // Nine fresh players, P0 to P8, each win level 1; player i finishes in 50 plus i
            // seconds.
            for (int i = 0; i < 9; i++)
            {
                PlayerPrefs.DeleteAll();
                LaunchToMenu();
                GameSettings.HeroName = "P" + i;
                Race(1, 50 + i + " 60 65 70");
            }
            // This update gives P8, the last user, a t of 4000, shown as 0:40.00, with car 30002,
            // four N2O and two crashes. That lifts P8 above P0's 50 seconds to rank 1.
            OnlineController.Instance.UpdateRecord(new RequestRecordUpdate { userId = OnlineSettings.UserID, levelId = 1, cid = 30002, t = 4000, n2o = 4, crash = 2 }, (q, r, e) => { });
            Run("wait 1", "tap btnOnline", "wait 1");
            Assert.Equal("Rank | Name | Title | Time | Car | N2O | Crashes", Text("labelHeader"));
            // A page holds eight rows: P8 first, then P0 to P6, so row 7 is P6 at 56 seconds and
            // P7 moves to page two as rank 9.
            Assert.Equal("1 | [Avatar_0] P8 | [Archive_0] Rookie | 0:40.00 | Tesla | [IconN2O] 4 | 2", Text("labelRows0"));
            Assert.Equal("8 | [Avatar_0] P6 | [Archive_0] Rookie | 0:56.00 | Camaro | [IconN2O] 0 | 0", Text("labelRows7"));
            Run("tap btnNext", "wait 1");
            Assert.Equal("9 | [Avatar_0] P7 | [Archive_0] Rookie | 0:57.00 | Camaro | [IconN2O] 0 | 0", Text("labelRows0"));
            Assert.Equal("", Text("labelRows1"));
            Run("tap btnPrev", "wait 1");
            Assert.StartsWith("1 | [Avatar_0] P8", Text("labelRows0"));
            Run("tap btnClose");
            Assert.Null(Find("labelHeader"));
            // After an exam win, the leaderboard lists P8's 40-second exam run with no N2O or
            // crashes. Switching to the level tab again puts P8 first.
            Race(4, "40 55 50 65");
            Run("wait 1", "tap btnOnline", "wait 1");
            Assert.Equal("1 | [Avatar_0] P8 | [Archive_0] Rookie | 0:40.00 | Camaro | [IconN2O] 0 | 0", Text("labelRows0"));
            Run("tap btnTabLevel", "wait 1");
            Assert.StartsWith("1 | [Avatar_0] P8", Text("labelRows0"));
        }
        finally
        {
            GameServer.Server.Stop();
        }
    }

    [Fact]
    public void LeaderboardWithoutServerOffersRetry()
    {
        // Without a server the leaderboard reports a network error. Confirm, cancel and back then
        // leave the board closed and the result screen still open.
        Run("finish 50 55 60 65", "tap btnOnline", "wait 1");
        Assert.Equal("Network error", Text("labelTitle"));
        Run("tap btnConfirm", "wait 1", "tap btnCancel", "back");
        Assert.Null(Find("labelHeader"));
        Assert.NotNull(Find("labelResult"));
    }

    [Fact]
    public void LeaderboardsExamTabShowsTheFirstExamUntilAnExamRan()
    {
        LaunchToMenu();
        Race(1, "50 55 60 65");
        Run("tap btnOnline", "tap btnTabExam");
        // With no exam run yet, the exam tab requests the first level of the exam chapter.
        Assert.Equal(LevelInfoManager.GetExamChapter().LevelInfos[0].Id, Get<RaceDataProvider>().levelId);
    }

    [Fact]
    public void VideoRewardsWinnerAndLoser()
    {
        // A video after a win adds the last-result coin and experience values to 2000 coins and
        // zero skill points, then hides the button. A video after a loss brings N2O to six.
        Run("finish 50 55 60 65", "tap btnVideo");
        Assert.Equal(2000 + GameData.VAL_LAST_RESULT_COIN, GameSettings.CountCoin);
        Assert.Equal(GameData.VAL_LAST_RESULT_EXP, ArchiveInfoManager.SkillPoint);
        Assert.Null(Find("btnVideo"));
        Run("tap btnRetry", "finish 70 55 60 65", "tap btnVideo");
        Assert.Equal(6, GameSettings.CountN2O);
    }

    [Fact]
    public void BackKeyReturnsToLevelList()
    {
        // Back from the demo result opens the level list, where level 0 shows the three stars and
        // 50-second best just won.
        Run("finish 50 55 60 65", "back");
        Assert.Equal("Level 0: Race, 3 stars, best 0:50.00", Text("Level0"));
    }
}
