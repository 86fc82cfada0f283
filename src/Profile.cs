/*
 * Stores one profile's fields in PlayerPrefs, each under the object's name, an underscore and a
 * field name. Load reads every field back and uses a default for a missing key. Save writes every
 * field and then flushes. Reset restores the defaults in memory only. Each of the two progress
 * lists is stored as one string, joined with '|'.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One player's profile, kept in PlayerPrefs under keys that start with this object's name.
/// levelProgress and achievementProgress hold the strings ProfileManager writes and reads.
/// </summary>
public class Profile : ScriptableObject
{
    public const string DefaultName = "New Profile";
    public const string DefaultDescription = "Tap to start a new game.";

    public string profileName = DefaultName;
    public string profileDescription = DefaultDescription;
    public int avatarSpriteID;
    public bool visitedMint;
    public float levelListXValue;
    public List<string> levelProgress = new List<string>();
    public List<string> achievementProgress = new List<string>();

    public void Load()
    {
        profileName = PlayerPrefs.GetString(Key("Name"), DefaultName);
        profileDescription = PlayerPrefs.GetString(Key("Description"), DefaultDescription);
        avatarSpriteID = PlayerPrefs.GetInt(Key("Avatar"), 0);
        // Booleans are stored as ints: 1 reads back as true, and any other value as false.
        visitedMint = PlayerPrefs.GetInt(Key("VisitedMint"), 0) == 1;
        levelListXValue = PlayerPrefs.GetFloat(Key("LevelListX"), 0f);
        levelProgress = ReadList(Key("Levels"));
        achievementProgress = ReadList(Key("Achievements"));
    }

    public void Save()
    {
        PlayerPrefs.SetString(Key("Name"), profileName);
        PlayerPrefs.SetString(Key("Description"), profileDescription);
        PlayerPrefs.SetInt(Key("Avatar"), avatarSpriteID);
        PlayerPrefs.SetInt(Key("VisitedMint"), visitedMint ? 1 : 0);
        PlayerPrefs.SetFloat(Key("LevelListX"), levelListXValue);
        // An entry must not contain '|', because ReadList splits on it.
        PlayerPrefs.SetString(Key("Levels"), string.Join("|", levelProgress.ToArray()));
        PlayerPrefs.SetString(Key("Achievements"), string.Join("|", achievementProgress.ToArray()));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// PlayerPrefs stays unchanged until Save is called.
    /// </summary>
    public void Reset()
    {
        profileName = DefaultName;
        profileDescription = DefaultDescription;
        avatarSpriteID = 0;
        visitedMint = false;
        levelListXValue = 0f;
        levelProgress = new List<string>();
        achievementProgress = new List<string>();
    }

    private string Key(string field)
    {
        // Example: a profile object named Slot1 keeps its avatar under "Slot1_Avatar".
        return name + "_" + field;
    }

    private static List<string> ReadList(string key)
    {
        string stored = PlayerPrefs.GetString(key, string.Empty);
        // RemoveEmptyEntries turns a missing or empty key into an empty list and drops empty
        // entries.
        return new List<string>(stored.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
    }
}
