/*
 * Builds the level-complete summary screen. It lays out one row per mission objective by reusing a
 * template row and stacking clones beneath it. It then matches the mission's level ID to pick
 * share text, a badge sprite and an achievement, records that achievement's progress in the
 * profile, and shows the unlock popup only on a first unlock. It ends by playing the completion
 * sound. The share buttons look up the achievements popup in the scene when clicked and pass it a
 * post target.
 */
using UnityEngine;


public class GUILevelCompleteInfo : MonoBehaviour
{
	public tk2dTextMesh coinsText;
	public tk2dTextMesh objectivesText;
	public tk2dSprite coinSprite;
	public tk2dButton FacebookShareButton;
    public tk2dButton TwitterShareButton;

	public tk2dTextMesh FacebookShareText;
    public tk2dTextMesh TwitterShareText;
    

	public GUISummaryObjectiveEntry defaultEntry;

    /// <summary>
    /// Share text chosen by SetupLevelCompleteScreen; it keeps its previous value when the level ID
    /// matches none of the known missions.
    /// </summary>
    private string socialTextString = string.Empty;
    /// <summary>
    /// Display name of the achievement, shown in the popup and logged with the unlock event.
    /// </summary>
    private string achievementTextString = string.Empty;
	
	void Start ()
	{
	
	}
	
	/// <summary>
	/// Expects the template row to already sit in the scene. Objective rows are filled first, then
	/// the achievement is resolved, because the popup step needs the strings set by the level-ID
	/// match.
	/// </summary>
	public void SetupLevelCompleteScreen(Mission mission)
	{
		for(int i = 0; i < mission.objectives.Length; i++)
		{

			GUISummaryObjectiveEntry entry = null;

			// The first objective reuses the template itself, so a single-objective mission
			// creates no extra objects.
			if( i == 0)
			{			    
				entry = defaultEntry;
			}
			else
			{
				// Each clone is parented next to the template so it shares the same layout space
				// and moves with it.
				entry = Instantiate(defaultEntry) as GUISummaryObjectiveEntry;
				entry.transform.parent = defaultEntry.transform.parent;

				Vector3 newPosition = defaultEntry.transform.position;
				// Rows are 65 units apart. For example, the objective at index 2 lands 130 units
				// below the template.
				newPosition.y -= 65.0f * i;
				entry.transform.position = newPosition;
			}
			
			entry.Setup(mission.objectives[i]);

		}

        bool wasAchievementComplete = false;
        bool didAchievementProgress = false;
        string achievementString = null;
        AchievementType achievementType = AchievementType.None;

        // Level IDs other than Mission01 to Mission09 leave achievementString null and the type
        // None. In that case no profile update or popup happens, and the badge sprite keeps
        // whatever it showed before.
        if (mission.levelData.levelID == "Mission01")
        {
            socialTextString = "I've started my journey to become Master of Mint Street!";
            achievementType = AchievementType.CompleteEpisode01;
            coinSprite.spriteId = coinSprite.GetSpriteIdByName("UI_Achievement_Apprentice");
            achievementString = AchievementType.CompleteEpisode01.ToString();
            achievementTextString = "'Completed Episode One'";
        }
        else if (mission.levelData.levelID == "Mission02")
        {
            socialTextString = "Not even the plague can stop me minting the King's coins!";
            achievementType = AchievementType.CompleteEpisode02;
            coinSprite.spriteId = coinSprite.GetSpriteIdByName("UI_Achievement_Melter");
            achievementString = AchievementType.CompleteEpisode02.ToString();
            achievementTextString = "'Completed Episode Two'";
        }
        else if (mission.levelData.levelID == "Mission03")
        {
            socialTextString = "Episode Three!";
            achievementType = AchievementType.CompleteEpisode03;
            coinSprite.spriteId = coinSprite.GetSpriteIdByName("UI_Achievement_Beater");
            achievementString = AchievementType.CompleteEpisode03.ToString();
            achievementTextString = "'Completed Episode Three'";
        }
        else if (mission.levelData.levelID == "Mission04")
        {
            socialTextString = "Episode Four!";
            achievementType = AchievementType.CompleteEpisode04;
            coinSprite.spriteId = coinSprite.GetSpriteIdByName("UI_Achievement_Blanker");
            achievementString = AchievementType.CompleteEpisode04.ToString();
            achievementTextString = "'Completed Episode Four'";
        }
        else if (mission.levelData.levelID == "Mission05")
        {
            socialTextString = "Episode Five!";
            achievementType = AchievementType.CompleteEpisode05;
            coinSprite.spriteId = coinSprite.GetSpriteIdByName("UI_Achievement_Coiner");
            achievementString = AchievementType.CompleteEpisode05.ToString();
            achievementTextString = "'Completed Episode Five'";
        }
        else if (mission.levelData.levelID == "Mission06")
        {
            socialTextString = "Six!";
            achievementType = AchievementType.CompleteEpisode06;
            coinSprite.spriteId = coinSprite.GetSpriteIdByName("UI_Achievement_Deputy_Warden");
            achievementString = AchievementType.CompleteEpisode06.ToString();
            achievementTextString = "'Completed Episode Six'";
        }
        else if (mission.levelData.levelID == "Mission07")
        {
            socialTextString = "Seven!";
            achievementType = AchievementType.CompleteEpisode07;
            coinSprite.spriteId = coinSprite.GetSpriteIdByName("UI_Achievement_Warden");
            achievementString = AchievementType.CompleteEpisode07.ToString();
            achievementTextString = "'Completed Episode Seven'";
        }
        else if (mission.levelData.levelID == "Mission08")
        {
            socialTextString = "Eight!";
            achievementType = AchievementType.CompleteEpisode08;
            coinSprite.spriteId = coinSprite.GetSpriteIdByName("UI_Achievement_Deputy_Master");
            achievementString = AchievementType.CompleteEpisode08.ToString();
            achievementTextString = "'Completed Episode Eight'";
        }
        else if (mission.levelData.levelID == "Mission09")
        {
            socialTextString = "Nine!";
            achievementType = AchievementType.CompleteEpisode09;
            coinSprite.spriteId = coinSprite.GetSpriteIdByName("UI_Achievement_Master");
            achievementString = AchievementType.CompleteEpisode09.ToString();
            achievementTextString = "'Completed Episode Nine'";
        }

		if (achievementString != null)
		{
			// Completion is read before the progress update, so an achievement that was already
			// unlocked can be told apart from one this run unlocks.
			wasAchievementComplete = ProfileManager.Instance.GetAchievementComplete(achievementString);
			didAchievementProgress = ProfileManager.Instance.UpdateAchievementProgress(achievementString, true);
		}
		
		// The popup and the log entry need all three conditions. For example, replaying Mission01
		// after its achievement is complete gives wasAchievementComplete true, so nothing is
		// shown.
		if(!wasAchievementComplete && didAchievementProgress && achievementType != AchievementType.None)
		{
			GUIController controller = Mission.GetGUIController();
			controller.achievementPopup.Show(achievementTextString, achievementType, true);
			// Records the unlock as an analytics event named after the achievement text.
			Flurry.Instance.LogEvent("Achievement Unlocked: " + achievementTextString);
		}

		AudioController.Play("Level_Complete");
	}

	void ExitButtonPressed()
	{
		// Hands the scene change to LoadSceneUtility instead of loading the main menu here.
		LoadSceneUtility.Instance.SetSceneToLoad("MainMenu");
	}

	void FacebookButtonPressed()
	{
        // The popup is found by a scene search at click time. If no GUIAchievementsPopup exists,
        // popup is null and the next line throws.
        GUIAchievementsPopup popup = FindObjectOfType(typeof(GUIAchievementsPopup)) as GUIAchievementsPopup;
        Debug.Log(popup.gameObject);
        popup.ShareSocialPrompt(PostTarget.Facebook);
	}

    void TwitterButtonPressed()
    {
        GUIAchievementsPopup popup = FindObjectOfType(typeof(GUIAchievementsPopup)) as GUIAchievementsPopup;
        Debug.Log(popup.gameObject);
        popup.ShareSocialPrompt(PostTarget.Twitter);
    }
}
