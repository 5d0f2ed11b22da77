/// <summary>
/// status -1 marks a blocked user.
/// </summary>
public class ResponseUserUpdate : ResponseQueryBase
{
    public int? status { get; set; }
    public int? userId { get; set; }
}
