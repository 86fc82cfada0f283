/*
 * Keeps one lazily created instance that holds the active profile, and reads and updates that
 * profile's progress lists by ID. While no profile is active, lookups return null or a default,
 * and updates do nothing. An update replaces the entry whose text starts with the ID and an
 * underscore, or appends a new entry, and then saves the whole profile.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the active profile and reads and writes its progress strings:
/// an achievement as "AchievementID_[True]" (GUIAchievementEntry reads part 1),
/// a level as "LevelID_[objectivesComplete]_[isComplete]_[time]" (GUILevelEntry reads parts 1-3).
/// Every update is saved at once.
/// </summary>
public class ProfileManager
{
    private static ProfileManager _instance;

    public static ProfileManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProfileManager();
            }
            return _instance;
        }
    }

    public Profile ActiveProfile { get; set; }

    public string GetAchievementProgress(string achievementID)
    {
        if (ActiveProfile == null)
        {
            return null;
        }
        return FindEntry(ActiveProfile.achievementProgress, achievementID);
    }

    public bool GetAchievementComplete(string achievementID)
    {
        string entry = GetAchievementProgress(achievementID);
        // Convert.ToBoolean accepts the "True" or "False" text that concatenating a bool writes.
        return entry != null && System.Convert.ToBoolean(GetPart(entry, 1));
    }

    /// <summary>
    /// Returns whether the achievement is complete after the update; once complete it stays so.
    /// </summary>
    public bool UpdateAchievementProgress(string achievementID, bool value)
    {
        if (ActiveProfile == null)
        {
            return false;
        }

        // Example: stored True with value false gives True; no stored entry with value false
        // stores False.
        bool complete = GetAchievementComplete(achievementID) || value;
        SetEntry(ActiveProfile.achievementProgress, achievementID, achievementID + "_[" + complete + "]");
        ActiveProfile.Save();
        return complete;
    }

    public string GetLevelProgress(string levelID)
    {
        if (ActiveProfile == null)
        {
            return null;
        }
        return FindEntry(ActiveProfile.levelProgress, levelID);
    }

    public int GetLevelObjectiveCompleteCount(string levelID)
    {
        string entry = GetLevelProgress(levelID);
        if (entry == null)
        {
            return 0;
        }
        // Example: "L2_[3]_[True]_[90]" gives part 1 "[3]", so the count is 3.
        return System.Convert.ToInt32(GetPart(entry, 1));
    }

    public void UpdateLevelProgress(string levelID, int objectivesComplete, bool isComplete, string time)
    {
        if (ActiveProfile == null)
        {
            return;
        }

        // The levelID and time must not contain '_' or '|', since GetPart and Profile's storage
        // split on those characters.
        string entry = levelID + "_[" + objectivesComplete + "]_[" + isComplete + "]_[" + time + "]";
        SetEntry(ActiveProfile.levelProgress, levelID, entry);
        ActiveProfile.Save();
    }

    private static string FindEntry(List<string> entries, string id)
    {
        foreach (string entry in entries)
        {
            // Matching on the ID plus '_' keeps ID "L1" from matching an "L10_" entry.
            if (entry.StartsWith(id + "_"))
            {
                return entry;
            }
        }
        return null;
    }

    private static void SetEntry(List<string> entries, string id, string newEntry)
    {
        string oldEntry = FindEntry(entries, id);
        if (oldEntry != null)
        {
            // Replacing in place keeps the entry's position in the list.
            entries[entries.IndexOf(oldEntry)] = newEntry;
        }
        else
        {
            entries.Add(newEntry);
        }
    }

    // The text between the brackets of the index-th "_"-separated part.
    private static string GetPart(string entry, int index)
    {
        string part = entry.Split('_')[index];
        // Takes the text after the first '[' up to, but not including, the last character, which
        // is taken to be ']'. Example: "[12]" gives start 1 and length 4-1-1=2, so "12".
        int start = part.IndexOf('[') + 1;
        return part.Substring(start, part.Length - 1 - start);
    }
}
