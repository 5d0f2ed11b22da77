/// <summary>
/// Holds the static table of cars, built when the class is first used. It has sixteen CarInfo
/// entries in the same order as the ID constants, so datas[id] is the car with that id. Each
/// constructor call reads that car's saved state from PlayerPrefs as the table is built.
/// </summary>
public class CarInfoData
{
    #region 座驾ID声明
    public const int CAR_CAMARO = 0;
    public const int CAR_TESLA = 1;
    public const int CAR_PSCH911 = 2;
    public const int CAR_AUDIR8 = 3;
    public const int CAR_ASTNV8 = 4;
    public const int CAR_MSRT = 5;
    public const int CAR_BENZSLS = 6;
    public const int CAR_FERRARILA = 7;
    public const int CAR_LAMBO750 = 8;
    public const int CAR_MCLARENP1 = 9;
    public const int CAR_LAMBOVEN = 10;
    public const int CAR_PAGANI = 11;
    public const int CAR_KONEI = 12;
    public const int CAR_BUGATTI = 13;
    public const int CAR_LYKAN = 14;
    public const int CAR_SHELBY = 15;
    
    /// <summary>
    /// Equals the entry count and is one past the highest id. CarInfo.UpgradeInfos scans this many
    /// upgrade rows, so adding a car means raising it along with the table.
    /// </summary>
    public const int _ID_MAX = 16;
    #endregion

    #region Please,both of you,remember "_ID_MAX" is impliment to "CarInfo[] datas".
    
    /// <summary>
    /// Arguments follow CarInfo's constructor order: id, GID, name string id, class index, alias,
    /// buy shop id and try shop id. For example, the first entry uses class 3, buy shop 6 and try
    /// shop 22.
    /// </summary>
    public static readonly CarInfo[] datas = {
        //普通Level车	
        new CarInfo(CAR_CAMARO, 30001, 402, 3, "V01", 6, 22),
        new CarInfo(CAR_TESLA, 30002, 403, 3, "V02", 7, 23),
        new CarInfo(CAR_PSCH911, 30003, 404, 3, "V03", 8, 24),
        new CarInfo(CAR_AUDIR8, 30004, 405, 2, "V06", 9, 25),
		new CarInfo(CAR_ASTNV8, 30006, 407, 2, "V05", 10, 26),
		new CarInfo(CAR_MSRT, 30005, 406, 2, "V04", 11, 27),
        new CarInfo(CAR_BENZSLS, 30007, 408, 1, "V07", 12, 28),
        new CarInfo(CAR_FERRARILA, 30011, 412, 1, "V10", 13, 29),
        new CarInfo(CAR_LAMBO750, 30008, 409, 1, "V08", 14, 30),
        new CarInfo(CAR_MCLARENP1, 30009, 410, 1, "V09", 15, 31),
        new CarInfo(CAR_LAMBOVEN, 30010, 411, 1, "V11", 16, 32),

        new CarInfo(CAR_PAGANI, 30012, 413, 0, "V12", 17, 33),
        new CarInfo(CAR_KONEI, 30013, 414, 0, "V13", 18, 34),
        new CarInfo(CAR_BUGATTI, 30014, 415, 0, "V14", 19, 35),
        new CarInfo(CAR_LYKAN, 30015, 416, 0, "V15", 20, 36),
        new CarInfo(CAR_SHELBY, 30016, 417, 0, "V16", 21, 37)
        };

    #endregion
    
    public CarInfoData()
    {
    }
}
