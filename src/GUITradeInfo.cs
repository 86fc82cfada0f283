/*
 * Runs the trade info panel: it moves to the right page position on start, resets and shows the
 * sell page on setup, and plays page sounds on show and hide.
 */
using UnityEngine;

public class GUITradeInfo : MonoBehaviour
{
	public GUIController 	guiController;
	public GUITradeSellPage	sellPage;
	public GUITradeBuyPage  buyPage;

	public GUIHelpOverlay	tradeHelpOverlay;
	
	private void Start()
	{
		transform.localPosition = GUIUtils.GetDefaultRightPagePosition();
	}
	
	public void	SetupTradeInfo()
	{
		//Reset the stuff
		sellPage.Reset();
		sellPage.gameObject.SetActive(true);
	}
	
	public void CloseButtonPressed()
	{
		// CanExit is false while either page has a popup open, so the panel stays open until that
		// popup is dismissed.
		if (sellPage.CanExit() == true && buyPage.CanExit() == true)
		{
			guiController.HideTradeInfo();
		}
	}
	
	public void Show()
	{
		AudioController.Play("Page_Slide");
	}
	
	public void Hide()
	{
		AudioController.Play("Book_Close");
		
		tradeHelpOverlay.Hide();
	}
	
	public void HelpButtonPressed()
	{
		tradeHelpOverlay.Show();
	}
}
