/// <summary>
/// The ranked event being played and its opponents, as the server answered them; its methods are
/// the callbacks of OnlineController.ListAwardRank and GetMatchStartInfo.
/// </summary>
public class AwardRankManager
{
    public static EntityAwardRank CurrentEntity;
    public static ResponseAIInfo CurrentAIInfo;

    /// <summary>The running event becomes the current one.</summary>
    public static void OnListAwardRank(object request, object response, int error)
    {
        ResponseAwardRank resp = response as ResponseAwardRank;
        if (resp == null || resp.matchList == null)
        {
            return;
        }
        foreach (EntityAwardRank entity in resp.matchList)
        {
            if (entity.state == (int)EntityAwardRank.ChallengeState.MATCH_STATE_ING)
            {
                entity.SortAwardList();
                CurrentEntity = entity;
                return;
            }
        }
    }

    public static void OnGetMatchStartInfo(object request, object response, int error)
    {
        if (response is ResponseAIInfo)
        {
            CurrentAIInfo = (ResponseAIInfo)response;
        }
    }
}
