/// <summary>
/// A ranked event result; matchTime is in hundredths of a second.
/// </summary>
public class RequestUploadAwardRankRecord
{
    public int? carId { get; set; }
    public int? carLevel { get; set; }
    public int? carPaint { get; set; }
    public int? crashCount { get; set; }
    public int? matchId { get; set; }
    public int? matchTime { get; set; }
    public int? n2oCount { get; set; }
    public string phoneNum { get; set; }
    public int? protocolVer { get; set; }
    public string realName { get; set; }
    public int? userId { get; set; }
    public string userName { get; set; }
}
