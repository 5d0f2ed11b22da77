/// <summary>
/// support is 1 when the channel supports SMS payment.
/// </summary>
public class ResponseSmsSupport : ResponseQueryBase
{
    public int? support { get; set; }
}
