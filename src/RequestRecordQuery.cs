/// <summary>
/// Paged query for records, narrowed by car, level and user ids.
/// </summary>
public class RequestRecordQuery : RequestQueryBase
{
    public int? carId { get; set; }
    public int? levelId { get; set; }
    public int? userId { get; set; }
}
