using UnityEngine;

/// <summary>
/// One paint of a car. Paint 0 is owned from the start; the others are locked until unlocked,
/// kept in PlayerPrefs as "Paint_Unlocked" followed by the GID.
/// </summary>
public class PaintInfo
{
    private int mIndex;
    private int mGID;

    public PaintInfo(int carId, int index)
    {
        mIndex = index;
        mGID = 31000 + carId * 10 + index;
    }

    public int Index { get { return mIndex; } }

    public int GID { get { return mGID; } }

    public bool IsLocked
    {
        get { return mIndex != 0 && PlayerPrefs.GetInt("Paint_Unlocked" + mGID, 0) == 0; }
    }

    public void Unlock()
    {
        PlayerPrefs.SetInt("Paint_Unlocked" + mGID, 1);
    }
}
