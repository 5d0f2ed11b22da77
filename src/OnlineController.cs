/*
 * Sends game data to the server and reads rankings, match data and replays back over HTTP, all
 * through coroutines on one persistent instance reached via Instance. JSON calls go through
 * RequestServerEnumerator, which posts to SERVER_PRE plus the InterfaceEnum member name and hands
 * the parsed reply to a callback. Replay files move through doUpload and doDownLoad with LZMA
 * compression. Every path reports through FireCallback, which uses one static callback slot, so
 * starting a request replaces the callback of any request still running. RequestQueue and
 * HasUnfinishedRequest read that slot to defer work or to skip UpdateAll while a request is
 * pending.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using fastJSON;

public class OnlineController : MonoBehaviour
{
    /// <summary>
    /// Codes handed to the request callbacks as int, with SUCCESS as 0. This class itself sets
    /// NETWORK_ERROR for transport failures, SERVER_ERROR for unparsable replies or bad downloads,
    /// and RECORD_FILE_NOT_EXIST for missing replay files. RESULT_BLACK has the same value -1 that
    /// IsBlackUser looks for in the stored status.
    /// </summary>
    public enum Error
    {
        RESULT_ALREADY_AWARD = -6,
        RESULT_NO_MATCH = -5,
        RESULT_MATCH_FINISHED = -4,
        RESULT_INVALID_MATCHID = -3,
        RESULT_INVALID_USERID = -2,
        RESULT_BLACK = -1,
        SUCCESS = 0,
        SERVER_ERROR = 1,
        NETWORK_ERROR = 2,
        COIN_LACK_ERROR = 3,
        RECORD_FILE_NOT_EXIST = 4,
    }

    /// <summary>
    /// The member's ToString is appended to SERVER_PRE as the endpoint path, so renaming a member
    /// changes the URL it calls. Members after update take the values 5 to 11.
    /// </summary>
    private enum InterfaceEnum
    {
        user = 0,
        userQuery = 1,
        record = 2,
        recordQuery = 3,
        update = 4,
        match,
        matchNewUser,
        getAward,
        matchStart,
        matchFinish,
        matchRank,
        smsSupport
    }

    private static JSONParameters jsonParam;
    /// <summary>
    /// Created on first use and shared by every request. fastJSON extensions are off, so no type
    /// metadata is written. Null members are left out, so unset nullable fields, such as the null
    /// userId in ListAwardRankUpdate, are not sent.
    /// </summary>
    private static JSONParameters JSONParam
    {
        get
        {
            if (jsonParam == null)
            {
                jsonParam = new JSONParameters();
                jsonParam.UseExtensions = false;
                jsonParam.SerializeNullValues = false;
            }
            return jsonParam;
        }
    }
    private static OnlineController instance;
    /// <summary>
    /// Holds the callback of the latest request. It is set when a request starts and cleared by
    /// FireCallback, so a non-null value means a request is pending.
    /// </summary>
    private static Constant.VoidObjectDelegate currentRequestCallback;
    /// <summary>
    /// Holds one deferred action from RequestQueue, which runs after the pending request's
    /// callback.
    /// </summary>
    private static Constant.VoidVoidDelegate queueCallback;

    private string imei;
    private string imsi;
    private string mac;
    private string gsm;
    private int version;
    private string fileName;

    /// <summary>
    /// Device identifiers are read once here and reused by every user update. The version name
    /// loses its dots before parsing, so "1.2.3" becomes 123. DontDestroyOnLoad keeps this object
    /// and its coroutines alive across scene loads.
    /// </summary>
    void Awake()
    {
        instance = this;
        imei = PlatformUtil.Instance.Sys_GetIMEI();
        imsi = PlatformUtil.Instance.Sys_GetIMSI();
        mac = PlatformUtil.Instance.Sys_GetMAC();
        gsm = PlatformUtil.Instance.Sys_GetGSM();
        version = Int32.Parse(PlatformUtil.Instance.Sys_GetVersionName().Replace(".", string.Empty));
        DontDestroyOnLoad(gameObject);
    }

    public static OnlineController Instance
    {
        get
        {
            return instance;
        }
    }

    #region Upload Information
    /// <summary>
    /// Posts only when UserUpdateRequestHasChanged finds a difference from the stored values.
    /// Otherwise no request starts and onRequestCallback is never called.
    /// </summary>
    public void UpdateUserInfo(Constant.VoidObjectDelegate onRequestCallback)
    {
        RequestUserUpdate request = new RequestUserUpdate();
        if (UserUpdateRequestHasChanged(request))
        {
            StartCoroutine(RequestServerEnumerator<ResponseUserUpdate>(InterfaceEnum.user, request, onRequestCallback));
        }
    }

    /// <summary>
    /// Loads the last saved request, then writes each current value into it; each Change method
    /// returns true when its value differs. Using |= rather than || makes every Change call run, so
    /// the request holds all current values even after the first difference is found. Sign and
    /// channel IDs are filled in only while the loaded request has no id.
    /// </summary>
    private bool UserUpdateRequestHasChanged(RequestUserUpdate request)
    {
        request.Load();

        if (!request.id.HasValue)
        {
            request.sign = PlatformUtil.Instance.Sys_GetSign();
            request.wmChannel = PlatformUtil.Instance.Pay_GetWMChannelID();
            request.umengChannel = PlatformUtil.Instance.Pay_GetUMengChannelID();
        }

        bool hasChange = request.ChangeName(GameSettings.HeroName);
        hasChange |= request.ChangeIcon(GameSettings.AvatarIndex);

        hasChange |= request.ChangeCoinCount(GameSettings.CountCoin);
        hasChange |= request.ChangeN2OCount(GameSettings.CountN2O);
        hasChange |= request.ChangeExamPassCount(ArchiveInfoManager.PassCount);
        hasChange |= request.ChangeIMEI(imei);
        hasChange |= request.ChangeIMSI(imsi);
        hasChange |= request.ChangeSkillPoint(ArchiveInfoManager.SkillPoint);
        hasChange |= request.ChangeStarCount(LevelInfoManager.StarCount);
        hasChange |= request.ChangeSMSPay(Payment.CurrencyPayedBySMS);
        hasChange |= request.ChangeThirdPay(Payment.CurrencyPayedBy3RD);
        hasChange |= request.ChangeCarIDs(CarInfoManager.GetUnlockCars());
        hasChange |= request.ChangePaintIDs(PaintInfoManager.GetUnlockedPaints());
        hasChange |= request.ChangeMac(mac);
        hasChange |= request.ChangeGsm(gsm);

        hasChange |= request.ChangeVersion(version);

        // Net worth needs to be calculated
        WealthManager.UpdateWealth();
        hasChange |= request.ChangeWealth(WealthManager.Wealth);

        return hasChange;
    }

    /// <summary>
    /// Stores the returned status, where -1 makes IsBlackUser true, and any returned user id. It
    /// then saves the request, so the next UserUpdateRequestHasChanged compares against what was
    /// sent. A null response, as on any failure, leaves the saved values alone, so the same changes
    /// are sent again next time.
    /// </summary>
    public void OnUpdateUserInfoCallback(object req, object res)
    {
        if (res == null)
        {
            Debug.Log("OnUpdateUserInfoCallback error!");
            return;
        }

        ResponseUserUpdate resp = res as ResponseUserUpdate;

        Debug.Log("status:" + resp.status + resp.userId);
        OnlineSettings.SetIntProperty(OnlineSettings.KEY_USER_STATUS, resp.status);

        RequestUserUpdate request = req as RequestUserUpdate;
        if (resp.userId.HasValue)
        {
            request.ChangeUserID(resp.userId);
        }

        request.Save();
    }

    /// <summary>
    /// Skipped while another request is pending or the user is blacklisted. User changes and level
    /// records go together in one update call, and nothing is sent if neither exists.
    /// </summary>
    public void UpdateAll()
    {
        if (HasUnfinishedRequest() || OnlineSettings.IsBlackUser())
            return;

        RequestUpdate request = new RequestUpdate();

        RequestUserUpdate userRequest = new RequestUserUpdate();
        bool userInfoChanged = UserUpdateRequestHasChanged(userRequest);
        if (userInfoChanged)
        {
            request.user = userRequest;
        }

        request.records = LevelInfoManager.GetNeedUploadRecords();
        if (request.user != null || request.records != null)
        {
            StartCoroutine(RequestServerEnumerator<ResponseUpdate>(InterfaceEnum.update, request, OnUpdateAllCallback));
        }
    }

    /// <summary>
    /// Hands the user parts to OnUpdateUserInfoCallback, which only logs when no user part came
    /// back. Record results are paired with request.records by index, so the server's list must
    /// follow the order of the uploaded records.
    /// </summary>
    public void OnUpdateAllCallback(object req, object res, int error)
    {
        if (res == null)
        {
            Debug.Log("OnUpdateAllCallback error!");
            return;
        }

        ResponseUpdate resp = res as ResponseUpdate;
        RequestUpdate request = req as RequestUpdate;

        OnUpdateUserInfoCallback(request.user, resp.user);

        ResponseRecordUpdate[] records = resp.records;
        if (records != null)
        {
            for (int i = 0, size = records.Length; i < size; i++)
            {
                LevelInfo.UploadSuccess(request.records[i], records[i]);
            }
        }
    }
    #endregion

    #region Getting Information
    public void ListUsers(object request, Constant.VoidObjectDelegate onRequestCallback)
    {
        StartCoroutine(RequestServerEnumerator<ResponseUserQuery>(InterfaceEnum.userQuery, request, onRequestCallback));
    }

    public void UpdateRecord(object request, Constant.VoidObjectDelegate onRequestCallback)
    {
        StartCoroutine(RequestServerEnumerator<ResponseRecordUpdate>(InterfaceEnum.record, request, onRequestCallback));
    }

    public void ListRecords(object request, Constant.VoidObjectDelegate onRequestCallback)
    {
        StartCoroutine(RequestServerEnumerator<ResponseRecordQuery>(InterfaceEnum.recordQuery, request, onRequestCallback));
    }
    #endregion

    #region Award Ranking
    /// <summary>
    /// Queries award matches on the match endpoint. The channel ID string must parse as an int, or
    /// Int32.Parse throws before any request starts.
    /// </summary>
    public void ListAwardRank(Constant.VoidObjectDelegate onRequestCallback)
    {
        RequestAwardRankQuery request = new RequestAwardRankQuery();
        request.userId = OnlineSettings.UserID;
        request.wmChannel = Int32.Parse(Payment.GetWMChannelID());
        request.protocolVer = GameSettings.ProtocolVer;
        StartCoroutine(RequestServerEnumerator<ResponseAwardRank>(InterfaceEnum.match, request, onRequestCallback));
    }

    /// <summary>
    /// Combines the match query with any changed user info in one matchNewUser call. userId is null
    /// here, so it is left out of the query JSON.
    /// </summary>
    public void ListAwardRankUpdate(Constant.VoidObjectDelegate onRequestCallback)
    {
        RequestAwardRankUpdate request = new RequestAwardRankUpdate();
        request.matchQueryReq = new RequestAwardRankQuery();
        request.matchQueryReq.userId = null;
        request.matchQueryReq.wmChannel = Int32.Parse(Payment.GetWMChannelID());
        request.matchQueryReq.protocolVer = GameSettings.ProtocolVer;

        RequestUserUpdate userRequest = new RequestUserUpdate();
        bool userInfoChanged = UserUpdateRequestHasChanged(userRequest);
        if (userInfoChanged)
        {
            request.userUpdateReq = userRequest;
        }

        StartCoroutine(RequestServerEnumerator<ResponseAwardRankUpdate>(InterfaceEnum.matchNewUser, request, onRequestCallback));
    }

    /// <summary>
    /// Reads matchId from AwardRankManager.CurrentEntity, so a current match must be set first. The
    /// reply is parsed only as ResponseQueryBase.
    /// </summary>
    public void UploadGetAwardInfo(Constant.VoidObjectDelegate onRequestCallback)
    {
        RequestGetAwardQuery request = new RequestGetAwardQuery();
        request.matchId = AwardRankManager.CurrentEntity.matchId;
        request.phoneNum = GameSettings.PhoneNumber;
        request.protocolVer = GameSettings.ProtocolVer;
        request.realName = GameSettings.RealName;
        request.userId = OnlineSettings.UserID;
        request.userName = GameSettings.HeroName;
        StartCoroutine(RequestServerEnumerator<ResponseQueryBase>(InterfaceEnum.getAward, request, onRequestCallback));
    }

    public void GetMatchStartInfo(Constant.VoidObjectDelegate onRequestCallback)
    {
        RequestAIInfoQuery request = new RequestAIInfoQuery();
        request.matchId = AwardRankManager.CurrentEntity.matchId;
        request.protocolVer = GameSettings.ProtocolVer;
        request.userId = OnlineSettings.UserID;
        StartCoroutine(RequestServerEnumerator<ResponseAIInfo>(InterfaceEnum.matchStart, request, onRequestCallback));
    }

    public void UploadMatchRecord(Constant.VoidObjectDelegate onRequestCallback, int n2oCount, int crashCount, float record)
    {
        RequestUploadAwardRankRecord request = new RequestUploadAwardRankRecord();
        request.matchId = AwardRankManager.CurrentEntity.matchId;
        request.protocolVer = GameSettings.ProtocolVer;
        request.userId = OnlineSettings.UserID;
        request.carId = CarInfoManager.GetCurrentCarInfo().GID;
        request.carLevel = CarInfoManager.GetCurrentCarInfo().CurrentMaxSpeedLevel;
        request.carPaint = CarInfoManager.GetCurrentCarInfo().GetCurrentSelectedPaint().GID;
        request.crashCount = crashCount;
        // Race time in hundredths of a second: 12.345 rounds to 12.35 (Math.Round uses banker's
        // rounding), giving 1235; the product is rounded too, as 10.03 * 100 is 1002.999... in binary.
        request.matchTime = ((int)Math.Round(Math.Round(record, 2) * 100));
        request.n2oCount = n2oCount;
        request.phoneNum = GameSettings.PhoneNumber;
        request.realName = GameSettings.RealName;
        request.userName = GameSettings.HeroName;
        StartCoroutine(RequestServerEnumerator<ResponseAwardRankRecord>(InterfaceEnum.matchFinish, request, onRequestCallback));
    }

    string PLAYBACK_UPLOAD_FILE_NAME = "recode.z7";
    /// <summary>
    /// Name of the form field that carries the compressed replay bytes in doUpload.
    /// </summary>
    string PLAYBACK_UPLOAD_FILE_HEAD = "recode";

    // GAME_SERVER_HOST, when set, names the machine that serves in place of the URLs' host.
    static string SERVER_HOST = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "game.example";
    /// <summary>
    /// Static initializers run in textual order, so SERVER_HOST is set before these Replace calls
    /// read it. POST_URL_RECORD takes matchId, userId and fileName in that order, and
    /// GET_URL_RECORD takes matchId and the replay name.
    /// </summary>
    static string SERVER_PRE = "http://game.example:9814/d2/".Replace("game.example", SERVER_HOST);
    static string POST_URL_RECORD = "http://game.example:8666/D2-replay_fo/replay?matchId={0}&userId={1}&fileName={2}".Replace("game.example", SERVER_HOST);
    static string GET_URL_RECORD = "http://game.example:8664/replay_fo/{0}/{1}".Replace("game.example", SERVER_HOST);

    /// <summary>
    /// Reads the whole compressed replay at Playback.UploadPath into memory and posts it as one
    /// form field. It reports through the slot and fileName set by UploadRecordFile. A null matchId
    /// or userId formats as an empty query value. The WWW is checked once per frame until done; any
    /// transport error gives NETWORK_ERROR, and anything else gives SUCCESS.
    /// </summary>
    IEnumerator doUpload()
    {
        FileInfo file = new FileInfo(Playback.UploadPath);
        Stream s = file.OpenRead();
        if (s == null)
        {
            FireCallback(null, null, Error.RECORD_FILE_NOT_EXIST);
            yield break;
        }
        byte[] bytes = new byte[file.Length];
        s.Read(bytes, 0, bytes.Length);
        s.Close();
        s.Dispose();
        WWWForm formData = new WWWForm();
		formData.AddBinaryData (PLAYBACK_UPLOAD_FILE_HEAD, bytes);
        int? curUserId = OnlineSettings.UserID;
        int? curMatchid = AwardRankManager.CurrentEntity.matchId;

        string url = string.Format(POST_URL_RECORD, curMatchid, curUserId, fileName);
        
        WWW request = new WWW(url, formData);
        while (!request.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (request.error != null)
        {
            FireCallback(null, null, Error.NETWORK_ERROR);
        }
        else
        {
            FireCallback(null, null, Error.SUCCESS);
        }
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Compresses the replay at Playback.Filepath into Playback.UploadPath, then uploads it; a
    /// missing source reports RECORD_FILE_NOT_EXIST at once.
    /// </summary>
    public void UploadRecordFile(Constant.VoidObjectDelegate onRequestCallback, string filename)
    {      
        currentRequestCallback = onRequestCallback;
        fileName = filename;

        FileInfo srcFile = new FileInfo(Playback.Filepath);
        if (!srcFile.Exists)
        {
            FireCallback(null, null, Error.RECORD_FILE_NOT_EXIST);
            return;
        }

        FileInfo destinationFile = new FileInfo(Playback.UploadPath);

        if (destinationFile.Exists)
        {
            destinationFile.Delete();
        }

        CompressAndDecompress.CompressFileLZMA(Playback.Filepath, Playback.UploadPath);
        
        StartCoroutine(doUpload());
	}

    public void ListMatchRank(object request, Constant.VoidObjectDelegate onRequestCallback)
    {
        StartCoroutine(RequestServerEnumerator<ResponseAwardRankQuery>(InterfaceEnum.matchRank, request, onRequestCallback));
    }

    /// <summary>
    /// Uses Playback.UploadPath as a scratch file: the downloaded compressed bytes are written
    /// there, decompressed over any older replay at Playback.Filepath, and the scratch file is then
    /// deleted. It returns false only when the stream could not be created; exceptions from the
    /// file calls are not caught.
    /// </summary>
    private bool WriteReplayFile(byte[] data, int length)
    {
        Stream downFileStream = null;
        FileInfo fileDown = new FileInfo(Playback.UploadPath);
        if (fileDown.Exists)
        {
            fileDown.Delete();
        }
        downFileStream = fileDown.Create();

        if (downFileStream == null)
        {
            return false;
        }

        downFileStream.Write(data, 0, length);
        downFileStream.Flush();
        downFileStream.Close();
        downFileStream.Dispose();

        FileInfo destinationFile = new FileInfo(Playback.Filepath);

        if (destinationFile.Exists)
        {
            destinationFile.Delete();
        }
        
        CompressAndDecompress.DecompressFileLZMA(Playback.UploadPath, Playback.Filepath);
        
        destinationFile = new FileInfo(Playback.UploadPath);
        
        if (destinationFile.Exists)
        {
            destinationFile.Delete();
        }       
        return true;
    }
	

	/// <summary>
	/// Makes up to three attempts, waiting 3 seconds after each failed one. An attempt succeeds
	/// only with no error and exactly filesize bytes, so a 4000-byte reply for a filesize of 5000
	/// is retried. matchId.Value throws if the current match has no id.
	/// </summary>
	IEnumerator doDownLoad(string name, int filesize, Constant.VoidObjectDelegate onRequestCallback) 
    {
        currentRequestCallback = onRequestCallback;
        int mid = AwardRankManager.CurrentEntity.matchId.Value;
        string filePath = string.Format(GET_URL_RECORD, mid, name);
        
        Debug.Log("file url:" + filePath);
        
        for (int i = 0; i < 3; i++)
        {
            WWW request = new WWW(filePath);
            yield return request;

            if (request.error != null)
            {
                // Only the third failure reports, so the callback fires once for the whole
                // download.
                if (i == 2)
                {
                    FireCallback(null, null, Error.NETWORK_ERROR);
                }

                Debug.Log("error0 : " + request.error
                          + "         " + (i + 1));
                yield return new WaitForSeconds(3);
            }
            else
            {
                Debug.Log("error1 : " + request.size
                          + "         " + (i + 1));
                if (request.size == filesize)
                {
                    bool result = WriteReplayFile(request.bytes, request.size);
                    if (result)
                    {
                        FireCallback(null, null, Error.SUCCESS);
                    }
                    else
                    {
                        FireCallback(null, null, Error.SERVER_ERROR);
                    }
                    break;
                }
                else
                {
                    if (i == 2)
                    {
                        FireCallback(null, null, Error.SERVER_ERROR);
                    }
                    yield return new WaitForSeconds(3);
                }
            }
        }
	}

	 public void GetReplayFile(string filename, int filesize, Constant.VoidObjectDelegate onRequestCallback)
    {
		StartCoroutine(doDownLoad(filename, filesize, onRequestCallback));
	}
   

    #endregion

    #region Query SMS

    public void QuerySmsSupport(object request, Constant.VoidObjectDelegate onRequestCallback)
    {
        StartCoroutine(RequestServerEnumerator<ResponseSmsSupport>(InterfaceEnum.smsSupport,
            request, onRequestCallback));
    }

    #endregion

    /// <summary>
    /// Serializes request with JSONParam and posts it; WWW sends a POST because body bytes are
    /// given. Yielding the WWW resumes the coroutine when it finishes. A reply that fails to
    /// convert or parse gives SERVER_ERROR with a null response, and a transport error gives
    /// NETWORK_ERROR. request is always passed back, so callbacks such as OnUpdateAllCallback can
    /// pair it with the response.
    /// </summary>
    private IEnumerator RequestServerEnumerator<TypeResponse>(InterfaceEnum action, object request, Constant.VoidObjectDelegate onRequestCallback)
    {
        currentRequestCallback = onRequestCallback;
        string strJson = JSON.ToJSON(request, JSONParam);
        WWW www = new WWW(SERVER_PRE + action, Utils.ConvertString2Bytes(strJson, true));
        yield return www;
        if (www.error == null)
        {
            try
            {
                string responseJson = Utils.ConvertBytes2String(www.bytes, true);
                TypeResponse resp = JSON.ToObject<TypeResponse>(responseJson, JSONParam);
                FireCallback(request, resp, Error.SUCCESS);
            }
            catch (Exception e)
            {
                Debug.Log("JSON.ToObject Exception:" + e.Message);
                FireCallback(request, null, Error.SERVER_ERROR);
            }
        }
        else
        {
            Debug.Log("request User info fail : " + www.error);
            FireCallback(request, null, Error.NETWORK_ERROR);
        }
    }

    /// <summary>
    /// A request passed a null callback leaves the slot empty, so it does not count as pending.
    /// </summary>
    private bool HasUnfinishedRequest()
    {
        return currentRequestCallback != null;
    }

    /// <summary>
    /// The slot is cleared before the callback runs, so a request started inside the callback keeps
    /// its own slot. When no callback is set, nothing happens, so a second report for the same
    /// request is dropped. A queued action runs after the callback, even if that callback started a
    /// new request.
    /// </summary>
    private void FireCallback(object request, object response, Error errorCode)
    {
        if (currentRequestCallback != null)
        {
            Constant.VoidObjectDelegate cb = currentRequestCallback;
            currentRequestCallback = null;
            cb(request, response, (int)errorCode);

            if (queueCallback != null)
            {
                queueCallback();
                queueCallback = null;
            }
        }
    }

    /// <summary>
    /// Runs onFinishCallback at once when idle, or after the pending request reports. Only one
    /// action is held, so a second call while busy replaces the first.
    /// </summary>
    public void RequestQueue(Constant.VoidVoidDelegate onFinishCallback)
    {
        if (currentRequestCallback != null)
        {
            queueCallback = onFinishCallback;
        }
        else
        {
            onFinishCallback();
        }
    }

    /// <summary>
    /// Codes not listed, including 0 and RECORD_FILE_NOT_EXIST, all get string 211.
    /// </summary>
    public string GetOnlineErrorMsg(int error)
    {
        string errmsg = string.Empty;

        if (error == (int)Error.RESULT_ALREADY_AWARD)
        {
            errmsg = i18n.GetString(204);
        }
        else if (error == (int)Error.RESULT_NO_MATCH)
        {
            errmsg = i18n.GetString(205);
        }
        else if (error == (int)Error.RESULT_MATCH_FINISHED)
        {
            errmsg = i18n.GetString(206);
        }
        else if (error == (int)Error.RESULT_INVALID_MATCHID)
        {
            errmsg = i18n.GetString(207);
        }
        else if (error == (int)Error.RESULT_INVALID_USERID)
        {
            errmsg = i18n.GetString(208);
        }
        else if (error == (int)Error.RESULT_BLACK)
        {
            errmsg = i18n.GetString(209);
        }
        else if (error == (int)Error.SERVER_ERROR)
        {
            errmsg = i18n.GetString(26);
        }
        else if (error == (int)Error.NETWORK_ERROR)
        {
            errmsg = i18n.GetString(25);
        }
        else if (error == (int)Error.COIN_LACK_ERROR)
        {
            errmsg = i18n.GetString(210);
        }
        else
        {
            errmsg = i18n.GetString(211);
        }

        return errmsg;
    }

    /// <summary>
    /// Server and network errors get their own titles; every other code, including 0, shares the
    /// title with id 42.
    /// </summary>
    public string GetOnlineErrorTitle(int error)
    {
        string title = string.Empty;

        if (error == (int)Error.SERVER_ERROR)
        {
            title = i18n.GetString(24);
        }
        else if (error == (int)Error.NETWORK_ERROR)
        {
            title = i18n.GetString(23);
        }
        else
        {
            title = i18n.GetString(42);
        }
        return title;
    }

    /// <summary>
    /// Only server and network errors keep confirm and get a two-button dialog. For all other
    /// codes, confirm is dropped and an alert is shown with cancel on both buttons, which needs an
    /// AbstractController on parent. Both windows are drawn at depth 3, and the initial msg and
    /// title are always replaced by the lookups.
    /// </summary>
    public void ShowErrorMessage(int error, GameObject parent, UIEventListener.VoidDelegate confirm, UIEventListener.VoidDelegate cancel)
    {
        string msg = "Retry?";
        string title = "Error";

        msg = Instance.GetOnlineErrorMsg(error);
        title = Instance.GetOnlineErrorTitle(error);

        if (error != (int)Error.SERVER_ERROR && error != (int)Error.NETWORK_ERROR)
        {
            confirm = null;
        }

        if (confirm == null)
        {
            AbstractController ac = parent.gameObject.GetComponent<AbstractController>();
            AbstractController tmp = ComponentConstant.CreateAlert(null, ac, title, msg, cancel, cancel);
            UIPanel panel = tmp.GetComponent<UIPanel>();
            panel.depth = 3;
        }
        else
        {
            DialogCommonController window = ComponentConstant.CreateDialog(null, parent, null, title, msg, confirm, cancel);
            window.SetDepth(3);
        }
    }
}
