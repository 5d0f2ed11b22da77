/*
 * Shows a leaderboard popup with a level tab and an exam tab, paging through server records
 * PAGE_SIZE at a time. Show builds the view from a prefab, stores the level and exam ids, wires
 * the buttons and opens the chosen tab. A tab switch points the provider at the level or exam id
 * and restarts at offset 0. Each page change asks the provider for that offset and fills the row
 * labels when the answer arrives. On an error the rows are blanked and an error message offers a
 * retry of the same page.
 */
using UnityEngine;

/// <summary>
/// The leaderboard of a level or an exam: a table of the server's records, a page at a time.
/// </summary>
public class ViewOnline : AbstractController
{
    public enum TabEnum
    {
        Level,
        Exam,
    }

    public const int PAGE_SIZE = 8;

    public static int CurrentLevel = 0;
    public static int CurrentExam = LevelInfoManager.GetExamChapter().LevelInfos[0].Id;

    public RaceDataProvider provider;
    public LabelButtonWidget btnTabLevel;
    public LabelButtonWidget btnTabExam;
    public LabelButtonWidget btnPrev;
    public LabelButtonWidget btnNext;
    public LabelButtonWidget btnClose;
    public UILabel labelHeader;
    public UILabel[] labelRows;

    private int levelId;
    private int examId;
    private int pageOffset;

    public static ViewOnline Show(GameObject parent, GameObject panel, TabEnum tab, int levelId, int examId)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/View/ViewOnline"));
        // A null panel makes the view a child of parent instead.
        go.transform.parent = (panel ?? parent).transform;
        ViewOnline view = go.GetComponent<ViewOnline>();
        view.levelId = levelId;
        view.examId = examId;
        view.PushView(view);
        view.btnTabLevel.SetDelegate(b => view.ShowTab(TabEnum.Level));
        view.btnTabExam.SetDelegate(b => view.ShowTab(TabEnum.Exam));
        view.btnPrev.SetDelegate(b => view.ShowPage(view.pageOffset - PAGE_SIZE));
        view.btnNext.SetDelegate(b => view.ShowPage(view.pageOffset + PAGE_SIZE));
        view.btnClose.SetDelegate(view.Back);
        view.ShowTab(tab);
        return view;
    }

    void ShowTab(TabEnum tab)
    {
        provider.levelId = tab == TabEnum.Level ? levelId : examId;
        ShowPage(0);
    }

    void ShowPage(int offset)
    {
        // Clamping at 0 keeps Prev on the first page from asking for a negative offset.
        pageOffset = System.Math.Max(0, offset);
        labelHeader.text = string.Join(" | ", provider.GetHeaders());
        provider.Query(pageOffset, error =>
        {
            for (int i = 0; i < labelRows.Length; i++)
            {
                labelRows[i].text = error == 0 && i < provider.GetRecordCount()
                    ? string.Join<CellData>(" | ", provider.GetRowData(pageOffset + i)) : string.Empty;
            }
            if (error != 0)
            {
                OnlineController.Instance.ShowErrorMessage(error, gameObject, b => ShowPage(pageOffset), null);
            }
        });
    }

    public override void Back(GameObject button)
    {
        Remove();
    }
}
