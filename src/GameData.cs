/// <summary>
/// Flags shared by the screens while the game runs, and the fixed reward values.
/// </summary>
public class GameData
{
    public static bool IS_IN_GARAGE = false;
    public static bool IS_STORE_OPEN = false;

    public const int VAL_VIDEO_COIN = 1000;
    public const int VAL_LAST_RESULT_COIN = 500;
    public const int VAL_LAST_RESULT_EXP = 5;
}
