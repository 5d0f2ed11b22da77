/*
 * Server answer listing the AI opponents that RaceConfig turns into racers for a ranked event.
 */
using System.Collections.Generic;

public class ResponseAIInfo : ResponseQueryBase
{
    public List<EntityAwardRankAIInfo> aiList { get; set; }
}
