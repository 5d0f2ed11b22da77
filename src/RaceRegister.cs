/// <summary>
/// One racer's race: finishedStatus 0 when it finished, its time in seconds and its place from 0.
/// </summary>
public class RaceRegister
{
    public VehicleInfo vehicle;
    public int finishedStatus = 1;
    public float totalTime;
    public int standing;
    public int TotalN2OFireCount;
    public int TotalCrashRoadCount;
}
