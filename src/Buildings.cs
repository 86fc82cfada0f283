/*
 * Keeps cached lists of the rooms under this object and of every resource pile tagged ResourceIn
 * or ResourceOut. The lists are rebuilt every five seconds, or half a second after a forced
 * refresh. The other methods total, add and remove resources and pause rooms through these cached
 * lists, so they miss anything placed since the last rebuild. Each rebuild also checks whether
 * every slot of every building is taken.
 */
using UnityEngine;

public class Buildings : MonoBehaviour 
{
	public Room[] rooms;
	public Building[] buildings;
	
	public ResourcePile[] resourceInPiles;
	public ResourcePile[] resourceOutPiles;
	
	Mission mission;
	GUIController guiController;

	/// <summary>
	/// Countdown to the next rebuild, reset to _updateTime after each one; starting it at 5 puts
	/// the first timed rebuild five seconds after the one in Start.
	/// </summary>
	float _updateTimer = 5f;
	float _updateTime = 5f;
	
	void Start()
	{
		mission = Mission.GetMission();
		guiController = Mission.GetGUIController();

		buildings = GetComponentsInChildren<Building>();

		UpdateRoomArray();
	}

	void Update()
	{
		_updateTimer -= Time.deltaTime;
		if(_updateTimer <= 0)
		{
			UpdateRoomArray();

			_updateTimer = _updateTime;
		}
	}
	
	/// <summary>
	/// Sets the countdown to half a second, which also delays a rebuild that was due sooner.
	/// </summary>
	public void ForceUpdateRoomArray()
	{
		_updateTimer = 0.5f;
	}
	
	public void UpdateRoomArray()
	{
		rooms = GetComponentsInChildren<Room>();
		
		// Piles are found by tag among all active objects in the scene, not just among this
		// object's children.
		GameObject[] resourceInGameObjects = GameObject.FindGameObjectsWithTag("ResourceIn");
		resourceInPiles = new ResourcePile[resourceInGameObjects.Length];
		for(int i=0; i<resourceInGameObjects.Length; i++)
		{
			resourceInPiles[i] = resourceInGameObjects[i].GetComponent<ResourcePile>();
		}
		
		GameObject[] resourceOutGameObjects = GameObject.FindGameObjectsWithTag("ResourceOut");
		resourceOutPiles = new ResourcePile[resourceOutGameObjects.Length];
		for(int i=0; i<resourceOutGameObjects.Length; i++)
		{
			resourceOutPiles[i] = resourceOutGameObjects[i].GetComponent<ResourcePile>();
		}
		
		// Any empty slot in any building clears full; the break only ends the scan of the current
		// building.
		bool full = true;
		for(int i=0; i<buildings.Length; i++)
		{
			for(int j=0; j<buildings[i].slots.Length; j++)
			{
				if(buildings[i].slots[j].occupyingRoom == null)
				{
					full = false;
					break;
				}
			}
		}
		
		// FillAllRooms never counts on Mission01. This check runs on every rebuild, so the popup
		// is tied to the moment the achievement first becomes complete.
		if(full && mission.levelData.levelID != "Mission01")
		{
			bool wasComplete = ProfileManager.Instance.GetAchievementComplete(AchievementType.FillAllRooms.ToString());
			bool isComplete = ProfileManager.Instance.UpdateAchievementProgress(AchievementType.FillAllRooms.ToString(), true);
			
			if(!wasComplete && isComplete)
			{
				guiController.achievementPopup.Show("'Filled All Rooms In An Episode'", 
				                                    AchievementType.FillAllRooms, false);
			}
		}
	}

	/// <summary>
	/// Adds up both the incoming and the outgoing piles of the given type.
	/// </summary>
	public int GetTotalResourceAmount(ResourceType type)
	{
		int total = 0;
		
		for(int i=0; i<resourceInPiles.Length; i++)
		{
			ResourcePile pile = resourceInPiles[i];
			
			if(pile.resourcePileData.resourceType == type)
			{
				total += pile.resourceAmount;
			}
		}
		
		for(int i=0; i<resourceOutPiles.Length; i++)
		{
			ResourcePile pile = resourceOutPiles[i];
			
			if(pile.resourcePileData.resourceType == type)
			{
				total += pile.resourceAmount;
			}
		}
		
		return total;
	}
	
	/// <summary>
	/// Adds the whole amount to every outgoing pile of the type that has a TradePile, so two such
	/// piles each receive the full amount.
	/// </summary>
	public void AddTradeResources(ResourceType type, int amount)
	{
		for(int i=0; i<resourceOutPiles.Length; i++)
		{
			if(resourceOutPiles[i].resourcePileData.resourceType == type)
			{
				if(resourceOutPiles[i].GetComponent<TradePile>() != null)
				{
					resourceOutPiles[i].resourceAmount += amount;
				}
			}
		}
	}

	/// <summary>
	/// Drains outgoing piles first, then incoming ones, taking no more than each pile holds. Taking
	/// 10 from outgoing piles of 4 and 3 and an incoming pile of 8 leaves 0, 0 and 5. Any shortfall
	/// is simply left untaken.
	/// </summary>
	public void RemoveResources(ResourceType type, int amount)
	{
		int remainingAmountToTake = amount;
		
		for(int i=0; i<resourceOutPiles.Length; i++)
		{
			ResourcePile pile = resourceOutPiles[i];
			
			if(pile.resourcePileData.resourceType == type)
			{
				int pileAmount = pile.resourceAmount;
				int amountToTake = remainingAmountToTake;
				
				if(amountToTake > pileAmount)
				{
					amountToTake = pileAmount;
				}
				
				pile.resourceAmount -= amountToTake;
				remainingAmountToTake -= amountToTake;
			}
		}
		
		for(int i=0; i<resourceInPiles.Length; i++)
		{
			ResourcePile pile = resourceInPiles[i];
			
			if(pile.resourcePileData.resourceType == type)
			{
				int pileAmount = pile.resourceAmount;
				int amountToTake = remainingAmountToTake;
				
				if(amountToTake > pileAmount)
				{
					amountToTake = pileAmount;
				}
				
				pile.resourceAmount -= amountToTake;
				remainingAmountToTake -= amountToTake;
			}
		}
	}
	
	/// <summary>
	/// Unity stops calling Update on a disabled Room component; only rooms in the last cached list
	/// are affected.
	/// </summary>
	public void PauseAllRooms()
	{
		for(int i=0; i<rooms.Length; i++)
		{
			Room room = rooms[i];
			room.enabled = false;
		}	
	}
	
	public void UnpauseAllRooms()
	{
		for(int i=0; i<rooms.Length; i++)
		{
			Room room = rooms[i];
			room.enabled = true;
		}	
	}
}
