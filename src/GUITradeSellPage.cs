using UnityEngine;

public class GUITradeSellPage : GUITradePage
{
	public tk2dButton			sellButton;
	
	private int 				_totalSellPrice;
	
	private float 				_ingotsBasePrice = 1.5f;
	private float				_sheetsBasePrice = 1.75f;
	private float				_blanksBasePrice = 0.5f;
	
	//We can use these for lazy updating...
	private int					_previousIngotsSellPrice = -1;
	private int					_previousSheetsSellPrice = -1;
	private int					_previousBlanksSellPrice = -1;
	
	public override void Reset()
	{
		base.Reset();
		
		_previousIngotsSellPrice = -1;
		_previousSheetsSellPrice = -1;
		_previousBlanksSellPrice = -1;
		
		_totalSellPrice = 0;
	}
	
	public override void Update()
	{
		base.Update();
		
		int newSellIngotsPrice = Mathf.RoundToInt(_ingotsAmount * _ingotsBasePrice);
		int newSellSheetsPrice = Mathf.RoundToInt(_sheetsAmount * _sheetsBasePrice);
		int newSellBlanksPrice = Mathf.RoundToInt(_blanksAmount * _blanksBasePrice);
		
		if (_previousIngotsSellPrice != newSellIngotsPrice)
		{
			ingotsPriceText.text = newSellIngotsPrice.ToString()+"p";
			ingotsPriceText.Commit();
			_previousIngotsSellPrice = newSellIngotsPrice;
		}
		
		if (_previousSheetsSellPrice != newSellSheetsPrice)
		{
			sheetsPriceText.text = newSellSheetsPrice.ToString()+"p";
			sheetsPriceText.Commit();
			_previousSheetsSellPrice = newSellSheetsPrice;
		}
		
		if (_previousBlanksSellPrice != newSellBlanksPrice)
		{
			blanksPriceText.text = newSellBlanksPrice.ToString()+"p";
			blanksPriceText.Commit();
			_previousBlanksSellPrice = newSellBlanksPrice;
		}
		
		_totalSellPrice = newSellIngotsPrice+newSellBlanksPrice+newSellSheetsPrice;
		
		totalText.text = "Total : "+_totalSellPrice.ToString()+"p";
		totalText.Commit();
		
		//Enable or disable the sell button depending on whether there is anything to sell
		if (_totalSellPrice != 0)
		{
			//There is something to sell
			if (sellButton.enabled == false)
			{
				//If the button is disabled, make it enabled
				sellButton.enabled = true;
				
				//Change the button to a new one
				
				sellButton.buttonUpSprite = "UI_Button_Red";
				sellButton.buttonDownSprite = "UI_Button_Red";
				sellButton.buttonPressedSprite = "UI_Button_Red";
				sellButton.UpdateSpriteIds();
				
				tk2dSprite buttonSprite = sellButton.GetComponent<tk2dSprite>();
				buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(sellButton.buttonUpSprite);
			}
		}
		else
		{
			//There is nothing to sell
			if (sellButton.enabled == true)
			{
				//If the button is enabled, make it disabled
				sellButton.enabled = false;
				
				//Change the button to a new one
				sellButton.buttonUpSprite = "UI_Button_Grey";
				sellButton.buttonDownSprite = "UI_Button_Grey";
				sellButton.buttonPressedSprite = "UI_Button_Grey";
				sellButton.UpdateSpriteIds();
				
				tk2dSprite buttonSprite = sellButton.GetComponent<tk2dSprite>();
				buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(sellButton.buttonUpSprite);
			}
		}
	}
	
	public override void UpdateMaxValues()
	{
		//The player can sell no more than they currently have
		_maxIngots	= Mathf.Clamp(_currentIngots, 0, 9999);
		_maxSheets	= Mathf.Clamp(_currentSheets, 0, 9999);
		_maxBlanks	= Mathf.Clamp(_currentBlanks, 0, 9999);
	}
	
	private void	DoSell()
	{
		_mission.CoinsEarned(_totalSellPrice);
		_mission.coinsGainedFromTrade += _totalSellPrice;
		
		_buildingController.RemoveResources(ResourceType.Ingots, _ingotsAmount);
		_buildingController.RemoveResources(ResourceType.RefinedIngots, _sheetsAmount);
		_buildingController.RemoveResources(ResourceType.Blanks, _blanksAmount);			
	}
	private void	SellButtonPressed()
	{
		if (_totalSellPrice != 0)
		{
			DoSell();
			
			Reset();
		}
	}
}
