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
		if(frontMenu.ProfileSelected())
		{
		}
	}

	private void levelSelectButtonClicked()
	{
		if(frontMenu.LevelSelectSelected())
		{
		}
	}

	private void optionsButtonClicked()
	{
		if(frontMenu.OptionsMenuSelected())
		{
		}
	}

	private void achiButtonClicked()
	{
		if(frontMenu.AchievementSelected())
		{
		}
	}

	private void switchProfileClicked()
	{
		if(frontMenu.currentState == GUIMainMenuStates.MainMenu)
		{
			if(frontMenu.ProfileSelected())
			{
			}
		}
	}
}
