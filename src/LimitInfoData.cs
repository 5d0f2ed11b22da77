/// <summary>
/// Fixed table of the two car-limit kinds, indexed by id.
/// </summary>
public class LimitInfoData
{
    public static readonly LimitInfo[] datas =
    {
        new LimitInfo(0, 43001, 604),
        new LimitInfo(1, 43002, 605),
    };
}
