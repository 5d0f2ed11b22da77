using UnityEngine;

/// <summary>
/// The first scene's script: the demo level, selected, until it is finished, then the main menu.
/// </summary>
public class GameStart : MonoBehaviour
{
    void Start()
    {
        if (!GameSettings.IsDemoLevelFinished)
        {
            LevelInfoManager.SetSelectedLevelInfo(0);
            MainController.StartFirstLevel();
        }
        else
        {
            Application.LoadLevel("MainScene");
        }
    }
}
