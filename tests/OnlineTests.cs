/*
 * Runs the game's online calls against a local game server, which each test starts from
 * events.json and stops before the base class checks for script errors. Call passes a callback
 * that records the request, response and error code, then steps engine frames until that callback
 * sets the error or the time runs out. A null error afterwards means the callback never ran. Serve
 * starts the server on an edited copy of the event file. The tests cover registration and uploads
 * after races, paging, ranked events, replay files, request queueing, blocked users and the error
 * dialogs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTest
{
    static readonly string Events = Path.Combine(AppContext.BaseDirectory, "events.json");
    object request;
    object response;
    int? error;

    public OnlineTests()
    {
        GameServer.Server.Start(Events);
    }

    /// <summary>
    /// The server is stopped first, so the base Dispose, which asserts that no script errors
    /// occurred, runs last.
    /// </summary>
    public override void Dispose()
    {
        GameServer.Server.Stop();
        base.Dispose();
    }

    T Call<T>(Action<Constant.VoidObjectDelegate> call, float seconds = 1)
    {
        error = null;
        response = null;
        // A successful call reports error 0, so any callback, success or failure, ends the loop
        // below.
        call((q, r, e) => (request, response, error) = (q, r, e));
        // The loop adds Host.FixedStep for each frame it runs, so seconds limits game time, not
        // wall-clock time.
        for (float t = 0; t < seconds && error == null; t += Host.FixedStep)
        {
            Host.Frame();
        }
        // If no callback ran, response is still null and null is returned.
        return (T)response;
    }

    static void Serve(Action<JsonNode> change)
    {
        JsonNode config = JsonNode.Parse(File.ReadAllText(Events));
        change(config);
        // The changed config is written to a copy, and the server is started on it; events.json
        // itself stays unchanged.
        string file = Path.Combine(Application.persistentDataPath, "events.json");
        File.WriteAllText(file, config.ToJsonString());
        GameServer.Server.Start(file);
    }

    static OnlineController Online
    {
        get { return OnlineController.Instance; }
    }

    [Fact]
    public void WonRaceUploadsProfileAndRecordThenOnlyWhatChanged()
    {
        // Winning the first race registers user 1 and uploads the record, with 50 seconds stored
        // as 5000 hundredths.
        Run("finish 50 55 60 65");
        Assert.Equal(1, OnlineSettings.UserID);
        Assert.Equal(0, OnlineSettings.GetIntProperty(OnlineSettings.KEY_USER_STATUS));
        Assert.Null(LevelInfoManager.GetNeedUploadRecords());
        EntityRecord record = Call<ResponseRecordQuery>(cb => Online.ListRecords(new RequestRecordQuery { levelId = 0 }, cb)).recordList.Single();
        Assert.Equal(("Player", 5000, 30001), (record.name, record.t.Value, record.cid.Value));
        GameSettings.HeroName = "Zed";
        Call<ResponseUserUpdate>(Online.UpdateUserInfo);
        RequestUserUpdate sent = (RequestUserUpdate)request;
        // Only the changed name is sent; the unchanged coin count and sign are left null.
        Assert.Equal((1, "Zed", null, null), (sent.id.Value, sent.name, sent.coinCount, sent.sign));
        // Applying the answer marks the name as sent, so the next update has nothing to send. Its
        // callback never runs, and error stays null.
        Online.OnUpdateUserInfoCallback(request, response);
        Call<object>(Online.UpdateUserInfo);
        Assert.Null(error);
        Assert.Equal("Zed", Call<ResponseUserQuery>(cb => Online.ListUsers(new RequestQueryBase(), cb)).userList.Single().name);
    }

    [Fact]
    public void RecordAloneGoesUpAndIsMarkedUploaded()
    {
        LaunchToMenu();
        // A record saved from the menu stays pending until the next launch uploads it, with 61.25
        // s stored as 6125.
        LevelInfoManager.GetLevelInfoByLevelId(2).SaveRecord(new RaceRegister { vehicle = new VehicleInfo(true, "Player", "Avatar_0", CarInfoManager.GetCurrentCarInfo()), totalTime = 61.25f, TotalN2OFireCount = 3 });
        Launch();
        Assert.Null(LevelInfoManager.GetNeedUploadRecords());
        EntityRecord record = Call<ResponseRecordQuery>(cb => Online.ListRecords(new RequestRecordQuery { levelId = 2 }, cb)).recordList.Single();
        Assert.Equal((6125, 3), (record.t.Value, record.n2o.Value));
    }

    [Fact]
    public void RecordsAndUsersComeInPages()
    {
        Run("finish 50 55 60 65");
        // Wiping PlayerPrefs makes the next launch register a second user, id 2, named Ann.
        PlayerPrefs.DeleteAll();
        GameSettings.HeroName = "Ann";
        LaunchToMenu();
        Assert.Equal(2, OnlineSettings.UserID);
        ResponseRecordUpdate rank = Call<ResponseRecordUpdate>(cb => Online.UpdateRecord(new RequestRecordUpdate { userId = 2, levelId = 0, cid = 30002, t = 4000, n2o = 1, crash = 2 }, cb));
        // 4000 beats the stored 5000, so this record ranks first, and the page at offset 1 with
        // size 1 holds the older 5000 record.
        Assert.Equal((0, 1), (rank.result.Value, rank.rank.Value));
        ResponseRecordQuery page = Call<ResponseRecordQuery>(cb => Online.ListRecords(new RequestRecordQuery { levelId = 0, pageOffset = 1, pageSize = 1 }, cb));
        Assert.Equal((1, "Player", 5000), (page.pageOffset.Value, page.recordList.Single().name, page.recordList.Single().t.Value));
        ResponseUserQuery users = Call<ResponseUserQuery>(cb => Online.ListUsers(new RequestQueryBase { pageOffset = 1, pageSize = 1 }, cb));
        Assert.Equal("Ann", users.userList.Single().name);
    }

    [Fact]
    public void RankedEventRaceIsTimedInHundredthsAndRanked()
    {
        // Reversing the event list changes which event the game takes as current, here Spring Cup.
        Serve(c => c["events"] = new JsonArray(c["events"].AsArray().Reverse().Select(e => e.DeepClone()).ToArray()));
        LaunchToMenu();
        Online.ListAwardRank(AwardRankManager.OnListAwardRank);
        Run("wait 0.1");
        Assert.Equal("Spring Cup", AwardRankManager.CurrentEntity.name);
        Online.GetMatchStartInfo(AwardRankManager.OnGetMatchStartInfo);
        Run("wait 0.1");
        Assert.Equal(new[] { "Blaze", "Viper", "Comet" }, AwardRankManager.CurrentAIInfo.aiList.Select(a => a.aiName));
        // 12.345 s is sent as 1235, since 1234.5 hundredths rounds up.
        Assert.Equal(1, Call<ResponseAwardRankRecord>(cb => Online.UploadMatchRecord(cb, 2, 1, 12.345f)).matchNo);
        Assert.Equal(1235, ((RequestUploadAwardRankRecord)request).matchTime);
        EntityRecord record = Call<ResponseAwardRankQuery>(cb => Online.ListMatchRank(new RequestAIInfoQuery { matchId = 1 }, cb)).recordList.Single();
        Assert.Equal(("Player", 1235, 2, 1), (record.name, record.t.Value, record.n2o.Value, record.crash.Value));
        // Claiming the award for this match answers RESULT_MATCH_FINISHED.
        Assert.Equal((int)OnlineController.Error.RESULT_MATCH_FINISHED, Call<ResponseQueryBase>(Online.UploadGetAwardInfo).result);
        Assert.Equal(2, Call<ResponseAwardRankUpdate>(Online.ListAwardRankUpdate).matchQueryResp.matchList.Count);
        Online.ListAwardRank(AwardRankManager.OnListAwardRank);
        Run("wait 0.1");
        // Listing the events again gives the player's own prize for rank 1.
        EntityAwardRankResult mine = AwardRankManager.CurrentEntity.awardList.Single(a => a.isUser == true);
        Assert.Equal(("5000 coins", 1), (mine.award, mine.matchNo.Value));
        Call<object>(cb => Online.UploadMatchRecord(cb, 0, 0, 10.03f));
        // 10.03f is slightly below 10.03, so 1003 shows the time is rounded; truncation would give
        // 1002.
        Assert.Equal(1003, ((RequestUploadAwardRankRecord)request).matchTime);
    }

    [Fact]
    public void ReplayUploadsCompressedAndDownloadsBack()
    {
        LaunchToMenu();
        Online.ListAwardRank(AwardRankManager.OnListAwardRank);
        Run("wait 0.1");
        // 5000 bytes cycling from 0 to 6 compress well, and the uploaded file must be between 14
        // and 500 bytes.
        byte[] replay = Enumerable.Range(0, 5000).Select(i => (byte)(i % 7)).ToArray();
        File.WriteAllBytes(Playback.Filepath, replay);
        Call<object>(cb => Online.UploadRecordFile(cb, "r1"));
        Assert.Equal(0, error);
        int size = (int)new FileInfo(Playback.UploadPath).Length;
        Assert.InRange(size, 14, 500);
        File.Delete(Playback.Filepath);
        // The download is given the compressed size, rebuilds the original bytes and removes the
        // compressed file.
        Call<object>(cb => Online.GetReplayFile("r1", size, cb));
        Assert.Equal(0, error);
        Assert.Equal(replay, File.ReadAllBytes(Playback.Filepath));
        Assert.False(File.Exists(Playback.UploadPath));
    }

    [Fact]
    public void ReplayErrors()
    {
        LaunchToMenu();
        Online.ListAwardRank(AwardRankManager.OnListAwardRank);
        Run("wait 0.1");
        File.Delete(Playback.Filepath);
        Call<object>(cb => Online.UploadRecordFile(cb, "r1"));
        Assert.Equal((int)OnlineController.Error.RECORD_FILE_NOT_EXIST, error);
        File.WriteAllBytes(Playback.Filepath, new byte[100]);
        Call<object>(cb => Online.UploadRecordFile(cb, "r1"));
        int size = (int)new FileInfo(Playback.UploadPath).Length;
        // A size one byte larger than the upload does not fail within 5.9 seconds, but by 6.4 it
        // fails with SERVER_ERROR and logs the size.
        Call<object>(cb => Online.GetReplayFile("r1", size + 1, cb), 5.9f);
        Assert.Null(error);
        Run("wait 0.5");
        Assert.Equal((int)OnlineController.Error.SERVER_ERROR, error);
        Assert.True(Logged("error1 : " + size + "         3"));
        // An unknown replay name gives a 404 and NETWORK_ERROR within 7 seconds.
        Call<object>(cb => Online.GetReplayFile("r2", size, cb), 7);
        Assert.Equal((int)OnlineController.Error.NETWORK_ERROR, error);
        Assert.True(Logged("error0 : 404 Not Found         3"));
    }

    [Fact]
    public void SmsSupportAndQueuedCallbacks()
    {
        LaunchToMenu();
        Assert.Equal(1, Call<ResponseSmsSupport>(cb => Online.QuerySmsSupport(new RequestAwardRankQuery { wmChannel = 1001 }, cb)).support);
        bool ran = false;
        // With no request pending, RequestQueue runs its action at once.
        Online.RequestQueue(() => ran = true);
        Assert.True(ran);
        Online.ListUsers(new RequestQueryBase(), (q, r, e) => error = e);
        (error, ran) = (null, false);
        // With ListUsers pending, the action waits; it runs after that request's callback has set
        // error to 0, so ran ends true only in that order.
        Online.RequestQueue(() => ran = error == 0);
        Assert.False(ran);
        Run("wait 0.1");
        Assert.True(ran);
    }

    [Fact]
    public void OfflineRaceUploadsOnNextLaunch()
    {
        GameServer.Server.Stop();
        // With the server stopped, the race result can't be uploaded: there is no user id, the
        // record stays pending, and calls give NETWORK_ERROR.
        Run("finish 50 55 60 65");
        Assert.True(Logged("OnUpdateAllCallback error!"));
        Assert.Null(OnlineSettings.UserID);
        Assert.NotNull(LevelInfoManager.GetNeedUploadRecords());
        Call<object>(cb => Online.ListUsers(new RequestQueryBase(), cb));
        Assert.Equal((int)OnlineController.Error.NETWORK_ERROR, error);
        GameServer.Server.Start(Events);
        // Once the server is back, the next launch registers user 1 and uploads the pending
        // record.
        LaunchToMenu();
        Assert.Equal(1, OnlineSettings.UserID);
        Assert.Null(LevelInfoManager.GetNeedUploadRecords());
    }

    [Fact]
    public void BlockedUserUploadsNothing()
    {
        // The server marks user 1 as blocked, and the client learns this after the first race.
        Serve(c => c["blocked"] = new JsonArray(1));
        Run("finish 50 55 60 65");
        Assert.True(OnlineSettings.IsBlackUser());
        GameSettings.HeroName = "Zed";
        LaunchToMenu();
        Assert.Null(Find("btnOnline"));
        // The new name Zed was not uploaded, and the online button is hidden.
        Assert.Equal("Player", Call<ResponseUserQuery>(cb => Online.ListUsers(new RequestQueryBase(), cb)).userList.Single().name);
    }

    [Fact]
    public void ErrorTextsAndRetryOnlyForServerAndNetwork()
    {
        LaunchToMenu();
        // Codes from -6 to 4 each map to a title and a message; 0 and 4 both give the generic
        // text.
        string[] texts = new[] { -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4 }.Select(e => Online.GetOnlineErrorTitle(e) + ": " + Online.GetOnlineErrorMsg(e)).ToArray();
        Assert.Equal(new[]
        {
            "Notice: You have already claimed this prize.", "Notice: There is no such event.", "Notice: The event is over.",
            "Notice: The event is not valid.", "Notice: The player is not known.", "Notice: This account is blocked.",
            "Notice: Something went wrong.", "Server error: The server's answer was not understood. Try again?",
            "Network error: The server can't be reached. Try again?", "Notice: Not enough coins.", "Notice: Something went wrong.",
        }, texts);
        string tapped = null;
        // For a network error (2), the dialog has a cancel button, and confirm calls the retry
        // action.
        Online.ShowErrorMessage(2, Find("ViewMain"), b => tapped = "retry", b => tapped = "cancel");
        Assert.Equal("Network error", Text("labelTitle"));
        Assert.NotNull(Find("Dialog/btnCancel"));
        Run("tap btnConfirm");
        Assert.Equal("retry", tapped);
        // For -4 there is no cancel button, and confirm calls the second action instead of retry
        // before the dialog closes.
        Online.ShowErrorMessage(-4, Find("ViewMain"), b => tapped = "retry", b => tapped = "cancel");
        Assert.Equal("The event is over.", Text("labelDetail"));
        Assert.Null(Find("Dialog/btnCancel"));
        Run("tap btnConfirm");
        Assert.Equal("cancel", tapped);
        Assert.Null(Find("labelTitle"));
    }
}
