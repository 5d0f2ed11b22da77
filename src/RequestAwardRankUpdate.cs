/// <summary>
/// Sends a ranked event list query and a profile upload in one request.
/// </summary>
public class RequestAwardRankUpdate
{
    public RequestAwardRankQuery matchQueryReq { get; set; }
    public RequestUserUpdate userUpdateReq { get; set; }
}
