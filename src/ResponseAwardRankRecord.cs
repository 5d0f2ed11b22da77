/// <summary>
/// matchNo is the player's place in the event, from 1.
/// </summary>
public class ResponseAwardRankRecord : ResponseQueryBase
{
    public int? matchNo { get; set; }
}
