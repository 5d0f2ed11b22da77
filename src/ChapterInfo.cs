/// <summary>
/// A chapter of levels; chapter 9 holds the exams.
/// </summary>
public class ChapterInfo
{
    private int mId;
    private LevelInfo[] mLevelInfos;

    public ChapterInfo(int id, params LevelInfo[] levelInfos)
    {
        mId = id;
        mLevelInfos = levelInfos;
    }

    public int Id { get { return mId; } }

    public LevelInfo[] LevelInfos { get { return mLevelInfos; } }
}
