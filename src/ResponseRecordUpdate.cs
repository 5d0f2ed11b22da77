/// <summary>
/// Answer for one uploaded record: its level and the rank the server gives it.
/// </summary>
public class ResponseRecordUpdate : ResponseQueryBase
{
    public int? levelId { get; set; }
    public int? rank { get; set; }
}
