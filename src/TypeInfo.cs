/// <summary>
/// A kind of thing the game names: its id, its GID and the string id of its name.
/// </summary>
public class TypeInfo
{
    private int mId;
    private int mGID;
    private int mNameId;

    public TypeInfo(int id, int gid, int nameId)
    {
        mId = id;
        mGID = gid;
        mNameId = nameId;
    }

    public int Id { get { return mId; } }

    public int GID { get { return mGID; } }

    public string Name { get { return i18n.GetString(mNameId); } }
}
