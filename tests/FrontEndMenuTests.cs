/*
 * Checks menu rules one at a time, mostly from the state MainMenu() leaves: which level buttons
 * are live, the first-play warning, the saved scroll position, how the back key and the exit
 * buttons close pages, that the buttons under an open page are off, and the social and on-site
 * popups. Whether a button is live is read through On, its art through sprite ids, and saved state
 * through Stored.
 */
using UnityEngine;
using Xunit;

// The menu pages: level select rules, the back key, buttons off under a page, the social popup and the on-site check.
public class FrontEndMenuTests : FrontEndFixture
{
	[Fact]
	public void LevelSelect_LevelsWithoutASceneAreGreyAndOffOnEveryVisit()
	{
		MainMenu();
		// GetSpriteIdByName derives the id from the name alone, so the grey art's id can be
		// compared with any button's spriteId.
		int grey = Comp<tk2dSprite>("Level2Play").GetSpriteIdByName("UI_Button_Grey");
		// Two visits in a row, so the state must hold after leaving the page and reopening it.
		for (int visit = 0; visit < 2; visit++)
		{
			Play("press LevelSelect", "wait 1.5");
			Assert.True(On("Level1Play"));
			Assert.NotEqual(grey, Comp<tk2dSprite>("Level1Play").spriteId);
			// Episodes 2 through 9 must all be off and grey, while episode 1 is live and not grey.
			for (int i = 2; i <= 9; i++)
			{
				Assert.False(On("Level" + i + "Play"));
				Assert.Equal(grey, Comp<tk2dSprite>("Level" + i + "Play").spriteId);
			}
			Play("press LevelSelectExit", "wait 1.5");
		}
	}

	// Play's message (the later episodes' buttons are off here: they have no scene).
	[Theory]
	[InlineData(1, false, false)]
	[InlineData(2, false, true)]
	[InlineData(2, true, false)]
	public void LevelPlay_WarnsOnlyWithoutProgressAndNotForEpisodeOne(int episode, bool progress, bool warned)
	{
		MainMenu();
		if (progress)
			ProfileManager.Instance.UpdateLevelProgress("Mission01", 1, false, "0 Mins 30 Sec");
		Play("press LevelSelect", "wait 1.5");
		// LoadMissionScene is called directly because episode 2's Play button is off, and one
		// frame then runs. Episode 1 never warns. Episode 2 warns unless some progress (here for
		// Mission01) is saved.
		Comp<GUILevelEntry>("Level" + episode).LoadMissionScene();
		Host.Step(1f / 30f);
		if (warned)
		{
			Assert.Equal("First Time?", Text("LevelPopupTitle"));
			// While the warning shows, Level1Play is off and the menu scene stays loaded. No
			// closes the warning and turns the button back on.
			Assert.False(On("Level1Play"));
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Play("press LevelPopupNo");
			Assert.False(Go("LevelPopup").activeSelf);
			Assert.True(On("Level1Play"));
		}
		else
		{
			// Without a warning, the mission's name is handed on and the loading scene comes
			// first.
			Assert.Equal("Mission0" + episode, LoadSceneUtility.Instance.GetSceneToLoad());
			Assert.Equal("LoadingScene", Application.loadedLevelName);
		}
	}

	[Fact]
	public void LevelList_PositionIsKeptInTheProfileForTheNextVisit()
	{
		MainMenu();
		Play("press LevelSelect", "wait 1.5", "drag -200 0", "wait 2");
		float x = Go("LevelList").transform.localPosition.x;
		Assert.True(x < -100f);
		Play("press Level1Play");
		// Pressing Play saves the list's x in the profile's levelListXValue, compared to two
		// decimal places.
		Assert.Equal(x, Stored("Profile1").levelListXValue, 2);
		// Back from the mission with the profile still active: the menu opens on the level select, where it was.
		Host.LoadScene("MainMenu");
		// With the profile still active, reopening the menu lands on the level select with the
		// list back at the saved x.
		Play("wait 2");
		Assert.Equal("LevelSelect", Front);
		Assert.Equal(x, Go("LevelList").transform.localPosition.x, 2);
	}

	[Theory]
	[InlineData("LevelSelect", "")]
	[InlineData("Achievements", "")]
	[InlineData("Options", "")]
	[InlineData("Options", "Credits")]
	[InlineData("Options", "Legal")]
	public void BackKey_LeavesEachPage(string page, string subPage)
	{
		MainMenu();
		Play("press " + page, "wait 1.5");
		if (subPage.Length > 0)
			Play("press " + subPage, "wait 1");
		// From an options subpage, back closes only the subpage and leaves the options page
		// Active. From a top page it returns to the main menu.
		Play("back", "wait 1.5");
		if (subPage.Length > 0)
		{
			Assert.Equal("Active", State("OptionsPage"));
			Assert.False(Go(subPage + "Page").activeSelf);
		}
		else
		{
			Assert.Equal("MainMenu", Front);
		}
	}

	[Fact]
	public void ProfileButton_WhileTheOptionsShowClosesThemAndOpensTheProfilePage()
	{
		MainMenu();
		// Continue pressed while the options show must end with Front in Profile, the options page
		// Idle and the Profile1 button live.
		Play("press Options", "wait 1.5", "press Continue", "wait 3");
		Assert.Equal("Profile", Front);
		Assert.Equal("Idle", State("OptionsPage"));
		Assert.True(On("Profile1"));
	}

	[Theory]
	[InlineData("LevelSelect", "", "LevelSelectExit", "Continue LevelSelect Achievements Options SwitchProfile CheckLocation")]
	[InlineData("Achievements", "", "AchievementsExit", "Continue LevelSelect Achievements Options SwitchProfile CheckLocation")]
	[InlineData("Options", "Credits", "CreditsExit", "CheckLocation")]
	[InlineData("Options", "Legal", "LegalExit", "CheckLocation")]
	public void PageOpen_TheButtonsUnderItAreOffUntilItCloses(string page, string subPage, string exit, string under)
	{
		MainMenu();
		Play("press " + page, "wait 1.5");
		if (subPage.Length > 0)
			Play("press " + subPage, "wait 1");
		// Each listed button must be off while the page is open and on again once its exit button
		// closes it. The name is passed as the assertion message so that a failure names the
		// button. Under an options subpage only CheckLocation is listed.
		foreach (string button in under.Split(' '))
			Assert.False(On(button), button);
		Play("press " + exit, "wait 1.5");
		foreach (string button in under.Split(' '))
			Assert.True(On(button), button);
	}

	[Theory]
	[InlineData("Twitter")]
	[InlineData("Facebook")]
	public void SocialPopup_SignedInSignsOutThatServiceOnly(string service)
	{
		// Both services start signed in. The popup for the pressed one offers Sign Out, and
		// confirming logs its sign-out and leaves the other service signed in.
		AndroidTwitterManager.Instance.LoggedIn = true;
		FacebookOperator.Instance._isLoggedIn = true;
		MainMenu();
		Play("press Options", "wait 1.5", "press " + service);
		Assert.Equal(service, Text("SocialPopupTitle"));
		Assert.StartsWith("You are already signed in to " + service, Text("SocialPopupText"));
		Assert.Equal("Sign Out", Text("SocialPopupOKLabel"));
		Play("press SocialPopupOK");
		Assert.False(Go("SocialPopup").activeSelf);
		Assert.Contains(service + ": signed out", log);
		Assert.Equal(service != "Twitter", AndroidTwitterManager.Instance.LoggedIn);
		Assert.Equal(service != "Facebook", FacebookOperator.Instance._isLoggedIn);
	}

	[Fact]
	public void SocialPopup_ClosedRequestIsDroppedWhenTheOtherServiceSignsIn()
	{
		AndroidTwitterManager.Instance.LoggedIn = false;
		FacebookOperator.Instance._isLoggedIn = false;
		MainMenu();
		// Closing the first service's popup drops its request. Signing in to the other afterwards
		// must neither sign in the first nor log its sign-in.
		Play("press Options", "wait 1.5", "press Facebook", "press SocialPopupClose");
		Assert.False(Go("SocialPopup").activeSelf);
		Play("press Twitter");
		Assert.Equal("Sign In", Text("SocialPopupOKLabel"));
		Play("press SocialPopupOK");
		Assert.True(AndroidTwitterManager.Instance.LoggedIn);
		Assert.False(FacebookOperator.Instance._isLoggedIn);
		Assert.DoesNotContain("Facebook: signed in", log);
	}

	[Theory]
	[InlineData("gps 48.858 2.294", true)]  // elsewhere
	[InlineData("gps off", true)]           // no location
	[InlineData("gps 51.508 -0.076", false)] // at the Tower, but no profile
	public void OnSite_NotThereOrNoProfileAwardsNothing(string gps, bool profile)
	{
		// The rows are another place, no location, and the on-site coordinates with no active
		// profile. Each ends with the info text reporting the failure, nothing saved, and the
		// prompt back 1.5 s later. The failure popup and the unsuccessful-request log line appear
		// only when a profile is active.
		MainMenu();
		if (!profile)
			ProfileManager.Instance.ActiveProfile = null;
		Play(gps, "press CheckLocation", "press OnSiteConfirmPopupYes", "wait 1");
		Assert.Equal(profile ? "Not at the Tower!" : "Choose a profile!", Text("OnSiteInfo"));
		Assert.Equal(profile, Go("OnSitePopup").activeSelf);
		if (profile)
		{
			Assert.Equal("Location Search Failure", Text("OnSitePopupTitle"));
			Assert.Contains("Flurry: Unsuccessful GPS Request", log);
		}
		Assert.False(Stored("Profile1").visitedMint);
		Assert.Empty(Stored("Profile1").achievementProgress);
		Play("wait 1.5");
		Assert.Equal("At the Tower of London?", Text("OnSiteInfo"));
	}
}
