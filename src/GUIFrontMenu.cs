/*
 * Runs the front-end menu as a state machine over GUIMainMenuStates, sliding the main, options,
 * profile, level-select and achievements pages in and out. Button methods only set an _enter or
 * _exit flag and return whether the current resting state accepts the request. The resting state's
 * _Update handler turns that flag into a move to a Showing or Hiding state on a later frame. Each
 * Showing or Hiding _EnterState coroutine plays sounds, switches tk2dButton groups on or off,
 * animates with EaseInOutGUI and then sets the next resting state itself, so requests made while a
 * Showing or Hiding state is current are refused. Start picks the first state from whether a
 * profile is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JalvaTo;
using P31Extensions;

public class GUIFrontMenu : StateMachineBehaviourEx
{
	public GUIMainMenu mainMenu;
	public GUIProfile profileMenu;
	public GUIHorizontalList levelSelect;
	public GUIHorizontalList achievements;
	public GUIOptionMenu optionsMenu;
	public GUIOnSite onSiteMenu;
	public GUIAchievementsPopup achievementPopup;
	public GUIPopup guiPopup;
	private AllObjectiveAchievementChecker allObjectivesAchievementChecker = null;
	/// <summary>
	/// Seconds per slide: EaseInOutGUI advances t by deltaTime divided by this value, so 0.475
	/// gives about 29 frames at 60 fps.
	/// </summary>
	public float _pageMoveTime = 0.475f;
	/// <summary>
	/// An x of 550 parks a page to the side, and z sets its depth: the main menu rests at z 50,
	/// between options (45 on, 60 off) and profile (40 on, 55 off).
	/// </summary>
	Vector3 _mainMenuOnPosition 	= new Vector3(0.0f, 0.0f, 50.0f);
	Vector3 _mainMenuOffPosition 	= new Vector3(0.0f, 0.0f, 55.0f);
	Vector3 _slideOffset 			= new Vector3(550.0f, 0.0f, 55.0f);
	Vector3 _optionsMenuOnPosition 	= new Vector3(0.0f, 0.0f, 45.0f);
	Vector3 _optionsMenuOffPosition 	= new Vector3(0.0f, 0.0f, 60.0f);
	Vector3 _optionsSlideOffset 		= new Vector3(550.0f, 0.0f, 60.0f);

	/// <summary>
	/// Level select and achievements slide vertically instead: they are parked at y -800, shown at
	/// y 40, and z stays 15.
	/// </summary>
	Vector3 _levelSelectOnPosition 	= new Vector3(0.0f, 40.0f, 15.0f);
	Vector3 _levelSelectOffPosition 	= new Vector3(0.0f, -800.0f, 15.0f);

	Vector3 _achievementsOnPosition 	= new Vector3 (0.0f, 40.0f, 15.0f);
	Vector3 _achievementsOffPosition 	= new Vector3 (0.0f, -800.0f, 15.0f);

	Vector3 _profileOnPosition 		= new Vector3(0.0f, 0.0f, 40.0f);
	Vector3 _profileOffPosition 		= new Vector3(0.0f, 0.0f, 55.0f);

	//Logic booleans
	bool _exitLevelSelect = false;
	bool _exitOptionsMenu = false;
	bool _exitAchievement = false;
	bool _exitProfile 	  = false;

	/// <summary>
	/// _enter flags are consumed by MainMenu_Update, at most one per frame; _exit flags are
	/// consumed by the matching page's _Update (and _exitProfile also by MainMenu_Update).
	/// </summary>
	bool _enterProfile 	   = false;
	bool _enterLevelSelect = false;
	bool _enterOptionMenu  = false;
	bool _enterAchievement = false;

	IEnumerator Start()
	{
		Flurry.Instance.StartSession();
		AudioController.Play("Ambience_Main_Menu");
		// EaseInOutGUI steps by Time.deltaTime, which is scaled by this value, so a time scale of
		// 0 would freeze every page slide.
		Time.timeScale = 1.0f;

		allObjectivesAchievementChecker = GetComponent<AllObjectiveAchievementChecker>();

		// No active profile yet: start on the profile page
		if(ProfileManager.Instance.ActiveProfile == null)
		{
			// Assigning Profile directly enters that state without the ShowingProfile slide.
			currentState = GUIMainMenuStates.Profile;
			// Other menu buttons are disabled until a profile exists
			DisableButtons(mainMenu.gameObject);
			profileMenu.Activate();
		}
		// Active profile found: go straight to level select
		else
		{
			currentState = GUIMainMenuStates.ShowingLevelSelect;
			profileMenu.transform.position = _profileOffPosition;
			mainMenu.transform.position = _mainMenuOnPosition;
			// Restores the list scroll x that GUILevelEntry.StartMission saved to the profile.
			levelSelect.targetList.transform.localPosition =
				new Vector3(ProfileManager.Instance.ActiveProfile.levelListXValue, levelSelect.targetList.transform.localPosition.y, levelSelect.targetList.transform.localPosition.z);
			onSiteMenu.ActivateOnSite(true);
		}

		// Always turn off our options menu buttons here
		DisableButtons(optionsMenu.gameObject);

		yield return new WaitForSeconds(0.30f);
	}

	//===============================================================
	//						State Begin Funstions
	//===============================================================

	void MainMenu_EnterState()
	{
		levelSelect.gameObject.SetActive(false);
		achievements.gameObject.SetActive(false);

		//on main menu return, we want to show the level would be at the location it last viewed
		if(ProfileManager.Instance.ActiveProfile != null)
		{
			levelSelect.targetList.transform.localPosition =
				new Vector3(ProfileManager.Instance.ActiveProfile.levelListXValue, levelSelect.targetList.transform.localPosition.y, levelSelect.targetList.transform.localPosition.z);
		}
		// The checker is fetched again and CheckAchievement is restarted on every entry to
		// MainMenu; without the component nothing runs.
		allObjectivesAchievementChecker = GetComponent<AllObjectiveAchievementChecker>();
		if(allObjectivesAchievementChecker != null)
		{
			StartCoroutine(allObjectivesAchievementChecker.CheckAchievement());
		}
	}

	void MainMenu_Update()
	{
		// Only one request is handled per frame, and earlier branches win. A _enterProfile left
		// set by OptionsMenu_Update is picked up here once HidingOptionsMenu has returned to
		// MainMenu.
		if(_enterLevelSelect)
		{
			currentState = GUIMainMenuStates.ShowingLevelSelect;
			_enterLevelSelect = false;
		}

		else if(_enterAchievement)
		{
			currentState = GUIMainMenuStates.ShowingAchievements;
			_enterAchievement = false;
		}

		else if(_enterOptionMenu)
		{
			currentState = GUIMainMenuStates.ShowingOptionsMenu;
			_enterOptionMenu = false;
		}

		else if(_enterProfile)
		{
			currentState = GUIMainMenuStates.ShowingProfile;
			_enterProfile = false;
		}
		else if(_exitProfile)
		{
			currentState = GUIMainMenuStates.HidingProfile;
			_exitProfile = false;
		}
	}

	//===============================================================
	//						Button Functions
	//===============================================================
	public bool LevelSelectSelected()
	{
		// Each button method follows the same pattern: accepted only in its listed resting state,
		// it sets a flag (sometimes also activating a page) and returns true, and the transition
		// happens in that state's _Update.
		if(currentState == GUIMainMenuStates.MainMenu	)
		{
			_enterLevelSelect = true;
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool LevelSelectDeselected()
	{
		if(currentState == GUIMainMenuStates.LevelSelect)
		{
			_exitLevelSelect = true;
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool OptionsMenuSelected()
	{
		if(currentState == GUIMainMenuStates.MainMenu)
		{
			optionsMenu.Activate();
			_enterOptionMenu = true;
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool OptionsMenuDeselected()
	{
		if(currentState == GUIMainMenuStates.OptionsMenu)
		{
			optionsMenu.Deactivate();
			_exitOptionsMenu = true;
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool AchievementSelected()
	{
		if(currentState == GUIMainMenuStates.MainMenu)
		{
			_enterAchievement = true;
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool AchievementDeselected()
	{
		if(currentState == GUIMainMenuStates.Achievements)
		{
			_exitAchievement = true;
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool ProfileSelected()
	{
		// Also accepted from OptionsMenu: OptionsMenu_Update first closes options, and
		// MainMenu_Update opens the profile afterwards.
		if(currentState == GUIMainMenuStates.MainMenu	||
		   currentState == GUIMainMenuStates.OptionsMenu)
		{
			_enterProfile = true;
			profileMenu.Activate();
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool ProfileDeselected()
	{
		if(currentState == GUIMainMenuStates.Profile)
		{
			_exitProfile = true;
			profileMenu.Deactivate();
			return true;
		}
		else
		{
			return false;
		}
	}
	//===============================================================
	//						options menu
	//===============================================================

	IEnumerator ShowingOptionsMenu_EnterState()
	{
		AudioController.Play("Page_Flip");
		EnableButtons(optionsMenu.gameObject);
		// The page slides aside at z 60, is moved to z 45, then slides back in. It therefore
		// crosses the main menu's z 50 while parked aside.
		yield return StartCoroutine(EaseInOutGUI(optionsMenu.gameObject, _optionsSlideOffset, _pageMoveTime, EasingType.Quadratic));

		Vector3 tmp = optionsMenu.transform.position;
		tmp.z = 45.0f;
		optionsMenu.transform.position = tmp;

		AudioController.Play("Page_Slide");
		// Not awaited, so the state becomes OptionsMenu while the slide-in is still running.
		StartCoroutine(EaseInOutGUI(optionsMenu.gameObject, _optionsMenuOnPosition, _pageMoveTime, EasingType.Quadratic));
		currentState = GUIMainMenuStates.OptionsMenu;
		yield return null;
	}

	void OptionsMenu_Update()
	{
		// A profile request closes options in this same frame; _enterProfile stays set for
		// MainMenu_Update.
		if(_enterProfile)
		{
			OptionsMenuDeselected();
		}
		if(_exitOptionsMenu)
		{
			currentState = GUIMainMenuStates.HidingOptionsMenu;
			_exitOptionsMenu = false;
		}
		// Back only sets the flag after the check above has run, so the hide starts on the next
		// frame.
		if(MintInput.GetTouchBack())
		{
			if((GUIOptionsStates)optionsMenu.currentState == GUIOptionsStates.Active)
			{
				_exitOptionsMenu = true;
			}
		}
	}

	IEnumerator HidingOptionsMenu_EnterState()
	{
		AudioController.Play("Page_Flip");
		DisableButtons(optionsMenu.gameObject);
		// This reverses the show: the page slides aside at the front depth 45, drops to z 60, then
		// slides to its off position.
		Vector3 optionsSlideOffsetFront 		= new Vector3(550.0f, 0.0f, 45.0f);
		yield return StartCoroutine(EaseInOutGUI(optionsMenu.gameObject, optionsSlideOffsetFront, _pageMoveTime, EasingType.Quadratic));

		Vector3 tmp = optionsMenu.transform.position;
		tmp.z = 60.0f;
		optionsMenu.transform.position = tmp;

		AudioController.Play("Page_Slide");
		StartCoroutine(EaseInOutGUI(optionsMenu.gameObject, _optionsMenuOffPosition, _pageMoveTime, EasingType.Quadratic));
		// MainMenu is set while the final slide is still running.
		currentState = GUIMainMenuStates.MainMenu;
		yield return null;
	}

	//===============================================================
	//						Level Select
	//===============================================================

	IEnumerator ShowingLevelSelect_EnterState()
	{
		AudioController.Play("Page_Slide");
		// Buttons are enabled before SetActive(true), so each GUILevelEntry.OnEnable can grey out
		// and disable its load button afterwards.
		EnableButtons(levelSelect.gameObject);
		DisableButtons(mainMenu.gameObject);
		DisableButtons(onSiteMenu.gameObject);
		// Parked at the off position before activation, so the ease always starts from there.
		levelSelect.transform.position = _levelSelectOffPosition;
		levelSelect.gameObject.SetActive(true);

		// Waits at least a frame. OnEnable has already faded each entry's completion sprite, and
		// ShowLevelProgress then overwrites that fade.
		yield return new WaitForSeconds(0.01f);

		levelSelect.GetComponent<GUILevelSelect>().UpdateLevelEntriesWithProgress();
		yield return StartCoroutine(EaseInOutGUI(levelSelect.gameObject, _levelSelectOnPosition, _pageMoveTime, EasingType.Quadratic));
		// Drags and back input are handled only after the slide has finished.
		currentState = GUIMainMenuStates.LevelSelect;
		yield return null;
	}

	void LevelSelect_Update()
	{
		// The list does not scroll while the popup is shown, such as the first-time confirmation
		// from GUILevelEntry.LoadMissionScene.
		if(!guiPopup.gameObject.activeSelf)
		{
			levelSelect.UpdateListMovement();
		}

		if(_exitLevelSelect)
		{
			currentState = GUIMainMenuStates.HidingLevelSelect;
			_exitLevelSelect = false;
		}

		if(MintInput.GetTouchBack())
		{
			_exitLevelSelect = true;
		}
	}

	IEnumerator HidingLevelSelect_EnterState()
	{
		AudioController.Play("Page_Slide");
		DisableButtons(levelSelect.gameObject);
		EnableButtons(mainMenu.gameObject);
		EnableButtons(onSiteMenu.gameObject);
		// Snapped to the shown position so the ease starts there; the page is deactivated only
		// after it has slid away.
		levelSelect.transform.position = _levelSelectOnPosition;
		yield return StartCoroutine(EaseInOutGUI(levelSelect.gameObject, _levelSelectOffPosition, _pageMoveTime, EasingType.Quadratic));
		currentState = GUIMainMenuStates.MainMenu;
		levelSelect.gameObject.SetActive(false);
		yield return null;
	}

	//===============================================================
	//						Achievements State
	//===============================================================

	IEnumerator ShowingAchievements_EnterState()
	{
		AudioController.Play("Page_Slide");
		EnableButtons(achievements.gameObject);
		DisableButtons(mainMenu.gameObject);
		DisableButtons(onSiteMenu.gameObject);
		achievements.GetComponent<GUIAchievement>().UpdateAchievementEntriesWithProgress();
		achievements.transform.position = _achievementsOffPosition;
		achievements.gameObject.SetActive(true);
		yield return StartCoroutine(EaseInOutGUI(achievements.gameObject, _achievementsOnPosition, _pageMoveTime, EasingType.Quadratic));
		currentState = GUIMainMenuStates.Achievements;
		yield return null;
	}

	void Achievements_Update()
	{
		// Unlike level select, this list scrolls without a popup check.
		achievements.UpdateListMovement();
		if(_exitAchievement)
		{
			currentState = GUIMainMenuStates.HidingAchievements;
			_exitAchievement = false;
		}

		if(MintInput.GetTouchBack())
		{
			_exitAchievement = true;
		}
	}

	IEnumerator HidingAchievements_EnterState()
	{
		AudioController.Play("Page_Slide");
		DisableButtons(achievements.gameObject);
		EnableButtons(mainMenu.gameObject);
		EnableButtons(onSiteMenu.gameObject);
		achievements.transform.position = _achievementsOnPosition;
		yield return StartCoroutine(EaseInOutGUI(achievements.gameObject, _achievementsOffPosition, _pageMoveTime, EasingType.Quadratic));
		currentState = GUIMainMenuStates.MainMenu;
		achievements.gameObject.SetActive(false);
		yield return null;
	}

	//===============================================================
	//						Profile state
	//===============================================================

	IEnumerator ShowingProfile_EnterState()
	{
		levelSelect.gameObject.SetActive(false);
		achievements.gameObject.SetActive(false);
		AudioController.Play("Page_Flip");
		DisableButtons(mainMenu.gameObject);
		EnableButtons(profileMenu.gameObject);
		// The main menu slides aside (toward z 55) and is snapped to the exact offset. The profile
		// page is then placed at z 40 while the main menu slides back at z 50, which swaps their
		// depth order.
		yield return StartCoroutine(EaseInOutGUI(mainMenu.gameObject, _slideOffset, _pageMoveTime, EasingType.Quadratic));
		mainMenu.gameObject.transform.position = _slideOffset;

		AudioController.Play("Page_Slide");
		StartCoroutine(EaseInOutGUI(mainMenu.gameObject, _mainMenuOnPosition, _pageMoveTime, EasingType.Quadratic));
		profileMenu.transform.position = _profileOnPosition;
		onSiteMenu.DeactivateOnSite();
		currentState = GUIMainMenuStates.Profile;
		yield return null;
	}

	void Profile_Update()
	{
		if(_exitProfile)
		{
			currentState = GUIMainMenuStates.HidingProfile;
			_exitProfile = false;
		}
	}

	IEnumerator HidingProfile_EnterState()
	{
		AudioController.Play("Page_Flip");
		DisableButtons(profileMenu.gameObject);
		EnableButtons(mainMenu.gameObject);
		// The main menu drops to z 55 before the profile page slides aside. Afterwards it returns
		// to z 50, and the profile page slides to its off position at z 55.
		mainMenu.gameObject.transform.position = _mainMenuOffPosition;
		yield return StartCoroutine(EaseInOutGUI(profileMenu.gameObject, _slideOffset, _pageMoveTime, EasingType.Quadratic));

		AudioController.Play("Page_Slide");
		StartCoroutine(EaseInOutGUI(profileMenu.gameObject, _profileOffPosition, _pageMoveTime, EasingType.Quadratic));
		mainMenu.transform.position = _mainMenuOnPosition;
		profileMenu.Deactivate();
		// The on-site menu is shown only while PlayAtTower is incomplete; with no active profile,
		// its active state is left unchanged.
		if(ProfileManager.Instance.ActiveProfile != null)
		{
			if(ProfileManager.Instance.GetAchievementComplete(AchievementType.PlayAtTower.ToString()))
			{
				Debug.Log("Already completed this achi");
				onSiteMenu.gameObject.SetActive(false);
			}
			else
			{
				onSiteMenu.gameObject.SetActive(true);
			}
		}
		onSiteMenu.ActivateOnSite(false);

		currentState = GUIMainMenuStates.MainMenu;
		yield return null;
	}

	//==========================================================
	//						Functions
	//==========================================================
	public static IEnumerator EaseInOutGUI(GameObject go, Vector3 target, float time, EasingType ease)
	{
		// Lerps localPosition from its starting value to target using Easing.EaseInOut. The last
		// sample is taken with t below 1, so the final line snaps exactly to target. A time of 0
		// makes t infinite after the first frame, so the page jumps to target.
		float t = 0.0f;
		Vector3 pos = go.transform.localPosition;
		while (t < 1.0f)
		{
			go.transform.localPosition = Vector3.Lerp(pos, target, Easing.EaseInOut(t, ease));
			t += Time.deltaTime / time;
			yield return null;
		}

		go.transform.localPosition = target;
	}

	public void DisableButtons(GameObject target)
	{
		// Without includeInactive, buttons under inactive children are not found and keep their
		// current enabled state.
		tk2dButton [] buttons = target.GetComponentsInChildren<tk2dButton>();
		foreach (tk2dButton button in buttons)
		{
			button.enabled = false;
		}
	}

	public void EnableButtons(GameObject target)
	{
		// includeInactive is true, so buttons under inactive children are enabled too and are
		// ready once those children activate.
		tk2dButton [] buttons = target.GetComponentsInChildren<tk2dButton>(true);
		foreach (tk2dButton button in buttons)
		{
			button.enabled = true;
		}
	}
}
