using UnityEngine;

/// <summary>
/// A level and the player's best on it, kept in PlayerPrefs under the key followed by the level id.
/// Race type 0 is a race, 1 a time trial, 2 a knockout.
/// </summary>
public class LevelInfo
{
    const string LEVEL_STARS = "Level_Stars";
    const string LEVEL_RECORD = "Level_Record";
    const string LEVEL_RECORD_CAR = "Level_Record_Car";
    const string LEVEL_RECORD_N2O = "Level_Record_N2O";
    const string LEVEL_RECORD_CRASH = "Level_Record_Crash";
    const string LEVEL_UPLOADED = "Level_Uploaded";

    public static readonly TypeInfo[] RACE_TYPES =
    {
        new TypeInfo(0, 44001, 650),
        new TypeInfo(1, 44002, 651),
        new TypeInfo(2, 44003, 652),
    };

    private int mId;
    private int mGID;
    private int mChapterId;
    private int mRaceType;
    private int mTrackId;
    private int mTrackDir;
    private int mTrackLap;
    private int mLimitClass;
    private float[] mTimeLimits;

    public LevelInfo(int id, int gid, int chapterId, int raceType, int trackId, int trackDir, int trackLap, int limitClass, float[] timeLimits)
    {
        mId = id;
        mGID = gid;
        mChapterId = chapterId;
        mRaceType = raceType;
        mTrackId = trackId;
        mTrackDir = trackDir;
        mTrackLap = trackLap;
        mLimitClass = limitClass;
        mTimeLimits = timeLimits;
    }

    public int Id { get { return mId; } }

    public int GID { get { return mGID; } }

    public int ChapterId { get { return mChapterId; } }

    public TypeInfo RaceType { get { return RACE_TYPES[mRaceType]; } }

    public int TrackId { get { return mTrackId; } }

    public int TrackDir { get { return mTrackDir; } }

    public int TrackLap { get { return mTrackLap; } }

    /// <summary>The strongest car class allowed: a car of a lower class id breaks the limit.</summary>
    public int LimitClass { get { return mLimitClass; } }

    /// <summary>The times in seconds under which a time trial earns 3 and 2 stars.</summary>
    public float[] TimeLimitPassStandard { get { return mTimeLimits; } }

    public int UnlockStars
    {
        get { return PlayerPrefs.GetInt(LEVEL_STARS + mId, 0); }
        set { PlayerPrefs.SetInt(LEVEL_STARS + mId, value); }
    }

    /// <summary>The best time in seconds, 0 when there is none.</summary>
    public virtual float RecordTime
    {
        get { return PlayerPrefs.GetFloat(LEVEL_RECORD + mId, 0f); }
    }

    public ShopInfo TicketInfo
    {
        get { return ShopInfoData.datas[ShopInfoData.SHOP_EXAM_TICKET]; }
    }

    /// <summary>Keeps the racer's time as the record, to be uploaded.</summary>
    public void SaveRecord(RaceRegister hero)
    {
        PlayerPrefs.SetFloat(LEVEL_RECORD + mId, hero.totalTime);
        PlayerPrefs.SetInt(LEVEL_RECORD_CAR + mId, hero.vehicle.carInfo.GID);
        PlayerPrefs.SetInt(LEVEL_RECORD_N2O + mId, hero.TotalN2OFireCount);
        PlayerPrefs.SetInt(LEVEL_RECORD_CRASH + mId, hero.TotalCrashRoadCount);
        PlayerPrefs.SetInt(LEVEL_UPLOADED + mId, 0);
    }

    /// <summary>The record to upload, or null when there is none or it is uploaded.</summary>
    public RequestRecordUpdate GetRecordToUpload()
    {
        if (RecordTime <= 0 || PlayerPrefs.GetInt(LEVEL_UPLOADED + mId, 0) == 1)
        {
            return null;
        }
        RequestRecordUpdate record = new RequestRecordUpdate();
        record.userId = OnlineSettings.UserID;
        record.levelId = mId;
        record.cid = PlayerPrefs.GetInt(LEVEL_RECORD_CAR + mId, 0);
        record.t = (int)System.Math.Round(RecordTime * 100);
        record.n2o = PlayerPrefs.GetInt(LEVEL_RECORD_N2O + mId, 0);
        record.crash = PlayerPrefs.GetInt(LEVEL_RECORD_CRASH + mId, 0);
        return record;
    }

    /// <summary>Marks the uploaded record's level as uploaded when the server took it.</summary>
    public static void UploadSuccess(RequestRecordUpdate request, ResponseRecordUpdate response)
    {
        if (response.result == 0)
        {
            PlayerPrefs.SetInt(LEVEL_UPLOADED + request.levelId, 1);
        }
    }
}
