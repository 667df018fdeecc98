/*
 * A lazily created shared instance hands out the user data and the level table. The table is
 * parsed on its first request from a text resource: the header line is skipped and each later line
 * is split on commas. UserData and LevelData read and write PlayerPrefs on every property access,
 * so only the table is cached.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The save data, kept in PlayerPrefs so that a second run goes on from the first, and the level
/// table read from Resources/LevelData.csv.
/// </summary>
public class Main
{
    static Main sington;
    readonly UserData userData = new UserData();
    List<string[]> levelTable;

    public static Main Sington()
    {
        if (sington == null)
        {
            sington = new Main();
        }
        return sington;
    }

    public UserData GetUserData()
    {
        return userData;
    }

    /// <summary>
    /// Null past the last level of the table.
    /// </summary>
    public LevelData GetNowLevelData(int level)
    {
        if (levelTable == null)
        {
            levelTable = new List<string[]>();
            // Trim drops a trailing newline so no empty last row is added. The '\r' left by
            // splitting on '\n' is removed by the Trim on each line.
            string[] lines = ((TextAsset)Resources.Load("LevelData")).text.Trim().Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                levelTable.Add(lines[i].Trim().Split(','));
            }
        }
        // Example: with three data rows, level 3 reads index 2 and level 4 gives null, which ends
        // the callers' counting loops.
        if (level < 1 || level > levelTable.Count)
        {
            return null;
        }
        return new LevelData(level, levelTable[level - 1]);
    }
}

public class UserData
{
    public int unlockStarsNumber = 6;
    public string nowcar { get { return PlayerPrefs.GetString("nowcar", "Motor"); } }
    public int nowScene { get { return PlayerPrefs.GetInt("nowScene", 1); } }
    /// <summary>
    /// money has no default, so it reads 0 until it is first set.
    /// </summary>
    public int money { get { return PlayerPrefs.GetInt("money"); } set { PlayerPrefs.SetInt("money", value); } }
    public int nowlevel { get { return PlayerPrefs.GetInt("nowlevel", 1); } set { PlayerPrefs.SetInt("nowlevel", value); } }
}

public class LevelData
{
    public float Time;
    public float g1st;
    public float g2st;
    public float g3st;
    public int money;
    public int belongscene;
    readonly int level;

    public LevelData(int level, string[] row)
    {
        this.level = level;
        // Column 0 is skipped. The floats parse with invariant culture, while the ints use the
        // current culture.
        Time = float.Parse(row[1], CultureInfo.InvariantCulture);
        g1st = float.Parse(row[2], CultureInfo.InvariantCulture);
        g2st = float.Parse(row[3], CultureInfo.InvariantCulture);
        g3st = float.Parse(row[4], CultureInfo.InvariantCulture);
        money = int.Parse(row[5]);
        belongscene = int.Parse(row[6]);
    }

    public int nowStars { get { return PlayerPrefs.GetInt("LevelStars" + level); } set { PlayerPrefs.SetInt("LevelStars" + level, value); } }
    /// <summary>
    /// Level 1 counts as unlocked whatever its stored key holds.
    /// </summary>
    public bool isunlcok { get { return level == 1 || PlayerPrefs.GetInt("LevelUnlock" + level) == 1; } set { PlayerPrefs.SetInt("LevelUnlock" + level, value ? 1 : 0); } }
}
