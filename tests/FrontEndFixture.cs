using System.Linq;
using UnityEngine;
using Xunit;

// Shared steps for the front-end tests: play the player's command lines, find objects, reach the main menu.
public abstract class FrontEndFixture : TestEnv
{
	protected static string State(string name)
	{
		return Comp<StateMachineBehaviourEx>(name).currentState.ToString();
	}

	protected static string Front
	{
		get { return State("FrontMenu"); }
	}

	// A profile as PlayerPrefs hold it (re-read from the prefs file).
	protected static Profile Stored(string slot)
	{
		PlayerPrefs.Reload();
		Profile profile = ScriptableObject.CreateInstance<Profile>();
		profile.name = slot;
		profile.Load();
		return profile;
	}

	// Saves every level as complete, the last one short of that many objectives.
	protected static void CompleteLevels(int missing)
	{
		Level[] levels = Comp<AllObjectiveAchievementChecker>("FrontMenu").levelArray;
		foreach (Level level in levels)
			ProfileManager.Instance.UpdateLevelProgress(level.levelID, level.objectiveCache.Length - (level == levels[8] ? missing : 0), true, "9 Mins 0 Sec");
	}

	// Saves "Alice" in slot 1, opens the main menu and chooses her: the main menu shows, Alice is the active profile.
	protected static void MainMenu()
	{
		Profile profile = ScriptableObject.CreateInstance<Profile>();
		profile.name = "Profile1";
		profile.profileName = "Alice";
		profile.Save();
		Host.LoadScene("MainMenu");
		Play("wait 1", "press Profile1", "wait 2");
		Assert.Equal("MainMenu", Front);
	}
}
