using UnityEngine;

/// <summary>
/// The player's skill points, kept in PlayerPrefs, and the achievement ranks they reach.
/// </summary>
public class ArchiveInfoManager
{
    public static readonly ArchiveInfo[] datas =
    {
        new ArchiveInfo(0, 0, 640),
        new ArchiveInfo(1, 10, 641),
        new ArchiveInfo(2, 30, 642),
        new ArchiveInfo(3, 60, 643),
        new ArchiveInfo(4, 100, 644),
        new ArchiveInfo(5, 150, 645),
    };

    public static int SkillPoint
    {
        get { return PlayerPrefs.GetInt("SkillPoint", 0); }
    }

    public static void AddSkillPoint(int points)
    {
        PlayerPrefs.SetInt("SkillPoint", SkillPoint + points);
    }

    /// <summary>The highest rank that the skill points reach.</summary>
    public static ArchiveInfo GetArchivementBySkillPoint(int skillPoint)
    {
        ArchiveInfo reached = datas[0];
        foreach (ArchiveInfo info in datas)
        {
            if (info.SkillPoint <= skillPoint)
            {
                reached = info;
            }
        }
        return reached;
    }

    public static ArchiveInfo GetCurrentArchivement()
    {
        return GetArchivementBySkillPoint(SkillPoint);
    }

    /// <summary>The exams the player has passed: those with a record.</summary>
    public static int PassCount
    {
        get
        {
            int count = 0;
            foreach (LevelInfo level in LevelInfoManager.GetExamChapter().LevelInfos)
            {
                if (level.RecordTime > 0)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
