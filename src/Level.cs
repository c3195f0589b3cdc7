/*
 * Holds a level's identity and stores its progress in PlayerPrefs. Each key is the LevelID name
 * plus a suffix: _locked, _score or _star. A level counts as locked until its _locked key holds 1,
 * since GetInt returns 0 for a missing key. Static members work on any level by id, while instance
 * members use this component's levelID.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public enum LevelID
    {
        Undefined,
        Level001,
        Level002,
        Level003,
        Level004,
        Level005,
        Level006,
        Level007,
        Level008,
        Level009,
        Level010,
        Level011,
        Level012
    }

    public enum SeasonID
    {
        Undefined,
        Season01
    }

    public LevelID levelID;
    public SeasonID seasonID;
    public BackGround.BackGroundType bgType;

    public static LevelID[] endLevels = {
                                          LevelID.Level012
                                      };

    /// <summary>
    /// Linear search over endLevels, which currently lists only Level012.
    /// </summary>
    public static bool IsEndLevel(LevelID currentLevel)
    {
        foreach (LevelID l in endLevels)
        {
            if (l == currentLevel)
            {
                return true;
            }
        }

        return false;
    }
    public static void UnlockNextLevel(LevelID currentLevel)
    {
        // This is enum arithmetic: Level003 + 1 is Level004, so the key becomes Level004_locked.
        // Past the last named value there is no name, and the key uses the number instead.
        LevelID nextLevel = currentLevel + 1;
        string nextLevelIDString = nextLevel + "_locked";
        PlayerPrefs.SetInt(nextLevelIDString, 1);
    }

    public static bool IsNextLocked(LevelID currentLevel)
    {
        LevelID nextLevel = currentLevel + 1;
        string nextLevelIDString = nextLevel + "_locked";

        return PlayerPrefs.GetInt(nextLevelIDString) == 0;
    }

    public int GetLevelScore()
    {
        string score_id = levelID + "_score";

        return PlayerPrefs.GetInt(score_id);
    }

    public void SetLevelScore(int score)
    {
        string score_id = levelID + "_score";
        // Only a higher score is saved. An equal or lower score leaves the key untouched, and so
        // does any score of 0 or below when nothing is stored yet.
        if (score > PlayerPrefs.GetInt(score_id))
        {
            PlayerPrefs.SetInt(score_id, score);
        }
    }

    public bool IsLevelLocked()
    {
        string locked_id = levelID + "_locked";
        return PlayerPrefs.GetInt(locked_id) == 0;
    }

    public void UnlockLevel()
    {
        string locked_id = levelID + "_locked";
        PlayerPrefs.SetInt(locked_id, 1);
    }

    public static void SetStar(LevelID levelId, bool flag)
    {
        string key = levelId + "_star";
        // The star is stored as 1 or 0, and GetStar reads a missing key as no star.
        PlayerPrefs.SetInt(key, flag ? 1 : 0);
    }

    public static bool GetStar(LevelID levelId)
    {
        string key = levelId + "_star";
        return PlayerPrefs.GetInt(key) != 0;
    }
}
