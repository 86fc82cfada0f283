/*
 * Turns the end of a touch into the selection of a building slot, missing item, room or labourer,
 * and tells both the GUI controller and the game camera about it. Each frame, Update raycasts the
 * touch position against four layers and filters the hits by camera and GUI state. It then acts on
 * at most one hit, in the order building, missing item, room, actor. Start must run first, because
 * every method uses the camera, GUI, actor and mission references it fetches. The public Select
 * and Hide methods drive the same GUI and camera pairs from outside the touch path.
 */
using UnityEngine;

public class SelectionController : MonoBehaviour {

    private Camera _gameCamera;
    private GameCameraBehaviour _gameCameraBehaviour;
    private GUIController _guiController;
    private Actors _actorController;
    private Mission _mission;

    void Start()
    {
        _gameCameraBehaviour = Mission.GetGameCamera();
        _gameCamera = _gameCameraBehaviour.camera;

        _guiController = Mission.GetGUIController();

        _actorController = Mission.GetActorController();

        _mission = Mission.GetMission();
    }

    /// <summary>
    /// Finds the current actor's index in activeLabourerArray, defaulting to 0 when the actor is
    /// absent, and steps one place forward with wrap-around. Returns false when the step lands back
    /// on the same index, as with one labourer or an empty array; otherwise returns
    /// SelectLabourer's result.
    /// </summary>
    public bool SelectNextLabourer(ActorBehaviour currentSelectedActor)
    {
     //Loop through all actors
        int currentActorIndex = 0;
        for (int i = 0; i < _actorController.activeLabourerArray.Length; i++)
        {
            if (currentSelectedActor == _actorController.activeLabourerArray[i]) {
                currentActorIndex = i;
            }
        }

        int nextActorIndex = currentActorIndex+1;
        if (nextActorIndex >= _actorController.activeLabourerArray.Length)
        {
            nextActorIndex = 0;
        }
        if (nextActorIndex == currentActorIndex){
            return false;
        }
        ActorBehaviour actorToSelect = _actorController.activeLabourerArray[nextActorIndex];
        return SelectLabourer(actorToSelect);
    }

    /// <summary>
    /// Steps backward in the same way: index 0 wraps to the last entry, and an empty array yields
    /// -1, which the second test rejects.
    /// </summary>
    public bool SelectPreviousLabourer(ActorBehaviour currentSelectedActor)
    {
        //Loop through all actors
        int currentActorIndex = 0;
        for (int i = 0; i < _actorController.activeLabourerArray.Length; i++)
        {
            if (currentSelectedActor == _actorController.activeLabourerArray[i])
            {
                currentActorIndex = i;
            }
        }

         int nextActorIndex = currentActorIndex-1;
        if (nextActorIndex < 0)
        {
            nextActorIndex = _actorController.activeLabourerArray.Length-1;
        }
        if (nextActorIndex == currentActorIndex || nextActorIndex < 0) {
            return false;
        }

        ActorBehaviour actorToSelect = _actorController.activeLabourerArray[nextActorIndex];
        return SelectLabourer(actorToSelect);
    }

    /// <summary>
    /// Returns false only when the actor has no SelectableActor. The camera follows only if the GUI
    /// accepts the switch, but true is returned either way.
    /// </summary>
    public bool SelectLabourer(ActorBehaviour actor)
    {
        SelectableActor selectableActor = actor.GetComponent<SelectableActor>();

        if (selectableActor == null) {
            return false;
        }

        if (_guiController.SwitchActorSelected(selectableActor))
            {
                _gameCameraBehaviour.SwitchActorSelected(selectableActor);
            }
        
        return true;
    }


    /// <summary>
    /// Returns the MissingItem hit at the position MintInput.GetTouchEnded reports, or null. A zero
    /// position counts as no touch, so a release exactly at the screen origin is ignored. The
    /// raycast sees only the MissingItems layer.
    /// </summary>
    public MissingItem UpdateMissingItemSelection()
    {
        Vector2 position = MintInput.GetTouchEnded();
        if (position != Vector2.zero)
        {
            Ray ray = _gameCamera.ScreenPointToRay(position);
            int layerMask = 1 << LayerMask.NameToLayer("MissingItems"); 
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
            {
                GameObject go = hit.collider.gameObject;
                return go.GetComponent<MissingItem>();
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same raycast against the Rooms layer; a hit object without a SelectableRoom gives
    /// null.
    /// </summary>
    public SelectableRoom UpdateRoomSelection()
    {
        Vector2 position = MintInput.GetTouchEnded();
        if (position != Vector2.zero) {
            Ray ray = _gameCamera.ScreenPointToRay(position);
            int layerMask = 1 << LayerMask.NameToLayer("Rooms");
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
            {
                GameObject go = hit.collider.gameObject;
                return go.GetComponent<SelectableRoom>();
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same raycast against the Actors layer; a hit on an object with no SelectableActor
    /// plays Click_Down and returns null.
    /// </summary>
    public SelectableActor UpdateActorSelection()
    {
        Vector2 position = MintInput.GetTouchEnded();
        if (position != Vector2.zero)
        {
            Ray ray = _gameCamera.ScreenPointToRay(position);
            int layerMask = 1 << LayerMask.NameToLayer("Actors"); 
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
            {
                GameObject go = hit.collider.gameObject;
                SelectableActor sActor = go.GetComponent<SelectableActor>();

                if (sActor == null) {
                    AudioController.Play("Click_Down");
                }
                return sActor;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Uses the same raycast against the Buildings layer, returning the hit object's SelectableSlot
    /// or null.
    /// </summary>
    public SelectableSlot UpdateBuildingSelection()
    {
        
        Vector2 position = MintInput.GetTouchEnded();
        if (position != Vector2.zero)
        {
            Ray ray = _gameCamera.ScreenPointToRay(position);
            int layerMask = 1 << LayerMask.NameToLayer("Buildings");
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
            {
                GameObject go = hit.collider.gameObject;
                return go.GetComponent<SelectableSlot>();
            }
        }
        return null;
    }

    public void Update()
    {
        // No selection is made while the camera is moving or the mission is paused.
        if (_gameCameraBehaviour.isMoving)
        {
            return;
        }

        if (Mission.IsPaused)
        {
            return;
        }
            // All four raycasts run before any hit is acted on, so one touch can hit several
            // layers and the priority below decides between them.
            MissingItem mItem = UpdateMissingItemSelection();
            SelectableSlot slot = UpdateBuildingSelection();

            SelectableRoom selectableRoom = UpdateRoomSelection();

            SelectableActor selectedActor = UpdateActorSelection();

            bool didSelectMissingItem = false;
            bool didSelectBuilding = false;
            bool didSelectRoom = false;
            bool didSelectActor = false;

            if (mItem != null) {
                didSelectMissingItem = true;
            }

            // A hit on a disabled component still plays Click_Down but is never selected.
            if (slot != null && slot.enabled)
            {
                didSelectBuilding = true;
            }
            else if (slot != null)
            {
                AudioController.Play("Click_Down");
            }

            // Buildings and missing items can only be selected with the camera Idle and the GUI in
            // Default.
            if ((GameCameraStates)_gameCameraBehaviour.currentState != GameCameraStates.Idle ||
                (GUIStates)_guiController.currentState != GUIStates.Default)
            {
                didSelectBuilding = false;
                didSelectMissingItem = false;
            }

            if (selectableRoom != null && selectableRoom.enabled)
            {
                didSelectRoom = true;
            }
            else if (selectableRoom != null)
            {
                AudioController.Play("Click_Down");
            }

            // Rooms have the same Idle and Default requirement, tested after their Click_Down
            // sound.
            if ((GameCameraStates)_gameCameraBehaviour.currentState != GameCameraStates.Idle ||
                (GUIStates)_guiController.currentState != GUIStates.Default)
            {
                didSelectRoom = false;
            }

            if (selectedActor != null && selectedActor.enabled)
            {
                didSelectActor = true;
            }
            else if(selectedActor != null)
            {
                AudioController.Play("Click_Down");
            }

            // Actors can also pass while a room is being viewed; ActorSelectableFromRoomView sets
            // the limits.
            if (selectedActor != null && selectedActor.enabled && didSelectActor)
            {
                if (!(ActorSelectableFromRoomView(selectedActor)))
                {
                    didSelectActor = false;
                }
            }

            // While a room is viewed with its info panel open, only workers of the focused room
            // can be picked. Null worker slots are skipped, and matches compare GameObject hash
            // codes.
            if (selectedActor != null && selectedActor.enabled && didSelectActor &&
                (GameCameraStates)_gameCameraBehaviour.currentState == GameCameraStates.ViewingRoom &&
                (GUIStates)_guiController.currentState == GUIStates.RoomInfo)
            {
                ActorBehaviour actor = selectedActor.GetComponent<ActorBehaviour>();
                Room focusedRoom = _gameCameraBehaviour.focusedRoom.GetComponent<Room>();

                bool workerIsInRoom = false;
                for (int i = 0; i < focusedRoom.workers.Length; i++)
                {
                    if (focusedRoom.workers[i] == null)
                    {
                        continue;
                    }
                    if (focusedRoom.workers[i].gameObject.GetHashCode() == actor.gameObject.GetHashCode())
                    {
                        workerIsInRoom = true;
                    }
                }
                didSelectActor = workerIsInRoom;
            }


            // Highest priority: a building selection cancels every other kind for this touch, and
            // the click sound plays even if the GUI refuses it.
            if (didSelectBuilding)
            {
                if (_guiController.BuildingSelected(slot)) _gameCameraBehaviour.BuildingSelected(slot);
                AudioController.Play("Click_Up");
                didSelectMissingItem = false;
                didSelectRoom = false;
                didSelectActor = false;
            }

            if (didSelectMissingItem)
            {
                // Collect itself ignores items that are invisible or already collected, though the
                // click sound still plays.
                mItem.Collect();
                AudioController.Play("Click_Up");

                didSelectRoom = false;
                didSelectActor = false;
            }

            // Room selection cancels only the actor; the camera moves and the sound plays only
            // when the GUI accepts.
            if (didSelectRoom)
            {
                if (_guiController.RoomSelected(selectableRoom))
                {
                    _gameCameraBehaviour.RoomSelected(selectableRoom);
                    AudioController.Play("Click_Up");
                }
                didSelectActor = false;
            }
   
            if (didSelectActor)
            {
                // When the mission reports that the tap found an objective actor, actor info is
                // not opened.
                bool wasObjectiveFound = _mission.CheckFindActorObjective(selectedActor);
                if(!wasObjectiveFound)
                {
                    if (_guiController.ActorSelected(selectedActor))
                    {
                        AudioController.Play("Click_Up");
                        _gameCameraBehaviour.ActorSelected(selectedActor);
                    }
                }
            }
      
    }

    /// <summary>
    /// Returns false when the camera is neither Idle nor ViewingRoom, when the GUI is neither
    /// Default nor RoomInfo, or when the GUI shows RoomInfo but its room info panel is not Idle. In
    /// the GUI test, &amp;&amp; binds tighter than ||.
    /// </summary>
    public bool ActorSelectableFromRoomView(SelectableActor selectedActor)
    {
        
        if (((GameCameraStates)_gameCameraBehaviour.currentState != GameCameraStates.Idle &&
            (GameCameraStates)_gameCameraBehaviour.currentState != GameCameraStates.ViewingRoom) ||
            ((GUIStates)_guiController.currentState != GUIStates.Default &&
            (GUIStates)_guiController.currentState != GUIStates.RoomInfo ||
            ((GUIStates)_guiController.currentState == GUIStates.RoomInfo &&
            (GUIRoomInfoStates)_guiController.roomInfo.currentState != GUIRoomInfoStates.Idle)))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Opens actor info on request from elsewhere, under the same state rules as a tap but without
    /// the room-worker check or sounds. The camera follows only if the GUI accepts.
    /// </summary>
    public void ExternalShowActorInfo(ActorBehaviour actor)
    {
        SelectableActor selectableActor = actor.GetComponent<SelectableActor>();
        if (selectableActor == null)
        {
            return;
        }

        if (ActorSelectableFromRoomView(selectableActor))
        {
            if (_guiController.ActorSelected(selectableActor))
            {
                _gameCameraBehaviour.ActorSelected(selectableActor);
            }
        }
    }

    /// <summary>
    /// Each Hide method tells the camera first, then the GUI.
    /// </summary>
    public void HideActorInfo()
    {
        _gameCameraBehaviour.ActorDeselected();
        _guiController.ActorDeselected();
    }

    public void HideRoomInfo()
    {
        _gameCameraBehaviour.RoomDeselected();
        _guiController.RoomDeselected();
    }

    public void HideBuildingInfo()
    {
        _gameCameraBehaviour.BuildingDeselected();
        _guiController.BuildingDeselected();
    }

}
