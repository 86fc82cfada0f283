/*
 * Controls the mint info page. On start it places itself at the right-page position, and each
 * frame it drives the list's scrolling. SetupMintInfo rebuilds the list. Show and Hide play page
 * sounds, and Hide also closes the help overlay. Close is handed to GUIController.
 */
using UnityEngine;

public class GUIMintInfo : MonoBehaviour
{
	public GUIController guiController;
	public GUIMintInfoList mintInfoList;

	public GUIHelpOverlay mintHelpOverlay;

	void Start()
	{
		transform.localPosition = GUIUtils.GetDefaultRightPagePosition();
	}

	void Update()
	{
		mintInfoList.UpdateListMovement();
	}

	public void SetupMintInfo()
	{
		mintInfoList.ResetList();
	}

	public void Show()
	{
		AudioController.Play("Page_Slide");
	}

	public void Hide()
	{
		AudioController.Play("Book_Close");
		mintHelpOverlay.Hide();
	}

	void CloseButtonPressed()
	{
		guiController.HideMintInfo();
	}

	public void HelpButtonPressed()
	{
		mintHelpOverlay.Show();
	}
}
