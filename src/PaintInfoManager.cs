/*
 * Builds one table, the first time the class is used, with PAINT_COUNT paints for each car id
 * below CarInfoData._ID_MAX, and answers lookups on it. Callers can get one car's paints, collect
 * the GIDs of every paint not locked, or unlock all paints at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaintInfoManager
{
    public const int PAINT_COUNT = 4;

    private static readonly PaintInfo[][] paints = Create();

    private static PaintInfo[][] Create()
    {
        PaintInfo[][] list = new PaintInfo[CarInfoData._ID_MAX][];
        for (int car = 0; car < list.Length; car++)
        {
            list[car] = new PaintInfo[PAINT_COUNT];
            for (int i = 0; i < PAINT_COUNT; i++)
            {
                list[car][i] = new PaintInfo(car, i);
            }
        }
        return list;
    }

    public static PaintInfo[] GetPaintList(int carId)
    {
        // carId indexes the table directly, so it must be from 0 to CarInfoData._ID_MAX - 1.
        return paints[carId];
    }

    /// <summary>The GIDs of the owned paints of every car.</summary>
    public static int[] GetUnlockedPaints()
    {
        List<int> gids = new List<int>();
        foreach (PaintInfo[] car in paints)
        {
            foreach (PaintInfo paint in car)
            {
                if (!paint.IsLocked)
                {
                    gids.Add(paint.GID);
                }
            }
        }
        return gids.ToArray();
    }

    public static void UnlockAllImmediately(string msg)
    {
        foreach (PaintInfo[] car in paints)
        {
            foreach (PaintInfo paint in car)
            {
                paint.Unlock();
            }
        }
        // The toast goes up only after every paint of every car is unlocked, under the object
        // tagged PanelRoot.
        ToastWidget.Toast(GameObject.FindGameObjectWithTag("PanelRoot"), msg);
    }
}
