/*
 * Checks profile handling in the MainMenu scene: validation of the typed name, leaving creation
 * without saving, the progress text and tick on a level entry, the achievement coins, the one-time
 * all-objectives award, and declining a clear. A slot that was never saved reads back as "New
 * Profile" through Stored.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Profiles: name rules, leaving the creation window, the progress strings the level and achievement pages read,
// the all-objectives award, and clearing.
public class FrontEndProfileTests : FrontEndFixture
{
	/// <summary>
	/// The popup texts for an empty name and for a name with characters other than letters.
	/// </summary>
	const string NoName = "You need to choose a name first. Please enter a name.";
	const string BadName = "Your name contains invalid characters. Please use only letters, A-Z a-z.";

	[Theory]
	[InlineData("", NoName)]
	[InlineData("Alice2", BadName)]
	[InlineData("Al-ice", BadName)]
	public void ProfileName_InvalidGetsThePopupSavesNothingAndAGoodNameThenGoesThrough(string typed, string message)
	{
		// The rows are an empty name, one with a digit and one with a hyphen. Each keeps the page
		// in ProfileCreation and saves nothing. After the popup's OK, a letters-only name goes
		// through.
		Host.LoadScene("MainMenu");
		Play("wait 1", "press Profile1", "wait 1", "press NameInput", "wait 1");
		if (typed.Length > 0)
			Play("type " + typed);
		Play("enter", "wait 1", "press CreateOK", "wait 1");
		Assert.Equal("Invalid Name", Text("ProfilePopupTitle"));
		Assert.Equal(message, Text("ProfilePopupText"));
		Assert.Equal("ProfileCreation", State("ProfilePage"));
		Assert.Equal("New Profile", Stored("Profile1").profileName);
		Play("press ProfilePopupOK");
		Assert.False(Go("ProfilePopup").activeSelf);
		Play("press NameInput", "wait 1", "type Bob", "enter", "wait 1", "press CreateOK", "wait 2");
		Assert.Equal("Bob", Stored("Profile1").profileName);
		Assert.Equal("MainMenu", Front);
	}

	[Theory]
	[InlineData("back")]
	[InlineData("press CreationExit")]
	public void ProfileCreation_LeftWithoutSaving(string leave)
	{
		Host.LoadScene("MainMenu");
		Play("wait 1", "press Profile1", "wait 1", "press NameInput", "wait 1", "type Eve", "enter", "wait 1", leave, "wait 1");
		Assert.False(Go("ProfileCreation").activeSelf);
		Assert.Equal("Active", State("ProfilePage"));
		Assert.Equal("Profile", Front);
		Assert.Equal("New Profile", Text("Profile1Name"));
		Assert.Equal("New Profile", Stored("Profile1").profileName);
	}

	[Theory]
	[InlineData(-1, false, "Objectives: 0\n0 Mins 0 Secs\nIncomplete!", 0.25f)] // nothing saved yet
	[InlineData(4, false, "Objectives: 4\n3 Mins 7 Sec\nIncomplete!", 0.25f)]
	[InlineData(13, true, "Objectives: 13\n3 Mins 7 Sec\nComplete!", 1f)]
	public void LevelEntry_ShowsTheLatestSavedProgress(int objectives, bool complete, string text, float tick)
	{
		MainMenu();
		if (objectives >= 0)
		{
			// Two saves in a row: the entry shows the second, and the profile still holds a single
			// levelProgress entry, so a later save replaces the earlier one. With -1 nothing is
			// saved, and the entry reads zeros ("Secs" here against "Sec" in saved times).
			ProfileManager.Instance.UpdateLevelProgress("Mission01", 1, false, "0 Mins 9 Sec");
			ProfileManager.Instance.UpdateLevelProgress("Mission01", objectives, complete, "3 Mins 7 Sec");
		}
		Play("press LevelSelect", "wait 1.5");
		Assert.Equal(text, Text("Level1Progress"));
		// The tick is opaque only for a level saved as complete, and stays at 0.25 alpha
		// otherwise.
		Assert.Equal(tick, Comp<tk2dSprite>("Level1Complete").color.a);
		Assert.Equal(objectives >= 0 ? 1 : 0, Stored("Profile1").levelProgress.Count);
	}

	[Fact]
	public void AchievementEntry_CompleteOnlyFromATrueEntryAndStaysComplete()
	{
		MainMenu();
		// True then false leaves TipWorker's coin full and its stored entry True, so a complete
		// achievement stays complete. An achievement saved only as false, or never saved, stays at
		// 0.25. Entries are stored in the order first recorded.
		ProfileManager.Instance.UpdateAchievementProgress("TipWorker", true);
		ProfileManager.Instance.UpdateAchievementProgress("TipWorker", false);
		ProfileManager.Instance.UpdateAchievementProgress("HighEfficiency", false);
		Play("press Achievements", "wait 1.5");
		Assert.Equal(1f, Comp<tk2dSprite>("AchievementTipWorkerCoin").color.a);
		Assert.Equal(0.25f, Comp<tk2dSprite>("AchievementHighEfficiencyCoin").color.a);
		Assert.Equal(0.25f, Comp<tk2dSprite>("AchievementFillAllRoomsCoin").color.a);
		Assert.Equal(new[] { "TipWorker_[True]", "HighEfficiency_[False]" }, Stored("Profile1").achievementProgress);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)] // one objective short in the last episode
	public void AllObjectives_AwardedOnceAndOnlyWhenEveryLevelIsDone(int missing, bool awarded)
	{
		MainMenu();
		// With missing at 1, the last level is saved one objective short, so no award is given.
		// The check runs on returning from the level select to the main menu.
		CompleteLevels(missing);
		Play("press LevelSelect", "wait 1.5", "back", "wait 2.5");
		Assert.Equal(awarded, ProfileManager.Instance.GetAchievementComplete("AllObjectives"));
		Assert.Equal(awarded ? "Shown" : "Idle", State("AchievementPopup"));
		// After 8 s the popup is idle again, and a second return must not show it again. The saved
		// progress holds at most one AllObjectives entry.
		Play("wait 8", "press LevelSelect", "wait 1.5", "back", "wait 2.5");
		Assert.Equal("Idle", State("AchievementPopup"));
		Assert.Equal(awarded ? 1 : 0, Stored("Profile1").achievementProgress.Count(a => a.StartsWith("AllObjectives_")));
	}

	[Fact]
	public void ClearProfile_NoKeepsTheProfile()
	{
		MainMenu();
		// No closes the popup and leaves the options menu, the active profile and the saved
		// profile as they were.
		Play("press Options", "wait 1.5", "press ClearProfile", "press ClearProfilePopupNo", "wait 1");
		Assert.False(Go("ClearProfilePopup").activeSelf);
		Assert.Equal("OptionsMenu", Front);
		Assert.Equal("Alice", ProfileManager.Instance.ActiveProfile.profileName);
		Assert.Equal("Alice", Stored("Profile1").profileName);
	}
}
