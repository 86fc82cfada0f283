/*
 * One placed room. Its workers are kept by slot: worker i works at work area i. While the room can
 * work, the workers standing at their work areas turn resourcesUsed from the in pile into
 * resourcesProduced on the out pile, one batch every productionTime seconds at 100% efficiency;
 * the batch is handled by one of them at random, and a disgruntled one may lose it instead. While
 * the mission has room damage on, the room falls into disrepair after a random time between
 * timeTilRepairMin and timeTilRepairMax of its data (a room whose maximum is 0 never does), stops
 * working and has the repair pointer shown at it until Repair is called.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
	public RoomData roomData;
	public RoomFunctionType roomFunctionType;
	public bool isSellable;

	public GameObject roomAnchorPoint;
	public GameObject repairIconAnchor;
	public GameObject[] navigationNodes;

	/// <summary>
	/// Parallel to workers: the slot count of the room is workAreas.Length.
	/// </summary>
	public WorkArea[] workAreas;
	public ResourcePile resourceInPile;
	public ResourcePile resourceOutPile;

	[HideInInspector] public Building parentBuilding;
	[HideInInspector] public ActorBehaviour[] workers;
	[HideInInspector] public bool needsRepair;
	[HideInInspector] public int timesRepaired;

	/// <summary>
	/// Raw points a bonus adds: skill while an engraving house is staffed, loyalty while a wardens'
	/// office is staffed and again while a guard is near (RoomData's purchase descriptions).
	/// </summary>
	const float BonusPoints = 5f;

	/// <summary>
	/// Found once under the GUI, where it waits inactive until a room needs repair.
	/// </summary>
	static GUIRepairPointer _repairPointer;

	SelectableRoom _selectableRoom;
	Mission _mission;
	Buildings _buildingController;

	int _resourcesProduced;
	int _resourcesLost;
	float _productionTimer;
	float _timeTilDamage;

	void Awake()
	{
		_selectableRoom = GetComponent<SelectableRoom>();
		CheckWorkerSlots();
	}

	void Start()
	{
		_mission = Mission.GetMission();
		_buildingController = Mission.GetBuildingController();
		_timeTilDamage = Random.Range(roomData.timeTilRepairMin, roomData.timeTilRepairMax);
	}

	void Update()
	{
		UpdateDamage();
		UpdateProduction();
	}

	void OnDestroy()
	{
		// A sold or upgraded room that was waiting for repair hands the pointer on.
		if (needsRepair && _repairPointer != null)
		{
			needsRepair = false;
			UpdateRepairPointer();
		}
	}

	void CheckWorkerSlots()
	{
		int slotCount = workAreas == null ? 0 : workAreas.Length;
		if (workers == null || workers.Length != slotCount)
		{
			workers = new ActorBehaviour[slotCount];
		}
	}

	/*
	 * Workers
	 */

	public void AddActor(ActorBehaviour actor, int slot)
	{
		CheckWorkerSlots();
		RemoveActor(actor);
		workers[slot] = actor;
	}

	public void RemoveActor(ActorBehaviour actor)
	{
		for (int i = 0; i < workers.Length; i++)
		{
			if (workers[i] == actor)
			{
				workers[i] = null;
			}
		}
	}

	public int GetEmployeeCount()
	{
		int count = 0;
		for (int i = 0; i < workers.Length; i++)
		{
			if (workers[i] != null)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Returns null for an actor that holds no slot here.
	/// </summary>
	public WorkArea GetEmployeeWorkArea(ActorBehaviour actor)
	{
		for (int i = 0; i < workers.Length; i++)
		{
			if (workers[i] == actor)
			{
				return workAreas[i];
			}
		}
		return null;
	}

	public bool CanWork()
	{
		return enabled && !needsRepair;
	}

	public void SetSelectable(bool selectable)
	{
		if (_selectableRoom != null)
		{
			_selectableRoom.enabled = selectable;
		}
	}

	/*
	 * Production
	 */

	/// <summary>
	/// A percentage: the base efficiency scaled by the staff at work. Each worker at its work area
	/// counts 0.5 plus its skill share (so a worker of 5 skill counts 1), divided by the slot count;
	/// the result is rounded and kept within 0–100. A room that cannot work is at 0.
	/// </summary>
	public float GetCurrentEfficiency()
	{
		if (!CanWork() || workAreas.Length == 0)
		{
			return 0f;
		}

		float skillBonus = MintHasStaffedRoom(RoomType.EngravingHouse) ? BonusPoints : 0f;
		float staffing = 0f;
		for (int i = 0; i < workers.Length; i++)
		{
			ActorBehaviour worker = workers[i];
			if (IsAtWork(worker))
			{
				float skill = worker.actorData.GetRawEfficiencyValue() + skillBonus;
				staffing += 0.5f + Mathf.Clamp01(skill / ActorData.MaxRawValue);
			}
		}

		float efficiency = roomData.baseEfficiency * staffing / workAreas.Length;
		return Mathf.Clamp(Mathf.RoundToInt(efficiency), 0, 100);
	}

	public int GetResourcesProduced()
	{
		return _resourcesProduced;
	}

	public int GetResourcesLost()
	{
		return _resourcesLost;
	}

	public void SetResourcesProduced(int amount)
	{
		_resourcesProduced = amount;
	}

	public void SetResourcesLost(int amount)
	{
		_resourcesLost = amount;
	}

	bool IsAtWork(ActorBehaviour worker)
	{
		return worker != null && worker.actorData != null && worker.currentState is ActorStates
			&& (ActorStates)worker.currentState == ActorStates.Working;
	}

	/// <summary>
	/// The production clock runs only while a batch could be made: input for it in the in pile
	/// and room for it on the out pile.
	/// </summary>
	void UpdateProduction()
	{
		if (roomFunctionType != RoomFunctionType.Process || resourceInPile == null || resourceOutPile == null || !CanWork())
		{
			return;
		}

		bool hasInput = resourceInPile.CanUseResourcesForProduction() &&
			(resourceInPile.resourcePileData.unlimitedResources || resourceInPile.resourceAmount >= roomData.resourcesUsed);
		if (!hasInput || !resourceOutPile.CanReceiveResourcesFromProduction(roomData.resourcesProduced))
		{
			return;
		}

		_productionTimer += Time.deltaTime * GetCurrentEfficiency() / 100f;
		if (_productionTimer < roomData.productionTime)
		{
			return;
		}
		_productionTimer = 0f;

		resourceInPile.UseResourceForProduction(roomData.resourcesUsed);

		if (BatchIsLost())
		{
			_resourcesLost += roomData.resourcesProduced;
		}
		else
		{
			resourceOutPile.ReceiveResourcesFromProduction(roomData.resourcesProduced);
			_resourcesProduced += roomData.resourcesProduced;
		}
	}

	/// <summary>
	/// Marks each worker at work disgruntled when its loyalty share is below its
	/// disgruntledHonestyRatio, picks one of them at random to handle the batch, and loses the
	/// batch when that one is disgruntled and fails a loyalty roll.
	/// </summary>
	bool BatchIsLost()
	{
		ActorBehaviour handler = null;
		float handlerLoyalty = 1f;
		int atWorkCount = 0;

		for (int i = 0; i < workers.Length; i++)
		{
			ActorBehaviour worker = workers[i];
			if (!IsAtWork(worker))
			{
				continue;
			}

			float loyaltyPoints = worker.actorData.GetRawHonestyValue();
			if (worker.GetIsGuarded())
			{
				loyaltyPoints += BonusPoints;
			}
			if (MintHasStaffedRoom(RoomType.WardensOffice))
			{
				loyaltyPoints += BonusPoints;
			}
			float loyalty = Mathf.Clamp01(loyaltyPoints / ActorData.MaxRawValue);

			worker.SetDisgruntled(loyalty < worker.disgruntledHonestyRatio);

			// Each worker at work ends up the handler with the same chance.
			atWorkCount++;
			if (Random.Range(0, atWorkCount) == 0)
			{
				handler = worker;
				handlerLoyalty = loyalty;
			}
		}

		return handler != null && handler.isDisgruntled && Random.value >= handlerLoyalty;
	}

	bool MintHasStaffedRoom(RoomType type)
	{
		if (_buildingController == null || _buildingController.rooms == null)
		{
			return false;
		}

		for (int i = 0; i < _buildingController.rooms.Length; i++)
		{
			Room room = _buildingController.rooms[i];
			if (room != null && room.roomData.roomType == type && room.CanWork() && room.GetEmployeeCount() > 0)
			{
				return true;
			}
		}
		return false;
	}

	/*
	 * Damage and repair
	 */

	void UpdateDamage()
	{
		if (needsRepair || roomData.timeTilRepairMax <= 0f || _mission == null || !_mission.roomDamageActive)
		{
			return;
		}

		_timeTilDamage -= Time.deltaTime;
		if (_timeTilDamage <= 0f)
		{
			needsRepair = true;
			UpdateRepairPointer();
		}
	}

	/// <summary>
	/// Puts a damaged room back to work and starts a new time until the next damage.
	/// </summary>
	public void Repair()
	{
		if (!needsRepair)
		{
			return;
		}

		needsRepair = false;
		timesRepaired++;
		_timeTilDamage = Random.Range(roomData.timeTilRepairMin, roomData.timeTilRepairMax);
		UpdateRepairPointer();
	}

	/// <summary>
	/// Points the repair pointer at this room if it needs repair, else at another room that does,
	/// and hides the pointer when none does.
	/// </summary>
	void UpdateRepairPointer()
	{
		if (_repairPointer == null)
		{
			GUIController guiController = Mission.GetGUIController();
			if (guiController == null)
			{
				return;
			}

			GUIRepairPointer[] pointers = guiController.gameObject.GetComponentsInChildren<GUIRepairPointer>(true);
			if (pointers.Length == 0)
			{
				Debug.LogWarning("No repair pointer found");
				return;
			}
			_repairPointer = pointers[0];
		}

		Room target = needsRepair ? this : null;
		if (target == null && _buildingController != null && _buildingController.rooms != null)
		{
			for (int i = 0; i < _buildingController.rooms.Length; i++)
			{
				Room room = _buildingController.rooms[i];
				if (room != null && room != this && room.needsRepair)
				{
					target = room;
					break;
				}
			}
		}

		_repairPointer.UpdateTarget(target);
		_repairPointer.gameObject.SetActive(target != null);
	}
}
