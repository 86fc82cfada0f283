/*
 * Drives an orthographic camera through named states (idle dragging, focusing on and viewing a
 * building, room or actor, defocusing back, and auto-panning) using the reflection hooks of
 * StateMachineBehaviourEx. Public selection methods such as ActorSelected or RoomDeselected only
 * store targets and set flags. The current state's Update or LateUpdate reads those flags and
 * assigns currentState, whose EnterState coroutines pan and zoom with eased interpolation. Idle
 * and ViewingRoom share the drag-and-coast input path and clamp the view each frame: Idle to the
 * default bounds, ViewingRoom to bounds built by SetRoomValues.
 */
using System.Collections;
using UnityEngine;

public class GameCameraBehaviour : StateMachineBehaviourEx
{
	// Public Properties
	public float trackSpeed;
	/// <summary>
	/// Seconds for both the pan and the zoom when entering or leaving actor focus; the room and
	/// building times below play the same role for those targets.
	/// </summary>
	public float actorFocusZoomTime;
	public float roomFocusZoomTime;
	public float buildingFocusZoomTime;

	// UI Properties
	private float _defaultOrthographicSize;

	// Focus Properties
	public Building focusedBuilding;
	public Room focusedRoom;
	public SelectableRoom focusedSelectableRoom;
	public ActorBehaviour focusedActor;

	// Input Properties
	private bool _blockInput;
	/// <summary>
	/// Coasting speed after release in world units per second, set to the sum of the last five drag
	/// steps times horizontalVelocityRatio.
	/// </summary>
	private float _horizontalVelocity;
	/// <summary>
	/// Units per second by which coasting speed shrinks toward zero each second once the touch
	/// ends.
	/// </summary>
	public float horizontalVelocityDrag;
	public float horizontalVelocityRatio;

	/// <summary>
	/// Bounds used by UpdateCameraClamp outside room viewing; their y values also replace the y of
	/// the room bounds built in SetRoomValues.
	/// </summary>
	public Vector2 defaultMinimumPosition;
	public Vector2 defaultMaximumPosition;

	// Panning
	public bool panning;
	/// <summary>
	/// Supplies minimumX and maximumX for the back-and-forth motion in Panning_Update.
	/// </summary>
	private ClampOrthographicCamera _clamp;

    // Tracking Properties
    private Vector2 _dragTouchOrigin;
    /// <summary>
    /// Camera position at the start of a drag, paired with _dragTouchOrigin, whose Vector2.zero
    /// value means no drag is in progress.
    /// </summary>
    private Vector2 _dragCameraOrigin;
	[HideInInspector]
    public bool isMoving = false;
	/// <summary>
	/// Camera height captured in Start; every defocus state pans back to this y.
	/// </summary>
	private float _defaultY;
	private bool _forceExitState;
	
	/// <summary>
	/// For each offset, x and y shift the pan target and z is the orthographic size to zoom to.
	/// </summary>
	private Vector3 _buildingCameraOffset = new Vector3(0f, 0f, 0f);
	private Vector3 _actorCameraOffset = new Vector3(0f,0f,0f);
	private Vector3 _roomCameraOffset = new Vector3(0f,0f,0f);
	/// <summary>
	/// State entered when actor focus ends: FocusingOnRoom if the actor was picked while viewing a
	/// room, so the view returns to that room, else DefocusingFromActor.
	/// </summary>
	private GameCameraStates _actorInfoExitState = GameCameraStates.DefocusingFromActor;
	
	private bool _enterBuilding;
	private bool _enterRoom;
	private bool _enterActor;
	
	private bool _exitActor;

	private bool _switchFocusedActor;
	
	/// <summary>
	/// Last five scaled drag steps, newest at index 0, summed into _horizontalVelocity on every
	/// drag frame.
	/// </summary>
	private float[] _dragVelocityHistory = new float[5];
	
	/// <summary>
	/// Camera position before the first room focus; Vector3.zero means unset, so refocusing the
	/// room after viewing an actor keeps the earlier value.
	/// </summary>
	private Vector3 _focusFromPosition;
	private Vector3 _minRoomCameraPosition;
	private Vector3 _maxRoomCameraPosition;
	
	private bool _exitRoom;
	
	private bool _exitBuilding;

	/// <summary>
	/// Auto-pan speed in world units per second; _panningDirection flips between +1 and -1 near the
	/// clamp edges.
	/// </summary>
	private float _panningSpeed = 100.0f;
	private float _panningDirection = 1.0f;
	
	// Debug Properties
	private GUIStyle _debugStyle;

	// Script Calls
	
    IEnumerator Start()
    {
		// Captures the resting height and zoom that defocus states return to; assigning
		// currentState below runs the chosen state's EnterState hook immediately.
		_defaultY = transform.position.y;
		
		_clamp = GetComponent<ClampOrthographicCamera>();
		
		if (panning)
		{
			currentState = GameCameraStates.Panning;
		}
		else
		{
			currentState = GameCameraStates.Idle;
		}
		
		_defaultOrthographicSize = camera.orthographicSize;
		yield break;
    }
    
    public void ForceExitState()
    {
		// The flag is consumed by FocusingOnActor, ViewingRoom and ViewingBuilding and cleared on
		// entering Idle, so a request made while Idle is dropped.
		if (currentState == GameCameraStates.Idle)
		{
			return;
		}
	
		_forceExitState = true;
    }
    
    /// <summary>
    /// Eases orthographicSize from its current value to zoomTo; t grows by deltaTime/time each
    /// frame, so time 0.5 at 60 frames per second takes about 30 frames, and the final assignment
    /// lands exactly on zoomTo even when t overshoots 1.
    /// </summary>
    public IEnumerator ZoomCamera(float zoomTo, float time, EasingType ease)
    {
		float t = 0f;
			
		float size = camera.orthographicSize;
		
		while (t < 1f)
		{
			camera.orthographicSize = Mathf.Lerp(size, zoomTo, Easing.EaseInOut(t, ease));
				
			t += Time.deltaTime / time;
				
			yield return null;
		}
		
		camera.orthographicSize = zoomTo;
    }
    
    /// <summary>
    /// Same eased loop for position; only x and y move toward panTo, while z stays at the current
    /// transform's z.
    /// </summary>
    public IEnumerator PanCamera(Vector3 panTo, float time, EasingType ease)
    {
		float t = 0f;
		
		Vector3 position = transform.position;
		Vector3 target = new Vector3(panTo.x, panTo.y, transform.position.z);
			
		while (t < 1f)
		{
			transform.position = Vector3.Lerp(position, target, Easing.EaseInOut(t, ease));
				
			t += Time.deltaTime / time;
				
			yield return null;
		}
		
		transform.position = target;
    }
	
	/// <summary>
	/// Only while FocusingOnActor: retargets and jumps straight to the new actor plus offset
	/// instead of tracking there, leaving _actorInfoExitState unchanged; in any other state it
	/// returns false without changing anything.
	/// </summary>
	public bool SwitchActorSelected(SelectableActor selectableActor)
	{
		if (currentState == GameCameraStates.FocusingOnActor)
		{
			focusedActor = selectableActor.GetComponent<ActorBehaviour>();
			_actorCameraOffset = selectableActor.cameraOffset;
			Vector2 refocusPosition = focusedActor.transform.position;
			refocusPosition.x += _actorCameraOffset.x;
			refocusPosition.y += _actorCameraOffset.y;
			transform.position = new Vector3(refocusPosition.x, refocusPosition.y, transform.position.z);
		}
		else
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Stores the actor and offset and raises _enterActor, which only Idle and ViewingRoom consume;
	/// the return value is always true.
	/// </summary>
	public bool ActorSelected(SelectableActor selectableActor)
	{
		focusedActor = selectableActor.GetComponent<ActorBehaviour>();
		_actorCameraOffset = selectableActor.cameraOffset;
		if (currentState == GameCameraStates.ViewingRoom)
			_actorInfoExitState = GameCameraStates.FocusingOnRoom;
		else
			_actorInfoExitState = GameCameraStates.DefocusingFromActor;
		_enterActor = true;
		return true;
	}

	/// <summary>
	/// Only honored while FocusingOnActor; FocusingOnActor_LateUpdate then switches to
	/// _actorInfoExitState.
	/// </summary>
	public bool ActorDeselected()
	{
		if (currentState != GameCameraStates.FocusingOnActor)
		{
			return false;
		}
		_actorCameraOffset = new Vector2(0,0);
		_exitActor = true;
		return true;
	}
	
	/// <summary>
	/// Bounds are computed here, before the flag is consumed, so ViewingRoom can clamp from its
	/// first frame.
	/// </summary>
	public bool RoomSelected(SelectableRoom selectableRoom)
	{
		SetRoomValues(selectableRoom);
		_enterRoom = true;
		return true;
	}
	
	public void SetRoomValues(SelectableRoom selectableRoom)
	{
		focusedSelectableRoom = selectableRoom;
		focusedRoom = selectableRoom.GetComponent<Room>();
		_roomCameraOffset = selectableRoom.cameraOffset;
		// Room scroll limits in world space: offset x 2, room x 10 and scrollMin x -4 give a
		// minimum x of 8. The y values are then replaced by the default bounds.
		_minRoomCameraPosition = _roomCameraOffset + focusedRoom.transform.position + focusedSelectableRoom.cameraScrollMin;
		_maxRoomCameraPosition = _roomCameraOffset + focusedRoom.transform.position + focusedSelectableRoom.cameraScrollMax;
		_minRoomCameraPosition.y = defaultMinimumPosition.y;
		_maxRoomCameraPosition.y = defaultMaximumPosition.y;
	}

	/// <summary>
	/// Only honored in ViewingRoom; clearing the room references here is harmless because
	/// DefocusingFromRoom uses only _focusFromPosition.
	/// </summary>
	public bool RoomDeselected()
	{
		if (currentState != GameCameraStates.ViewingRoom)
		{
			return false;
		}
		focusedRoom = null;
		focusedSelectableRoom = null;
		_roomCameraOffset = new Vector3(0f,0f,0f);
		_exitRoom = true;
		return true;
	}
	
	/// <summary>
	/// Idle_Update checks _enterBuilding first, so a building wins over a room or actor requested
	/// in the same frame.
	/// </summary>
	public bool BuildingSelected(SelectableSlot selectableSlot)
	{
		focusedBuilding = selectableSlot.targetBuilding;
		_buildingCameraOffset = selectableSlot.cameraOffset;
		_enterBuilding = true;
		return true;
	}
	
	/// <summary>
	/// There is no state check here; the flag is consumed only in ViewingBuilding, so it stays
	/// pending until that state is reached.
	/// </summary>
	public bool BuildingDeselected()
	{
		focusedRoom = null;
		_roomCameraOffset = new Vector3(0f,0f,0f);
		_exitBuilding = true;
		return true;
	}

	/// <summary>
	/// While blocked, UpdateCameraInput also forgets the touch origin, so dragging resumes only
	/// after a new touch begins.
	/// </summary>
	public void BlockInput()
	{
		_blockInput = true;
	}

	public void AllowInput()
	{
		_blockInput = false;
	}

	/// <summary>
	/// Runs after input handling, so isMoving stays true for the rest of a touch once any drag step
	/// exceeds the threshold.
	/// </summary>
	private void LateUpdateCameraInput()
	{
		if (!MintInput.GetTouched())
			isMoving = false;
	}
	
	/// <summary>
	/// Handles three exclusive cases each frame: a new touch records origins and zeroes velocity, a
	/// held touch moves the camera by the drag, and no touch lets velocity coast down. A touch held
	/// without a recorded origin, such as one begun while input was blocked, does nothing.
	/// </summary>
	private void UpdateCameraInput()
	{
		// Check if the game is paused; if so, return.	
		if (Mission.IsPaused)
		{
			return;
		}
		
		// Check if we're blocked from input; if so, return.
		if (_blockInput)
		{
			_dragTouchOrigin = Vector2.zero;
			_dragCameraOrigin = Vector2.zero;
			return;
		}
		
		// Check if the mouse has been clicked; if so, log the origin of the drag.
		if (MintInput.GetTouchBegan())
		{
			ClearTouchHistory();
            _dragTouchOrigin = MintInput.GetTouchLocation();
            _dragCameraOrigin = (Vector2) transform.position;
			_horizontalVelocity = 0f;
			for (int i = 0; i < _dragVelocityHistory.Length; ++i)
				_dragVelocityHistory[i] = 0f;
		}
		
		// Check if we are dragging
		else if (MintInput.GetTouched() && _dragTouchOrigin != Vector2.zero)
		{
			float start = camera.ScreenToWorldPoint(MintInput.GetTouchLocation()).x;
			float end = camera.ScreenToWorldPoint(_dragTouchOrigin).x;
			// Both points are converted with the camera's current transform, so this is the screen
			// drag in world units, origin minus current; the camera therefore moves opposite the
			// finger.
			float difference = end - start;
			
			// Move the camera to the new position.
			Vector3 newCameraPosition = transform.position;

			// Measured from the camera position at touch start, so the offset is absolute and does
			// not accumulate across frames.
			newCameraPosition.x = _dragCameraOrigin.x + difference;
			
			// Log horizontal velocity as the sum of the recent drag distances.
			float dragDistance = newCameraPosition.x - transform.position.x;
			// The threshold scales with screen width: for a 1000-pixel-wide screen it is 17,
			// compared against this frame's change in x.
			if (dragDistance > Screen.width*0.017f || dragDistance < -(Screen.width*0.017f))
				isMoving = true;
			// The scaled step is pushed to the front of the history, the oldest of the five drops
			// off, and velocity becomes their sum.
			dragDistance*= horizontalVelocityRatio;
			// Shift drag history history
			for (int i = _dragVelocityHistory.Length - 1; i > 0; --i)
				_dragVelocityHistory[i] = _dragVelocityHistory[i-1];
			_dragVelocityHistory[0] = dragDistance;
			_horizontalVelocity = 0;
			for (int i = 0; i < _dragVelocityHistory.Length; ++i)
				_horizontalVelocity+=_dragVelocityHistory[i];
			
			// Snaps x toward zero to a multiple of 0.5, since % keeps the dividend's sign: 3.7
			// becomes 3.5 and -3.7 becomes -3.5.
			newCameraPosition.x -= newCameraPosition.x%(1f/2f);
			
			transform.position = newCameraPosition;
		}
		
		// If we're not dragging, we need to slow down the camera's horizontal velocity (as a form of drag).
		else if (!MintInput.GetTouched())
		{
			// Friction moves velocity toward zero by one frame's step. Once velocity is within
			// that step (for example 0.5 when the step is 1), it is zeroed and the history
			// cleared.
			float horizontalDrag = horizontalVelocityDrag * Time.deltaTime;
			if (_horizontalVelocity <= -horizontalDrag)
			{
				_horizontalVelocity += horizontalDrag;
			}
			else if (_horizontalVelocity >= 0+horizontalDrag)
			{
				_horizontalVelocity -= horizontalDrag;
			}
			else
			{
				_horizontalVelocity = 0f;
				ClearDragHistory();
			}
			
			Vector3 newCameraPosition = transform.position;

			newCameraPosition.x += _horizontalVelocity * Time.deltaTime;
			
			transform.position = newCameraPosition;
		}
	}
	
	/// <summary>
	/// Keeps the view inside clampMin and clampMax. Screen points (0,0) and (width,0) are cast to
	/// the camera's near plane to find the visible left and right edges, and x is shifted by the
	/// overshoot: a left edge at -2 with clampMin.x 0 moves the camera +2. Only one side is
	/// corrected per frame. Y limits the camera centre, padded by orthographicSize unless
	/// ignoreSize is set. Any correction stops coasting.
	/// </summary>
	private void UpdateCameraClamp(Vector2 clampMin, Vector2 clampMax, bool ignoreSize)
	{
		Vector3 newCameraPosition = transform.position;
		float cameraSize = camera.orthographicSize;
		if (ignoreSize)
			cameraSize = 0f;
		Ray leftRay = camera.ScreenPointToRay(new Vector2(0,0));
		Ray rightRay = camera.ScreenPointToRay(new Vector2(Screen.width,0));
		bool shouldClearDragHistory = false;
		if (leftRay.GetPoint(0).x < clampMin.x)
		{
			newCameraPosition.x += clampMin.x - leftRay.GetPoint(0).x;
			shouldClearDragHistory = true;
		}
		else if (rightRay.GetPoint(0).x > clampMax.x)
		{
			newCameraPosition.x -= rightRay.GetPoint(0).x - clampMax.x;
			shouldClearDragHistory = true;
		}
		if (newCameraPosition.y < clampMin.y + cameraSize)
		{
			newCameraPosition.y = clampMin.y + cameraSize;
			shouldClearDragHistory = true;
		}
		else if (newCameraPosition.y > clampMax.y - cameraSize)
		{
			newCameraPosition.y = clampMax.y - cameraSize;
			shouldClearDragHistory = true;
		}
		if (shouldClearDragHistory)
			ClearDragHistory();
	
		transform.position = newCameraPosition;
	}
	
	/// <summary>
	/// Stops coasting; unlike ClearTouchHistory, it leaves any active drag origin in place.
	/// </summary>
	private void ClearDragHistory()
	{
		_horizontalVelocity = 0f;
		for (int i = 0; i < _dragVelocityHistory.Length; ++i)
			_dragVelocityHistory[i] = 0f;
	}
	
	/**************************************/
	/***         STATE METHODS          ***/
	/**************************************/
	
	void Idle_EnterState()
	{
		// Entering Idle drops any pending force exit and input block and forgets drag and touch
		// state, so a drag started before a focus does not resume.
		_forceExitState = false;
		AllowInput();
		ClearDragHistory();
		ClearTouchHistory();
	}
	
	void Idle_Update()
	{
		UpdateCameraInput();
		
		UpdateCameraClamp( defaultMinimumPosition, defaultMaximumPosition, false );
		
		// Each assignment runs Idle_ExitState and the new EnterState at once;
		// ClearDefaultEnterStates then discards the other requests from the same frame.
		if (_enterBuilding)
		{
			currentState = GameCameraStates.FocusingOnBuilding;
			_enterBuilding = false;
			ClearDefaultEnterStates();
			return;
		}
		else if (_enterRoom)
		{
			currentState = GameCameraStates.FocusingOnRoom;
			_enterRoom = false;
			ClearDefaultEnterStates();
			return;
		}
		
		else if (_enterActor)
		{
			currentState = GameCameraStates.FocusingOnActor;
			_enterActor = false;
			ClearDefaultEnterStates();
			return;
		}
	}
	
	void ClearDefaultEnterStates()
	{
		_enterBuilding = false;
		_enterRoom = false;
		_enterActor = false;
	}
	
	void Idle_LateUpdate()
	{
		LateUpdateCameraInput();
	}
	
	/// <summary>
	/// Returns both origins to Vector2.zero, the no-drag value tested in UpdateCameraInput.
	/// </summary>
	void ClearTouchHistory()
	{
	    _dragTouchOrigin = Vector2.zero;
	    _dragCameraOrigin = Vector2.zero;
	}
	
	void Idle_ExitState()
	{	
		ClearDragHistory();
		ClearTouchHistory();
	}
	
	/// <summary>
	/// Zooms to the offset's z. A SwitchingFocusedActor round trip re-enters here and restarts the
	/// zoom, and exit or switch flags set before entry are dropped.
	/// </summary>
	void FocusingOnActor_EnterState()
	{
		_exitActor = false;
		_switchFocusedActor = false;
		StartCoroutine( ZoomCamera( _actorCameraOffset.z, actorFocusZoomTime, EasingType.Sine ) );
	}
	
	/// <summary>
	/// Force exit is checked after the switch flag, so if both are set the camera defocuses.
	/// </summary>
	void FocusingOnActor_Update()
	{
		if (_switchFocusedActor)
		{
			currentState = GameCameraStates.SwitchingFocusedActor;
			_switchFocusedActor = false;
		}
		
		if (_forceExitState)
		{
			currentState = GameCameraStates.DefocusingFromActor;
			_forceExitState = false;
			_exitActor = false;
		}
	}
	
	/// <summary>
	/// Tracks the actor plus offset at trackSpeed, snapping when within one frame's step:
	/// trackSpeed 20 at 0.05 s per frame moves 1 unit, so a 0.6 gap closes at once. Running in
	/// LateUpdate follows the actor after all Update calls.
	/// </summary>
	void FocusingOnActor_LateUpdate()
	{
		Vector2 cameraPosition = transform.position;
		Vector2 trackToPosition = focusedActor.transform.position;
		trackToPosition.x += _actorCameraOffset.x;
		trackToPosition.y += _actorCameraOffset.y;

		float trackDistance = trackSpeed * Time.deltaTime;
		float distance = Vector2.Distance(cameraPosition, trackToPosition);

		if (distance > trackDistance)
		{
			Vector2 direction = trackToPosition - cameraPosition;
			direction.Normalize();

			cameraPosition += direction * trackDistance;
			
			Vector3 newCameraPosition = new Vector3(cameraPosition.x, cameraPosition.y, transform.position.z);
			transform.position = newCameraPosition;
		}
		else
		{
			Vector3 newCameraPosition = new Vector3(trackToPosition.x, trackToPosition.y, transform.position.z);
			transform.position = newCameraPosition;
		}
		
		// Leaving happens after this frame's tracking, which still needed focusedActor; the clamp
		// below then runs under the new state.
		if (_exitActor)
		{
			currentState = _actorInfoExitState;
			focusedActor = null;
			_exitActor = false;
			_forceExitState = false;
		}
		
		UpdateCameraClamp(defaultMinimumPosition, defaultMaximumPosition, false);
	}
	
	void FocusingOnActor_ExitState()
	{
		
	}
	
	/// <summary>
	/// Jumps to the new actor at once, waits 0.025 s, then returns to FocusingOnActor, whose entry
	/// restarts the zoom.
	/// </summary>
	IEnumerator SwitchingFocusedActor_EnterState()
	{
		Vector2 targetPosition = focusedActor.transform.position;
		targetPosition.x += _actorCameraOffset.x;
		targetPosition.y += _actorCameraOffset.y;
		transform.position = new Vector3(targetPosition.x, targetPosition.y, transform.position.z);
		
		yield return new WaitForSeconds(0.025f);
		
		currentState = GameCameraStates.FocusingOnActor;
	}
	
	/// <summary>
	/// The pan keeps the current x and runs as its own coroutine, while the zoom runs nested in
	/// this routine. If the state changes early, only the zoom stops with this routine.
	/// </summary>
	IEnumerator DefocusingFromActor_EnterState()
	{
		Vector3 panPosition = transform.position;
		panPosition.y = _defaultY;
		StartCoroutine(PanCamera(panPosition, actorFocusZoomTime, EasingType.Linear));
		yield return ZoomCamera(_defaultOrthographicSize, actorFocusZoomTime, EasingType.Sine);
		currentState = GameCameraStates.Idle;
	}
	
	void DefocusingFromActor_LateUpdate()
	{
		UpdateCameraClamp(defaultMinimumPosition, defaultMaximumPosition, false);
	}
	
	void DefocusingFromActor_ExitState()
	{
		
	}
	
	/// <summary>
	/// Zoom and pan start together, and the state becomes ViewingRoom when the pan finishes.
	/// PanCamera keeps the camera's z, so the room's z does not matter.
	/// </summary>
	IEnumerator FocusingOnRoom_EnterState()
	{
		StartCoroutine(ZoomCamera(_roomCameraOffset.z, roomFocusZoomTime, EasingType.Quadratic));
		
		// Recorded only when unset, so coming back here after viewing an actor picked in the room
		// keeps the position from before the first room focus.
		if (_focusFromPosition == Vector3.zero)
		{
			_focusFromPosition = transform.position;
		}
		
		Vector3 panPosition = _roomCameraOffset;
		panPosition += focusedRoom.transform.position;
		yield return StartCoroutine(PanCamera(panPosition, roomFocusZoomTime, EasingType.Quadratic));
		currentState = GameCameraStates.ViewingRoom;
	}
	
	void FocusingOnRoom_Update()
	{
		UpdateCameraClamp(defaultMinimumPosition, defaultMaximumPosition, false);
	}
	
	void FocusingOnRoom_ExitState()
	{
		
	}
	
	/// <summary>
	/// Returns to the x saved before room focus at the default height, then resets the saved
	/// position to its unset value for the next room.
	/// </summary>
	IEnumerator DefocusingFromRoom_EnterState()
	{
		Vector3 panPosition = _focusFromPosition;
		panPosition.y = _defaultY;
		StartCoroutine(PanCamera(panPosition, roomFocusZoomTime, EasingType.Quadratic));
		yield return ZoomCamera(_defaultOrthographicSize, roomFocusZoomTime, EasingType.Quadratic);
		_focusFromPosition = Vector3.zero;
		currentState = GameCameraStates.Idle;
	}
	
	void DefocusingFromRoom_LateUpdate()
	{
		UpdateCameraClamp(defaultMinimumPosition, defaultMaximumPosition, false);
	}
	
	void DefocusingFromRoom_ExitState()
	{
		
	}
	
	/// <summary>
	/// Discards an actor request made during the focus animation, along with any stale room exit.
	/// </summary>
	void ViewingRoom_EnterState()
	{
		_enterActor = false;
		_exitRoom = false;
	}
	
	/// <summary>
	/// Uses the same drag input as Idle, clamped to the room bounds without size padding. The flags
	/// are checked in order and each assigns currentState, so when several are set the last one
	/// wins.
	/// </summary>
	void ViewingRoom_Update()
	{
		UpdateCameraInput();
		
		UpdateCameraClamp(_minRoomCameraPosition, _maxRoomCameraPosition, true);
		
		if (_enterActor)
		{
			currentState = GameCameraStates.FocusingOnActor;
			_enterActor = false;
		}
		
		if (_exitRoom)
		{
			currentState = GameCameraStates.DefocusingFromRoom;
			_exitRoom = false;
			_forceExitState = false;
		}
		
		if (_forceExitState)
		{
			currentState = GameCameraStates.DefocusingFromRoom;
			_forceExitState = false;
			_exitRoom = false;
		}
	}
	
	void ViewingRoom_LateUpdate()
	{
		LateUpdateCameraInput();
	}
	
	void ViewingRoom_ExitState()
	{
		
	}
	
	/// <summary>
	/// Mirrors room focus: zoom to the offset's z and pan to the building plus offset, then
	/// ViewingBuilding, which takes no drag input.
	/// </summary>
	IEnumerator FocusingOnBuilding_EnterState()
	{
		StartCoroutine(ZoomCamera(_buildingCameraOffset.z, buildingFocusZoomTime, EasingType.Quadratic));
		
		Vector3 panPosition = _buildingCameraOffset;
		panPosition += focusedBuilding.transform.position;
		yield return StartCoroutine(PanCamera(panPosition, buildingFocusZoomTime, EasingType.Quadratic));
		currentState = GameCameraStates.ViewingBuilding;
	}
	
	void FocusingOnBuilding_Update()
	{

	}
	
	void FocusingOnBuilding_ExitState()
	{
		
	}
	
	/// <summary>
	/// Keeps the current x and returns to the default height and zoom before Idle.
	/// </summary>
	IEnumerator DefocusingFromBuilding_EnterState()
	{		
		Vector3 panPosition = transform.position;
		panPosition.y = _defaultY;
		StartCoroutine(PanCamera(panPosition, buildingFocusZoomTime, EasingType.Quadratic));
		yield return ZoomCamera(_defaultOrthographicSize, buildingFocusZoomTime, EasingType.Quadratic);
		currentState = GameCameraStates.Idle;
	}
	
	void DefocusingFromBuilding_LateUpdate()
	{
		UpdateCameraClamp(defaultMinimumPosition, defaultMaximumPosition, false);
	}
	
	void DefocusingFromBuilding_ExitState()
	{
		
	}
	
	void ViewingBuilding_EnterState()
	{

	}
	
	void ViewingBuilding_Update()
	{
		if (_exitBuilding)
		{
			currentState = GameCameraStates.DefocusingFromBuilding;
			_exitBuilding = false;
		}
		
		if (_forceExitState)
		{
			currentState = GameCameraStates.DefocusingFromBuilding;
			_forceExitState = false;
		}
	}

	void ViewingBuilding_ExitState()
	{
		
	}
	
	void Panning_EnterState()
	{

	}
	
	/// <summary>
	/// Reverses once x passes 10 units plus the orthographic size inside the clamp limits: with
	/// maximumX 200 and size 20, it turns back above 170. The position is still applied on the
	/// frame that turns.
	/// </summary>
	void Panning_Update()
	{
		Vector3 cameraPos = transform.position;
		
		cameraPos.x += _panningSpeed * _panningDirection * Time.deltaTime;
		
		float camSize = camera.orthographicSize;
		
		if (cameraPos.x > (_clamp.maximumX - camSize - 10f) )
		{
			_panningDirection = -1f;
		}
		else if (cameraPos.x < (_clamp.minimumX + camSize + 10f) )
		{
			_panningDirection = 1f;
		}
		
		transform.position = cameraPos;
	}
	
	void Panning_ExitState()
	{
		
	}

	/// <summary>
	/// Only in debug builds with useGUI set: labels the state at the top of the screen, centred on
	/// this camera's x as Camera.main projects it; the style is built once and reused.
	/// </summary>
	public void OnGUI()
	{
		if (!UnityEngine.Debug.isDebugBuild || !useGUI)
		{
			return;
		}

		if (_debugStyle == null)
		{
			_debugStyle = new GUIStyle("label");
			_debugStyle.normal.textColor = new Color(1f, 1f, 1f, 0.8f);
			_debugStyle.fontSize = 12;
			_debugStyle.alignment = TextAnchor.UpperCenter;
		}
		
		Vector2 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
		screenPoint.y = 10;
		
		GUI.Label(new Rect(screenPoint.x - 200f, screenPoint.y, 400f, 40f), "Camera State : " + currentState.ToString(), _debugStyle);
	}
}
