/*
 * Shows one level-select entry: the level's name and description, a load button greyed out when
 * the level can't be streamed or is overridden, and saved progress when GUILevelSelect asks for
 * it. Loading saves the list scroll x to the active profile and hands the level id to
 * LoadSceneUtility. A confirmation popup comes first when the profile has no progress and the id
 * lacks "01".
 */
using UnityEngine;

public class GUILevelEntry : MonoBehaviour
{
	public Level levelObject;
	public tk2dTextMesh levelTitle;
	public tk2dTextMesh levelDescription;
	public tk2dSprite isCompleteSprite;
	public tk2dTextMesh levelProgressText;
	public tk2dSprite loadLevelButton;
	public GUIPopup confirmationPopup;
	public GUIHorizontalList levelList;
	public bool DisableLevelOverride;

	Color completeAlpha = new Color(1.0f, 1.0f, 1.0f, 1f);
	Color incompleteAlpha = new Color(1.0f, 1.0f, 1.0f, 0.25f);
	private int levelProgress;
	private bool isLevelComplete;
	string time;

	void OnEnable() // each time the list shows: the menu re-enables every button first
	{
		if(!Application.CanStreamedLevelBeLoaded(levelObject.levelID) || DisableLevelOverride)
		{
			loadLevelButton.spriteId = loadLevelButton.GetSpriteIdByName("UI_Button_Grey");
			loadLevelButton.GetComponent<tk2dButton>().enabled = false;
		}

		// The completion sprite stays faded until ShowLevelProgress sets it.
		isCompleteSprite.color = incompleteAlpha;
		UpdateEntryData();
	}

	void UpdateEntryData()
	{
		if(levelObject != null)
		{
			levelTitle.text = levelObject.GetNameText();
			levelDescription.text = levelObject.GetDescriptionText();

			levelTitle.Commit();
			levelDescription.Commit();
		}
	}

	public void ShowLevelProgress()
	{
		if(ProfileManager.Instance.ActiveProfile != null)
		{
			string dataFromSave = ProfileManager.Instance.GetLevelProgress(levelObject.levelID);
			// With no saved entry the display shows zeros; with no active profile nothing changes.
			if(dataFromSave == null)
			{
				UseDefaultEntry();
			}
			else
			{
				SplitLevelData(dataFromSave, out levelProgress, out isLevelComplete, out time);
				ConfigureLevelProgress();
			}
		}
	}

	void ConfigureLevelProgress()
	{
		string isLevelCompleteText;
		if(isLevelComplete)
		{
			isLevelCompleteText = "Complete!";
		}
		else
		{
			isLevelCompleteText = "Incomplete!";
		}
		if(isLevelComplete)
		{
			isCompleteSprite.color = completeAlpha;
		}
		else
		{
			isCompleteSprite.color = incompleteAlpha;
		}

		if(levelProgressText != null)
		{
			levelProgressText.text = "Objectives: " + levelProgress + "\n" + time + "\n"+ isLevelCompleteText;
			levelProgressText.Commit();
		}
	}

	void SplitLevelData(string inputValue, out int progress, out bool isComplete, out string time)
	{
		// Parts 1 to 3 each hold a value between '[' and their last character, so
		// "a_b[3]_c[True]_d[2 Mins]" gives 3, true and "2 Mins". Fewer than four parts, or a value
		// that is not a number or boolean, throws.
		string [] splitResult = System.Text.RegularExpressions.Regex.Split(inputValue, "_");

		int startIndex;
		int length;

		startIndex = splitResult[1].IndexOf('[') + 1;
		length = (splitResult[1].Length - 1) - startIndex;
		progress = System.Convert.ToInt32(splitResult[1].Substring(startIndex, length));

		startIndex = splitResult[2].IndexOf('[') + 1;
		length = (splitResult[2].Length - 1) - startIndex;
		isComplete = System.Convert.ToBoolean(splitResult[2].Substring(startIndex, length));

		startIndex = splitResult[3].IndexOf('[') + 1;
		length = (splitResult[3].Length - 1) - startIndex;
		time = splitResult[3].Substring(startIndex, length);
	}

	void UseDefaultEntry()
	{
		isCompleteSprite.color = incompleteAlpha;
		if(levelProgressText != null)
		{
			levelProgressText.text = "Objectives: 0" + "\n" + "0 Mins 0 Secs" + "\n"+ "Incomplete!";
			levelProgressText.Commit();
		}
	}

	public void LoadMissionScene()
	{
		// The popup is given this object: PopupYes starts the mission, and PopupNo hides the popup
		// and re-enables the list buttons disabled here.
		if(ProfileManager.Instance.ActiveProfile.levelProgress.Count == 0 && !levelObject.levelID.Contains("01"))
		{
			levelList.gameObject.GetComponent<GUILevelSelect>().frontMenu.DisableButtons(levelList.gameObject);
			confirmationPopup.ShowPopup("First Time?", "We recommend you play Episode One first.\n\n Are you sure you want to play this Episode?", gameObject);
	 	}
		else
		{
			StartMission();
		}
	}

	void PopupYes()
	{
		StartMission();
	}

	void PopupNo()
	{
		confirmationPopup.HidePopup();
		levelList.gameObject.GetComponent<GUILevelSelect>().frontMenu.EnableButtons(levelList.gameObject);
	}

	private void StartMission()
	{
		// GUIFrontMenu restores this scroll x when it starts or returns to MainMenu.
		float xValue = levelList.targetList.transform.localPosition.x;
		ProfileManager.Instance.ActiveProfile.levelListXValue = xValue;
		ProfileManager.Instance.ActiveProfile.Save();

		LoadSceneUtility.Instance.SetSceneToLoad(levelObject.levelID);
	}

}
