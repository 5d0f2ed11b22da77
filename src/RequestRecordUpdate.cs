/// <summary>
/// One level's race record to upload, with the values cid, t, n2o and crash.
/// </summary>
public class RequestRecordUpdate
{
    public int? userId { get; set; }
    public int? levelId { get; set; }
    public int? cid { get; set; }
    public int? t { get; set; }
    public int? n2o { get; set; }
    public int? crash { get; set; }
}
