using System.Linq;
using UnityEngine;

/// <summary>
/// The race scene's manager: a register for each racer of the race that RaceGhostManager keeps.
/// The engine's physics drive the race; when it ends the racers are ranked by time and the result
/// screen opens.
/// </summary>
public class RaceManager : MonoBehaviour
{
    public static RaceManager instance;

    public RaceUI raceUI;

    public RaceRegister[] registers;

    private bool finished;

    void Awake()
    {
        instance = this;
        registers = RaceGhostManager.config.vehicles.Take(RaceGhostManager.racerCount)
            .Select(v => new RaceRegister { vehicle = v }).ToArray();
        Debug.Log("Race: level " + RaceGhostManager.config.levelInfo.Id + ", " + string.Join(", ", registers.Select(r => r.vehicle.name + " in " + r.vehicle.carInfo.CarName)));
    }

    /// <summary>
    /// Ends the race, once, with each racer's time, the player's first; a racer without a time did
    /// not finish.
    /// </summary>
    public void Finish(float[] times)
    {
        if (finished)
        {
            return;
        }
        finished = true;
        for (int i = 0; i < registers.Length && i < times.Length; i++)
        {
            registers[i].totalTime = times[i];
            registers[i].finishedStatus = 0;
        }
        RaceRegister[] ranked = registers.OrderBy(r => r.finishedStatus).ThenBy(r => r.totalTime).ToArray();
        for (int i = 0; i < ranked.Length; i++)
        {
            ranked[i].standing = i;
        }
        NewResultController.Create(registers);
    }
}
