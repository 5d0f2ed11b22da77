/// <summary>
/// Each level has three AI opponents, in cars after the level's number.
/// </summary>
public class AIInfoManager
{
    public const int AI_COUNT = 3;

    private static readonly string[] names = { "Alex", "Blake", "Casey", "Drew", "Emery", "Flynn" };

    public static AIInfo[] GetAIInfosByLevelId(int levelId)
    {
        AIInfo[] ais = new AIInfo[AI_COUNT];
        for (int i = 0; i < AI_COUNT; i++)
        {
            ais[i] = new AIInfo(names[(levelId + i) % names.Length], (levelId + i) % 6, (levelId + i + 1) % CarInfoData._ID_MAX);
        }
        return ais;
    }
}
