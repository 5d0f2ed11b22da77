/// <summary>
/// The garage's free coins and free N2O: a watched video gives them, then delRefresh lets the
/// screen show them.
/// </summary>
public class CommonSceneAdsHandler
{
    /// <summary>
    /// The amount of N2O given for each watched free-N2O video.
    /// </summary>
    public const int VAL_VIDEO_N2O = 2;

    public static readonly CommonSceneAdsHandler instance = new CommonSceneAdsHandler();

    public Constant.VoidVoidDelegate delRefresh;

    public void OnVideoConfirm(UnityEngine.GameObject button)
    {
        // Gives GameData.VAL_VIDEO_COIN coins after the video and shows a toast naming the amount.
        ShowVideo("21", () => GameSettings.AddCountCoin(GameData.VAL_VIDEO_COIN), string.Format(i18n.GetString(462), GameData.VAL_VIDEO_COIN));
    }

    public void OnFreeN2OConfirm(UnityEngine.GameObject button)
    {
        ShowVideo("22", () => GameSettings.AddCountN2O(VAL_VIDEO_N2O), string.Format(i18n.GetString(466), VAL_VIDEO_N2O));
    }

    private void ShowVideo(string place, System.Action reward, string msg)
    {
        // If no video is ready, nothing happens: no reward and no toast.
        if (!PlatformUtil.QX_HasVideo())
        {
            return;
        }
        Adunion4Unity.Instance.ShowVideoAd(place);
        // The callback is set after the ad starts; it gives the reward, shows the toast, then
        // calls delRefresh if a screen has set it.
        AdVedioCallBack.Instance.SetCallback(() =>
        {
            reward();
            ToastWidget.Toast(msg);
            if (delRefresh != null)
            {
                delRefresh();
            }
        });
    }
}
