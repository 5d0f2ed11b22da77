using UnityEngine;

/// <summary>
/// The first scene's script: the demo level until it is finished, then the main menu.
/// </summary>
public class GameStart : MonoBehaviour
{
    void Start()
    {
        if (!GameSettings.IsDemoLevelFinished)
        {
            MainController.StartFisrtLevel();
        }
        else
        {
            Application.LoadLevel("MainScene");
        }
    }
}
