/// <summary>
/// A car class, S to C.
/// </summary>
public class ClassInfo : TypeInfo
{
    public ClassInfo(int id, int gid, int nameId) : base(id, gid, nameId)
    {
    }
}
