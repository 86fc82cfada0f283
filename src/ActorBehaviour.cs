/*
 * Runs one actor through a named state machine. Each travelling state steps along `_currentPath`,
 * and the states that plan a move first ask `_seeker` for a path, wait `_pathfindWaitTime` for
 * `PathFound` to fill `_currentPath`, then pick a travelling state if a path arrived or fall back
 * otherwise. Labourers ferry resources from out piles to in piles. Workers walk to their room's
 * work area and work or loiter. Guards patrol points around their work area and mark nearby
 * workers as guarded, and wardens reveal hidden missing items. Shared flags tie it together:
 * `_workRoom` comes from `AddActorToRoom` and is cleared by `RemoveActorFromRoom`, `_isProdded`
 * from `ProdActor` switches to faster travel for 30 s, and `_isFired` from `FireActor` sends the
 * actor to despawn. `Start` must run before any state logic because it caches the components and
 * scene objects the states use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

/// <summary>
/// `Start` reads this component and calls `Initialise` on it before anything else touches actor
/// data, so the attribute keeps that lookup from failing.
/// </summary>
[RequireComponent(typeof (ActorData))]
public class ActorBehaviour : StateMachineBehaviourEx {

	/// <summary>
	/// Chooses the first state in `Start`: `Idle` when true, `Despawned` when false, which parks
	/// the actor off screen and deactivates it.
	/// </summary>
	public bool startActive = true;
	public bool isHireable = true;
	public bool isFireable = true;
	/// <summary>
	/// Read only by `Worker_Idle`. While the actor has no room, it scans the building's rooms for a
	/// free slot matching its actor type.
	/// </summary>
	public bool isLookingForWork;

	[HideInInspector]
	public ActorData actorData;

	private Vector3 _localEulerAngles;
	private GameObject targetNode;
	/// <summary>
	/// Counts down from `_proddedTime` while prodded. When it reaches zero, `Update` clears the
	/// prod and refills the timer, so a prod lasts 30 seconds of game time.
	/// </summary>
	private float _proddedTimer;
	private float _proddedTime = 30f;
	/// <summary>
	/// Bounds in seconds for the random pause at the start of `Idle_EnterState`.
	/// </summary>
	private float _minIdleTime = 0.1f;
	private float _maxIdleTime = 0.3f;

	private Seeker _seeker;
	private Path _currentPath;
	/// <summary>
	/// Index of the next waypoint in `_currentPath.vectorPath`. Every state that requests a new
	/// path resets it to 0 together with clearing `_currentPath`.
	/// </summary>
	private int _currentPathIndex;
	/// <summary>
	/// A waypoint counts as reached within this distance times `Time.timeScale`. For example, at
	/// time scale 2 the threshold is 12 units. The same threshold decides when a freshly found path
	/// ends too close to bother walking.
	/// </summary>
	private float _waypointDistanceBuffer = 6f;
	/// <summary>
	/// Delay after `StartPath` before the coroutines inspect `_currentPath` to see whether a path
	/// arrived.
	/// </summary>
	private float _pathfindWaitTime = 0.1f;

	public float movementSpeed;
	public float movementSpeedProdded;

	/// <summary>
	/// Result of one `UpdatePathMovement` step. `Failed` means there is no usable path, and
	/// `Succeeded` means the end was reached and the state has already been switched.
	/// </summary>
	private enum PathFindState {
		Succeeded,
		InProgress,
		Failed
	}

	private Camera _gameCamera;

	[HideInInspector]
	public SmoothMoves.BoneAnimation boneAnimation;

	public GameObject guardedSpritePrefab;
	private tk2dSprite _guardedSprite;

	[HideInInspector]
	private bool _isGuarded;
	private bool _isProdded;

	/// <summary>
	/// Units carried. `Labourer_Idle` sends an empty labourer to gather and a loaded one to
	/// deliver.
	/// </summary>
	public int resourceAmount;
	public ResourceType resourceType;
	/// <summary>
	/// A pile holding this type earns 400 extra priority points in
	/// `LookingForResources_EnterState`, unless this is `None`.
	/// </summary>
	public ResourceType favouriteResource = ResourceType.ExaminedOldCoins;

	private Room _workRoom;
	private SelectableActor _selectableComponent;

	/// <summary>
	/// When not `None`, only out piles whose resource maps to this room type are offered by
	/// `GetAvailableResources`, and matching piles gain 1000 priority points.
	/// </summary>
	public RoomType labourerRoomPriority = RoomType.None;
	/// <summary>
	/// Last priority seen by `CheckForNewRoomPriority`, used to detect a change made from outside.
	/// </summary>
	private RoomType _lastLabourerRoomPriority;
	private Buildings _buildingController;

	[HideInInspector]
	public float disgruntledHonestyRatio = 0.25f;
	public bool isDisgruntled = false;
	public bool isIgnored = false;
	public bool isIgnorable = true;

	/// <summary>
	/// `Update` skips all guarded-sprite handling until this counts down from 3 seconds. It is
	/// never refilled, so the delay happens once per component lifetime.
	/// </summary>
	private float _colourSetHackTimer = 3f;
	/// <summary>
	/// Seconds until a wandering labourer next checks for available resources. After each empty
	/// check it is refilled from `_idleTravellingCheckResourceTime`.
	/// </summary>
	private float _idleTravellingCheckResourceTimer = 3f;
	private float _idleTravellingCheckResourceTime = 3f;

	private MissingItems _missingItemsController;
	private bool _isFired = false;

	/// <summary>
	/// Pile chosen to collect from. It is re-checked every travel frame because its contents can
	/// change while the labourer walks.
	/// </summary>
	private ResourcePile _targetResourceOutPile;
	private RoomType _lastRoomPriority;
	private ResourcePile _targetResourceInPile;

	private WorkArea _currentWorkArea;
	/// <summary>
	/// Patrol step for guards. 0 means the work area itself, 1 to 4 are offsets either side of it,
	/// and the value wraps back to 0 after 4.
	/// </summary>
	private int _guardLocationIndex;
	private Collider _targetDespawnArea;
	private GUIStyle _debugStyle;

	string _lastResourceTextureString = "Resource_Blanks";

	/// <summary>
	/// Alternates which side of a missing item the warden stands on, 125 units left or right.
	/// </summary>
	bool _offsetLeft = true;

	void Start() {
		// Caches components and scene objects that the states and `OnGUI` use later, so later code
		// assumes these lookups succeeded.
		boneAnimation = GetComponentInChildren<SmoothMoves.BoneAnimation>();

		actorData = GetComponent<ActorData>();
		// Initialised before use because `actorSize` is read a few lines below.
		actorData.Initialise ();

		_proddedTimer = _proddedTime;
		// Needs a scene object tagged `GameCamera`. The camera is used only to place the debug
		// label in `OnGUI`.
		_gameCamera = GameObject.FindGameObjectWithTag("GameCamera").GetComponent<Camera>();

		_seeker = GetComponent<Seeker>();
		_selectableComponent = GetComponent<SelectableActor>();
		if (_selectableComponent != null) {
			_selectableComponent.enabled = true;
		}

		// Add guarded prefab 
		if (guardedSpritePrefab != null) {
			// Each actor gets its own copy of the guarded marker, parented to it and raised 200
			// units, or 215 for large actors, so it follows the actor.
			GameObject spriteObject = Instantiate (guardedSpritePrefab) as GameObject;
			_guardedSprite = spriteObject.GetComponent<tk2dSprite>();

			if (_guardedSprite != null) {
				_guardedSprite.transform.parent = gameObject.transform;

				float yOffset = 200f;
				if (actorData.actorSize == ActorSize.Large) {
					yOffset = 215f;
				}
				_guardedSprite.transform.localPosition = new Vector3(0, yOffset, 0);
			}
		}
		// Needs an object named `Buildings`. Its rooms and resource pile arrays are scanned by
		// `Worker_Idle`, `GetAvailableResources` and `LookingForDelivery_EnterState`.
		_buildingController = GameObject.Find("Buildings").GetComponent<Buildings>();

		if (startActive) {
			currentState = ActorStates.Idle;
		}
		else {
			currentState = ActorStates.Despawned;
		}
	}

	/// <summary>
	/// Flips the whole bone animation by the sign of the x scale. A zero vector keeps the current
	/// facing, and any vector with x not above zero, such as (0,1,0), faces -1.
	/// </summary>
	public void FaceDirection(Vector3 direction) {
		if (direction == Vector3.zero) {
			return;
		}

		float newDirection = direction.x > 0 ? 1: -1;
		boneAnimation.transform.localScale = new Vector3 (newDirection, 1, 1);
	}

	// Callback for when the path is complete - Note that this is called as soon as the path is requested! 
	// The game will still work of course as the movement script will be updated once the path has been calculated. 
	// If it cannot find a path (e.g. the target was unreachable) discoveredPath will be an empty path, kept as no path.
	void PathFound(Path discoveredPath) { 
		// Only a non-empty waypoint list is kept. This guarantees `UpdatePathMovement` can always
		// read `vectorPath[_currentPathIndex - 1]` at the end, and a null `_currentPath` after the
		// wait means the request failed.
		_currentPath = discoveredPath.vectorPath != null && discoveredPath.vectorPath.Length > 0 ? discoveredPath : null;
	}

	/// <summary>
	/// Reports a change of `labourerRoomPriority` exactly once and records the new value. The
	/// travelling states then drop back to `Idle` so the labourer re-plans with the new priority.
	/// </summary>
	bool CheckForNewRoomPriority() {
		if (_lastLabourerRoomPriority != labourerRoomPriority) {
			_lastLabourerRoomPriority = labourerRoomPriority;
			return true;
		}

		return false;
	}

	public void GiveActorResources(int amount, ResourceType type) {
		// Replaces rather than adds to what is carried.
		resourceAmount = amount;
		resourceType = type;
	}
	/// <summary>
	/// Subtracts from the carried amount. The type is cleared only when the amount lands exactly on
	/// zero.
	/// </summary>
	public void TakeActorResources(int amount) {
		resourceAmount -= amount;
		if (resourceAmount == 0) {
			resourceType = ResourceType.None;
		}
	}

	public void AssignToRoom(Room assignedRoom) {
	
		_workRoom = assignedRoom;
	}

	public Room GetAssignedRoom() {
		return _workRoom;
	}

	public void ProdActor() {	
		// `Update` clears this after `_proddedTime`. While it is set, the resource and delivery
		// travel states switch to their prodded variants using `movementSpeedProdded`, and
		// `CanProd` returns false.
		_isProdded = true;
	}

	public bool FireActor() {
		// Leaves the room first, then flags the actor. `RemoveActorFromRoom` puts it in `Idle`,
		// and `Idle_EnterState` sees `_isFired` after its pause and heads for `LookingForDespawn`.
		RemoveActorFromRoom ();
		_isFired = true;
		return true;
	}

	public bool RemoveActorFromRoom() {
		
		// Expects an assigned `_workRoom`, since it calls into it before clearing the reference.
		_workRoom.RemoveActor(this);
		_workRoom = null;

		if (_selectableComponent != null) {
			_selectableComponent.enabled = false;
		}

		StartIdleAnimation (true);

		currentState = ActorStates.Idle;
		return true;
	}

	public void HireActor(Room workRoom, int slot) {
		// Reactivates an actor that `Despawned_EnterState` deactivated, takes the given room slot,
		// then places the actor beside the room. From `Idle` the type-specific idle handler sees
		// `_workRoom` and starts the work loop.
		gameObject.SetActive (true);
		SetDisgruntled (false);

		AddActorToRoom (workRoom, slot);
		bool spawnSucceeded = SpawnActor (workRoom);

		if (spawnSucceeded) {
			currentState = ActorStates.Idle;
		}
		else {
			Debug.LogWarning("Unable to hire worker");
		}
	}

	/// <summary>
	/// Registers with the room's slot before keeping the reference, and re-enables selection, which
	/// `RemoveActorFromRoom` turns off.
	/// </summary>
	public void AddActorToRoom(Room workRoom, int slot) {

		workRoom.AddActor(this, slot);
		_workRoom = workRoom;
		if (_selectableComponent != null) {
			_selectableComponent.enabled = true;
		}
	}

	public bool SpawnActor() {

		SetDisgruntled (false);

		GameObject[] spawns = GameObject.FindGameObjectsWithTag ("Spawn");

		if (spawns == null || spawns.Length == 0) {
			Debug.LogWarning("No Spawn Areas found");
			return false;
		}

		// The integer `Random.Range` excludes its upper bound, so the index falls in 0 to `Length
		// - 1`.
		int randomSpawnIndex = UnityEngine.Random.Range (0, spawns.Length);
		GameObject targetSpawn = spawns[randomSpawnIndex];

		transform.position = targetSpawn.transform.position;

		return true;
	}

	public bool SpawnActor(Room workRoom) {
		
		SetDisgruntled (false);

		// The integer range (0, 2) yields 0 or 1, so the actor appears 1000 units left or right of
		// the room. For a room at x 500 that is -500 or 1500.
		int randomValue = UnityEngine.Random.Range (0, 2);
		float xSpawnPosition = 0;
		if (randomValue == 0) {
			xSpawnPosition = workRoom.transform.position.x - 1000;
		} 
		else {
			xSpawnPosition = workRoom.transform.position.x + 1000;
		}


		// y 40 and z 20 form the walking plane also used for wander, guard and investigation
		// targets.
		transform.position = new Vector3 (xSpawnPosition, 40, 20);

		return true;
	}

	public void SetDisgruntled(bool value) {
		isDisgruntled = value;
	}

	/// <summary>
	/// Advances one frame along `_currentPath` toward waypoint `_currentPathIndex`. When every
	/// waypoint is passed it snaps to the last one and assigns `finishState` itself, so callers
	/// only need to handle `Failed`.
	/// </summary>
	private PathFindState UpdatePathMovement(float speed, ActorStates finishState) {
		
		if (_currentPath == null) {
			return PathFindState.Failed;
		}
		if (_currentPath.vectorPath == null) {
			return PathFindState.Failed;
		}

		if (_currentPathIndex >= _currentPath.vectorPath.Length) {
			transform.position = _currentPath.vectorPath[_currentPathIndex - 1];
			currentState = finishState;
			return PathFindState.Succeeded;
		}

		// Normalised direction scaled by `speed * deltaTime`. For example, speed 200 at 0.02 s per
		// frame moves 4 units toward the waypoint.
		Vector3 dir = (_currentPath.vectorPath[_currentPathIndex] - transform.position).normalized;
		dir *= speed * Time.deltaTime;
			
		transform.position += dir;
		FaceDirection(dir);

		// `deltaTime` grows with `Time.timeScale`, so the reach threshold is scaled the same way
		// to keep pace with the larger steps.
		if (Vector3.Distance(transform.position, _currentPath.vectorPath[_currentPathIndex]) < _waypointDistanceBuffer * Time.timeScale) {
			_currentPathIndex++;
		}

		return PathFindState.InProgress;
	}

	public void SetGuarded(bool value) {
		// Ignored once the actor has reached `None` after despawning.
		if ((ActorStates)currentState == ActorStates.None) {
			return;
		}

		if (_isGuarded != value) {
			_isGuarded = value;
		}
	}

	public bool GetIsGuarded() {
		return _isGuarded;
	}

	void UpdateGuarding() {

		ActorBehaviour[] allWorkers = transform.parent.GetComponentsInChildren<ActorBehaviour>();
		// Radius grows with efficiency. For example, efficiency 5 gives 1000 + 200 = 1200 units.
		float guardingDistance = 1000 + (40 * actorData.efficiency);

		// Looks only at `ActorBehaviour` objects under this actor's parent and skips itself,
		// guards and labourers. Every other worker in range is marked and shows its guarded sprite
		// for that frame.
		for (int i = 0; i < allWorkers.Length; i++) {
			ActorBehaviour worker = allWorkers[i];
			// Skip self, any guards or labourers
			if (worker == this || worker.actorData.actorType == ActorType.Guard || worker.actorData.actorType == ActorType.Labourer) {
				continue;
			}

			float distance = Vector3.Distance(transform.position, worker.transform.position);
			if (distance < 0) {
				distance *= -1;
			}
			if (distance < guardingDistance) {
				worker.SetGuarded(true);
			}
		}
	}

	void GetMissingItemsController() {
		// Found by the object name `Mission Objects`. If absent, the reference stays null and both
		// callers retry on their next call.
		GameObject itemsControllerObject = GameObject.Find("Mission Objects");
		if (itemsControllerObject != null) {
			_missingItemsController = itemsControllerObject.GetComponent<MissingItems>();
		}
	}

	void UpdateInvestigating() {
		if (_missingItemsController == null) {
			GetMissingItemsController();
		}
		if (_missingItemsController == null) {
			return;
		}

		// Only horizontal distance matters. An item that is active and still hidden within 300
		// units on x is revealed. For example, an actor at x 1000 reveals one at x 1250.
		float investigatingDistance = 300;

		for (int i = 0; i < _missingItemsController.itemArray.Length; i++) {
			MissingItem item = _missingItemsController.itemArray[i];
			if (item == null || !item.gameObject.activeSelf || !item.hidden) {
				continue;
			}

			float xDistance = transform.position.x - item.transform.position.x;
			if (xDistance < 0) {
				xDistance *= -1;
			}
			if (xDistance < investigatingDistance) {
				item.MakeVisible();
			}
		}
	}

	void StartIdleAnimation(bool forceIdle) {
		// A carrying actor plays its carry animation before the idle cross-fade. `forceIdle` stops
		// all other animations, while the soft path only cross-fades if `Idle` is not already
		// playing.
		if (resourceAmount > 0) {
			StartCarryAnimation();
		}

		if (forceIdle) {
			boneAnimation.CrossFade("Idle", 0.2f, PlayMode.StopAll);
		}
		else {
			if (!boneAnimation.IsPlaying("Idle")) {
				boneAnimation.CrossFade("Idle", 0.2f);
			}
		}
	}

	void StartCarryAnimation() {
		
		// Bag-type resources, ingots, new coins and refined ingots each have their own animation.
		// Any other type keeps the plain `Carry` name.
		string animationName = "Carry";

		if (resourceType == ResourceType.ExaminedOldCoins || resourceType == ResourceType.Blanks || resourceType == ResourceType.OldCoins) {
			animationName = "Carry_Bag";
		}
		else if (resourceType == ResourceType.Ingots) {
			animationName = "Carry_Ingots";
		}
		else if (resourceType == ResourceType.NewCoins) {
			animationName = "Carry_Coins";
		}
		else if (resourceType == ResourceType.RefinedIngots) {
			animationName = "Carry_Sheet";
		}

		// The check stops the carry animation from being restarted every time a walk or idle
		// animation is started.
		if (!boneAnimation.IsPlaying(animationName)) {
			boneAnimation.CrossFade(animationName, 0.2f);
			boneAnimation.Play(animationName);
			boneAnimation.Blend(animationName, 1f);
		}
	}

	void StartWalkAnimation() {
		if (resourceAmount > 0) {
			StartCarryAnimation();
		}

		if (!boneAnimation.IsPlaying("Walk")) {
			boneAnimation.CrossFade("Walk", 0.2f);
		}
	}
	
	void StartRunAnimation() {
		if (resourceAmount > 0) {
			StartCarryAnimation();
		}
		
		if (!boneAnimation.IsPlaying("Jog")) {
			boneAnimation.CrossFade("Jog", 0.2f);
		}
	}

	public bool CanProd() {
		return !_isProdded;
	}
	
	public override void Update() {
		// Guard moving sprite
		if (_guardedSprite != null) {
			// The guarded marker logic runs after the initial delay. While guarded, the marker is
			// shown and faded in at 1 alpha per second, then the flag is reset so the marker fades
			// out unless a guard marks the actor again next frame.
			if (_colourSetHackTimer > 0) {
				_colourSetHackTimer -= Time.deltaTime;
			}
			else if (_isGuarded) {
				// Ensure object is active
				if (!_guardedSprite.gameObject.activeSelf) {
					_guardedSprite.gameObject.SetActive(true);
				}
				// Fade in
				if (_guardedSprite.color.a < 1) {
					Color newColour = _guardedSprite.color;
					newColour.a += 1f * Time.deltaTime;
					_guardedSprite.color = newColour;
				}
				else {
					Color newColour = _guardedSprite.color;
					newColour.a = 1f;
					_guardedSprite.color = newColour;
				}
				SetGuarded(false);
			}
			else if (_guardedSprite.color.a > 0) {
				// Fade out
				if (_guardedSprite.gameObject.activeSelf) {
					Color newColour = _guardedSprite.color;
					newColour.a -= 1f * Time.deltaTime;
					_guardedSprite.color = newColour;
				}
			}
			// Ensure sprite is disabled at end of fade
			else if (_guardedSprite.gameObject.activeSelf) {
				// At the end of a fade-out the alpha is put back to full before the object is
				// hidden.
				Color newColour = _guardedSprite.color;
				newColour.a = 1f;
				_guardedSprite.color = newColour;
				_guardedSprite.gameObject.SetActive(false);
			}
		}

		// The prod runs down in game time, so it expires faster at higher time scales.
		if (_isProdded) {
			_proddedTimer -= Time.deltaTime;
			if (_proddedTimer <= 0) {
				_isProdded = false;
				_proddedTimer = _proddedTime;
			}
		}

		// The base state machine update runs after the marker and prod timer have been refreshed.
		base.Update();
	}

	IEnumerator Idle_EnterState() 
	{
		
		// Idle a couple of frames
		float idleTime = UnityEngine.Random.Range(_minIdleTime, _maxIdleTime);
		// Dispatches by actor type after a short random pause. A `DeputyMaster` only plays idle
		// and stays put, and any type not listed makes no transition.
		yield return new WaitForSeconds(idleTime);

		// A fired actor goes to despawn. `FireActor` has already detached it from its room.
		if (_isFired) {
			_isFired = false;
			currentState = ActorStates.LookingForDespawn;
			yield return null;
		}

		if (actorData.actorType == ActorType.Labourer) {
			Labourer_Idle();
		}
		else if (actorData.actorType == ActorType.Melter ||
		         actorData.actorType == ActorType.Beater ||
		         actorData.actorType == ActorType.Blanker ||
		         actorData.actorType == ActorType.Coiner ||
		         actorData.actorType == ActorType.Master ||
		         actorData.actorType == ActorType.Engraver) {
			Worker_Idle();
		}
		else if (actorData.actorType == ActorType.Guard) {
			Guard_Idle();
		}
		else if (actorData.actorType == ActorType.Warden) {
			Warden_Idle();
		}
		else if (actorData.actorType == ActorType.DeputyMaster) {
			StartIdleAnimation(false);
		}

		yield return null;
	}

	/// <summary>
	/// Empty labourers look for resources, and any labourer carrying something looks for a delivery
	/// target.
	/// </summary>
	void Labourer_Idle() {
		// If you have no resources, hunt some down
		if (resourceAmount == 0) {
			currentState = ActorStates.LookingForResources;
		}
		// Find a place to spit them out
		else if (resourceAmount >= 0) {
			currentState = ActorStates.LookingForDelivery;
		}
		else {
			return;
		}
	}

	/// <summary>
	/// An assigned worker goes to work. An unassigned worker that `isLookingForWork` takes the
	/// first free slot, meaning a null entry in `workers` indexed over `workAreas`, in the first
	/// room whose `employeeType` matches. It then returns to `Idle` so the next idle pass starts
	/// work.
	/// </summary>
	void Worker_Idle() {
		if (_workRoom != null) {
			currentState = ActorStates.AssignedToWork;
		}
		else if (isLookingForWork) {
			// Try to assign self to room
			for (int i = 0; i < _buildingController.rooms.Length; i++) {
				if (_workRoom != null) {
					break;
				}
				Room room = _buildingController.rooms[i];
				
				if (room.roomData.employeeType != actorData.actorType) {
					continue;
				}
				
				for (int j = 0; j < room.workAreas.Length; j++) {
					
					if (room.workers[j] == null) {
						AddActorToRoom(room, j);
						break;
					}
				}
			}
			
			// Repeat idle
			currentState = ActorStates.Idle;
		} 
		else {	
			// Repeat idle
			currentState = ActorStates.Idle;
		}
	}
	 
	void Guard_Idle() {
		if (_workRoom != null) {
			// Get around the work area
			_guardLocationIndex = 0;
			// `_guardLocationIndex` restarts at 0, so every new patrol begins at the work area
			// itself.
			currentState = ActorStates.AssignedToGuard;
		}
		else {
			// Repeat idle
			currentState = ActorStates.Idle;
		}
	}
	
	/// <summary>
	/// Wardens with a room start investigating, and those without one keep idling.
	/// </summary>
	void Warden_Idle() {
		if (_workRoom != null) {
			// Get around the work area
			currentState = ActorStates.AssignedToInvestigate;
		}
		else {
			// Repeat idle
			currentState = ActorStates.Idle;
		}
	}

	IEnumerator LookingForIdleLocation_EnterState() 
	{
		// Only actors above y 45 choose a wander target. At or below that height the state waits a
		// second and returns to `Idle`.
		if (transform.position.y <= 45f) {
			yield return new WaitForSeconds(1f);
			currentState = ActorStates.Idle;
			yield break;
		}

		// Reset the path
		_currentPath			= null;
		_currentPathIndex		= 0;

		// Random target up to 600 units either side on x, on the walking plane.
		Vector3 idlePosition = new Vector3(transform.position.x + UnityEngine.Random.Range(-600, 600), 40, 20);
		_seeker.StartPath(transform.position, idlePosition, PathFound);
		
		// Wait a couple of frames
		yield return new WaitForSeconds(_pathfindWaitTime);

		if (_currentPath != null) {
			// Uses the path's last waypoint, not the requested point, to decide whether the walk
			// is worth starting.
			if (Vector3.Distance(transform.position, _currentPath.vectorPath[_currentPath.vectorPath.Length-1]) < _waypointDistanceBuffer * Time.timeScale) {
				// Too close
				currentState = ActorStates.Idle;
			}
			else {
				// Start traveling
				currentState = ActorStates.TravellingToIdleLocation;
			}
		}
		else {
			currentState = ActorStates.Idle;
		}
	}

	void LookingForIdleLocation_ExitState() 
	{
	}

	void TravellingToIdleLocation_EnterState() 
	{
		StartWalkAnimation();

	}

	void TravellingToIdleLocation_Update() 
	{
		// Reaching the end switches to `ReachedIdleLocation`, which pauses half a second and
		// returns to `Idle`.
		PathFindState state = UpdatePathMovement(movementSpeed, ActorStates.ReachedIdleLocation);

		if (state == PathFindState.Failed) {
			// Cant walk that way
			currentState = ActorStates.Idle;
		}

		if (CheckForNewRoomPriority()) {
			currentState = ActorStates.Idle;
			return;
		}

		if (actorData.actorType == ActorType.Labourer) {
			// Labourers poll every `_idleTravellingCheckResourceTime` seconds while wandering and
			// abandon the walk as soon as any pile is available.
			_idleTravellingCheckResourceTimer -= Time.deltaTime;
			if (_idleTravellingCheckResourceTimer <= 0) {
				ArrayList resourceOutPiles = GetAvailableResources();
				if (resourceOutPiles.Count > 0) {
					currentState = ActorStates.LookingForResources;
					return;
				}
				else {
					_idleTravellingCheckResourceTimer = _idleTravellingCheckResourceTime;
				}
			}
		}
	}

	void TravellingToIdleLocation_ExitState() 
	{
	}


	IEnumerator ReachedIdleLocation_EnterState() 
	{
		StartIdleAnimation(false);
		yield return new WaitForSeconds(0.5f);

		currentState = ActorStates.Idle;
	}

	void ReachedIdleLocation_ExitState() 
	{	
	}

	/// <summary>
	/// A pile qualifies if it exists, can give resources, matches the room priority when one is
	/// set, and at least one in pile can take its resource type at its `resourceIncrements` amount.
	/// A labourer is therefore never sent to collect something it cannot deliver.
	/// </summary>
	public ArrayList GetAvailableResources() {
		ArrayList resourceOutPiles = new ArrayList();
		for (int i = 0; i < _buildingController.resourceOutPiles.Length; i++) {
			ResourcePile resource = _buildingController.resourceOutPiles[i];
			
			if (resource == null) {
				continue;
			}
			if (!resource.CanGiveLabourerResources()) {
				continue;
			}
			
			if (labourerRoomPriority != RoomType.None) {
				if (ResourcePile.RoomTypeForResourceType(resource.resourcePileData.resourceType) != labourerRoomPriority) {
					continue;
				}
			}
			
			bool isTargetAvailable = false;
			for (int j = 0; j < _buildingController.resourceInPiles.Length; j++) {
				ResourcePile resourcePile = _buildingController.resourceInPiles[j];
				
				if (resourcePile == null) {
					continue;
				}
				if (!resourcePile.CanTakeResourcesFromLabourer(resource.resourcePileData.resourceType, resource.resourcePileData.resourceIncrements)) {
					continue;
				}
				
				isTargetAvailable = true;
				break;
			}
			
			if (!isTargetAvailable) {
				continue;
			}

			resourceOutPiles.Add(resource);
		}
		return resourceOutPiles;
	}
	
	IEnumerator LookingForResources_EnterState() 
	{
		StartIdleAnimation(false);

		// Assemble list of out resourcePiles
		ArrayList resourceOutPiles = GetAvailableResources();

		// Wait a couple of frames
		yield return new WaitForSeconds(_pathfindWaitTime);

		if (resourceOutPiles.Count > 0) {
			// Get priority list of resources
			float[] resourcePriorityList = new float[resourceOutPiles.Count];
			int highestPriorityIndex = 0;
			
			for (int i = 0; i < resourceOutPiles.Count; i++) {
				ResourcePile resource = (ResourcePile)resourceOutPiles[i];

				// An empty pile keeps a score of 0 and is not compared.
				if (resource.resourceAmount == 0) {
					continue;
				}
				
				float priority = 0;
				// Resource type
				if (resource.resourcePileData.resourceType == favouriteResource && favouriteResource != ResourceType.None) {
					priority += 400f;
				}
				
				// RoomType
				if (ResourcePile.RoomTypeForResourceType(resource.resourcePileData.resourceType) == labourerRoomPriority && labourerRoomPriority != RoomType.None) {
					priority += 1000f;
				}
				
				// Distance
				float distance = Vector3.Distance(transform.position, resource.transform.position);
				if(distance < 0f) distance *= -1f;
				
				if (distance < 1000) {
					priority += 300f;
				}
				else if (distance < 2000) {
					priority += 200f;
				}
				else if (distance < 3000) {
					priority += 100f;
				}
				else if (distance < 4000) {
					priority += 50f;
				}
				else if (distance < 5000) {
					priority += 25f;
				}

				// Time since last visited
				if (resource.timeSinceLastVisited > 45) {
					priority += 100f;
				}
				
				resourcePriorityList[i] = priority;
				
				// The search starts with index 0 as best and replaces it only on a strictly higher
				// score, so ties keep the earlier pile.
				if (i == 0) {
					continue;
				}
				if (resourcePriorityList[i] > resourcePriorityList[highestPriorityIndex]) {
					highestPriorityIndex = i;
				}
			}

			_targetResourceOutPile = (ResourcePile)resourceOutPiles[highestPriorityIndex];

			// Reset the path
			_currentPath			= null;
			_currentPathIndex		= 0;

			_seeker.StartPath(gameObject.transform.position, _targetResourceOutPile.gameObject.transform.position, PathFound);
			
			// Wait a couple of frames
			yield return new WaitForSeconds(_pathfindWaitTime);

			if (_currentPath != null) {
				// Start traveling
				currentState = ActorStates.TravellingToResources;
			}
			else {
				currentState = ActorStates.LookingForIdleLocation;
			}
		}
		else {
			// Pass three seconds loitering		
			yield return new WaitForSeconds(3f);

			// With nothing to collect, the labourer waits three seconds and wanders. The wander
			// loop polls for resources again.
			currentState = ActorStates.LookingForIdleLocation;
		}
	}
	
	void LookingForResources_ExitState() 
	{
	}
	
	void TravellingToResources_EnterState() 
	{
		StartWalkAnimation();
	}
	
	void TravellingToResources_Update() 
	{
		// Arrival switches to `PickingUpResources`. The pile is re-checked every frame because the
		// list was built before the path wait.
		PathFindState state = UpdatePathMovement(movementSpeed, ActorStates.PickingUpResources);

		if (state == PathFindState.Failed) {
			// Cant walk that way
			currentState = ActorStates.Idle;
		}

		// Any of these checks sends the labourer back to `Idle`, where `Labourer_Idle` re-plans
		// from scratch.
		if (_targetResourceOutPile == null) {
			currentState = ActorStates.Idle;
			return;
		}

		// Check for resources disappearing
		if (_targetResourceOutPile.resourceAmount == 0 || !_targetResourceOutPile.CanGiveLabourerResources()) {
			currentState = ActorStates.Idle;
			return;
		}

		if (CheckForNewRoomPriority()) {
			currentState = ActorStates.Idle;
			return;
		}

		// Switching to the prodded state changes only the speed and animation. The same target and
		// path carry over.
		if (_isProdded) {
			currentState = ActorStates.TravellingToResourcesProdded;
		}

	}
	
	void TravellingToResources_ExitState() 
	{
	}
	
	void TravellingToResourcesProdded_EnterState() 
	{
		StartRunAnimation();
	}
	
	void TravellingToResourcesProdded_Update() 
	{	
		// The prodded variant moves at `movementSpeedProdded` and returns to normal walking once
		// `Update` clears the prod.
		PathFindState state = UpdatePathMovement(movementSpeedProdded, ActorStates.PickingUpResources);
		
		if (state == PathFindState.Failed) {
			// Cant walk that way
			currentState = ActorStates.Idle;
		}

		if (_targetResourceOutPile == null || _targetResourceOutPile.resourceAmount == 0) {
			currentState = ActorStates.Idle;
			return;
		}
		
		if (CheckForNewRoomPriority()) {
			currentState = ActorStates.Idle;
			return;
		}

		if (!_isProdded) {
			currentState = ActorStates.TravellingToResources;
		}
	}
	
	void TravellingToResourcesProdded_ExitState() 
	{
	}

	/// <summary>
	/// Snaps onto the pile and then checks collider overlap before taking resources. The pickup
	/// animation is chosen after the handover, so it reflects the newly carried type. The wait for
	/// it to finish is capped at 5 seconds.
	/// </summary>
	IEnumerator PickingUpResources_EnterState() 
	{
		// Fix offset issues
		transform.position = _targetResourceOutPile.transform.position;

		// Make sure target is still around
		if (collider.bounds.Intersects(_targetResourceOutPile.collider.bounds)) {
			// Take resources
			if (_targetResourceOutPile.CanGiveLabourerResources()) {
				_targetResourceOutPile.GiveLabourerResources(this);
			}
			// Wait a couple of frames
			else {
				yield return new WaitForSeconds(0.25f);
				currentState = ActorStates.Idle;
				yield break;
			}
		}
		// No, no :(.  Wait a couple of frames
		else {
			yield return new WaitForSeconds(0.25f);
			currentState = ActorStates.Idle;
			yield break;
		}

		// Play animation (if we are in the right one)
		string animationString = "Pickup_Bag";
		if (resourceType == ResourceType.Blanks) {
			animationString = "Pickup_Bag";
		}
		else if (resourceType == ResourceType.ExaminedOldCoins) {
			animationString = "Pickup_Bag";
		}
		else if (resourceType == ResourceType.Ingots) {
			animationString = "Pickup_Ingot";
		}
		else if (resourceType == ResourceType.NewCoins) {
			animationString = "Pickup_Coins";
		}
		else if (resourceType == ResourceType.OldCoins) {
			animationString = "Pickup_Bag";
		}
		else if (resourceType == ResourceType.RefinedIngots) {
			animationString = "Pickup_Sheet";
		}
		// `StopAll` ends walk and carry animations so `isPlaying` below tracks only the pickup.
		boneAnimation.CrossFade (animationString, 0.25f, PlayMode.StopAll);
		
		float animationForceStopTimer = 0f;
		do {
			animationForceStopTimer += Time.deltaTime;
			yield return null;
		}
		while (boneAnimation.isPlaying && animationForceStopTimer < 5f);

		yield return new WaitForSeconds(0.25f);

		// Move on to next state
		currentState = ActorStates.Idle;
	}

	void PickingUpResources_ExitState() 
	{
	}
	
	IEnumerator LookingForDelivery_EnterState() 
	{
		// Assemble list of in resourcePiles
		ArrayList resourceInPiles = new ArrayList();
		for (int i = 0; i < _buildingController.resourceInPiles.Length; i++) {
			ResourcePile resourceInPile = _buildingController.resourceInPiles[i];
			
			if (resourceInPile == null) {
				continue;
			}
			// Only in piles that accept the carried type and amount are listed. One is chosen at
			// random rather than scored.
			if (!resourceInPile.CanTakeResourcesFromLabourer(resourceType, resourceAmount)) {
				continue;
			}

			resourceInPiles.Add(resourceInPile);
		}

		// Wait a couple of frames
		yield return new WaitForSeconds(_pathfindWaitTime);

		if (resourceInPiles.Count > 0) {	
			// Get a random in resouce pile
			int randomPileIndex = UnityEngine.Random.Range(0, resourceInPiles.Count);
			// `Random.Range` with integers excludes `Count`, so the index is always valid when the
			// list is non-empty.
			_targetResourceInPile = (ResourcePile)resourceInPiles[randomPileIndex];

			if (_targetResourceInPile == null) {
				currentState = ActorStates.Idle;
				yield break;
			}

			// Reset the path
			_currentPath			= null;
			_currentPathIndex		= 0;

			_seeker.StartPath(gameObject.transform.position, _targetResourceInPile.gameObject.transform.position, PathFound);
			
			// Wait a couple of frames
			yield return new WaitForSeconds(_pathfindWaitTime);
			
			if (_currentPath != null) {
				// Start traveling
				currentState = ActorStates.TravellingToDelivery;
			}
			else {
				currentState = ActorStates.Idle;
			}
		}
		else {
			// Pass three seconds loitering		
			yield return new WaitForSeconds(3f);
			
			currentState = ActorStates.Idle;
		}
	}
	
	void LookingForDelivery_ExitState() 
	{
	}

	IEnumerator TravellingToDelivery_EnterState() 
	{
		StartWalkAnimation();

		yield break;
	}
	
	void TravellingToDelivery_Update() 
	{
		// Arrival switches to `DeliveringResources`. Unlike the collecting walk, the target pile
		// is not re-checked while travelling.
		PathFindState state = UpdatePathMovement(movementSpeed, ActorStates.DeliveringResources);
		
		if (state == PathFindState.Failed) {
			// Cant walk that way
			currentState = ActorStates.Idle;
		}

		if (_isProdded) {
			currentState = ActorStates.TravellingToDeliveryProdded;
		}
	}
	
	void TravellingToDelivery_ExitState() 
	{
	}
	
	void TravellingToDeliveryProdded_EnterState() 
	{
		StartRunAnimation();
	}
	
	void TravellingToDeliveryProdded_Update() 
	{
		PathFindState state = UpdatePathMovement(movementSpeedProdded, ActorStates.DeliveringResources);
		
		if (state == PathFindState.Failed) {
			// Cant walk that way
			currentState = ActorStates.Idle;
		}

		if (!_isProdded) {
			currentState = ActorStates.TravellingToDelivery;
		}
	}
	
	void TravellingToDeliveryProdded_ExitState() 
	{
	}
	IEnumerator DeliveringResources_EnterState() 
	{
		if (_targetResourceInPile == null) {
			yield return new WaitForSeconds(0.5f);
			StartIdleAnimation(false);

			currentState = ActorStates.Idle;
			yield break;
		}

		// The type is captured before the handover so the deposit animation matches what was
		// carried, even if the pile changes the actor's carried resources.
		ResourceType depositionResourceType = resourceType;

		// Make sure drop off target is still around
		if (collider.bounds.Intersects(_targetResourceInPile.collider.bounds)) {
			
			// Deliver resources
			_targetResourceInPile.TakeResourcesFromLabourer(this);
		}
		// If no
		else {
			// Wait a couple
			yield return new WaitForSeconds(0.5f);
			StartIdleAnimation(false);

			currentState = ActorStates.Idle;
			yield break;
		}

		// Play animation (if we are in the right one)
		string animationString = "Deposit_Bag";
		// Bag-type resources share one deposit animation, and other unmatched types keep
		// `Deposit_Bag`.
		if (depositionResourceType == ResourceType.ExaminedOldCoins || depositionResourceType == ResourceType.Blanks || depositionResourceType == ResourceType.OldCoins) {
			animationString = "Deposit_Bag";
		}
		else if (depositionResourceType == ResourceType.Ingots) {
			animationString = "Deposit_Ingot";
		}
		else if (depositionResourceType == ResourceType.NewCoins) {
			animationString = "Deposit_Coins";
		}
		else if (depositionResourceType == ResourceType.RefinedIngots) {
			animationString = "Deposit_Sheet";
		}
		boneAnimation.Play (animationString, PlayMode.StopAll);
		// Waits for the deposit animation to end with no time cap, unlike the 5 second cap on
		// pickup.
		do {
			yield return null;
		}
		while (boneAnimation.isPlaying);
		boneAnimation.Stop ();
		
		yield return new WaitForSeconds(0.2f);

		// Move on to next state
		currentState = ActorStates.Idle;
	}
	
	void DeliveringResources_ExitState() 
	{
	}

	IEnumerator AssignedToWork_EnterState() 
	{	
		// Start idle animation
		StartIdleAnimation(false);

		// Check if work has been deleted
		if (_workRoom == null) {
			yield return new WaitForSeconds(0.25f);
			currentState = ActorStates.Idle;
			yield return null;
		}

		// The room supplies this worker's own work area. If the actor already overlaps its box
		// collider, it snaps into place, otherwise it paths there and arrives in `ReadyToWork`.
		WorkArea workArea = _workRoom.GetEmployeeWorkArea(this);
		BoxCollider workCollider = workArea.collider as BoxCollider;

		if (collider.bounds.Intersects(workCollider.bounds)) {
			transform.position = workArea.transform.position;
			currentState = ActorStates.ReadyToWork;
		}
		else {
			// Reset the path
			_currentPath			= null;
			_currentPathIndex		= 0;
	
			_seeker.StartPath(gameObject.transform.position, workArea.gameObject.transform.position, PathFound);
			
			// Wait a couple of frames
			yield return new WaitForSeconds(_pathfindWaitTime);
			
			if (_currentPath != null) {
				// Start traveling
				currentState = ActorStates.TravellingToWork;
			}
			else {
				currentState = ActorStates.Idle;
			}
		}
	}

	void TravellingToWork_EnterState() 
	{
		StartWalkAnimation();
	}
	
	void TravellingToWork_Update() 
	{
		// Reaching the end switches to `ReadyToWork`, which repeats the overlap check before
		// working.
		PathFindState state = UpdatePathMovement(movementSpeed, ActorStates.ReadyToWork);
		
		if (state == PathFindState.Failed) {
			// Cant walk that way
			currentState = ActorStates.Idle;
		}
	}
	
	void TravellingToWork_ExitState() 
	{
	}

	IEnumerator ReadyToWork_EnterState() 
	{
		StartIdleAnimation(false);

		// Check if work has been deleted
		if (_workRoom == null) {
			yield return new WaitForSeconds(0.25f);
			currentState = ActorStates.Idle;
			yield return null;
		}
		// Re-checks overlap after arrival. `CanWork` on the room then decides between `Working`
		// and `UnableToWork`.
		WorkArea workArea = _workRoom.GetEmployeeWorkArea(this);
		
		// Catch wander bug
		if (collider.bounds.Intersects(workArea.collider.bounds)) {
			transform.position = workArea.transform.position;
		} 
		else {
			// Dude, go back to where you came from
			currentState = ActorStates.Idle;
			yield return null;
		}
		
		// Start working
		if (_workRoom.CanWork()) {
			currentState = ActorStates.Working;
		}
		else {
			currentState = ActorStates.UnableToWork;
		}
		yield return null;
	}
	
	void ReadyToWork_ExitState() 
	{
	}

	IEnumerator Working_EnterState() 
	{
		// Check if work has been deleted
		if (_workRoom == null) {
			yield return new WaitForSeconds(0.25f);
			currentState = ActorStates.Idle;
			yield return null;
		}

		// Kept in `_currentWorkArea` so `Working_ExitState` can restore the area's static
		// animation whatever state follows.
		_currentWorkArea = _workRoom.GetEmployeeWorkArea(this);
		string animationName = _currentWorkArea.workAnimationName;

		// If there's an animation for it, deactivate it
		if (_currentWorkArea.staticAnimation != null) {
		 	// The area's static animation is hidden while the actor animates in its place.
		 	_currentWorkArea.staticAnimation.gameObject.SetActive(false);
		}

		// `FacingLeft` positions pass +x to `FaceDirection` and `FacingRight` positions pass -x.
		// Standing types blend straight into the work animation.
		switch (_currentWorkArea.workPositionType) 
		{
		case WorkPositionType.StandingFacingLeft:
			FaceDirection(new Vector3(1,0,0));
			boneAnimation.Blend("Idle", 0.1f);
			boneAnimation.CrossFade(animationName, 0.3f);
			boneAnimation.Blend(animationName, 1f);
			break;
		case WorkPositionType.StandingFacingRight:
			FaceDirection(new Vector3(-1,0,0));
			boneAnimation.Blend("Idle", 0.1f);
			boneAnimation.CrossFade(animationName, 0.3f);
			boneAnimation.Blend(animationName, 1f);
			break;
		case WorkPositionType.SittingFacingLeft:
			FaceDirection(new Vector3(1,0,0));
			boneAnimation.CrossFade("Sitting", 0.3f);
			// Sitting types first play `Sitting` and wait for it, then use `_Sat` variants. For
			// example, a work animation named `Work` becomes `Work_Sat`.
			yield return MPUtils.WaitForAnimation(boneAnimation.animation);

			boneAnimation.Blend("Idle_Sat", 0.1f);
			boneAnimation.CrossFade(animationName + "_Sat", 0.3f);
			boneAnimation.Blend(animationName + "_Sat", 1f);
			break;
		case WorkPositionType.SittingFacingRight:
			FaceDirection(new Vector3(-1,0,0));
			boneAnimation.CrossFade("Sitting", 0.3f);
			yield return MPUtils.WaitForAnimation(boneAnimation.animation);

			boneAnimation.Blend("Idle_Sat", 0.1f);
			boneAnimation.CrossFade(animationName + "_Sat", 0.3f);
			boneAnimation.Blend(animationName + "_Sat", 1f);
			break;
		}

		yield return null;
	}

	void Working_Update() 
	{
		// A fired worker forces idle and returns to `Idle`, where `Idle_EnterState` routes it to
		// despawn.
		if (_isFired) {

			StartIdleAnimation(true);

			currentState = ActorStates.Idle;
			return;
		}

		// If room no longer working, check if we can do something else
		if (_workRoom != null && !_workRoom.CanWork()) {
			// Polled every frame, so a room that stops working moves the worker out immediately.
			currentState = ActorStates.UnableToWork;
			return;
		}
	}
	
	/// <summary>
	/// Pairs with the hide in `Working_EnterState`. Any exit from `Working` shows the area's static
	/// animation again and forgets the area.
	/// </summary>
	void Working_ExitState() 
	{	
		if (_currentWorkArea == null) {
			return;
		}

		// If there's an animation for it, re-activate it
		if (_currentWorkArea.staticAnimation != null) {
			_currentWorkArea.staticAnimation.gameObject.SetActive(true);
		}
		
		_currentWorkArea = null;
	}

	/// <summary>
	/// Loops until the room can work again. After 5 to 10 seconds it retries `AssignedToWork` if
	/// the room works, otherwise it wanders to a room navigation node, pauses, and comes back here.
	/// </summary>
	IEnumerator UnableToWork_EnterState() 
	{	
		StartIdleAnimation(true);

		// Wait a while then go looking for another idle location
		yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));

		// Check if work has been deleted
		if (_workRoom == null) {
			currentState = ActorStates.Idle;
			yield return null;
		}

		// Try work state
		if (_workRoom.CanWork()) {
			currentState = ActorStates.AssignedToWork;
		}
		else {
			currentState = ActorStates.LookingForWorkerIdleLocation;
		}
	}
	
	void UnableToWork_Update() 
	{
		// Firing while loitering drops straight to `Idle`, which handles the despawn.
		if (_isFired) {
			currentState = ActorStates.Idle;
		}
	}
	
	void UnableToWork_ExitState() 
	{	
	}

	IEnumerator LookingForWorkerIdleLocation_EnterState() 
	{
		// Reset the path
		_currentPath			= null;
		_currentPathIndex		= 0;
		
		// Expects an assigned room with at least one navigation node, since it indexes the array
		// directly.
		GameObject randomNavigationNode = _workRoom.navigationNodes[UnityEngine.Random.Range(0, _workRoom.navigationNodes.Length)];
		_seeker.StartPath(transform.position, randomNavigationNode.transform.position, PathFound);
		
		// Wait a couple of frames
		yield return new WaitForSeconds(_pathfindWaitTime);
		
		if (_currentPath != null) {
			// Too short a path keeps the worker in `UnableToWork` instead of walking.
			if (Vector3.Distance(transform.position, _currentPath.vectorPath[_currentPath.vectorPath.Length-1]) < _waypointDistanceBuffer * Time.timeScale) {
				// Too close, why, just stand there
				currentState = ActorStates.UnableToWork;
			}
			else {
				// Start traveling
				currentState = ActorStates.TravellingToWorkerIdleLocation;
			}
		}
		else {
			// Well, just evolve for a bit
			currentState = ActorStates.UnableToWork;
		}
		
	}
	
	void LookingForWorkerIdleLocation_ExitState() 
	{
	}
	
	void TravellingToWorkerIdleLocation_EnterState() 
	{
		StartWalkAnimation();
	}
	
	void TravellingToWorkerIdleLocation_Update() 
	{
		// Arrival switches to `ReachedWorkerIdleLocation`, which pauses 0.5 to 3.5 seconds and
		// returns to `UnableToWork`.
		PathFindState state = UpdatePathMovement(movementSpeed, ActorStates.ReachedWorkerIdleLocation);
		
		if (state == PathFindState.Failed) {
			// Cant walk that way
			currentState = ActorStates.Idle;
		}
	}
	
	void TravellingToWorkerIdleLocation_ExitState() 
	{
	}
	
	
	IEnumerator ReachedWorkerIdleLocation_EnterState() 
	{
		StartIdleAnimation(false);
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 3.5f));
		
		currentState = ActorStates.UnableToWork;
	}
	
	void ReachedWorkerIdleLocation_ExitState() 
	{
	}
	
	
	IEnumerator AssignedToGuard_EnterState() 
	{
		StartIdleAnimation(false);
		// Wait a couple of frames
		yield return new WaitForSeconds(0.25f);
		
		// Check if work has been deleted
		if (_workRoom == null) {
			currentState = ActorStates.Idle;
			yield break;
		}
		
		WorkArea workArea = _workRoom.GetEmployeeWorkArea(this);
		BoxCollider workCollider = workArea.collider as BoxCollider;

		// Check if first guard point, which is actually the workArea
		if (_guardLocationIndex == 0) {
			// At step 0 an actor already on its work area starts guarding there and advances to
			// step 1.
			if (collider.bounds.Intersects(workCollider.bounds)) {
				transform.position = workArea.transform.position;
				_guardLocationIndex++;
				currentState = ActorStates.Guarding;
				yield break;
			}
		}

		// Steps 1 to 4 target 800 and 1800 units left, then 800 and 1800 right, each with up to
		// 300 units of random variance. For example, step 2 with area x 3000 and variance 100
		// gives x 1100. At step 0 without overlap the target stays the work area itself.
		Vector3 guardLocation = _workRoom.GetEmployeeWorkArea(this).transform.position;
		float positionVariance = UnityEngine.Random.Range(-300, 300);

		if (_guardLocationIndex == 1) {
			guardLocation = new Vector3(guardLocation.x - (800 + positionVariance), 40, 20);
		}
		else if (_guardLocationIndex == 2) {
			guardLocation = new Vector3(guardLocation.x - (1800 + positionVariance), 40, 20);
		}
		else if (_guardLocationIndex == 3) {
			guardLocation = new Vector3(guardLocation.x + (800 + positionVariance), 40, 20);
		}
		else if (_guardLocationIndex == 4) {
			guardLocation = new Vector3(guardLocation.x + (1800 + positionVariance), 40, 20);
		}
		_guardLocationIndex++;
		// After step 4 the counter wraps to 0, so the patrol starts again at the work area.
		_guardLocationIndex = _guardLocationIndex > 4 ? 0 : _guardLocationIndex;

		// Reset the path
		_currentPath			= null;
		_currentPathIndex		= 0;
		
		// Update Pathfinding target
		_seeker.StartPath(gameObject.transform.position, guardLocation, PathFound);
		
		// Wait a couple of frames
		yield return new WaitForSeconds(_pathfindWaitTime);
		
		// Start warping..err walking
		if (_currentPath != null) {
			// Start traveling
			currentState = ActorStates.TravellingToGuard;
		}
		else {
			// With no path the guard simply guards where it stands until the next patrol step.
			currentState = ActorStates.Guarding;
		}
	}
	
	IEnumerator TravellingToGuard_EnterState() 
	{
		StartWalkAnimation();
		yield return null;
	}
	
	void TravellingToGuard_Update() 
	{
		// Guard marking also runs while walking, so workers passed on the way are marked too.
		PathFindState state = UpdatePathMovement(movementSpeed, ActorStates.Guarding);
		
		if (state == PathFindState.Failed) {
			// Cant walk that way
			currentState = ActorStates.Idle;
		}

		// Check for close proximity
		UpdateGuarding();
	}
	
	void TravellingToGuard_ExitState() 
	{
	}
	
	IEnumerator Guarding_EnterState() 
	{
		StartIdleAnimation(false); 
		// Each stop lasts 6 to 14 seconds before the next patrol step is planned.
		yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 14f));
		currentState = ActorStates.AssignedToGuard;
		yield return null;
	}

	void Guarding_Update() 
	{
		// Check for close proximity
		UpdateGuarding();
	}
	
	void Guarding_ExitState() 
	{
	}

	IEnumerator LookingForDespawn_EnterState() 
	{
		StartIdleAnimation(false);

		// Wait a couple of frames
		yield return new WaitForSeconds(0.25f);

		// Look for closest despawn to unit
		Collider despawnArea = null;
		// Despawn points share the `Spawn` tag used by `SpawnActor()`. Starting from infinity lets
		// any first point win, and the nearest one's collider is kept.
		GameObject[] despawns = GameObject.FindGameObjectsWithTag("Spawn");
		float closestDistance = Mathf.Infinity;
		for (int i = 0; i < despawns.Length; i++) {
			float distance = Vector3.Distance(transform.position, despawns[i].gameObject.transform.position);
			if(distance < 0f) distance *= -1f;

			if (distance < closestDistance) {
				despawnArea = despawns[i].collider;
				closestDistance = distance;
			}
		}

		if (despawnArea == null) {
			Debug.LogWarning("No spawns found");
			currentState = ActorStates.Idle;
		}
		else {
			_targetDespawnArea = despawnArea;
			// Make sure target is still around
			if (collider.bounds.Intersects(despawnArea.bounds)) {
				transform.position = despawnArea.transform.position;
				currentState = ActorStates.ReadyToDespawn;
			}
			else {
				// Reset the path
				_currentPath			= null;
				_currentPathIndex		= 0;
			
				_seeker.StartPath(gameObject.transform.position, despawnArea.gameObject.transform.position, PathFound);
				
				// Wait a couple of frames
				yield return new WaitForSeconds(_pathfindWaitTime);
				
				if (_currentPath != null) {
					// Start traveling
					currentState = ActorStates.TravellingToDespawn;
				}
				else {
					currentState = ActorStates.Idle;
				}
			}
		}
	}

	void TravellingToDespawn_EnterState() 
	{
		StartWalkAnimation();
	}
	
	void TravellingToDespawn_Update() 
	{
		// A failed walk restarts the despawn search instead of going idle, so a fired actor keeps
		// trying to leave.
		PathFindState state = UpdatePathMovement(movementSpeed, ActorStates.ReadyToDespawn);
		
		if (state == PathFindState.Failed) {
			// Cant walk that way
			currentState = ActorStates.LookingForDespawn;
		}
	}
	
	void TravellingToDespawn_ExitState() 
	{
	}
	
	IEnumerator ReadyToDespawn_EnterState() 
	{
		StartIdleAnimation(false);

		// Snaps onto the chosen despawn area before disappearing.
		transform.position = _targetDespawnArea.transform.position;

		// Wait a couple frames
		yield return new WaitForSeconds(0.1f);
		currentState = ActorStates.Despawned;
	}
	
	void ReadyToDespawn_ExitState() 
	{
	}

	IEnumerator Despawned_EnterState() 
	{
		StartIdleAnimation(false);
		SetGuarded(false);
		SetDisgruntled(false);

		// Parks the actor far outside the play area and clears its guarded and disgruntled flags.
		// `SetGuarded` still acts here because the state is not yet `None`.
		transform.position = new Vector3(-2000f, -2000f, 20f);

		// Waiting for other states to catch up
		yield return new WaitForSeconds(0.5f);

		// Deactivated after the short wait. `HireActor` reactivates it, and `SetGuarded` is
		// ignored from now on.
		gameObject.SetActive(false);

		currentState = ActorStates.None;
	}

	void Despawned_ExitState() 
	{
	}

	void None_EnterState() 
	{
	}

	IEnumerator AssignedToInvestigate_EnterState() 
	{
		StartIdleAnimation(false);
		// Wait a couple of frames
		yield return new WaitForSeconds(0.25f);
		
		// Expects an assigned room. The default target is the warden's work area.
		WorkArea workArea = _workRoom.GetEmployeeWorkArea(this);
		BoxCollider workCollider = workArea.collider as BoxCollider;
		Vector3 investigatePosition = workArea.transform.position;

		// Paying attention
		bool foundItem = false;
		if (_missingItemsController == null) {
			GetMissingItemsController();
		}
		if (_missingItemsController != null) {

			// Find 'hidden' item
			MissingItem item = null;
			// Picks the first active item in the array, whether or not it is still hidden.
			for (int i = 0; i < _missingItemsController.itemArray.Length; i++) {
				
				MissingItem itemToCheck = _missingItemsController.itemArray[i];
				
				if (itemToCheck == null) {
					continue;
				}
				if (!itemToCheck.gameObject.activeSelf) {
					continue;
				}
				
				item = itemToCheck;
				break;
			}
			
			if (item != null) {
				// Alternates sides around the item. For example, an item at x 900 is approached at
				// x 775 first, then at x 1025 the next time.
				float positionVariance = 125;
				if (_offsetLeft) {
					positionVariance *= -1;
					_offsetLeft = false;
				}
				else {
					_offsetLeft = true;
				}
				investigatePosition = new Vector3(item.transform.position.x + positionVariance, 40, 20);
				foundItem = true;
			}
		}

		if (!foundItem) {
			// With no item to chase and the warden already on its work area, it settles there and
			// starts investigating.
			if (collider.bounds.Intersects(workCollider.bounds)) {
				yield return new WaitForSeconds(0.5f);
				transform.position = workArea.transform.position;
				currentState = ActorStates.Investigating;
				yield return null;
			}
		}

		// Reset the path
		_currentPath			= null;
		_currentPathIndex		= 0;

		// Update Pathfinding target
		_seeker.StartPath(gameObject.transform.position, investigatePosition, PathFound);
		
		// Wait a couple of frames
		yield return new WaitForSeconds(_pathfindWaitTime);
		
		// Start warping..err walking
		if (_currentPath != null) {
			// Start traveling
			currentState = ActorStates.TravellingToInvestigationLocation;
		}
		else {
			currentState = ActorStates.Investigating;
		}
	}

	IEnumerator TravellingToInvestigationLocation_EnterState() 
	{
		StartWalkAnimation();
		yield return null;
	}
	
	void TravellingToInvestigationLocation_Update() 
	{
		// Walking reveals nearby hidden items each frame. A failed walk sends the warden to
		// despawn.
		PathFindState state = UpdatePathMovement(movementSpeed, ActorStates.Investigating);
		
		if (state == PathFindState.Failed) {
			// Cant walk that way
			currentState = ActorStates.LookingForDespawn;
		}

		// Item Investigation
		UpdateInvestigating();
	}

	IEnumerator Investigating_EnterState() 
	{
		// Plays the `Work` animation for five seconds, revealing nearby items each frame through
		// `Investigating_Update`, then plans the next trip.
		boneAnimation.Blend("Idle", 0.1f);
		boneAnimation.CrossFade("Work", 0.3f);
		boneAnimation.Blend("Work", 1f);

		yield return new WaitForSeconds(5f);
		currentState = ActorStates.AssignedToInvestigate;
		yield return null;
	}
	
	void Investigating_Update() 
	{
		// Check for close proximity
		UpdateInvestigating();
	}

	public void OnGUI() 
	{
		// Draws only in debug builds and when the component's `useGUI` is on.
		if (!Debug.isDebugBuild || !useGUI) {
			return;
		}
		
		if (_debugStyle == null) {
			_debugStyle = new GUIStyle("label");
			_debugStyle.normal.textColor = new Color(1f, 1f, 1f, 0.8f); 
			_debugStyle.fontSize = 12; 
			_debugStyle.alignment = TextAnchor.UpperCenter; 
		}
		
		// GUI coordinates start at the top left while screen points start at the bottom left, so y
		// is flipped. The label is then raised 200 pixels above the actor and centred in a 200
		// pixel wide box.
		Vector2 screenPosition = _gameCamera.WorldToScreenPoint(transform.position);
		screenPosition.y = Screen.height - screenPosition.y;
		
		screenPosition.y -= 200f;
		GUI.Label(new Rect(screenPosition.x - 100f, screenPosition.y, 200f, 40f), currentState.ToString(), _debugStyle);
	}

	/// <summary>
	/// Drops references to the marker and its prefab when the actor is destroyed.
	/// </summary>
	void OnDestroy() {
		guardedSpritePrefab = null;
		_guardedSprite = null;
	}
}
