/*
 * Static helpers over MadLevelProfile that keep per-level progress for levels named "Level_N":
 * star flags, a completed flag, an area-notified flag and a last-reward date. Stages are grouped
 * into areas of ten. Completing a stage through SetStar or SetCompleted marks the current level,
 * and once its area is at least 80% completed, every stage of the next area is unlocked. The
 * highest stage number is read from the profile's level names on first use and cached, and all
 * area arithmetic builds on it.
 */
using UnityEngine;
using System.Collections;
using MadLevelManager;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// ゲームのレベル管理クラス。一つのcsファイルで、エリアやstageの情報を管理。
/// </summary>
public class MadLevelHelper
{
    // スコア保存用プロパティの定数定義
    private const string ORIGINAL_COMPLETED_KEY = "__orgCompleted__";
    private const string ORIGINAL_LAST_RECEIVE_UPDATED = "__orgLastReceiveUpdated__";
    private const string ORIGINAL_NOTIFICATION_STATUS_OF_AREA = "__orgNotificationStatusOfArea__";
    /// <summary>
    /// Fallback when a stage has no stored date. It is parsed with the invariant culture, like the
    /// values saved by UpdateLastReceiveUpdated.
    /// </summary>
    private const string DEFAULT_ORIGINAL_LAST_RECEIVE_UPDATED = "2000/01/01 00:00:00";
    private const int STAGE_NUM_IN_ONE_AREA = 10; // 1つのエリアごとのステージ数
    private const float PERCENT_OF_AREA_CLEAR = 80f; // エリアをクリアする割合
    private const string PREFIX_STAR = "star_"; // 星の接頭語
    private const string PREFIX_LEVEL = "Level_"; // レベルの接頭語
    /// <summary>
    /// Cache for GetMaxStage, where 0 means not yet found. With no numbered levels, the scan
    /// repeats on every call.
    /// </summary>
    static int maxStage = 0;
    public const int MAX_STAR_COUNT = 3; // 最大星取得数

    public static void SetStar(int starCount) {
        // Sets star_1 up to star_min(3, starCount) on the current level and never clears any. For
        // example, starCount 5 sets star_1 to star_3, and a later 1 keeps all three.
        for (int i = 1, lastStar = Mathf.Min(MAX_STAR_COUNT, starCount); i <= lastStar; i++) {
            MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, GetStarName(i), true);
        }

        if (starCount >= 1){
            SetCompleted();
        }
    }

    public static int GetStar() {
        // Scans from the highest flag down, so the result is the best star count recorded, or 0 if
        // there is none.
        for (int i = MAX_STAR_COUNT; i >= 1; i--) {
            if (MadLevelManager.MadLevelProfile.GetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, GetStarName(i))) {
                return i;
            }
        }
        return 0;
    }

    public static int GetArea (int stage) {
        if(stage <= 0)			
            throw new System.Exception("Invalid stage!! " + stage);
        // Ceiling division: stage 10 is area 1, stage 11 is area 2 and stage 20 is area 2.
        return stage / STAGE_NUM_IN_ONE_AREA + (stage % STAGE_NUM_IN_ONE_AREA > 0 ? 1 : 0);
    }

    public static int GetMaxStage() {
        if (maxStage > 0) {return maxStage;}

        int max = 0;
        List<string> levelNames = MadLevelManager.MadLevelProfile.GetLevelNames();
        foreach (string levelName in levelNames) {
            string[] splitted = levelName.Split('_');
            int stageNumber;
            // Only the part after the first '_' counts, so "Level_12" gives 12. Names without '_',
            // or with a non-number there, are skipped.
            if(splitted.Count() <= 1 || !int.TryParse(splitted[1], out stageNumber)) continue;
            max = System.Math.Max(max, stageNumber);
        }
        Debug.Log("max stage " + max);
        return maxStage = max;
    }

    public static int GetMaxArea() {
        return GetArea(GetMaxStage());
    }

    public static int GetNextArea(int area) {
        int maxArea = GetMaxArea();
        // Clamped, so the last area returns itself; UnlockOnComplete relies on this to detect the
        // end.
        return area >= maxArea ? maxArea : area + 1;
    }

    public static int GetCurrentStage() {
        string[] splitted = MadLevelManager.MadLevel.currentLevelName.Split('_');
        if (splitted.Length <= 1) return 0;
        // int.Parse throws if the part after the first '_' is not a number. A name without '_'
        // gives 0, which GetArea rejects.
        return int.Parse(splitted[1]);
    }

    public static int GetNextStage(int stage) {
        int maxStage = GetMaxStage();

        // リミッター
        if (stage >= maxStage) return maxStage;

        return stage + 1;                            
    }
    
    public static void SetCompleted() {
        MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, ORIGINAL_COMPLETED_KEY, true);
        UnlockOnComplete();
    }

    public static bool IsCompleted() {
        return MadLevelManager.MadLevelProfile.GetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, ORIGINAL_COMPLETED_KEY);
    }

    public static string GetLevelName(int stage) {
        return PREFIX_LEVEL + stage;
    }

    //While the area is released and notification has not yet and return that area
    public static int GetNewReleasedAreaOfNonNotified(int moreThanArea = 1) {
        // Returns the first area above moreThanArea that is not marked notified and whose stages
        // are all unlocked with none completed. It returns 0 if there is no such area, and the
        // default argument skips area 1.
        IEnumerable<int> areas = GetAreas();
        foreach (int area in areas) {
            if (area <= moreThanArea || IsNotifiedArea(area)) continue;
            if (IsNewReleasedArea(area)){
                return area;
            }
        }
        return 0;
    }

    public static bool IsNotifiedArea(int area) {
        // The flag is stored on the area's first stage; for example, area 3 uses Level_21.
        int stage = GetStages(area).First();
        return MadLevelManager.MadLevelProfile.GetLevelBoolean(GetLevelName(stage), ORIGINAL_NOTIFICATION_STATUS_OF_AREA);
    }

    public static void SetNotifiedArea(int area) {
        int stage = GetStages(area).First();
        MadLevelManager.MadLevelProfile.SetLevelBoolean(GetLevelName(stage), ORIGINAL_NOTIFICATION_STATUS_OF_AREA, true);
    }

    public static bool IsReleasedArea(int area) {
        IEnumerable<int> stages = GetStages(area);

        if (stages.Count() == 0) return false;

        // One unlocked stage is enough for the area to count as released.
        foreach(int stage in stages) {
            if (!MadLevelManager.MadLevelProfile.IsLocked (GetLevelName (stage))) {
                return true;
            }
        }

        return false;
    }

    public static bool IsNewReleasedArea(int area) {
        IEnumerable<int> stages = GetStages(area);

        if (stages.Count() == 0) return false;

        // Any locked or completed stage disqualifies the area, so it counts as new only while it
        // is fully unlocked and untouched.
        foreach(int stage in stages) {
            if (MadLevelManager.MadLevelProfile.IsLocked (GetLevelName (stage)) || MadLevelManager.MadLevelProfile.GetLevelBoolean(GetLevelName(stage), ORIGINAL_COMPLETED_KEY)) return false;
        }

        return true;
    }
    
    // エリアごとにクリアかどうか調べる。
    public static bool IsClearedArea(int area) {
        int completed = 0; // 完了したステージの数
        // Always checks all ten stage numbers, and stages past the maximum count as not completed.
        // For example, 8 of 10 completed gives 80, which meets PERCENT_OF_AREA_CLEAR.
        int startStage = (area-1)*STAGE_NUM_IN_ONE_AREA+1; // エリアが開始するステージ数
        int endStage = area*STAGE_NUM_IN_ONE_AREA; // エリアが終了するステージ数

        // ステージごとのクリア状態を調べて、完了しているステージを数える。
        for (int stage = startStage; stage <= endStage; stage++) {
            if (MadLevelManager.MadLevelProfile.GetLevelBoolean(MadLevelHelper.GetLevelName(stage), ORIGINAL_COMPLETED_KEY)) {
                completed++;
            }
        }
        // 目標値に達したかどうか
        Debug.Log("area: " + area + " startStage: " + startStage + " endStage: " + endStage);
        Debug.Log((completed/((float)STAGE_NUM_IN_ONE_AREA)) * 100 >= PERCENT_OF_AREA_CLEAR);
        return (completed/((float)STAGE_NUM_IN_ONE_AREA)) * 100 >= PERCENT_OF_AREA_CLEAR;
    }
    
    // ステージごとに無料ぱんたまを渡した日付を調べる
    public static DateTime GetLastReceiveUpdated(int stage) {
        string lastReceiveUpdatedString = MadLevelManager.MadLevelProfile.GetLevelString(GetLevelName(stage), ORIGINAL_LAST_RECEIVE_UPDATED, DEFAULT_ORIGINAL_LAST_RECEIVE_UPDATED);
        return DateTime.Parse(lastReceiveUpdatedString, System.Globalization.CultureInfo.InvariantCulture);
    }

    // ステージごとに無料ぱんたまを渡した日付を保存
    public static void UpdateLastReceiveUpdated(int stage, DateTime date) {
        // Saved and read back in the invariant culture's format, whatever the device's region.
        MadLevelManager.MadLevelProfile.SetLevelString(GetLevelName(stage), ORIGINAL_LAST_RECEIVE_UPDATED, date.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    // すべてのステージのロックを解除する
    public static void UnlockAllStage() {
        List<string> levelNames = MadLevelManager.MadLevelProfile.GetLevelNames();
        foreach (String levelName in levelNames) {
            MadLevelManager.MadLevelProfile.SetLocked(levelName, false);
        }
        // Saves the profile and then reloads the current level after unlocking everything.
        MadLevelManager.MadLevelProfile.Save();
        MadLevelManager.MadLevel.ReloadCurrent();
    }

    private static string GetStarName(int starCount) {
        return PREFIX_STAR + starCount;
    }

    private static void UnlockOnComplete() {
        // Runs after SetCompleted has written the flag, so the stage just finished already counts
        // toward the 80%. For example, finishing the eighth stage of area 1 unlocks stages 11 to
        // 20.
        int area = GetArea(GetCurrentStage());

        // 達成前のエリアについては無視
        if (!IsClearedArea(area)) {return;}
        int nextArea = GetNextArea(area);
        Debug.Log("UnlockOnComplete nextArea " + nextArea + " area " + area);
        if (area == nextArea) return; // 最後のエリアなぞ

        IEnumerable<int> stages = GetStages(nextArea);
        Debug.Log("stage count " + stages.Count());
        foreach(int stage in stages) {
            Debug.Log("Unlock " + stage);
            MadLevelManager.MadLevelProfile.SetLocked (GetLevelName (stage),false);
        }
    }

    private static IEnumerable<int> GetStages(int area) {
        int from = ((area-1)*STAGE_NUM_IN_ONE_AREA+1);
        // The length is capped by the remaining stages; for example, with 25 stages, area 3 yields
        // 21 to 25.
        IEnumerable<int> stages = Enumerable.Range(from, Math.Min(GetMaxStage()-from+1, STAGE_NUM_IN_ONE_AREA));
        return stages;
    }

    private static IEnumerable<int> GetAreas() {
        // Uses the same ceiling as GetArea(GetMaxStage()). With no numbered levels, maxArea is 0
        // and the range is empty.
        int maxArea = GetMaxStage()%STAGE_NUM_IN_ONE_AREA==0 ? GetMaxStage()/STAGE_NUM_IN_ONE_AREA: GetMaxStage()/STAGE_NUM_IN_ONE_AREA+1;
        IEnumerable<int> areas = Enumerable.Range(1, maxArea);
        return areas;
    }
}
