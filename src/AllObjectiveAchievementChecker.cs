/*
 * Half a second after it starts, awards the all-objectives achievement if each of the first nine
 * levels has as many completed objectives stored in the profile as its asset lists. The popup is
 * shown only when this call newly completes the achievement.
 */
using UnityEngine;
using System.Collections;

public class AllObjectiveAchievementChecker : MonoBehaviour {

    public Level[] levelArray;
    public GUIAchievementsPopup guiPopup;

    void Start () {
	    
	}

    public IEnumerator CheckAchievement()
    {
        yield return new WaitForSeconds(0.5f);
        // Without a popup the check stops before any progress is recorded.
        if (guiPopup == null)
        {
            yield break;
        }
        if (ProfileManager.Instance.ActiveProfile != null && ProfileManager.Instance.GetAchievementComplete("AllObjectives") == false)
        {
            bool allComplete = true;

            // Level i is looked up as "Mission0" plus i+1, which gives Mission01 to Mission09, so
            // levelArray needs at least nine entries.
            for (int i = 0; i < 9; i++)
            {
                int completeCount = ProfileManager.Instance.GetLevelObjectiveCompleteCount("Mission0" + (i + 1));

                int objectiveCount = levelArray[i].objectiveCache.Length;

                if (completeCount != objectiveCount)
                {
                    allComplete = false;
                }
            }

            if (allComplete == true)
            {
                bool wasComplete = false;
                bool isComplete = false;

                wasComplete = ProfileManager.Instance.GetAchievementComplete(AchievementType.AllObjectives.ToString());
                isComplete = ProfileManager.Instance.UpdateAchievementProgress(AchievementType.AllObjectives.ToString(), true);

                if (!wasComplete && isComplete)
                {
                    guiPopup.Show("'Complete All Objectives'", AchievementType.AllObjectives, false);
                }
            }
        }
        
    }
}
