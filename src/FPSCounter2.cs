using System;
using UnityEngine;

/// <summary>
/// The race's frame rate: the lowest and the average frames a second since the race began.
/// </summary>
public class FPSCounter2 : MonoBehaviour
{
    public static float minimumFPS;
    public static float averageFPS;

    private int frames;
    private float seconds;

    void Awake()
    {
        minimumFPS = 0f;
        averageFPS = 0f;
    }

    void Update()
    {
        Measure(ref minimumFPS, ref averageFPS, ref frames, ref seconds);
    }

    public static void Measure(ref float minimum, ref float average, ref int frames, ref float seconds)
    {
        float fps = 1f / Time.deltaTime;
        minimum = frames == 0 ? fps : Math.Min(minimum, fps);
        frames++;
        seconds += Time.deltaTime;
        average = frames / seconds;
    }
}
