/*
 * Fills the end-of-race screen from the race's registers and wires its six buttons to delegates
 * that the opener must assign before Start runs. UpdateResult raises the selected level's stored
 * stars when this race earned more, sets the garage's entry mode to the fail entry on a loss, and
 * picks the win, first-win or loss heading. It also writes the player's place and time and a row
 * of stars. Each racer label is filled by finding the register whose standing equals that row's
 * index.
 */
using UnityEngine;

/// <summary>
/// The race result: win or loss, the player's place and time, the stars, and each racer's place,
/// name and time.
/// </summary>
public class NewResultView : AbstractView
{
    public LabelButtonWidget btnGarage;
    public LabelButtonWidget btnRetry;
    public LabelButtonWidget btnContinue;
    public LabelButtonWidget btnLevel;
    public LabelButtonWidget btnOnline;
    public LabelButtonWidget btnVideo;
    public UILabel labelResult;
    public UILabel labelPlace;
    public UILabel labelStars;
    public UILabel[] labelRacers;
    public GameObject parentPan;

    public UIEventListener.VoidDelegate delBackToCarView;
    public UIEventListener.VoidDelegate delRetry;
    public UIEventListener.VoidDelegate delContinue;
    public UIEventListener.VoidDelegate delReturnToLevel;
    public UIEventListener.VoidDelegate delViewOnline;
    public UIEventListener.VoidDelegate delVideo;

    void Start()
    {
        btnGarage.SetDelegate(delBackToCarView);
        btnRetry.SetDelegate(delRetry);
        btnContinue.SetDelegate(delContinue);
        btnLevel.SetDelegate(delReturnToLevel);
        btnOnline.SetDelegate(delViewOnline);
        btnVideo.SetDelegate(delVideo);
    }

    /// <summary>Shows the result; the stars that a win earns are kept as the level's.</summary>
    public void UpdateResult(bool isWinner, int place, RaceRegister hero, RaceRegister[] registers, bool isFirstWin, int star)
    {
        LevelInfo level = LevelInfoManager.GetSelectedLevelInfo();
        // Stars are kept only when higher, so a worse replay never lowers them.
        if (star > level.UnlockStars)
        {
            level.UnlockStars = star;
        }
        CarView.entry = isWinner ? 0 : CarView.ENTRY_RESULT_FAIL;
        labelResult.text = i18n.GetString(isWinner ? (isFirstWin ? 702 : 700) : 701);
        labelPlace.text = string.Format(i18n.GetString(703), place, Utils.ConvertTime2String(hero.totalTime));
        // Example: star 3 gives "***".
        labelStars.text = new string('*', star);
        for (int i = 0; i < labelRacers.Length; i++)
        {
            // Rows beyond the number of registers, or rows with no register at that standing, stay
            // empty; a racer whose finishedStatus is not 0 shows a dash instead of a time.
            RaceRegister racer = i < registers.Length ? System.Array.Find(registers, r => r.standing == i) : null;
            labelRacers[i].text = racer == null ? string.Empty
                : (i + 1) + ". " + racer.vehicle.name + " " + (racer.finishedStatus == 0 ? Utils.ConvertTime2String(racer.totalTime) : "-");
        }
        ShowVideoButton(true, i18n.GetString(45), string.Empty);
        Debug.Log(labelResult.text + " " + labelPlace.text + " " + labelStars.text);
    }

    public void ShowVideoButton(bool show, string label, string hint)
    {
        btnVideo.gameObject.SetActive(show);
        btnVideo.SetLabel(label);
    }
}
