/// <summary>
/// Holds the four car classes, with ids 0 to 3 matching their array indexes.
/// </summary>
public class ClassInfoData
{
    public static readonly ClassInfo[] datas =
    {
        new ClassInfo(0, 42001, 600),
        new ClassInfo(1, 42002, 601),
        new ClassInfo(2, 42003, 602),
        new ClassInfo(3, 42004, 603),
    };
}
