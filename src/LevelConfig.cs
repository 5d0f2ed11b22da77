/// <summary>
/// What a race is run with: its level, the player's vehicle first among the racers, and the ranked
/// event when it is one.
/// </summary>
public class LevelConfig
{
    public LevelInfo levelInfo;
    public VehicleInfo[] vehicles;
    public EntityAwardRank entity;
}
