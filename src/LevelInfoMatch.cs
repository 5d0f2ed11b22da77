/// <summary>
/// The level of a ranked event: its track, and the player's record in the event.
/// </summary>
public class LevelInfoMatch : LevelInfo
{
    private int mMatchId;
    private float mRecordTime;

    public LevelInfoMatch(int id, int gid, int matchId, int raceType, int trackId, int trackDir, int trackLap, int recordTime)
        : base(id, gid, 0, raceType, trackId, trackDir, trackLap, 0, null)
    {
        mMatchId = matchId;
        mRecordTime = recordTime;
    }

    public int MatchId { get { return mMatchId; } }

    public override float RecordTime { get { return mRecordTime; } }
}
