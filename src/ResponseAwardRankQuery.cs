using System.Collections.Generic;

/// <summary>
/// An event's results, best first.
/// </summary>
public class ResponseAwardRankQuery : ResponseQueryBase
{
    public List<EntityRecord> recordList { get; set; }
}
