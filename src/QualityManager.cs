using UnityEngine;

/// <summary>
/// The frame rate since the game started, and the graphics quality it allows: 2 high, 1 middle,
/// 0 low.
/// </summary>
public class QualityManager : MonoBehaviour
{
    public static float minimumFPS;
    public static float averageFPS;

    private int frames;
    private float seconds;

    void Update()
    {
        FPSCounter2.Measure(ref minimumFPS, ref averageFPS, ref frames, ref seconds);
    }

    public static int GetQualityLevel()
    {
        return averageFPS >= 45f ? 2 : averageFPS >= 25f ? 1 : 0;
    }
}
