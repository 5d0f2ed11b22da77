using UnityEngine;

/// <summary>
/// Keeps the race to run and loads the race scene, whose RaceManager reads it.
/// </summary>
public class RaceGhostManager
{
    public static LevelInfo currentLevelInfo;
    public static LevelConfig config;
    public static int racerCount;

    public static void StartNormalLevel(LevelConfig levelConfig, VehicleInfo heroInfo, int count, bool isNextLevel = false)
    {
        config = levelConfig;
        racerCount = count;
        Application.LoadLevel(SceneConstant.SCENE_RACE);
    }
}
