using System.Collections.Generic;

public class RaceConfig
{
    /// <summary>A level's race: the player against the level's AI opponents.</summary>
    public static LevelConfig GetLevelConfig(LevelInfo levelInfo, VehicleInfo hero)
    {
        List<VehicleInfo> vehicles = new List<VehicleInfo> { hero };
        foreach (AIInfo ai in AIInfoManager.GetAIInfosByLevelId(levelInfo.Id))
        {
            vehicles.Add(new VehicleInfo(false, ai.Name, ai.Head, CarInfoManager.GetCarInfoById(ai.CarId)));
        }
        return new LevelConfig { levelInfo = levelInfo, vehicles = vehicles.ToArray() };
    }

    /// <summary>
    /// A ranked event's race: the player against the opponents that the server sent, each in the
    /// paint whose GID it names, else in paint 0.
    /// </summary>
    public static LevelConfig GetLevelConfig(LevelInfo levelInfo, VehicleInfo hero, ResponseAIInfo aiInfo, EntityAwardRank entity)
    {
        List<VehicleInfo> vehicles = new List<VehicleInfo> { hero };
        foreach (EntityAwardRankAIInfo ai in aiInfo.aiList)
        {
            CarInfo car = CarInfoManager.GetCarInfoByGID(ai.carId ?? 0) ?? CarInfoManager.GetCarInfoById(0);
            vehicles.Add(new VehicleInfo(false, ai.aiName, "Avatar_" + ai.aiIcon, car, System.Array.Find(car.PaintArray, p => p.GID == ai.carPaint) ?? car.PaintArray[0]));
        }
        return new LevelConfig { levelInfo = levelInfo, vehicles = vehicles.ToArray(), entity = entity };
    }
}
