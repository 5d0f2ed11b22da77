/// <summary>
/// A race track: its id, its GID, its picture name and the string id of its name. TrackName looks
/// the name up through i18n on every read.
/// </summary>
public class TrackInfo
{
    private int mId;
    private int mGID;
    private int mNameId;
    private string mPic;

    public TrackInfo(int id, int gid, int nameId, string pic)
    {
        mId = id;
        mGID = gid;
        mNameId = nameId;
        mPic = pic;
    }

    public int Id { get { return mId; } }

    public int GID { get { return mGID; } }

    public string TrackName { get { return i18n.GetString(mNameId); } }

    public string TrackPic { get { return mPic; } }
}
