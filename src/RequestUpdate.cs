/// <summary>
/// Uploads the profile and race records together; ResponseUpdate answers each record in order.
/// </summary>
public class RequestUpdate
{
    public RequestUserUpdate user { get; set; }
    public RequestRecordUpdate[] records { get; set; }
}
