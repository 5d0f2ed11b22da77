using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's cars. The current car is kept in PlayerPrefs; the first car is the player's from
/// the start.
/// </summary>
public class CarInfoManager
{
    const string CURRENT_CAR = "Current_Car";

    static CarInfoManager()
    {
        if (CarInfoData.datas[0].IsLocked)
        {
            CarInfoData.datas[0].UnlockCarImmediately(null);
        }
    }

    public static CarInfo GetCurrentCarInfo()
    {
        return CarInfoData.datas[PlayerPrefs.GetInt(CURRENT_CAR, 0)];
    }

    /// <summary>Moves the current car by step, wrapping around at either end.</summary>
    public static void ChangeCar(int step)
    {
        int count = CarInfoData._ID_MAX;
        PlayerPrefs.SetInt(CURRENT_CAR, ((GetCurrentCarInfo().Id + step) % count + count) % count);
    }

    public static CarInfo GetCarInfoById(int id)
    {
        return CarInfoData.datas[id];
    }

    public static CarInfo GetCarInfoByGID(int gid)
    {
        foreach (CarInfo car in CarInfoData.datas)
        {
            if (car.GID == gid)
            {
                return car;
            }
        }
        return null;
    }

    /// <summary>The GIDs of the cars the player owns.</summary>
    public static int[] GetUnlockCars()
    {
        List<int> gids = new List<int>();
        foreach (CarInfo car in CarInfoData.datas)
        {
            if (!car.IsLocked)
            {
                gids.Add(car.GID);
            }
        }
        return gids.ToArray();
    }
}
