using UnityEngine;

public class GUICredits : MonoBehaviour {

	public GUIOptionMenu	parentMenu;
	
	private void exitButtonClicked()
	{
		//Close it, let the parent know we are deselecting
		if (parentMenu.CreditsDeselected())
		{
			Debug.Log("Credits Deselected");
		}
	}
}
