/// <summary>
/// A kind of car limit of a ranked event.
/// </summary>
public class LimitInfo : TypeInfo
{
    public LimitInfo(int id, int gid, int nameId) : base(id, gid, nameId)
    {
    }
}
