/// <summary>
/// Easing curves: the value at time t of a change from b by c over duration d.
/// </summary>
public class Easing
{
    public static float OutCubic(float t, float b, float c, float d)
    {
        t = t / d - 1;
        return c * (t * t * t + 1) + b;
    }
}
