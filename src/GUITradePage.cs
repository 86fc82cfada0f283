/*
 * Base for the buy and sell trade pages. It keeps a chosen quantity for each of ingots, sheets and
 * blanks. Holding a plus or minus button steps that quantity at an accelerating rate. Each frame,
 * Update clamps each quantity between 0 and the limit set by UpdateMaxValues and redraws a text
 * only when its value changed. Subclasses override Reset, Update and UpdateMaxValues to add
 * pricing and limits, calling the base Update first so the quantities are already clamped. Start
 * must have run before Update because it fills the mission, GUI and building references.
 */
using UnityEngine;

public class GUITradePage : MonoBehaviour
{
	//We getOur references up here
	public tk2dTextMesh		ingotsCurrentAmountText;
	/// <summary>
	/// These show the stock the player holds now, read from the building controller on every
	/// Update.
	/// </summary>
	public tk2dTextMesh		sheetsCurrentAmountText;
	public tk2dTextMesh		blanksCurrentAmountText;
	
	/// <summary>
	/// These show the quantities chosen for the trade.
	/// </summary>
	public tk2dTextMesh		ingotsSelectedAmountText;
	public tk2dTextMesh		sheetsSelectedAmountText;
	public tk2dTextMesh		blanksSelectedAmountText;
	
	/// <summary>
	/// These texts and totalText are written only by subclasses, which add the price suffix.
	/// </summary>
	public tk2dTextMesh		ingotsPriceText;
	public tk2dTextMesh		sheetsPriceText;
	public tk2dTextMesh		blanksPriceText;
	
	public tk2dButton		ingotsPlusButton;
	public tk2dButton		sheetsPlusButton;
	public tk2dButton		blanksPlusButton;
	
	public tk2dButton		ingotsMinusButton;
	public tk2dButton		sheetsMinusButton;
	public tk2dButton		blanksMinusButton;
	
	//We have to have these guys
	protected Buildings		_buildingController;
	
	public tk2dTextMesh		totalText;
	
	/// <summary>
	/// These are the chosen quantities. A step can push one below 0 or over its limit, but Update
	/// clamps it back before it redraws the text, so each one is in range once Update returns.
	/// </summary>
	protected int				_ingotsAmount;
	protected int				_sheetsAmount;
	protected int				_blanksAmount;
	
	//Our denomination - how much it increases by each button press too
	protected int				_ingotsDenomination = 100;
	/// <summary>
	/// Each step of a held or pressed button adds or removes this amount, for example 250 blanks.
	/// </summary>
	protected int				_sheetsDenomination = 100;
	protected int				_blanksDenomination = 250;
	
	//Should probably setup a referenece to the building manager that has these available?
	protected int				_maxIngots	= 9999;
	/// <summary>
	/// UpdateMaxValues overwrites these every frame, so these initial values matter only before the
	/// first Update.
	/// </summary>
	protected int				_maxSheets	= 9999;
	protected int				_maxBlanks	= 9999;
	
	//We can use these for lazy updating...
	protected float				_previousCurrentIngotsAmount = -1;
	/// <summary>
	/// These caches are floats compared with int stock counts. Starting at -1 makes the first
	/// Update write the text for any non-negative count.
	/// </summary>
	protected float				_previousCurrentSheetsAmount = -1;
	protected float				_previousCurrentBlanksAmount = -1;
	
	/// <summary>
	/// Reset sets these back to -1 so the cleared quantities are always redrawn.
	/// </summary>
	protected int				_previousIngotsAmount = -1;
	protected int				_previousSheetsAmount = -1;
	protected int				_previousBlanksAmount = -1;
	
	//Setup on/off values for the buttons
	protected bool				_ingotsPlusButtonDown = false;
	/// <summary>
	/// The button events set and clear these held flags. In Update a held plus takes precedence
	/// over a held minus for the same resource.
	/// </summary>
	protected bool				_sheetsPlusButtonDown = false;
	protected bool				_blanksPlusButtonDown = false;
	
	protected bool				_ingotsMinusButtonDown = false;
	protected bool				_sheetsMinusButtonDown = false;
	protected bool				_blanksMinusButtonDown = false;
	
	/// <summary>
	/// The Timer counts down to the next step. The Time is the current repeat interval, which
	/// shrinks by 0.05 per step and never goes below 0.01. The Max is the starting interval that
	/// each new hold begins from.
	/// </summary>
	protected float				_ingotsUpdateTimer		= 0.4f;
	protected float				_ingotsUpdateTime		= 0.4f;
	protected float				_ingotsUpdateTimeMax	= 0.4f;
	
	protected float				_sheetsUpdateTimer		= 0.4f;
	protected float				_sheetsUpdateTime		= 0.4f;
	protected float				_sheetsUpdateTimeMax	= 0.4f;
	
	protected float				_blanksUpdateTimer		= 0.4f;
	protected float				_blanksUpdateTime		= 0.4f;
	protected float				_blanksUpdateTimeMax	= 0.4f;
	
	/// <summary>
	/// These hold the latest stock counts. The sell page's UpdateMaxValues uses them as limits.
	/// </summary>
	protected int				_currentIngots;
	protected int				_currentSheets;
	protected int				_currentBlanks;
	
	/// <summary>
	/// While this is set, every button handler ignores input and CanExit returns false.
	/// </summary>
	protected bool				_popupActive = false;
	protected Mission			_mission;
	protected GUIController 	_guiController;
	
	// Use this for initialization
	private void Start()
	{
		// These lookups are cached once here. Update dereferences _buildingController every frame,
		// so it needs them first.
		_mission = Mission.GetMission();
		_guiController = Mission.GetGUIController() as GUIController;
		
		_buildingController = Mission.GetBuildingController() as Buildings;
		
		//Register our callbacks
		ingotsPlusButton.ButtonDownEvent += IngotsPlusButtonDown;
		// Each button reports press and release separately. The handlers only toggle held flags,
		// and the stepping happens in Update while a flag stays set.
		ingotsPlusButton.ButtonUpEvent += IngotsPlusButtonUp;
		
		sheetsPlusButton.ButtonDownEvent += SheetsPlusButtonDown;
		sheetsPlusButton.ButtonUpEvent += SheetsPlusButtonUp;
		
		blanksPlusButton.ButtonDownEvent += BlanksPlusButtonDown;
		blanksPlusButton.ButtonUpEvent += BlanksPlusButtonUp;
		
		ingotsMinusButton.ButtonDownEvent += IngotsMinusButtonDown;
		ingotsMinusButton.ButtonUpEvent += IngotsMinusButtonUp;
		
		sheetsMinusButton.ButtonDownEvent += SheetsMinusButtonDown;
		sheetsMinusButton.ButtonUpEvent += SheetsMinusButtonUp;
		
		blanksMinusButton.ButtonDownEvent += BlanksMinusButtonDown;
		blanksMinusButton.ButtonUpEvent += BlanksMinusButtonUp;
	}
	
	/// <summary>
	/// Clears the chosen quantities and forces their texts to redraw. It does not touch the held
	/// flags, timers or stock caches. Subclasses extend it to clear their own price caches and
	/// totals.
	/// </summary>
	public virtual void		Reset()
	{
		_ingotsAmount = 0;
		_sheetsAmount = 0;
		_blanksAmount = 0;

		_previousIngotsAmount = -1;
		_previousSheetsAmount = -1;
		_previousBlanksAmount = -1;
	}
	
	/// <summary>
	/// Like every handler below, this returns early while a popup is shown, so the held flag keeps
	/// its earlier value.
	/// </summary>
	public void IngotsPlusButtonDown(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_ingotsPlusButtonDown = true;
	}
	
	public void IngotsPlusButtonUp(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_ingotsPlusButtonDown = false;
	}
	
	public void SheetsPlusButtonDown(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_sheetsPlusButtonDown = true;
	}
	
	public void SheetsPlusButtonUp(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_sheetsPlusButtonDown = false;
	}
	
	public void BlanksPlusButtonDown(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_blanksPlusButtonDown = true;
	}
	
	public void BlanksPlusButtonUp(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_blanksPlusButtonDown = false;
	}
	
	public void IngotsMinusButtonDown(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_ingotsMinusButtonDown = true;
	}
	
	public void IngotsMinusButtonUp(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_ingotsMinusButtonDown = false;
	}
	
	public void SheetsMinusButtonDown(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_sheetsMinusButtonDown = true;
	}
	
	public void SheetsMinusButtonUp(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_sheetsMinusButtonDown = false;
	}
	
	public void BlanksMinusButtonDown(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_blanksMinusButtonDown = true;
	}
	
	public void BlanksMinusButtonUp(tk2dButton source)
	{
		if (_popupActive == true)
		{
			return;
		}
		
		_blanksMinusButtonDown = false;
	}
	
	/// <summary>
	/// Each frame it steps the quantities of held buttons, reads the current stock, refreshes the
	/// limits, clamps, and then redraws the changed texts. The clamp must come after
	/// UpdateMaxValues so that limits based on stock use this frame's counts.
	/// </summary>
	public virtual void Update()
	{
		//Check to see if the things are down and do something about it
		if (_ingotsPlusButtonDown == true)
		{
			// The countdown runs only while the button is held, so the first step comes a full
			// interval after the press and not at once.
			_ingotsUpdateTimer -= Time.deltaTime;
			
			if (_ingotsUpdateTimer <= 0.0f)
			{
				// At most one step happens per frame. At the 0.01 floor, the frame rate rather
				// than the interval therefore limits the speed.
				_ingotsAmount += _ingotsDenomination;
				_ingotsUpdateTime -= 0.05f;
				
				// For example, holding plus from 0.4 gives steps after 0.4, 0.35, 0.30 and so on.
				// After eight steps the interval falls to about zero and is clamped up to 0.01.
				_ingotsUpdateTime = Mathf.Clamp(_ingotsUpdateTime, 0.01f, _ingotsUpdateTimeMax);
				
				_ingotsUpdateTimer = _ingotsUpdateTime;
			}
		}
		else if (_ingotsMinusButtonDown == true)
		{
			_ingotsUpdateTimer -= Time.deltaTime;
			
			if (_ingotsUpdateTimer <= 0.0f)
			{
				_ingotsAmount -= _ingotsDenomination;
				_ingotsUpdateTime -= 0.05f;
				
				_ingotsUpdateTime = Mathf.Clamp(_ingotsUpdateTime, 0.01f, _ingotsUpdateTimeMax);
				
				_ingotsUpdateTimer = _ingotsUpdateTime;
			}
		}
		else
		{
			//Reset it if its up
			_ingotsUpdateTime = _ingotsUpdateTimeMax;
			// On release both values return to the maximum, so the next press starts slow again.
			_ingotsUpdateTimer = _ingotsUpdateTimeMax;
		}
		
		//Sheets
		if (_sheetsPlusButtonDown == true)
		{
			// Sheets repeat the same accelerating step as ingots, with their own timer and
			// denomination.
			_sheetsUpdateTimer -= Time.deltaTime;
			
			if (_sheetsUpdateTimer <= 0.0f)
			{
				_sheetsAmount += _sheetsDenomination;
				_sheetsUpdateTime -= 0.05f;
				
				_sheetsUpdateTime = Mathf.Clamp(_sheetsUpdateTime, 0.01f, _sheetsUpdateTimeMax);
				
				_sheetsUpdateTimer = _sheetsUpdateTime;
			}
		}
		else if (_sheetsMinusButtonDown == true)
		{
			_sheetsUpdateTimer -= Time.deltaTime;
			
			if (_sheetsUpdateTimer <= 0.0f)
			{
				_sheetsAmount -= _sheetsDenomination;
				_sheetsUpdateTime -= 0.05f;
				
				_sheetsUpdateTime = Mathf.Clamp(_sheetsUpdateTime, 0.01f, _sheetsUpdateTimeMax);
				
				_sheetsUpdateTimer = _sheetsUpdateTime;
			}
		}
		else
		{
			//Reset it if its up
			_sheetsUpdateTime = _sheetsUpdateTimeMax;
			_sheetsUpdateTimer = _sheetsUpdateTimeMax;
		}
		
		//Blanks
		if (_blanksPlusButtonDown == true)
		{
			// Blanks repeat the same logic, stepping 250 at a time.
			_blanksUpdateTimer -= Time.deltaTime;
			
			if (_blanksUpdateTimer <= 0.0f)
			{
				_blanksAmount += _blanksDenomination;
				_blanksUpdateTime -= 0.05f;
				
				_blanksUpdateTime = Mathf.Clamp(_blanksUpdateTime, 0.01f, _blanksUpdateTimeMax);
				
				_blanksUpdateTimer = _blanksUpdateTime;
			}
		}
		else if (_blanksMinusButtonDown == true)
		{
			_blanksUpdateTimer -= Time.deltaTime;
			
			if (_blanksUpdateTimer <= 0.0f)
			{
				_blanksAmount -= _blanksDenomination;
				_blanksUpdateTime -= 0.05f;
				
				_blanksUpdateTime = Mathf.Clamp(_blanksUpdateTime, 0.01f, _blanksUpdateTimeMax);
				
				_blanksUpdateTimer = _blanksUpdateTime;
			}
		}
		else
		{
			//Reset it if its up
			_blanksUpdateTime = _blanksUpdateTimeMax;
			_blanksUpdateTimer = _blanksUpdateTimeMax;
		}
		
		//Update the text
		//See how much the player currently has and change the current amount texts accordingly
		
		_currentIngots  = _buildingController.GetTotalResourceAmount(ResourceType.Ingots);
		_currentSheets = _buildingController.GetTotalResourceAmount(ResourceType.RefinedIngots);
		_currentBlanks = _buildingController.GetTotalResourceAmount(ResourceType.Blanks);
		
		// The text is rewritten and committed only when the stock count changes, which avoids
		// rebuilding the mesh every frame.
		if (_previousCurrentIngotsAmount != _currentIngots)
		{
			//Change the text
			ingotsCurrentAmountText.text = _currentIngots.ToString();
			ingotsCurrentAmountText.Commit();
			_previousCurrentIngotsAmount = _currentIngots;
		}
		
		if (_previousCurrentSheetsAmount != _currentSheets)
		{
			//Change the text
			sheetsCurrentAmountText.text = _currentSheets.ToString();
			sheetsCurrentAmountText.Commit();
			_previousCurrentSheetsAmount = _currentSheets;
		}
		
		if (_previousCurrentBlanksAmount != _currentBlanks)
		{
			//Change the text
			blanksCurrentAmountText.text = _currentBlanks.ToString();
			blanksCurrentAmountText.Commit();
			_previousCurrentBlanksAmount = _currentBlanks;
		}
		
		//Update the maximum values
		UpdateMaxValues();
		
		//Clamp our values between 0 and the maximum amounts
		_ingotsAmount = Mathf.Clamp(_ingotsAmount, 0, _maxIngots);
		// Together with the ingots and blanks lines, this limits each quantity to the range 0 to
		// its limit. For example, holding minus at 0 gives -100, which is clamped back to 0 here
		// before anything is shown.
		_sheetsAmount = Mathf.Clamp(_sheetsAmount, 0, _maxSheets);
		_blanksAmount = Mathf.Clamp(_blanksAmount, 0, _maxBlanks);
		
		// A chosen-quantity text is redrawn only when the clamped value differs from the one last
		// drawn.
		if (_previousIngotsAmount != _ingotsAmount)
		{
			//Update this text
			ingotsSelectedAmountText.text = _ingotsAmount.ToString();
			ingotsSelectedAmountText.Commit();
			_previousIngotsAmount = _ingotsAmount;
		}
		
		if (_previousSheetsAmount != _sheetsAmount)
		{
			//Update this text
			sheetsSelectedAmountText.text = _sheetsAmount.ToString();
			sheetsSelectedAmountText.Commit();
			_previousSheetsAmount = _sheetsAmount;
		}
		
		if (_previousBlanksAmount != _blanksAmount)
		{
			//Update this text
			blanksSelectedAmountText.text = _blanksAmount.ToString();
			blanksSelectedAmountText.Commit();
			_previousBlanksAmount = _blanksAmount;
		}
	}
	
	/// <summary>
	/// The base page uses a fixed limit of 9999 for each resource. The sell page overrides this so
	/// the player cannot pick more than the stock held.
	/// </summary>
	public virtual void 	UpdateMaxValues()
	{
		//We default to fixed limits
		_maxIngots	= 9999;
		_maxSheets	= 9999;
		_maxBlanks	= 9999;
	}
	
	/// <summary>
	/// Adds one denomination with no clamp here. Update brings the result back in range on its next
	/// run.
	/// </summary>
	private void	IngotsPlusButtonPressed()
	{
		//Don't allow them to press while popup is active
		if(_popupActive == true)
		{
			return;
		}
		
		_ingotsAmount = _ingotsAmount+_ingotsDenomination;
	}
	
	/// <summary>
	/// Subtracting can go below 0 until Update clamps it.
	/// </summary>
	private void	IngotsMinusButtonPressed()
	{
		//Don't allow them to press while popup is active
		if(_popupActive == true)
		{
			return;
		}
		
		_ingotsAmount = _ingotsAmount-_ingotsDenomination;
	}
	
	private void	SheetsPlusButtonPressed()
	{
		//Don't allow them to press while popup is active
		if(_popupActive == true)
		{
			return;
		}
		
		_sheetsAmount = _sheetsAmount+_sheetsDenomination;
	}
	
	private void	SheetsMinusButtonPressed()
	{
		//Don't allow them to press while popup is active
		if(_popupActive == true)
		{
			return;
		}
		
		_sheetsAmount = _sheetsAmount-_sheetsDenomination;
	}
	
	private void	BlanksPlusButtonPressed()
	{
		//Don't allow them to press while popup is active
		if(_popupActive == true)
		{
			return;
		}
		
		_blanksAmount = _blanksAmount+_blanksDenomination;
	}
	
	private void	BlanksMinusButtonPressed()
	{
		//Don't allow them to press while popup is active
		if(_popupActive == true)
		{
			return;
		}
		
		_blanksAmount = _blanksAmount-_blanksDenomination;
	}
	
	/// <summary>
	/// Closing is allowed only while no popup is shown on this page.
	/// </summary>
	public bool	CanExit()
	{
		return !_popupActive;
	}
}
