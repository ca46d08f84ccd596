/*
 * Static properties over PlayerPrefs: each get and set reads or writes one key directly, with no
 * cached copy, so values persist between sessions and a change made anywhere is seen everywhere.
 * Booleans are stored as 1 or 0, and any non-zero value reads as true.
 */
using System;
using UnityEngine;

public class DataManager  {
    /// <summary>
    /// Defaults to 1; GameManager mutes audio for any other value.
    /// </summary>
    public static int SoundOn
    {
        get { return PlayerPrefs.GetInt("SoundOn", 1); }
        set { PlayerPrefs.SetInt("SoundOn", value); }
    }

    /// <summary>
    /// MoveItem increments this on every shot, and the tutorial completes once it reaches 1.
    /// </summary>
    public static int MoveCount
    {
        get { return PlayerPrefs.GetInt("MoveCount", 0); }
        set { PlayerPrefs.SetInt("MoveCount", value); }
    }

    public static float Score
    {
        get { return PlayerPrefs.GetFloat("Score", 0); }
        set { PlayerPrefs.SetFloat("Score", value); }
    }

    public static float ProgressScore
    {
        get { return PlayerPrefs.GetFloat("ProgressScore", 0); }
        set { PlayerPrefs.SetFloat("ProgressScore", value); }
    }

    public static float HighScore
    {
        get { return PlayerPrefs.GetFloat("HighScore", 0); }
        set { PlayerPrefs.SetFloat("HighScore", value); }
    }

    public static int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    /// <summary>
    /// Highest value GetNumber hands out, counting from 1; defaults to 3.
    /// </summary>
    public static int Range
    {
        get { return PlayerPrefs.GetInt("Range", 3); }
        set { PlayerPrefs.SetInt("Range", value); }
    }

    /// <summary>
    /// No default is passed, so an unset key reads 0.
    /// </summary>
    public static int SpawnedNumber
    {
        get { return PlayerPrefs.GetInt("SpawnedNumber"); }
        set { PlayerPrefs.SetInt("SpawnedNumber", value); }
    }

    public static bool SpawnedBomb
    {
        get {

            if(PlayerPrefs.GetInt("SpawnedBomb", 0) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set { PlayerPrefs.SetInt("SpawnedBomb", value ? 1 : 0); }
    }

    /// <summary>
    /// Backed by the keys NSpawnedNumber and NSpawnedBomb; like SpawnedNumber, it reads 0 when
    /// unset.
    /// </summary>
    public static int NextSpawnedNumber
    {
        get { return PlayerPrefs.GetInt("NSpawnedNumber"); }
        set { PlayerPrefs.SetInt("NSpawnedNumber", value); }
    }

    public static bool NextSpawnedBomb
    {
        get {

            if (PlayerPrefs.GetInt("NSpawnedBomb", 0) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set { PlayerPrefs.SetInt("NSpawnedBomb", value ? 1 : 0); }
    }

    /// <summary>
    /// Level at which SpawnItem may add a bomb; it is raised by 2 after each bomb and defaults to
    /// 3.
    /// </summary>
    public static int FirstBombLevel
    {
        get { return PlayerPrefs.GetInt("FirstBombLevel", 3); }
        set { PlayerPrefs.SetInt("FirstBombLevel", value); }
    }

    public static bool TutorialCompleted
    {
        get {

            if(PlayerPrefs.GetInt("TutorialCompleted", 0) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set { PlayerPrefs.SetInt("TutorialCompleted", value ? 1 : 0); }
    }
}
