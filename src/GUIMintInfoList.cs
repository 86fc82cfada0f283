/*
 * Builds and scrolls the mint info list. ResetList destroys the previous rows and gathers every
 * Process room, adding a placeholder for each of the five listed types that has no room. It sorts
 * entries into a fixed type order and creates a row prefab for each, chosen by type and by whether
 * the room is the last of its type. Rows are stacked by their anchors, then the bottom sprite and
 * scroll limit are set. Update refreshes the coins-minted and overall-efficiency text every 5
 * seconds of game time, and a reset forces an early refresh. Start must run before ResetList,
 * since both methods use the cached controllers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a room with its type. A null room marks a placeholder for a type with no built room.
/// </summary>
public class RoomEntryObject
{
	public Room room;
	public RoomType roomType;
}

public class GUIMintInfoList : GUIList
{
	
	public GUIMintInfo mintInfo;
	
	public GameObject topAnchor;
	
	public GUIMintInfoEntry smallEntryPrefab;
	public GUIMintInfoEntry smallLastEntryPrefab;
	
	public GUIMintInfoEntry largeEntryPrefab;
	public GUIMintInfoEntry largeLastEntryPrefab;

	public GUIMintInfoEntry emptyLastEntryPrefab;
	
	/// <summary>
	/// Rows created by the last ResetList. This list owns them and destroys them on the next reset.
	/// </summary>
	private List<GUIMintInfoEntry> entriesInList = new List<GUIMintInfoEntry>();

	private Mission _mission;
	private Buildings _buildingController;

	void Start()
	{
		// Cached once. ResetList and UpdateText dereference these, so calling them before Start
		// throws.
		_buildingController = Mission.GetBuildingController();
		_mission = Mission.GetMission();
	}

	public tk2dTextMesh totalEfficiencyText;
	public tk2dTextMesh coinsMintedText;
	
	private float _textUpdateTimer = 5.0f;
	private float _textUpdateTime = 5.0f;

	void Update()
	{
		_textUpdateTimer -= Time.deltaTime * Time.timeScale;
		if(_textUpdateTimer <= 0.0f)
		{
			UpdateText();
			_textUpdateTimer = _textUpdateTime;
		}
	}

	void UpdateText()
	{
		if(coinsMintedText != null)
		{
			coinsMintedText.text = "Coins Minted : " + _mission.coinsMinted.ToString();
			coinsMintedText.Commit();
		}
		
		if(totalEfficiencyText != null)
		{
			float efficiency = _mission.overallEfficiency;

			// F2 gives two decimals, so 87.456 shows as "87.46%".
			totalEfficiencyText.text = "Overall Efficiency : " + efficiency.ToString("F2") + "%";
			totalEfficiencyText.Commit();
		}
	}

	public void ResetList()
	{
		foreach(GUIMintInfoEntry entry in entriesInList)
		{
			Destroy(entry.gameObject);
		}
		
		entriesInList.Clear();
		
		// Scrolls back to the default position so the rebuilt list starts at its top.
		transform.localPosition = new Vector3(transform.localPosition.x, _defaultY, transform.localPosition.z);
		_isInteractive = true;
		
		int mintOfficeCount = 0;
		int meltingHouseCount = 0;
		int beatingHouseCount = 0;
		int blankingHouseCount = 0;
		int coiningHouseCount = 0;
		
		List<RoomEntryObject> roomEntryList = new List<RoomEntryObject>();
		
		//Set up all my player rooms
		for(int i = 0; i < _buildingController.rooms.Length; i++)
		{
			//Check to see if this entry should go into the list
			Room room = _buildingController.rooms[i];

			// Only Process rooms are listed or counted.
			if(room.roomFunctionType != RoomFunctionType.Process)
			{
				continue;
			}

			if(room.roomData.roomType == RoomType.MintOffice)
			{
				mintOfficeCount++;
			}
			if(room.roomData.roomType == RoomType.MeltingHouse)
			{
				meltingHouseCount++;
			}
			if(room.roomData.roomType == RoomType.BeatingHouse)
			{
				beatingHouseCount++;
			}
			if(room.roomData.roomType == RoomType.BlankingHouse)
			{
				blankingHouseCount++;
			}
			if(room.roomData.roomType == RoomType.CoiningHouse)
			{
				coiningHouseCount++;
			}
			
			RoomEntryObject entry = new RoomEntryObject();
			entry.room = room;
			entry.roomType = room.roomData.roomType;
			
			roomEntryList.Add(entry);
		}
		
		// Each of the five types with no room gets one placeholder entry, so every type appears in
		// the list.
		if(mintOfficeCount == 0)
		{
			RoomEntryObject entry = new RoomEntryObject();
			entry.roomType = RoomType.MintOffice;
			roomEntryList.Add(entry);
		}
		if(meltingHouseCount == 0)
		{
			RoomEntryObject entry = new RoomEntryObject();
			entry.roomType = RoomType.MeltingHouse;
			roomEntryList.Add(entry);
		}		
		if(beatingHouseCount == 0)
		{
			RoomEntryObject entry = new RoomEntryObject();
			entry.roomType = RoomType.BeatingHouse;
			roomEntryList.Add(entry);
		}
		if(blankingHouseCount == 0)
		{
			RoomEntryObject entry = new RoomEntryObject();
			entry.roomType = RoomType.BlankingHouse;
			roomEntryList.Add(entry);
		}
		if(coiningHouseCount == 0)
		{
			RoomEntryObject entry = new RoomEntryObject();
			entry.roomType = RoomType.CoiningHouse;
			roomEntryList.Add(entry);
		}
		
		List<RoomEntryObject> orderedRoomEntryList = new List<RoomEntryObject>();
		// Collects entries type by type. Within a type, rooms keep their order in the building
		// controller. Entries of any other type are left out of the ordered list.
		RoomType[] orderedTypes = new RoomType[]{ RoomType.MintOffice, RoomType.MeltingHouse, RoomType.BeatingHouse, RoomType.BlankingHouse, RoomType.CoiningHouse};
		for(int i = 0; i < orderedTypes.Length; i++)
		{
			for(int j = 0; j < roomEntryList.Count; j++)
			{
				if(roomEntryList[j].roomType == orderedTypes[i])
				{
					orderedRoomEntryList.Add( roomEntryList[j] );
				}
			}
		}

		GUIMintInfoEntry lastOne = null;
		int entryCounter = 0;

		int mintOfficeDisplayCounter = 0;
		int meltingHouseDisplayCounter = 0;
		int beatingHouseDisplayCounter = 0;
		int blankingHouseDisplayCounter = 0;
		int coiningHouseDisplayCounter = 0;

		float nextPosition = topAnchor.transform.localPosition.y;
		for(int i = 0; i < orderedRoomEntryList.Count; i++)
		{
			GUIMintInfoEntry entry = null;

			bool noRoomsOfType = false;

			bool shouldBeSmallEntry = false;
			bool shouldBeLastOfType = false;

			// Mint offices use the small prefabs: the last one of that type uses smallLast and the
			// others use small. The remaining four types use the large prefabs, with largeLast for
			// their last room. For example, two melting houses give large followed by largeLast.
			if(orderedRoomEntryList[i].roomType == RoomType.MintOffice)
			{
				if(mintOfficeCount == 0)
				{
					noRoomsOfType = true;
				}
				else
				{
					mintOfficeDisplayCounter++;
					if( mintOfficeDisplayCounter == mintOfficeCount)
					{
						shouldBeSmallEntry = true;
						shouldBeLastOfType = true;
					}
					else
					{
						shouldBeSmallEntry = false;
						shouldBeLastOfType = true;
					}
				}

			}

			if(orderedRoomEntryList[i].roomType == RoomType.MeltingHouse)
			{
				if(meltingHouseCount == 0)
				{
					noRoomsOfType = true;
				}
				else
				{
					meltingHouseDisplayCounter++;
					if( meltingHouseDisplayCounter == meltingHouseCount)
					{
						shouldBeSmallEntry = true;
						shouldBeLastOfType = false;
					}
					else
					{
						shouldBeSmallEntry = false;
						shouldBeLastOfType = false;
					}
				}
				
			}	

			if(orderedRoomEntryList[i].roomType == RoomType.BeatingHouse)
			{
				if(beatingHouseCount == 0)
				{
					noRoomsOfType = true;
				}
				else
				{
					beatingHouseDisplayCounter++;
					if( beatingHouseDisplayCounter == beatingHouseCount)
					{
						shouldBeSmallEntry = true;
						shouldBeLastOfType = false;
					}
					else
					{
						shouldBeSmallEntry = false;
						shouldBeLastOfType = false;
					}
				}
				
			}

			if(orderedRoomEntryList[i].roomType == RoomType.BlankingHouse)
			{
				if(blankingHouseCount == 0)
				{
					noRoomsOfType = true;
				}
				else
				{
					blankingHouseDisplayCounter++;
					if( blankingHouseDisplayCounter == blankingHouseCount)
					{
						shouldBeSmallEntry = true;
						shouldBeLastOfType = false;
					}
					else
					{
						shouldBeSmallEntry = false;
						shouldBeLastOfType = false;
					}
				}
				
			}

			if(orderedRoomEntryList[i].roomType == RoomType.CoiningHouse)
			{
				if(coiningHouseCount == 0)
				{
					noRoomsOfType = true;
				}
				else
				{
					coiningHouseDisplayCounter++;
					if( coiningHouseDisplayCounter == coiningHouseCount)
					{
						shouldBeSmallEntry = true;
						shouldBeLastOfType = false;
					}
					else
					{
						shouldBeSmallEntry = false;
						shouldBeLastOfType = false;
					}
				}
				
			}

			// Placeholder entries always use the empty prefab, whatever the size flags.
			if(noRoomsOfType)
			{
				entry = Instantiate(emptyLastEntryPrefab) as GUIMintInfoEntry;
			}
			else
			{
				if(shouldBeSmallEntry && shouldBeLastOfType)
				{
					entry = Instantiate(smallLastEntryPrefab) as GUIMintInfoEntry;
				}
				else if(!shouldBeSmallEntry && shouldBeLastOfType)
				{
					entry = Instantiate(smallEntryPrefab) as GUIMintInfoEntry;
				}
				else if(shouldBeSmallEntry && !shouldBeLastOfType)
				{
					entry = Instantiate(largeLastEntryPrefab) as GUIMintInfoEntry;
				}
				else if (!shouldBeSmallEntry && !shouldBeLastOfType)
				{
					entry = Instantiate(largeEntryPrefab) as GUIMintInfoEntry;
				}
			}
			

			if(entry == null)
			{
				Debug.LogWarning("No entry created in Mint Info List");
				continue;
			}
			
			entry.SetupForRoom(orderedRoomEntryList[i].roomType, orderedRoomEntryList[i].room);
			entry.transform.parent = transform;

			// Offsets the row by its top anchor's local y, so that anchor lines up with
			// nextPosition.
			entry.transform.localPosition = new Vector3(0.0f, nextPosition - entry.topAnchor.transform.localPosition.y, 0.0f);
			lastOne = entry;
			entryCounter = i;
			entriesInList.Add(entry);
			
			// Advances by the row's height, its top anchor y minus its bottom anchor y. For
			// example, a top of 40 and a bottom of -60 give 100.
			nextPosition -= (entry.topAnchor.transform.localPosition.y - entry.bottomAnchor.transform.localPosition.y);
		}
		
		if(lastOne != null)
		{
			// Puts the bottom sprite 190 units below the end of the last row.
			bottomSprite.transform.localPosition = new Vector3(bottomSprite.transform.localPosition.x, (nextPosition) - 190.0f, bottomSprite.transform.localPosition.z);
			
			// The scroll limit comes from the last row's index, not from the rows' measured
			// heights. For example, six rows give index 5 and a limit of 1000.
			_maximumLocalPosition = ( entryCounter) * 200;

			emptyEntry.SetActive(false);

		}
		else
		{
			// With no rows, the empty message is shown and scrolling is held at the default
			// position.
			emptyEntry.SetActive(true);

			bottomSprite.transform.localPosition = new Vector3(bottomSprite.transform.localPosition.x, emptyEntry.transform.localPosition.y - 64.0f*2, bottomSprite.transform.localPosition.z);
			_maximumLocalPosition = 0.0f;
		}
		
		// Zeroing the timer makes the next Update refresh the totals text at once.
		_textUpdateTimer = 0.0f;

	}
	
	void OnDestroy()
	{
		Debug.Log("GUIMintInfoList Destroyed");
		smallEntryPrefab = null;
		smallLastEntryPrefab = null;
		
		largeEntryPrefab = null;
		largeLastEntryPrefab = null;

		emptyLastEntryPrefab = null;
	}
}
