/// <summary>
/// One row a car, in car id order: its upgrade levels, level 0 the car as bought.
/// </summary>
public class UpgradeInfoData
{
    public const int LEVEL_COUNT = 6;

    public static readonly UpgradeInfo[][] datas = Create();

    private static UpgradeInfo[][] Create()
    {
        UpgradeInfo[][] rows = new UpgradeInfo[CarInfoData._ID_MAX][];
        for (int car = 0; car < rows.Length; car++)
        {
            rows[car] = new UpgradeInfo[LEVEL_COUNT];
            for (int level = 0; level < LEVEL_COUNT; level++)
            {
                rows[car][level] = new UpgradeInfo(car, level, 200 + car * 8 + level * 5, 50 + car * 3 + level * 3, level * 1000 * (1 + car / 4));
            }
        }
        return rows;
    }
}
