/// <summary>
/// Query for the AI opponents of match matchId, with user and protocol version.
/// </summary>
public class RequestAIInfoQuery
{
    public int? matchId { get; set; }
    public int? protocolVer { get; set; }
    public int? userId { get; set; }
}
