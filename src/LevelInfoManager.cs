/*
 * Holds the fixed table of chapters and levels, along with the per-level state kept in
 * PlayerPrefs: the selected level and the exam tickets, plus stars and records read through each
 * LevelInfo. Lookups scan the chapters in order and return the first level with a matching id. The
 * exam chapter is taken as the last entry of the table, so it has to stay last. Exam tickets count
 * as 1 when never stored, UseExam spends one only on an exam level that still has tickets, and
 * BuyExam adds one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The levels by chapter: level 0 the demo level of chapter 0, chapter 9 the exams. Each exam
/// race takes one of its tickets; the first is free.
/// </summary>
public class LevelInfoManager
{
    public const int EXAM_CHAPTER = 9;
    const string SELECTED_LEVEL = "Selected_Level";
    const string EXAM_TICKETS = "Exam_Tickets";

    /// <summary>
    /// Level ids run from 0 to 5 across all chapters, so each id finds exactly one level.
    /// </summary>
    public static readonly ChapterInfo[] chapters =
    {
        new ChapterInfo(0, new LevelInfo(0, 21001, 0, 0, 0, 0, 1, 3, new float[] { 60f, 75f })),
        new ChapterInfo(1,
            new LevelInfo(1, 21002, 1, 0, 1, 0, 2, 2, new float[] { 90f, 110f }),
            new LevelInfo(2, 21003, 1, 1, 2, 1, 2, 1, new float[] { 80f, 100f }),
            new LevelInfo(3, 21004, 1, 2, 0, 1, 3, 0, new float[] { 120f, 140f })),
        new ChapterInfo(EXAM_CHAPTER,
            new LevelInfo(4, 21005, EXAM_CHAPTER, 0, 1, 1, 2, 2, new float[] { 90f, 110f }),
            new LevelInfo(5, 21006, EXAM_CHAPTER, 1, 2, 0, 3, 1, new float[] { 120f, 140f })),
    };

    public static LevelInfo GetLevelInfoByLevelId(int levelId)
    {
        foreach (ChapterInfo chapter in chapters)
        {
            foreach (LevelInfo level in chapter.LevelInfos)
            {
                if (level.Id == levelId)
                {
                    return level;
                }
            }
        }
        // Null for an unknown id; UseExam reads ChapterId from the result, so it must be given a
        // known id.
        return null;
    }

    public static LevelInfo GetSelectedLevelInfo()
    {
        // With nothing stored, level 0 is selected.
        return GetLevelInfoByLevelId(PlayerPrefs.GetInt(SELECTED_LEVEL, 0));
    }

    public static void SetSelectedLevelInfo(int levelId)
    {
        PlayerPrefs.SetInt(SELECTED_LEVEL, levelId);
    }

    public static ChapterInfo GetExamChapter()
    {
        return chapters[chapters.Length - 1];
    }

    public static int StarCount
    {
        get
        {
            int stars = 0;
            foreach (ChapterInfo chapter in chapters)
            {
                foreach (LevelInfo level in chapter.LevelInfos)
                {
                    stars += level.UnlockStars;
                }
            }
            return stars;
        }
    }

    public static int GetExamTickets(int levelId)
    {
        return PlayerPrefs.GetInt(EXAM_TICKETS + levelId, 1);
    }

    /// <summary>An exam's race takes one of its tickets; other levels need none.</summary>
    public static void UseExam(int levelId)
    {
        // Example: an exam level with 1 ticket drops to 0; at 0 it stays at 0 and nothing is
        // written.
        if (GetLevelInfoByLevelId(levelId).ChapterId == EXAM_CHAPTER && GetExamTickets(levelId) > 0)
        {
            PlayerPrefs.SetInt(EXAM_TICKETS + levelId, GetExamTickets(levelId) - 1);
        }
    }

    public static void BuyExam(int levelId)
    {
        PlayerPrefs.SetInt(EXAM_TICKETS + levelId, GetExamTickets(levelId) + 1);
    }

    /// <summary>The saved records not yet uploaded, or null when there are none.</summary>
    public static RequestRecordUpdate[] GetNeedUploadRecords()
    {
        List<RequestRecordUpdate> records = new List<RequestRecordUpdate>();
        foreach (ChapterInfo chapter in chapters)
        {
            foreach (LevelInfo level in chapter.LevelInfos)
            {
                RequestRecordUpdate record = level.GetRecordToUpload();
                if (record != null)
                {
                    records.Add(record);
                }
            }
        }
        // Records whose time is 0 or that are already marked uploaded are left out by
        // GetRecordToUpload.
        return records.Count > 0 ? records.ToArray() : null;
    }
}
