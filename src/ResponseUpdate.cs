/// <summary>
/// records holds one answer per sent record, in the order sent.
/// </summary>
public class ResponseUpdate
{
    public ResponseUserUpdate user { get; set; }
    public ResponseRecordUpdate[] records { get; set; }
}
