/// <summary>
/// Paging fields shared by queries; TableDataProvider.Query sets pageOffset before each send.
/// </summary>
public class RequestQueryBase
{
    public int? pageOffset { get; set; }
    public int? pageSize { get; set; }
}
