/// <summary>
/// result is 0 on success, else one of OnlineController.Error's negative codes.
/// </summary>
public class ResponseQueryBase
{
    public int? result { get; set; }
    public int? pageOffset { get; set; }
}
