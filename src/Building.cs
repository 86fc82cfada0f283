/*
 * Places, sells and upgrades rooms on one building by mapping each room onto slots. A free slot is
 * active; an occupied slot is disabled and points at its room, and the dividers between two slots
 * of the same room are hidden. A purchase looks up a prefab and passes it to placement. An upgrade
 * sells the old room, buys its upgrade, and carries over its workers, stored amounts and counters.
 * Start must run before any placement, because placed rooms are parented under the child object it
 * finds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Building : MonoBehaviour 
{
	/// <summary>
	/// Slots are in order, and divider i sits between slot i and slot i+1, so dividers needs at
	/// least slots.Length - 1 entries.
	/// </summary>
	public SelectableSlot[] slots;
	public GameObject[] dividers;
	public RoomData[] availableRoomsOverride;

	/// <summary>
	/// Parent for placed rooms, set by Start from the child named Rooms; it stays null if that
	/// child is missing.
	/// </summary>
	[HideInInspector] public GameObject roomContainer;

	GUIController guiController;
	Mission mission;
	Buildings buildingController;
	
	void Start()
	{
		guiController = Mission.GetGUIController();
		mission = Mission.GetMission();
		buildingController = Mission.GetBuildingController();
		
		Transform roomContainerTransform = transform.FindChild("Rooms");
		
		if(roomContainerTransform != null)
		{
			roomContainer = roomContainerTransform.gameObject;
		}
		else
		{
			Debug.LogWarning("No room container found for " + gameObject.name);
		}
	}

	void Update()
	{
	
	}

	/// <summary>
	/// Counts the first unbroken run of active (free) slots and skips any inactive slots before it.
	/// For slot states off, on, on, off, on, the result is 2.
	/// </summary>
	public int GetAvailableRoomSlots()
	{
		int slotCount = 0;
		for(int i=0; i<slots.Length; i++)
		{
			SelectableSlot slot = slots[i];
			
			if(slot.gameObject.activeSelf)
			{
				slotCount++;
			}
			else if(slotCount > 0)
			{
				break;
			}
		}
		
		return slotCount;
	}
	
	/// <summary>
	/// Upgrading is allowed only when the room has upgrade data, at least one free slot exists, and
	/// the slot after the last one this room fills exists and is empty.
	/// </summary>
	public bool GetCanUpgrade(Room roomToUpgrade)
	{
		bool canUpgrade = true;

		if(roomToUpgrade.roomData.roomUpgrade == null)
		{
			canUpgrade = false;
		}
		
		if(GetAvailableRoomSlots() < 1)
		{
			canUpgrade = false;
		}
		
		// Ends as the highest index of a disabled slot held by this room, and stays 0 if the room
		// holds none.
		int occupiedIndex = 0;
		for(int i=0; i<slots.Length; i++)
		{
			SelectableSlot slot = slots[i];
			
			if(!slot.gameObject.activeSelf && slot.occupyingRoom != null)
			{
				if(slot.occupyingRoom.gameObject.GetInstanceID() == roomToUpgrade.gameObject.GetInstanceID())
				{
					occupiedIndex = i;
				}
			}
		}
		
		// For example, a room in slots 0 and 1 gives occupiedIndex 1, so slot 2 must exist and
		// hold no room.
		if(occupiedIndex + 1 >= slots.Length)
		{
			canUpgrade = false;
		}
		else if(slots[occupiedIndex+1].occupyingRoom != null)
		{
			canUpgrade = false;
		}
		
		return canUpgrade;
	}
	
	/// <summary>
	/// Fills the first roomSize active slots in index order, whether or not they are next to each
	/// other. The room is returned even if too few slots were free.
	/// </summary>
	public Room AddRoomFromPrefab(GameObject roomPrefab, bool userPlacement)
	{
		GameObject newRoomGameObject = Instantiate(roomPrefab) as GameObject;
		newRoomGameObject.transform.parent = roomContainer.transform;
		
		Room newRoom = newRoomGameObject.GetComponent<Room>();
		newRoom.parentBuilding = this;
		
		int slotsFilled = 0;
		int slotsNeeded = newRoom.roomData.roomSize;
		
		Vector3 firstSlotPosition = Vector3.zero;
		
		for(int i=0; i<slots.Length; i++)
		{
			if(slotsFilled < slotsNeeded)
			{
				if(slots[i].gameObject.activeSelf == true)
				{
					if(slotsFilled == 0)
					{
						firstSlotPosition = slots[i].anchorPoint.transform.position;
					}
					
					slots[i].occupyingRoom = newRoom;
					slots[i].gameObject.SetActive(false);
					
					slotsFilled++;
					
					// Divider i-1 is hidden only when the slot to its left belongs to this same
					// room, so walls between different rooms stay visible.
					if(i > 0)
					{
						int dividerIndex = i - 1;
						if(dividers[dividerIndex] != null)
						{
							if(slots[dividerIndex].occupyingRoom == slots[i].occupyingRoom)
							{
								dividers[dividerIndex].SetActive(false);
							}
						}
					}
				}
			}
		}
		
		// Moves the root so the room's anchor lands on the first slot's anchor. A root at (0,0,0)
		// with its anchor at (10,5,0) gives an offset of (-10,-5,0), so a first slot at
		// (100,300,0) puts the root at (90,295,0).
		Vector3 anchorToRootOffset = newRoomGameObject.transform.position - newRoom.roomAnchorPoint.transform.position;
		newRoomGameObject.transform.position = firstSlotPosition + anchorToRootOffset;

		// Only user placements above height 250 count toward BuildTwoStorey. The popup shows only
		// when this call turns the achievement from incomplete to complete.
		if(newRoomGameObject.transform.position.y > 250f && userPlacement)
		{
			bool wasComplete = ProfileManager.Instance.GetAchievementComplete(AchievementType.BuildTwoStorey.ToString());
			bool isComplete = ProfileManager.Instance.UpdateAchievementProgress(AchievementType.BuildTwoStorey.ToString(), true);
			
			if(!wasComplete && isComplete)
			{
				guiController.achievementPopup.Show("'Build A First Floor Room'", 
				                                    AchievementType.BuildTwoStorey, false);
			}
		}

		return newRoom;
	}
	
	/// <summary>
	/// Returns null and places nothing when no prefab matches the room data's prefab name.
	/// </summary>
	public Room PurchaseRoomWithData(RoomData roomData)
	{
		GameObject roomPrefab = mission.GetRoomPrefabWithName(roomData.prefabName);
		
		if(roomPrefab == null)
		{
			Debug.LogWarning("No Room Prefab found.");
			return null;
		}
		
		return AddRoomFromPrefab(roomPrefab, true);
	}
	
	/// <summary>
	/// Frees every slot holding the room and shows the divider to the left of each freed slot.
	/// </summary>
	public void SellRoom(Room room)
	{
		for(int i=0; i<slots.Length; i++)
		{
			if(slots[i].occupyingRoom == room)
			{
				slots[i].occupyingRoom = null;
				slots[i].gameObject.SetActive(true);
				
				if(i > 0)
				{
					int dividerIndex = i-1;
					if(dividers[dividerIndex] != null)
					{
						dividers[dividerIndex].SetActive(true);
					}
				}
			}
		}
		
		// Destroy takes effect at the end of the frame, so the room list is refreshed shortly
		// afterwards; refreshing at once would still list this room.
		Destroy(room.gameObject);
		buildingController.ForceUpdateRoomArray();
	}
	
	/// <summary>
	/// Replaces a room with its upgrade while keeping its workers, its pile amounts, and its
	/// produced and lost counts. Returns null and changes nothing when no prefab matches the
	/// upgrade's prefab name.
	/// </summary>
	public Room UpgradeRoom(Room room)
	{
		if(mission.GetRoomPrefabWithName(room.roomData.roomUpgrade.prefabName) == null)
		{
			Debug.LogWarning("No Room Prefab found.");
			return null;
		}
		
		// Workers are collected without null gaps, so a worker at index 2 behind an empty index 1
		// comes back at index 1.
		List<ActorBehaviour> actors = new List<ActorBehaviour>();
		for(int i=0; i<room.workers.Length; i++)
		{
			ActorBehaviour actorBehaviour = room.workers[i];
			
			if(actorBehaviour != null)
			{
				actors.Add(actorBehaviour);
				actorBehaviour.RemoveActorFromRoom();
			}
		}
		
		// Everything is read before SellRoom, which destroys the old room and frees its slots
		// before the upgraded room takes the first free ones.
		RoomData upgradedRoomData = room.roomData.roomUpgrade;
		int depositedAmount = room.resourceInPile.resourceAmount;
		int collectedAmount = room.resourceOutPile.resourceAmount;
		int createdAmount = room.GetResourcesProduced();
		int damagedAmount = room.GetResourcesLost();
		
		SellRoom(room);
		
		Room newRoom = PurchaseRoomWithData(upgradedRoomData);
		
		newRoom.resourceInPile.resourceAmount = depositedAmount;
		newRoom.resourceInPile.UpdateInstantly();
		newRoom.resourceOutPile.resourceAmount = collectedAmount;
		newRoom.resourceOutPile.UpdateInstantly();
		newRoom.SetResourcesProduced(createdAmount);
		newRoom.SetResourcesLost(damagedAmount);
		
		// Each worker is linked from both sides, the room and the actor, using the same index.
		for(int i=0; i<actors.Count; i++)
		{
			newRoom.AddActor(actors[i], i);
			actors[i].AddActorToRoom(newRoom, i);
		}
		
		return newRoom;
	}
}
