/// <summary>
/// An achievement rank, reached with SkillPoint skill points.
/// </summary>
public class ArchiveInfo
{
    /// <summary>
    /// mId also picks the icon sprite, which is Archive_ followed by the id.
    /// </summary>
    private int mId;
    private int mSkillPoint;
    /// <summary>
    /// This is a text id, looked up through i18n each time ArchiveName is read.
    /// </summary>
    private int mNameId;

    public ArchiveInfo(int id, int skillPoint, int nameId)
    {
        mId = id;
        mSkillPoint = skillPoint;
        mNameId = nameId;
    }

    public int Id { get { return mId; } }

    public int SkillPoint { get { return mSkillPoint; } }

    public string ArchiveName { get { return i18n.GetString(mNameId); } }

    public string Icon { get { return "Archive_" + mId; } }
}
