/*
 * One row of the mint info list, showing a room's type icon, name, efficiency, staff count and
 * input/output pile levels. SetupForRoom stores the room and fills the row at once. Update then
 * refreshes it every 2.5 seconds of game time while a room is set. A row with no room shows only
 * its type icon. Every display field is null-checked, so a prefab can include any subset of them.
 */
using UnityEngine;

public class GUIMintInfoEntry : MonoBehaviour
{

	public GUIBar resourceInBar;
	public GUIBar resourceOutBar;

	public tk2dSprite resourceInIconSprite;
	public tk2dSprite resourceOutIconSprite;

	public tk2dTextMesh resourceInAmountText;
	public tk2dTextMesh resourceOutAmountText;
	public tk2dTextMesh employeeCountText;
	public tk2dTextMesh efficiencyCountText;
	public tk2dTextMesh roomNameText;

	/// <summary>
	/// Null for placeholder rows that represent a room type with no built room.
	/// </summary>
	private Room _room;
	private RoomType _roomType;

	public GameObject topAnchor;
	public GameObject bottomAnchor;

	public tk2dSprite iconSprite;

	/// <summary>
	/// Refresh interval in seconds. updateTimer counts down from it.
	/// </summary>
	private float updateTime = 2.5f;
	private float updateTimer = 2.5f;

	void Start ()
	{
	
	}

	void Update ()
	{
		if(_room != null)
		{
			// The countdown uses game time, so it stops while timeScale is 0 and no refreshes
			// happen.
			updateTimer -= Time.deltaTime * Time.timeScale;
			if(updateTimer <= 0.0f)
			{
				UpdateEntryDetails();
				updateTimer = updateTime;
			}
		}
	}

	/// <summary>
	/// The room may be null, and the type is passed separately so placeholder rows can still choose
	/// their icon.
	/// </summary>
	public void SetupForRoom(RoomType roomType, Room room)
	{
		_room = room;
		_roomType = roomType;

		UpdateEntryDetails();
	}

	void UpdateEntryDetails()
	{
		// The icon is set before the null-room check so placeholder rows still show it. Room types
		// other than these five leave the sprite unchanged.
		if(iconSprite != null)
		{
			if(_roomType == RoomType.MintOffice)
			{
				iconSprite.spriteId = iconSprite.GetSpriteIdByName("Icon_Master");
			}
			
			if(_roomType == RoomType.MeltingHouse)
			{
				iconSprite.spriteId = iconSprite.GetSpriteIdByName("Icon_Melter");
			}
			
			if(_roomType == RoomType.BeatingHouse)
			{
				iconSprite.spriteId = iconSprite.GetSpriteIdByName("Icon_Beater");
			}
			
			if(_roomType == RoomType.BlankingHouse)
			{
				iconSprite.spriteId = iconSprite.GetSpriteIdByName("Icon_Blanker");
			}
			
			if(_roomType == RoomType.CoiningHouse)
			{
				iconSprite.spriteId = iconSprite.GetSpriteIdByName("Icon_Coiner");
			}	
		}
		
		if(_room == null)
		{
			return;
		}

		if(roomNameText != null)
		{
			roomNameText.text = _room.roomData.displayName;
			roomNameText.Commit();
		}
		
		if(efficiencyCountText != null)
		{
			efficiencyCountText.text = "Efficiency  " + _room.GetCurrentEfficiency().ToString() + "%";
			efficiencyCountText.Commit();
		}
		
		if(employeeCountText != null)
		{
			// Employees against the number of work areas, for example "3 / 4".
			employeeCountText.text = _room.GetEmployeeCount().ToString() + " / " + _room.workAreas.Length.ToString();
			employeeCountText.Commit();
		}

		if(resourceInAmountText != null)
		{
			// Current pile amount against its capacity, for example "30 / 120".
			resourceInAmountText.text = _room.resourceInPile.resourceAmount.ToString() + " / " + _room.resourceInPile.resourcePileData.maxResources.ToString();
			resourceInAmountText.Commit();
		}

		if(resourceOutAmountText != null)
		{
			resourceOutAmountText.text = _room.resourceOutPile.resourceAmount.ToString() + " / " + _room.resourceOutPile.resourcePileData.maxResources.ToString();
			resourceOutAmountText.Commit();
		}

		if(resourceInBar != null)
		{
			// Fill fraction is amount divided by capacity. For example, 30 of 120 gives 0.25.
			float value = (1.0f/_room.resourceInPile.resourcePileData.maxResources) * _room.resourceInPile.resourceAmount;
			resourceInBar.SetBarValue(value);
		}

		if(resourceOutBar != null)
		{
			float value = (1.0f/_room.resourceOutPile.resourcePileData.maxResources) * _room.resourceOutPile.resourceAmount;
			resourceOutBar.SetBarValue(value);
		}

		if(resourceInIconSprite != null)
		{
			resourceInIconSprite.spriteId = resourceInIconSprite.GetSpriteIdByName(GetIconStringForResource(_room.resourceInPile.resourcePileData.resourceType));
		}

		if(resourceOutIconSprite != null)
		{
			resourceOutIconSprite.spriteId = resourceOutIconSprite.GetSpriteIdByName(GetIconStringForResource(_room.resourceOutPile.resourcePileData.resourceType));
		}
	}

	/// <summary>
	/// Maps a resource type to its sprite name. Types not matched here fall back to the old-coin
	/// sprite.
	/// </summary>
	string GetIconStringForResource(ResourceType type)
	{
		string returnString = "UI_Resource_Old_Coin";
		
		if(type == ResourceType.Blanks)
		{
			returnString = "UI_Resource_Blanks";
		}
		if(type == ResourceType.Ingots)
		{
			returnString = "UI_Resource_Ingot";
		}
		if(type == ResourceType.ExaminedOldCoins)
		{
			returnString = "UI_Resource_Old_Coin_Sorted";
		}
		if(type == ResourceType.OldCoins)
		{
			returnString = "UI_Resource_Old_Coin";
		}
		if(type == ResourceType.NewCoins)
		{
			returnString = "UI_Resource_New_Coin";
		}
		if(type == ResourceType.RefinedIngots)
		{
			returnString = "UI_Resource_Sheets";
		}
		
		return returnString;
	}
}
