/*
 * Forwards the legal page's exit button to its options menu.
 */
using UnityEngine;

public class GUILegal : MonoBehaviour
{
	public GUIOptionMenu parentMenu;
	private void exitButtonClicked()
	{
		if(parentMenu.LegalDeselected())
		{
			Debug.Log("Credits Deselected");
		}
	}
}
