using UnityEngine;

public class GUIAchievement : MonoBehaviour {

	public GUIFrontMenu 		frontMenu;
	
	public GUIAchievementEntry [] achiEntries;
	
	public void UpdateAchievementEntriesWithProgress()
	{
		foreach (GUIAchievementEntry achiEntry in achiEntries)
		{
      		achiEntry.CheckComplete();
        }
	}
	
	private void exitButtonClicked()
	{
		//Close it, let the parent know we are deselecting
		if (frontMenu.AchievementDeselected())
		{
		}
	}
}
