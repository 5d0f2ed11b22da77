/// <summary>
/// Answers a RequestAwardRankUpdate with the event list and the profile upload's result.
/// </summary>
public class ResponseAwardRankUpdate : ResponseQueryBase
{
    public ResponseAwardRank matchQueryResp { get; set; }
    public ResponseUserUpdate userUpdateResp { get; set; }
}
