/// <summary>
/// Asks for a match's award, giving the user's ids, real name and phone number.
/// </summary>
public class RequestGetAwardQuery
{
    public int? matchId { get; set; }
    public string phoneNum { get; set; }
    public int? protocolVer { get; set; }
    public string realName { get; set; }
    public int? userId { get; set; }
    public string userName { get; set; }
}
