using UnityEngine;

public class GUITradeBuyPage : GUITradePage
{
	public tk2dButton			buyButton;
	
	private int 				_totalBuyPrice;
	
	private int 				_ingotsBasePrice = 2;
	private int					_sheetsBasePrice = 4;
	private int					_blanksBasePrice = 1;
	
	//We can use these for lazy updating...
	private int					_previousIngotsBuyPrice = -1;
	private int					_previousSheetsBuyPrice = -1;
	private int					_previousBlanksBuyPrice = -1;
	
	public override void Reset()
	{
		base.Reset();
		
		_previousIngotsBuyPrice = -1;
		_previousSheetsBuyPrice = -1;
		_previousBlanksBuyPrice = -1;
		
		_totalBuyPrice = 0;
	}
	
	public override void Update()
	{
		base.Update();
		
		int newBuyIngotsPrice = _ingotsAmount * _ingotsBasePrice;
		int newBuySheetsPrice = _sheetsAmount * _sheetsBasePrice;
		int newBuyBlanksPrice = _blanksAmount * _blanksBasePrice;
		
		if (_previousIngotsBuyPrice != newBuyIngotsPrice)
		{
			ingotsPriceText.text = newBuyIngotsPrice.ToString()+"d";
			ingotsPriceText.Commit();
			_previousIngotsBuyPrice = newBuyIngotsPrice;
		}
		
		if (_previousSheetsBuyPrice != newBuySheetsPrice)
		{
			sheetsPriceText.text = newBuySheetsPrice.ToString()+"d";
			sheetsPriceText.Commit();
			_previousSheetsBuyPrice = newBuySheetsPrice;
		}
		
		if (_previousBlanksBuyPrice != newBuyBlanksPrice)
		{
			blanksPriceText.text = newBuyBlanksPrice.ToString()+"d";
			blanksPriceText.Commit();
			_previousBlanksBuyPrice = newBuyBlanksPrice;
		}
		
		_totalBuyPrice = newBuyIngotsPrice+newBuyBlanksPrice+newBuySheetsPrice;
		
		totalText.text = "Total : "+_totalBuyPrice.ToString()+"p";
		totalText.Commit();
		
		//Enable or disable the buy button depending on whether there is anything to buy
		if (_totalBuyPrice != 0)
		{
			//There is something to buy
			if (buyButton.enabled == false)
			{
				//If the button is disabled, make it enabled
				buyButton.enabled = true;
				
				//Change the button to a new one
				
				buyButton.buttonUpSprite = "UI_Button_Red";
				buyButton.buttonDownSprite = "UI_Button_Red";
				buyButton.buttonPressedSprite = "UI_Button_Red";
				buyButton.UpdateSpriteIds();
				
				tk2dSprite buttonSprite = buyButton.GetComponent<tk2dSprite>();
				buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(buyButton.buttonUpSprite);
			}
		}
		else
		{
			//There is nothing to buy
			if (buyButton.enabled == true)
			{
				//If the button is enabled, make it disabled
				buyButton.enabled = false;
				
				//Change the button to a new one
				buyButton.buttonUpSprite = "UI_Button_Grey";
				buyButton.buttonDownSprite = "UI_Button_Grey";
				buyButton.buttonPressedSprite = "UI_Button_Grey";
				buyButton.UpdateSpriteIds();
				
				tk2dSprite buttonSprite = buyButton.GetComponent<tk2dSprite>();
				buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(buyButton.buttonUpSprite);
			}
		}
	}
	
	private void	DoBuy()
	{
		//Reduce the players money
		_mission.CoinsLost(_totalBuyPrice);
		
		//Increase the players total resources
		_buildingController.AddTradeResources(ResourceType.Ingots, _ingotsAmount);
		_buildingController.AddTradeResources(ResourceType.RefinedIngots, _sheetsAmount);
		_buildingController.AddTradeResources(ResourceType.Blanks, _blanksAmount);
		
		_guiController.messagePopup.ShowPopup("Trade Successful", "A delivery of:\n\n"+_ingotsAmount+" Ingots\n"+_sheetsAmount+" Sheets\n"+_blanksAmount+" Blanks\n\nhas arrived at the Mint.", gameObject);
		_popupActive = true;
	}
	
	private void	BuyButtonPressed()
	{
		if (_popupActive == true)
		{
			return;
		}
		
		if (_totalBuyPrice == 0)
		{
			//Nothing to buy, we don't even continue
			return;
		}
		
		if (_mission.CanAffordTransaction(_totalBuyPrice) == false)
		{
			_guiController.messagePopup.ShowPopup("Trade Unsuccessful", "You can not afford this transaction.\n\nPlease reduce the number of resources ordered in order to complete the trade.", gameObject);
		}
		else
		{
			//Player can afford it
			DoBuy();
			
			Reset();
		}
	}
	
	private void	PopupOK()
	{
		_popupActive = false;
		_guiController.messagePopup.HidePopup();
	}
}
