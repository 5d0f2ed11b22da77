/*
 * Builds a screen of level buttons for either the ordinary chapters or the exam chapter. Create
 * instantiates the prefab under the common controller, and Init pushes the screen as a view and
 * adds one button per level, showing its id, race type, stars and best time. Choosing a level
 * stores it as selected, sets the garage entry mode and replaces this screen; back reloads the
 * main scene.
 */
using UnityEngine;

/// <summary>
/// The level list, or the exam list: a tap selects a level and opens the garage; back returns to
/// the main menu.
/// </summary>
public class LevelListController : AbstractController
{
    public GameObject containerLevels;

    private bool isExam;

    public static void Create(bool exam)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/View/ViewLevel"));
        go.transform.parent = SceneConstant.CommonController.transform;
        go.GetComponent<LevelListController>().Init(exam);
    }

    void Init(bool exam)
    {
        isExam = exam;
        PushView(this);
        foreach (ChapterInfo chapter in LevelInfoManager.chapters)
        {
            // Keeps only the exam chapter when exam is true, and only the other chapters when it
            // is false.
            if ((chapter.Id == LevelInfoManager.EXAM_CHAPTER) != exam)
            {
                continue;
            }
            foreach (LevelInfo level in chapter.LevelInfos)
            {
                LabelButtonWidget button = ((GameObject)Instantiate(Resources.Load("Prefab/Component/Button"))).GetComponent<LabelButtonWidget>();
                button.name = "Level" + level.Id;
                button.transform.parent = containerLevels.transform;
                button.SetLabel(string.Format(i18n.GetString(exam ? 654 : 653), level.Id, level.RaceType.Name, level.UnlockStars, Utils.ConvertTime2String(level.RecordTime)));
                // Each button's handler captures this level's own id.
                int id = level.Id;
                button.SetDelegate(go => SelectLevel(id));
            }
        }
    }

    void SelectLevel(int levelId)
    {
        LevelInfoManager.SetSelectedLevelInfo(levelId);
        CarController.entry = (int)(isExam ? CarController.EntryEnum.exam : CarController.EntryEnum.level);
        SceneConstant.isAwardRank = false;
        SceneConstant.ReplaceScene(this, isExam ? 2 : 0, 1);
    }

    public override void Back(GameObject button)
    {
        Application.LoadLevel(SceneConstant.SCENE_MAIN);
    }
}
