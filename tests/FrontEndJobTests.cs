/*
 * Plays the front end as a user would: each test loads a real scene, drives it with command lines
 * ("wait", "press", "type", "enter", "drag", "back", "gps") and then checks scene names, the
 * states read through Front and State, texts, sprite colours and the profile as saved in
 * PlayerPrefs through Stored. Most tests start from MainMenu(), which saves a profile named Alice
 * in slot 1 and chooses it. Lines written to log by audio, sign-in and analytics calls are
 * searched by some tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each front-end job, played as a user would from the real scenes.
public class FrontEndJobTests : FrontEndFixture
{
	[Fact]
	public void IntroFadesFliesTheCameraPathAndOpensTheMainMenuAfter11s()
	{
		// The timeline traced: at 1 s the fade is part-way, by 4 s it is nearly clear and the
		// camera is between its start and end x. By 10 s the camera rests at (1400, 100), Intro is
		// still loaded and the ambience has played. By 11.5 s MainMenu has loaded, so the switch
		// happens between 10 and 11.5 s.
		Host.LoadScene("Intro");
		Transform camera = Go("Main Camera").transform;
		tk2dSlicedSprite fade = Comp<tk2dSlicedSprite>("Fade Background");
		Play("wait 1");
		Assert.InRange(fade.color.a, 0.1f, 0.9f);
		Play("wait 3");
		Assert.True(fade.color.a < 0.1f);
		Assert.InRange(camera.position.x, 1f, 1399f);
		Play("wait 6");
		Assert.Equal(1400f, camera.position.x, 1);
		Assert.Equal(100f, camera.position.y, 1);
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.Contains("Audio: Ambience_Opening", log);
		Play("wait 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void SceneChangesGoThroughTheLoadingScene()
	{
		MainMenu();
		Play("press LevelSelect", "wait 1.5");
		List<string> scenes = new List<string> { Application.loadedLevelName };
		Play("press Level1Play");
		// Steps one frame of 1/30 s at a time and records each new scene name, so that the
		// LoadingScene met between the menu and the mission is caught. After the five frames,
		// GetSceneToLoad still names the mission.
		for (int i = 0; i < 5; i++)
		{
			if (scenes.Last() != Application.loadedLevelName)
				scenes.Add(Application.loadedLevelName);
			Host.Step(1f / 30f);
		}
		Assert.Equal(new[] { "MainMenu", "LoadingScene", "Mission01" }, scenes);
		Assert.Equal("Mission01", LoadSceneUtility.Instance.GetSceneToLoad());
	}

	[Fact]
	public void ProfileMadeWithKeyboardAndAvatarIsSavedShownAndLoaded()
	{
		Host.LoadScene("MainMenu");
		Play("wait 1");
		Assert.True(Go("HelpPage").activeSelf);
		Assert.Equal("Tap to create a new profile.", Text("Profile1Description"));
		Play("press Profile1", "wait 1");
		Assert.True(Go("ProfileCreation").activeSelf);
		// The name goes through the name input: press it, type, enter. Then avatar 3 is chosen and
		// the profile confirmed.
		Play("press NameInput", "wait 1", "type Alice", "enter", "wait 1", "press Avatar3", "press CreateOK", "wait 2");
		// The sprite id read from the Avatar3 button must reappear on the menu's profile avatar
		// and in the saved avatarSpriteID.
		int avatar = Comp<tk2dSprite>("Avatar3").spriteId;
		Assert.Equal("MainMenu", Front);
		Assert.Equal("Alice", Text("Profile1Name"));
		Assert.Equal(avatar, Comp<tk2dSprite>("Profile1Avatar").spriteId);
		Assert.Equal("Alice", Stored("Profile1").profileName);
		Assert.Equal(avatar, Stored("Profile1").avatarSpriteID);

		// Next start: the saved profile shows, the help hides, choosing it loads it.
		ProfileManager.Instance.ActiveProfile = null;
		Host.LoadScene("MainMenu");
		Play("wait 1");
		Assert.False(Go("HelpPage").activeSelf);
		Assert.Equal("Alice", Text("Profile1Name"));
		Play("press Profile1", "wait 2");
		Assert.False(Go("ProfileCreation").activeSelf);
		Assert.Equal("MainMenu", Front);
		// Choosing the saved profile makes it active without opening the creation window.
		Assert.Equal("Alice", ProfileManager.Instance.ActiveProfile.profileName);
	}

	[Fact]
	public void MainMenuOpensEachPageAndComesBack()
	{
		MainMenu();
		Play("press LevelSelect", "wait 1.5");
		Assert.Equal("LevelSelect", Front);
		Assert.True(Go("LevelSelectPage").activeSelf);
		Play("back", "wait 1.5");
		Assert.Equal("MainMenu", Front);
		Assert.False(Go("LevelSelectPage").activeSelf);
		Play("press Achievements", "wait 1.5");
		Assert.Equal("Achievements", Front);
		Play("press AchievementsExit", "wait 1.5", "press Options", "wait 1.5");
		Assert.Equal("OptionsMenu", Front);
		// The options page has its own state machine, whose Active state shows that the page is
		// open.
		Assert.Equal("Active", State("OptionsPage"));
		Play("press OptionsExit", "wait 1.5", "press SwitchProfile", "wait 1.5");
		Assert.Equal("Profile", Front);
		Assert.Equal("Active", State("ProfilePage"));
		Play("press Profile1", "wait 2", "press Continue", "wait 1.5");
		Assert.Equal("Profile", Front);
	}

	[Fact]
	public void LevelSelectShowsTheLevelsScrollsAndPlaysEpisodeOne()
	{
		MainMenu();
		// The saved progress is what the Level1Progress text is built from: 3 objectives, the
		// time, and Incomplete because the level isn't marked complete.
		ProfileManager.Instance.UpdateLevelProgress("Mission01", 3, false, "2 Mins 5 Sec");
		Play("press LevelSelect", "wait 1.5");
		Assert.Equal("Episode 1 \nThe Apprentice", Text("Level1Title"));
		Assert.Equal("Keep the mint working while the plague is in town.", Text("Level2Description"));
		Assert.Equal("Objectives: 3\n2 Mins 5 Sec\nIncomplete!", Text("Level1Progress"));
		Assert.False(On("Level2Play"));
		// A drag of 300 to the left must carry the list past -250.
		Play("drag -300 0", "wait 1");
		Assert.True(Go("LevelList").transform.localPosition.x < -250f);
		Play("press Level1Play", "wait 1");
		Assert.Equal("Mission01", Application.loadedLevelName);
	}

	[Fact]
	public void AchievementsShowProgressAndAllObjectivesIsAwardedBackAtTheMenu()
	{
		MainMenu();
		// A completed achievement's coin is fully opaque and an incomplete one sits at 0.25 alpha.
		ProfileManager.Instance.UpdateAchievementProgress("PlayAtTower", true);
		Play("press Achievements", "wait 1.5");
		Assert.Equal(1f, Comp<tk2dSprite>("AchievementPlayAtTowerCoin").color.a);
		Assert.Equal(0.25f, Comp<tk2dSprite>("AchievementTipWorkerCoin").color.a);
		// Every level is saved with all its objectives while the achievements page is open. The
		// award then comes on returning to the main menu, where the popup is in its Shown state.
		CompleteLevels(0);
		Play("press AchievementsExit", "wait 2.5");
		Assert.True(ProfileManager.Instance.GetAchievementComplete("AllObjectives"));
		Assert.Equal("'Complete All Objectives'", Text("AchievementText"));
		Assert.Equal("Shown", State("AchievementPopup"));
	}

	[Fact]
	public void OptionsCreditsLegalSignInAndClearProfile()
	{
		// Signed out beforehand, so the popup offers "Sign In".
		FacebookOperator.Instance._isLoggedIn = false;
		MainMenu();
		ProfileManager.Instance.UpdateLevelProgress("Mission01", 2, false, "1 Mins 0 Sec");
		ProfileManager.Instance.UpdateAchievementProgress("TipWorker", true);
		Play("press Options", "wait 1.5", "press Credits", "wait 1");
		Assert.Equal("Credits", State("OptionsPage"));
		Assert.True(Go("CreditsPage").activeSelf);
		Play("press CreditsExit", "wait 1", "press Legal", "wait 1");
		Assert.False(Go("CreditsPage").activeSelf);
		Assert.Equal("Legal", State("OptionsPage"));
		Play("press LegalExit", "wait 1");
		Assert.False(Go("LegalPage").activeSelf);
		Assert.Equal("Active", State("OptionsPage"));

		// Pressing OK signs in and closes the popup.
		Play("press Facebook");
		Assert.Equal("Facebook", Text("SocialPopupTitle"));
		Assert.Equal("Sign In", Text("SocialPopupOKLabel"));
		Play("press SocialPopupOK");
		Assert.True(FacebookOperator.Instance._isLoggedIn);
		Assert.False(Go("SocialPopup").activeSelf);

		Play("press ClearProfile");
		Assert.Equal("Clear Profile?", Text("ClearProfilePopupTitle"));
		// Confirming the clear goes back to the profile page with no active profile. The saved
		// slot itself is reset to "New Profile" with empty level and achievement lists.
		Play("press ClearProfilePopupYes", "wait 3");
		Assert.Equal("Profile", Front);
		Assert.Null(ProfileManager.Instance.ActiveProfile);
		Assert.Equal("New Profile", Text("Profile1Name"));
		Profile stored = Stored("Profile1");
		Assert.Equal("New Profile", stored.profileName);
		Assert.Empty(stored.levelProgress);
		Assert.Empty(stored.achievementProgress);
	}

	[Fact]
	public void OnSiteAtTheTowerMarksTheVisitAndAwardsPlayAtTower()
	{
		MainMenu();
		// The gps command sets the device location before the check. At these coordinates the
		// check succeeds, the profile is saved with visitedMint, and the achievement is stored as
		// "PlayAtTower_[True]".
		Play("gps 51.508 -0.076", "press CheckLocation");
		Assert.Equal("Check Location?", Text("OnSiteConfirmPopupTitle"));
		Play("press OnSiteConfirmPopupYes", "wait 1");
		Assert.Equal("Location Search Success", Text("OnSitePopupTitle"));
		Assert.True(Stored("Profile1").visitedMint);
		Assert.Contains("PlayAtTower_[True]", Stored("Profile1").achievementProgress);
		Assert.Equal("'Visit the Tower of London'", Text("AchievementText"));
		Play("press OnSitePopupOK");
		Assert.False(Go("OnSitePopup").activeSelf);
	}

	[Fact]
	public void SessionEventsAndTimedEventsReachFlurry()
	{
		Host.LoadScene("MainMenu");
		// A new profile named Bob is created in slot 1 and episode 1 is started. The analytics
		// lines in log must be exactly these three, in this order.
		Play("wait 1", "press Profile1", "wait 1", "press NameInput", "wait 1", "type Bob", "enter", "wait 1",
			"press CreateOK", "wait 2", "press LevelSelect", "wait 1.5", "press Level1Play", "wait 2");
		Assert.Equal(new[] { "Flurry: session started", "Flurry: Profile Created Using Profile1", "Flurry: Mission01 Timed (timed, started)" },
			log.Where(line => line.StartsWith("Flurry:")));
	}
}
