/*
 * Forwards the level-select exit button to the front menu and refreshes each entry's saved
 * progress display.
 */
using UnityEngine;

public class GUILevelSelect : MonoBehaviour
{
	public GUIFrontMenu frontMenu;
	public GUILevelEntry [] levelEntries;

	private void exitButtonClicked()
	{
		if(frontMenu.LevelSelectDeselected())
		{
		}
	}

	public void UpdateLevelEntriesWithProgress()
	{
		foreach(GUILevelEntry entry in levelEntries)
		{
			entry.ShowLevelProgress();
		}
	}
}
