/// <summary>
/// One prize of an event: matchNo is the place and award the prize text; isUser marks the
/// requesting player's own entry.
/// </summary>
public class EntityAwardRankResult
{
    public string award { get; set; }
    public int? awardGid { get; set; }
    public int? awardNum { get; set; }
    public int? awardType { get; set; }
    public bool? isUser { get; set; }
    public int? matchNo { get; set; }
}
