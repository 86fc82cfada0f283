/*
 * Main-menu button handlers that forward each click to GUIFrontMenu, which accepts it only in the
 * states it allows. switchProfileClicked also requires MainMenu, although ProfileSelected would
 * otherwise accept OptionsMenu too.
 */
using UnityEngine;

public class GUIMainMenu : MonoBehaviour
{
	public GUIFrontMenu frontMenu;
	public tk2dButton continueButton;
	public tk2dButton levelSelectButton;
	public tk2dButton optionsButton;
	public tk2dButton achievementsButton;
	private void Start()
	{
	}

	private void continueButtonClicked()
	{
		frontMenu.ProfileSelected();
	}

	private void levelSelectButtonClicked()
	{
		frontMenu.LevelSelectSelected();
	}

	private void optionsButtonClicked()
	{
		frontMenu.OptionsMenuSelected();
	}

	private void achiButtonClicked()
	{
		frontMenu.AchievementSelected();
	}

	private void switchProfileClicked()
	{
		if(frontMenu.currentState == GUIMainMenuStates.MainMenu)
		{
			frontMenu.ProfileSelected();
		}
	}
}
