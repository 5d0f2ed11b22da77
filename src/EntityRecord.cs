/// <summary>
/// One player's record: cid is the car GID, t the time in hundredths of a second.
/// </summary>
public class EntityRecord
{
    public string name { get; set; }
    public int? icon { get; set; }
    public int? skill { get; set; }
    public int? cid { get; set; }
    public int? t { get; set; }
    public int? n2o { get; set; }
    public int? crash { get; set; }
}
