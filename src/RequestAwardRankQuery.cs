/// <summary>
/// Query for a user's list of ranked events, with channel and protocol version.
/// </summary>
public class RequestAwardRankQuery
{
    public int? userId { get; set; }
    public int? wmChannel { get; set; }
    public int? protocolVer { get; set; }
}
