using UnityEngine;

/// <summary>
/// The race's controls; a restart runs the same race again.
/// </summary>
public class RaceUI : MonoBehaviour
{
    public void RestartRace()
    {
        Application.LoadLevel(SceneConstant.SCENE_RACE);
    }
}
