/*
 * The static constructor runs Load before any field is first read, so the fields always start from
 * PlayerPrefs. Changes stay in memory until Save writes every field and flushes. Arrays are stored
 * as comma-separated strings, ints as they are, and bools as 1 or 0.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's progress and settings, read from PlayerPrefs when first used and written back by Save.
/// </summary>
public static class UserPrefs
{
    public static int currentLevel;
    public static int currentEpisode;
    public static int[] unlockLevelsArrays;
    public static bool[] episodeUnlockArray;
    public static bool isSound;
    public static bool isMusic;
    public static bool isTutorialFinished;
    public static int totalCoins;

    static UserPrefs()
    {
        Load();
    }

    public static void Load()
    {
        currentLevel = PlayerPrefs.GetInt("currentLevel", 0);
        currentEpisode = PlayerPrefs.GetInt("currentEpisode", 1);
        // int.Parse throws on an empty or non-numeric entry; with no saved key, the default gives
        // [1, 0, 0].
        unlockLevelsArrays = Array.ConvertAll(PlayerPrefs.GetString("unlockLevelsArrays", "1,0,0").Split(','), int.Parse);
        // Only an exact "1" reads as true, so "1,0,0" gives [true, false, false].
        episodeUnlockArray = Array.ConvertAll(PlayerPrefs.GetString("episodeUnlockArray", "1,0,0").Split(','), s => s == "1");
        isSound = PlayerPrefs.GetInt("isSound", 1) == 1;
        isMusic = PlayerPrefs.GetInt("isMusic", 1) == 1;
        isTutorialFinished = PlayerPrefs.GetInt("isTutorialFinished", 0) == 1;
        totalCoins = PlayerPrefs.GetInt("totalCoins", 0);
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("currentLevel", currentLevel);
        PlayerPrefs.SetInt("currentEpisode", currentEpisode);
        PlayerPrefs.SetString("unlockLevelsArrays", string.Join(",", unlockLevelsArrays));
        // Written as 1 or 0 text, so that Load's == "1" test reads it back.
        PlayerPrefs.SetString("episodeUnlockArray", string.Join(",", Array.ConvertAll(episodeUnlockArray, b => b ? "1" : "0")));
        PlayerPrefs.SetInt("isSound", isSound ? 1 : 0);
        PlayerPrefs.SetInt("isMusic", isMusic ? 1 : 0);
        PlayerPrefs.SetInt("isTutorialFinished", isTutorialFinished ? 1 : 0);
        PlayerPrefs.SetInt("totalCoins", totalCoins);
        PlayerPrefs.Save();
    }
}
