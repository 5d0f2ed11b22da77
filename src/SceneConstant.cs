using UnityEngine;

/// <summary>
/// The scenes, and the views of the common scene: 0 the level list, 1 the garage, 2 the exam list.
/// </summary>
public class SceneConstant
{
    public const string SCENE_MAIN = "MainScene";
    public const string SCENE_COMMON = "CommonScene";
    public const string SCENE_RACE = "RaceScene";

    /// <summary>The common scene's controller while that scene is loaded.</summary>
    public static CommonController CommonController;

    /// <summary>The view that opened the current one inside the common scene, or -1.</summary>
    public static int SceneLast = -1;

    /// <summary>Whether the race to start is a ranked event's.</summary>
    public static bool isAwardRank = false;

    /// <summary>The view that the common scene shows when it loads.</summary>
    public static int SceneShow = 0;

    public static void ShowCommonScene(int view)
    {
        SceneShow = view;
        SceneLast = -1;
        Application.LoadLevel(SCENE_COMMON);
    }

    /// <summary>Closes the view from and shows the view to in its place.</summary>
    public static void ReplaceScene(AbstractController controller, int from, int to)
    {
        SceneLast = from;
        controller.Remove();
        CommonController.ShowView(to);
    }
}
