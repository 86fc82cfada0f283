/*
 * Drives the page-style GUI panels as one state machine over GUIStates. Each state's behaviour
 * sits in methods named after a GUIStates value with the suffix _EnterState, _Update or
 * _ExitState. Public request methods such as ActorSelected or ShowMintInfo check the current
 * state, set a one-shot request flag and report whether the request was accepted. The resting
 * states' _Update methods then use those flags to change currentState. The Showing/Hiding
 * enter-state coroutines slide a panel with EaseInOutGUI and set the next resting state when the
 * slide ends. A switch from one open panel to another goes through Default: _forceExitState hides
 * the current panel, then Default_Update opens the pending one.
 */
using UnityEngine;
using System.Collections;

/*

For this to work, mark the gui elements as children of the GUI controller
to make sure that disabling the controller turns off the gui as well
Each GUI element is responsible for making the correct setup for itself

*/

public class GUIController : StateMachineBehaviourEx 
{
    /// <summary>
    /// Used only by OnGUI to place the debug state label on screen.
    /// </summary>
    public Camera guiCamera;
    
    public GUIAchievementsPopup achievementPopup;
    public GUICharacterInfo characterInfo;
    /// <summary>
    /// Cached in Start; many states block or allow its input, and requests that open a panel call
    /// its ForceExitState.
    /// </summary>
    private GameCameraBehaviour gameCamera;
    /// <summary>
    /// Set by ActorSelected and SwitchActorSelected even when they refuse the request, so it always
    /// holds the last actor passed in.
    /// </summary>
    private ActorBehaviour _actor;
    /// <summary>
    /// State that ActorInfo_Update enters when the actor is deselected: HidingActorInfo normally,
    /// or ActorInfoToRoomInfo when the actor panel was opened from the room panel.
    /// </summary>
    private GUIStates _actorInfoExitState = GUIStates.HidingActorInfo;
    
    public GUIRoomInfo roomInfo;
    
    public GUIHireInfo hireInfo;
    
    public GUIBuildingInfo buildingInfo;
    
    public GUITopBar topBar;
    public GUIPopup yesNoPopup;
    public GUIPopup messagePopup;
    public GUIObjectivesInfo objectivesInfo;
    public GUIMintInfo mintInfo;
    public GUIDialogue dialoguePopup;
    public GUITradeInfo tradeInfo;
    public GUILevelCompleteInfo levelCompleteInfo;
    public GUIPauseMenu pauseMenu;
    public GUIObjectiveComplete objectiveComplete;
    
    private Mission mission;
    
    
    /*
     * 
     * Define animations
     * 
     */
    
    private Vector3 _characterInfoOnPosition = new Vector3(0f, 0f, 50f);
    /// <summary>
    /// Each off position is overwritten from GUIUtils each time its panel is shown, so these
    /// literal values only apply until then; room info uses the left page position, the others the
    /// right.
    /// </summary>
    private Vector3 _characterInfoOffPosition = new Vector3(2000f, 0f, 50f);
    
    private Vector3 _roomInfoOnPosition = new Vector3(0f, 0f, 50f);
    private Vector3 _roomInfoOffPosition = new Vector3(-2000f, 0f, 50f);
    
    private Vector3 _buildingInfoOnPosition = new Vector3(0f, 0f, 50f);
    private Vector3 _buildingInfoOffPosition = new Vector3(2000f, 0f, 50f);
    
    private Vector3 _hireInfoOnPosition = new Vector3(0f, 0f, 50f);
    private Vector3 _hireInfoOffPosition = new Vector3(2000f, 0f, 50f);
    
    private Vector3 _objectivesInfoOnPosition = new Vector3(0f, 0f, 50f);
    private Vector3 _objectivesInfoOffPosition = new Vector3(2000f, 0f, 50f);
    
    private Vector3 _mintInfoOnPosition = new Vector3(0f, 0f, 50f);
    private Vector3 _mintInfoOffPosition = new Vector3(2000f, 0f, 50f);
    
    private Vector3 _dialogueOnPosition = new Vector3(0f, 0f, 50f);
    private Vector3 _dialogueOffPosition = new Vector3(2000f, 0f, 50f);
    
    private Vector3 _tradeInfoOnPosition = new Vector3(0f, 0f, 50f);
    private Vector3 _tradeInfoOffPosition = new Vector3(2000f, 0f, 50f);
    
    private Vector3 _levelCompleteInfoOnPosition = new Vector3(0f, 0f, 50f);
    private Vector3 _levelCompleteInfoOffPosition = new Vector3(2000f, 0f, 50f);

    /// <summary>
    /// Duration in seconds of one panel slide; actor switching uses 0.6 of it for each half, 0.3 s
    /// out and 0.3 s in.
    /// </summary>
    private float _pageMoveTime = 0.5f;
    
    private Room _room;
    /// <summary>
    /// Slot index passed to hireInfo.SetupForRoom; set only when ShowHireInfo succeeds.
    /// </summary>
    private int _slot;
    private Building _building;

    /// <summary>
    /// Asks whichever resting state is active to hide its panel. It is set by requests that open a
    /// new panel from a non-Default state, and Default_EnterState clears it.
    /// </summary>
    private bool _forceExitState;

    /// <summary>
    /// One-shot requests set by the public methods and cleared by the state that uses them; a flag
    /// set in a state that does not read it stays pending until one that does.
    /// </summary>
    private bool _enterRoomInfo;
    private bool _enterRoomInfoFromActorInfo;
    private bool _enterActorInfo;
    private bool _enterBuilding;
    private bool _enterObjectives;
    private bool _enterMintInfo;
    private bool _enterDialogue;
    private bool _enterTradeInfo;
    private bool _enterLevelComplete;
    private bool _exitActorInfo;
    private bool _switchActorInfo;
    private bool _exitRoomInfo;
    private bool _enterHireInfo;
    private bool _enterActorInfoFromRoomInfo;
    private bool _exitBuildingInfo;
    private bool _exitHireInfo;
    private bool _exitObjectives;
    private bool _exitMintInfo;
    private bool _exitDialogue;
    private bool _exitTradeInfo;

    // Use this for initialization
    void Start () 
    {
        // Both references come from Mission's static accessors and are kept for the controller's
        // lifetime.
        mission = Mission.GetMission();
        gameCamera = Mission.GetGameCamera();
        
        currentState = GUIStates.Default;
    }
    
    /*
     * 
     * Dialogue interface
     * 
     */
    
    public bool StartDialogue(TextAsset dialogueTextFile) {
        
        // Refuses a second dialogue while one is shown, hiding, or already requested.
        if((GUIStates)currentState == GUIStates.Dialogue || (GUIStates)currentState == GUIStates.HidingDialogue || _enterDialogue){
            return false;
        }
        
        // Makes any open panel hide first; Default_Update then moves into Dialogue.
        _forceExitState = true;
        
        dialoguePopup.SetupForTextAsset(dialogueTextFile);
        
        // Objectives stay deactivated until EndDialogue reactivates them.
        mission.DeactivateObjectives();
        
        _enterDialogue = true;
        
        return true;
    }
    
    
    /// <summary>
    /// Only queues the exit; Dialogue_Update reads _exitDialogue, and objectives are reactivated at
    /// once, not after the hide finishes.
    /// </summary>
    public void EndDialogue()
    {
        _exitDialogue = true;
        mission.ActivateObjectives();
    }
    
    /*
     * 
     * Actor selection
     * 
     */
    
    
    
    public bool SwitchActorSelected(SelectableActor selectableActor)
    {
        _actor = selectableActor.GetComponent<ActorBehaviour>();
        
        // Only accepted while the actor panel is resting; the new actor is loaded mid-flip by
        // SwitchingActorInfo_EnterState.
        if((GUIStates)currentState == GUIStates.ActorInfo){
            _actorInfoExitState = GUIStates.HidingActorInfo;
            _switchActorInfo = true;
            return true;
        }
        
        return false;
    }
    
    public bool ActorSelected(SelectableActor selectableActor)
    {
        // From Default the panel slides in; from RoomInfo it replaces the room panel, and any
        // other state refuses.
        _actor = selectableActor.GetComponent<ActorBehaviour>();
        
        if((GUIStates)currentState == GUIStates.Default){
            _actorInfoExitState = GUIStates.HidingActorInfo;
            _enterActorInfo = true;
            return true;
        }else if((GUIStates)currentState == GUIStates.RoomInfo){
            
            // Refused while the room panel's own sub-state machine is not idle.
            if((GUIRoomInfoStates)roomInfo.currentState != GUIRoomInfoStates.Idle){
                return false;
            }
            
            // Deselecting this actor later slides back to the room panel instead of returning to
            // Default.
            _actorInfoExitState = GUIStates.ActorInfoToRoomInfo;
            _enterActorInfoFromRoomInfo = true;
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Accepted during the show animation too; the flag is only read once ActorInfo is reached.
    /// </summary>
    public bool ActorDeselected(){
        if((GUIStates)currentState == GUIStates.ShowingActorInfo || (GUIStates)currentState == GUIStates.ActorInfo){
            _exitActorInfo = true;
            return true;
        }
        return false;
    }
    
    /*
     * 
     * Room selection
     * 
     */
       
    public void UpdateRoomReference(Room room){
        // Replaces the room used by later setups, such as the actor-to-room transition and hire
        // info, without changing state.
        _room = room;   
    }
    
    public bool RoomSelected(SelectableRoom selectableRoom){
        _room = selectableRoom.GetComponent<Room>();
        
        // During the two hiding states the request waits; when the hide returns to Default,
        // Default_Update opens the room panel.
        if((GUIStates)currentState == GUIStates.Default ||
            (GUIStates)currentState == GUIStates.HidingRoomInfo ||
            (GUIStates)currentState == GUIStates.HidingActorInfo ){
            
            _enterRoomInfo = true;
            return true;
        }else if((GUIStates)currentState == GUIStates.ActorInfo){
            // This flag is read only by Default_Update, so from ActorInfo the room panel opens
            // once the state machine returns to Default.
            _enterRoomInfoFromActorInfo = true;
            return true;
        }
        
        return false;
        
    }
    
    public bool RoomDeselected(){
        if((GUIStates)currentState == GUIStates.ShowingRoomInfo || (GUIStates)currentState == GUIStates.RoomInfo){
            _exitRoomInfo = true;
            return true;
        }
        return false;
    }
    
    /*
     * 
     * Building selection
     * 
     */
    public bool BuildingSelected(SelectableSlot selectableSlot){
        // The building is stored before the state check, so a refused request still replaces
        // _building.
        _building = selectableSlot.targetBuilding;
        
        if((GUIStates)currentState == GUIStates.Default){
            _enterBuilding = true;
            return true;
        }
        return false;
    }
    
    public bool BuildingDeselected(){
        if((GUIStates)currentState == GUIStates.BuildingInfo){
            // The camera leaves its own state before the panel starts hiding.
            gameCamera.ForceExitState();
            _exitBuildingInfo = true;
            return true;
        }
        return false;
    }
    
    /*
     * 
     * Hire selection
     * 
     */
    
    public bool ShowHireInfo(int slot){
        // Hire info is only reachable from the resting room panel, and the slot is stored only
        // then.
        if((GUIStates)currentState == GUIStates.RoomInfo){
            _slot = slot;   
            _enterHireInfo = true;
            return true;
        }
        return false;
    }
    
    public bool HideHireInfo(){
        if((GUIStates)currentState == GUIStates.HireInfo){
            _exitHireInfo = true;
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Always accepted, but the flag is read only in Default; ClearDefaultEnterStates leaves it
    /// set, so it also survives other requests.
    /// </summary>
    public bool ShowLevelCompleteInfo(){
        _enterLevelComplete = true;
        return true;
    }
    
    /*
     * 
     * ObjectiveComplete
     * 
     */
    
    public bool ShowObjectiveComplete(Objective objective){
        // Shown directly on the popup, outside the state machine and regardless of state.
        objectiveComplete.SetObjective(objective);
        objectiveComplete.Show();
        return true;
    }
    
    
    /*
     * 
     * Objectives info
     * 
     */
    
    public bool ShowObjectivesInfo(){
        
        // Accepted from Default or any resting panel state, including ObjectivesInfo itself.
        if((GUIStates)currentState == GUIStates.Default || 
           (GUIStates)currentState == GUIStates.TradeInfo ||
            (GUIStates)currentState == GUIStates.MintInfo ||
            (GUIStates)currentState == GUIStates.ActorInfo ||
            (GUIStates)currentState == GUIStates.RoomInfo ||
            (GUIStates)currentState == GUIStates.BuildingInfo ||
            (GUIStates)currentState == GUIStates.ObjectivesInfo ||
            (GUIStates)currentState == GUIStates.HireInfo){
                
            // From a panel, _forceExitState hides it first and Default_Update then opens
            // objectives; from Default the open request alone is enough.
            if((GUIStates)currentState != GUIStates.ObjectivesInfo){
                gameCamera.ForceExitState();
                _enterObjectives = true;
                if((GUIStates)currentState != GUIStates.Default){
                    _forceExitState = true;
                }
            }else{
                // When the objectives panel is already open, this closes the objective detail
                // instead of reopening the panel.
                objectivesInfo.HideObjectiveDetail();
            }
            return true;
        }
        
        return false;
        
    }
    
    public bool HideObjectivesInfo(){
        if((GUIStates)currentState == GUIStates.ObjectivesInfo){
            _exitObjectives = true;
            return true;
        }
        return false;
    }
    
    public bool ShowObjectiveInfoForFlag(Objective objective){
        
        if((GUIStates)currentState == GUIStates.Default || 
           (GUIStates)currentState == GUIStates.TradeInfo ||
            (GUIStates)currentState == GUIStates.MintInfo ||
            (GUIStates)currentState == GUIStates.ActorInfo ||
            (GUIStates)currentState == GUIStates.RoomInfo ||
            (GUIStates)currentState == GUIStates.BuildingInfo ||
            (GUIStates)currentState == GUIStates.ObjectivesInfo ||
            (GUIStates)currentState == GUIStates.HireInfo){
            
            // Unlike ShowObjectivesInfo, the camera is forced out of its state even when the
            // objectives panel is already open.
            gameCamera.ForceExitState();
            
            // Passed to ShowObjectiveDetail; true only when this request is also opening the
            // objectives panel.
            bool hideObjectivesInfo = false;
            
            if((GUIStates)currentState != GUIStates.ObjectivesInfo){
                _enterObjectives = true;
                hideObjectivesInfo = true;
                if((GUIStates)currentState != GUIStates.Default){
                    _forceExitState = true;
                }
            }
            
            objectivesInfo.ShowObjectiveDetail(objective, hideObjectivesInfo);
            return true;
        }
        
        return false;
    }
    
    /*
     * 
     * Notification info
     * 
     */
    
    public bool ShowNotification(string text){
       // Delegates straight to the top bar, which decides whether the notification is accepted.
       return topBar.ShowNotification(text); 
    }
    
    
    /*
     * 
     * Mint Info
     * 
     */
    
    public bool ShowMintInfo(){
        // Accepted from Default or any resting panel except MintInfo itself.
        if((GUIStates)currentState == GUIStates.Default || 
            (GUIStates)currentState == GUIStates.TradeInfo ||
            (GUIStates)currentState == GUIStates.ObjectivesInfo ||
            (GUIStates)currentState == GUIStates.ActorInfo ||
            (GUIStates)currentState == GUIStates.RoomInfo ||
            (GUIStates)currentState == GUIStates.BuildingInfo ||
            (GUIStates)currentState == GUIStates.HireInfo){
            _enterMintInfo = true;
            gameCamera.ForceExitState();
            
            if((GUIStates)currentState != GUIStates.Default){
                _forceExitState = true;
            }
            return true;
        }
        
        return false;
    }
    
    public bool HideMintInfo(){
        if((GUIStates)currentState == GUIStates.MintInfo){
            _exitMintInfo = true;
            return true;
        }
        return false;
    }
    
    /*
     * 
     * TradeInfo
     * 
     */
    
    public bool ShowTradeInfo(){
        
        // Accepted from Default or any resting panel except TradeInfo itself; like ShowMintInfo,
        // it forces the open panel out first.
        if((GUIStates)currentState == GUIStates.Default||
            (GUIStates)currentState == GUIStates.ObjectivesInfo ||
            (GUIStates)currentState == GUIStates.MintInfo ||
            (GUIStates)currentState == GUIStates.ActorInfo ||
            (GUIStates)currentState == GUIStates.RoomInfo ||
            (GUIStates)currentState == GUIStates.BuildingInfo ||
            (GUIStates)currentState == GUIStates.HireInfo){
            _enterTradeInfo = true;
            gameCamera.ForceExitState();
            
            if((GUIStates)currentState != GUIStates.Default){
                _forceExitState = true;
            }
            return true;
        }
        
        return false;
        
    }
    
    public bool HideTradeInfo(){
        if((GUIStates)currentState == GUIStates.TradeInfo){

            _exitTradeInfo = true;
            return true;
        }
        return false;
    }
    
    /*
     * 
     * Animation utilities
     * 
     */
    
    
    public static IEnumerator EaseInOutGUI(GameObject go, Vector3 target, float time, EasingType ease ){
        // Progress t runs from 0 past 1 by deltaTime/time each frame; with time 0.5 at 60 fps each
        // step is about 0.033, so the slide takes about 30 frames.
        float t = 0f;
        // The start is taken once, so the lerp goes from where the panel stood when the slide
        // began.
        Vector3 pos = go.transform.localPosition;
        
        while(t < 1.0){
            go.transform.localPosition = Vector3.Lerp(pos, target, Easing.EaseInOut(t, ease));
            // If time is 0 the step is infinite, so the loop ends after one frame and the final
            // snap applies.
            t += Time.deltaTime / time;
            yield return null;
        }
        
        // The last frame's t may stop short of 1, so the panel is snapped exactly onto the target.
        go.transform.localPosition = target;
        
    }
    
    // general state functions
    
    IEnumerator Default_EnterState(){
        
        // Any force-exit left from the panel that just closed is dropped here, so it cannot close
        // the next panel.
        _forceExitState = false;
        
        //close all panels
        characterInfo.gameObject.SetActive(false);
        // Only the nine page panels are turned off; the top bar, popups and objective-complete
        // notice are left as they are.
        roomInfo.gameObject.SetActive(false);
        
        hireInfo.gameObject.SetActive(false);
        
        buildingInfo.gameObject.SetActive(false);
        
        objectivesInfo.gameObject.SetActive(false);
        
        mintInfo.gameObject.SetActive(false);
        
        dialoguePopup.gameObject.SetActive(false);
        
        tradeInfo.gameObject.SetActive(false);
        
        levelCompleteInfo.gameObject.SetActive(false);
        
        yield break;
        
    }
     
    /// <summary>
    /// If several requests are pending, the first in this order wins and ClearDefaultEnterStates
    /// drops the rest.
    /// </summary>
    void Default_Update(){
        if(_enterActorInfo){
            currentState = GUIStates.ShowingActorInfo;
            _enterActorInfo = false;
            ClearDefaultEnterStates();
            return;
        }else if(_enterRoomInfo){
            currentState = GUIStates.ShowingRoomInfo;
            _enterRoomInfo = false;
            ClearDefaultEnterStates();
            return;
        }else if(_enterRoomInfoFromActorInfo){
            currentState = GUIStates.ActorInfoToRoomInfo;
            _enterRoomInfoFromActorInfo = false;
            ClearDefaultEnterStates();
            return;
        }else if(_enterBuilding){
            currentState = GUIStates.ShowingBuildingInfo;
            _enterBuilding = false;
            ClearDefaultEnterStates();
            return;
        }else if(_enterObjectives){
            currentState = GUIStates.ShowingObjectivesInfo;
            _enterObjectives = false;
            ClearDefaultEnterStates();
            return;
        }else if(_enterMintInfo){
            currentState = GUIStates.ShowingMintInfo;
            _enterMintInfo = false;
            ClearDefaultEnterStates();
            return;
        }else if(_enterDialogue){
            // Dialogue is the only request that forces the camera out here instead of in its
            // request method.
            gameCamera.ForceExitState();
            currentState = GUIStates.Dialogue;
            _enterDialogue = false;
            ClearDefaultEnterStates();
            return;
        }else if(_enterTradeInfo){
            currentState = GUIStates.ShowingTradeInfo;
            _enterTradeInfo = false;
            ClearDefaultEnterStates();
            return;
        }else if(_enterLevelComplete){
            currentState = GUIStates.ShowingLevelCompleteInfo;
            _enterLevelComplete = false;
            ClearDefaultEnterStates();
            return;
        }
    }
    
    /// <summary>
    /// Leaves _enterLevelComplete untouched, so a pending level-complete request is not dropped by
    /// other requests.
    /// </summary>
    private void ClearDefaultEnterStates(){
        _enterRoomInfo = false;
        _enterRoomInfoFromActorInfo = false;
        _enterActorInfo = false;
        _enterBuilding = false;
        _enterObjectives = false;
        _enterMintInfo = false;
        _enterDialogue = false;
        _enterTradeInfo = false;
    }
    
    void Default_ExitState(){
        
    }
    
    /*
     * 
     * Actor info
     * 
     */
    
    IEnumerator ShowingActorInfo_EnterState()
    {   
        // Recomputed on each show so the later hide slides to the current page position.
        _characterInfoOffPosition = GUIUtils.GetDefaultRightPagePosition();
        
        characterInfo.gameObject.SetActive(true);
        
        characterInfo.Show();
        
        // Loaded before the slide so the panel arrives already filled.
        characterInfo.SetupForActor(_actor);
        
        yield return StartCoroutine( 
            EaseInOutGUI(characterInfo.gameObject, _characterInfoOnPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        // The resting state is set only when the slide ends, so requests that check for ActorInfo
        // are refused during the slide.
        currentState = GUIStates.ActorInfo;
        
        yield return null;
    }

    void ShowingActorInfo_Update(){
        
    }

    void ShowingActorInfo_ExitState(){
        
    }
    
    void ActorInfo_EnterState(){
    }

    /// <summary>
    /// The checks run in order and each can overwrite the last, so a force exit wins over a normal
    /// exit, and that wins over a switch.
    /// </summary>
    void ActorInfo_Update(){
        if(_switchActorInfo){
            currentState = GUIStates.SwitchingActorInfo;
            _switchActorInfo = false;
        }
        
        if(_exitActorInfo){
            currentState = _actorInfoExitState;
            _exitActorInfo = false;
        }
        
        // A force exit always hides to Default, even when the panel was opened from room info.
        if(_forceExitState){
            currentState = GUIStates.HidingActorInfo;
            _forceExitState = false;
        }
        
    }
    
    void ActorInfo_ExitState(){
        
    }
    
    /// <summary>
    /// The panel is not deactivated here; Default_EnterState does that on arrival.
    /// </summary>
    IEnumerator HidingActorInfo_EnterState(){
        characterInfo.Hide();
        
        yield return StartCoroutine( 
            EaseInOutGUI(characterInfo.gameObject, _characterInfoOffPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        currentState = GUIStates.Default;
    }
    
    void HidingActorInfo_ExitState(){

    }
    
    IEnumerator SwitchingActorInfo_EnterState(){
        
        Debug.Log("SwitchingActorInfo");
        // Refreshed here as well, since a switch can happen without going through the show state
        // again.
        _characterInfoOffPosition = GUIUtils.GetDefaultRightPagePosition();
        
        AudioController.Play("Page_Flip");
        
        yield return StartCoroutine( 
            EaseInOutGUI(characterInfo.gameObject, _characterInfoOffPosition, _pageMoveTime * 0.6f, EasingType.Quadratic)
        );
        
        // The new actor is loaded while the panel is off-screen, between the two slides.
        characterInfo.SetupForActor(_actor);
        
        AudioController.Play("Page_Flip");
        
        yield return StartCoroutine(
            EaseInOutGUI(characterInfo.gameObject, _characterInfoOnPosition, _pageMoveTime * 0.6f, EasingType.Quadratic)
        );
        
        currentState = GUIStates.ActorInfo;
        
        yield return null;
        
    }


    /*
     * 
     * Room info
     * 
     */
    
    IEnumerator ShowingRoomInfo_EnterState(){
        // Room info hides to the left page; the other panels hide to the right.
        _roomInfoOffPosition = GUIUtils.GetDefaultLeftPagePosition();
        
        roomInfo.gameObject.SetActive(true);
        
        roomInfo.Show();
        
        roomInfo.SetupForRoom(_room);
        
        yield return StartCoroutine( 
            EaseInOutGUI(roomInfo.gameObject, _roomInfoOnPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        currentState = GUIStates.RoomInfo;
        
    }

    void ShowingRoomInfo_Update(){
        if(roomInfo.gameObject.activeSelf){
        }
    }

    void ShowingRoomInfo_ExitState(){
        
    }
    
    void RoomInfo_EnterState(){
        // Input comes back whenever the room panel comes to rest, including on return from hire
        // info, which blocks it.
        gameCamera.AllowInput();
    }
    
    void RoomInfo_Update(){
        if(_enterActorInfoFromRoomInfo){
            currentState = GUIStates.RoomInfoToActorInfo;
            _enterActorInfoFromRoomInfo = false;
        }
        if(_enterHireInfo){
            currentState = GUIStates.ShowingHireInfo;
            _enterHireInfo = false;
        }
        if(_exitRoomInfo){
            currentState = GUIStates.HidingRoomInfo;
            _exitRoomInfo = false;
        }
        
        if(_forceExitState){
            currentState = GUIStates.HidingRoomInfo;
            _forceExitState = false;
        }
        

    }
    
    void RoomInfo_ExitState(){
        
    }
    
    IEnumerator HidingRoomInfo_EnterState(){
        roomInfo.Hide();
        
        yield return StartCoroutine( 
            EaseInOutGUI(roomInfo.gameObject, _roomInfoOffPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        roomInfo.gameObject.SetActive(false);
        currentState = GUIStates.Default;
    }
    
    void HidingRoomInfo_ExitState(){

    }
    

    /*
     * 
     * Building Info
     * 
     */
    
    IEnumerator ShowingBuildingInfo_EnterState(){
        // Show is called before the object is activated, the reverse of the actor and room panels.
        _buildingInfoOffPosition = GUIUtils.GetDefaultRightPagePosition();
        
        buildingInfo.Show();
        
        buildingInfo.gameObject.SetActive(true);
        
        buildingInfo.SetupForBuilding(_building);
        
        yield return StartCoroutine( 
            EaseInOutGUI(buildingInfo.gameObject, _buildingInfoOnPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        currentState = GUIStates.BuildingInfo;
    }

    /// <summary>
    /// Blocked every frame of the slide, not just once.
    /// </summary>
    void ShowingBuildingInfo_Update(){
        gameCamera.BlockInput();
    }
    
    void BuildingInfo_EnterState(){
        gameCamera.BlockInput();
    }

    /// <summary>
    /// The building GUI is refreshed every frame while it rests, before the exit checks.
    /// </summary>
    void BuildingInfo_Update(){
        
        buildingInfo.UpdateBuildingGUI();
        
        // A normal exit returns early and skips that frame's BlockInput; a force exit falls
        // through and still blocks.
        if(_exitBuildingInfo){
            currentState = GUIStates.HidingBuildingInfo;
            _exitBuildingInfo = false;
            return;
        }
        
        if(_forceExitState){
            currentState = GUIStates.HidingBuildingInfo;
            _forceExitState = false;
        }
        
        gameCamera.BlockInput();
    }
    
    void BuildingInfo_ExitState(){
        
    }
    
    IEnumerator HidingBuildingInfo_EnterState(){
        buildingInfo.Hide();
        
        yield return StartCoroutine( 
            EaseInOutGUI(buildingInfo.gameObject, _buildingInfoOffPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        buildingInfo.gameObject.SetActive(false);
        // Input comes back only once the slide has finished and the panel is off.
        gameCamera.AllowInput();
        currentState = GUIStates.Default;
    }
    
    void HidingBuildingInfo_Update(){
        gameCamera.BlockInput();
    }
    
    /*
     * 
     * Room to character
     * 
     */
    IEnumerator RoomInfoToActorInfo_EnterState(){
        
        // The actor panel slides in from wherever it last stood; its position is not reset first.
        characterInfo.SetupForActor(_actor);
        characterInfo.gameObject.SetActive(true);
        
        roomInfo.Hide();
        
        // Not awaited: both slides share a duration, so the wait below covers both and they end
        // together.
        StartCoroutine(
            EaseInOutGUI(roomInfo.gameObject, _roomInfoOffPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        yield return StartCoroutine(
            EaseInOutGUI(characterInfo.gameObject, _characterInfoOnPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        // Turned off after both slides, so it stays visible while sliding away.
        roomInfo.gameObject.SetActive(false);
        
        currentState = GUIStates.ActorInfo;
        
    }
    
    void RoomInfoToActorInfo_ExitState(){
        
    }
    
    /*
     * 
     * Character to room
     * 
     */
    
    IEnumerator ActorInfoToRoomInfo_EnterState(){

        // Set up before activation so it shows the current _room, which UpdateRoomReference may
        // have changed.
        roomInfo.SetupForRoom(_room);
        roomInfo.gameObject.SetActive(true);
        roomInfo.Show();

        // Not awaited: the actor panel slides away while room info slides in over the same
        // duration.
        StartCoroutine(
            EaseInOutGUI(characterInfo.gameObject, _characterInfoOffPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        yield return StartCoroutine( 
            EaseInOutGUI(roomInfo.gameObject, _roomInfoOnPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        characterInfo.gameObject.SetActive(false);
        
        currentState = GUIStates.RoomInfo;
    }
    
    void ActorInfoToRoomInfo_ExitState(){
        
    }
    

    /*
     * 
     * Hire Info
     * 
     */
    
    IEnumerator ShowingHireInfo_EnterState(){
        // Camera input stays blocked until a later state allows it again.
        _hireInfoOffPosition = GUIUtils.GetDefaultRightPagePosition();
        
        gameCamera.BlockInput();
        
        hireInfo.Show();
        
        hireInfo.gameObject.SetActive(true);
        
        // Uses the room and slot stored by RoomSelected or UpdateRoomReference and ShowHireInfo.
        hireInfo.SetupForRoom(_room, _slot);
        
        // Hire info replaces the room panel; the room panel slides away at the same time and is
        // turned off once both finish.
        roomInfo.Hide();
        StartCoroutine( 
            EaseInOutGUI(roomInfo.gameObject, _roomInfoOffPosition, _pageMoveTime, EasingType.Quadratic)
        );
        yield return StartCoroutine( 
            EaseInOutGUI(hireInfo.gameObject, _hireInfoOnPosition, _pageMoveTime, EasingType.Quadratic)
        );
        roomInfo.gameObject.SetActive(false);
        
        currentState = GUIStates.HireInfo;
    }

    void ShowingHireInfo_ExitState(){
        
    }
    
    void HireInfo_EnterState(){

    }

    /// <summary>
    /// Checked in order, so a force exit wins: HidingHireInfoForced goes straight to Default
    /// without bringing the room panel back.
    /// </summary>
    void HireInfo_Update(){
        
        hireInfo.UpdateHireGUI();
        
        if(_exitHireInfo){
            currentState = GUIStates.HidingHireInfo;
            _exitHireInfo = false;
        }
        
        if(_forceExitState){
            currentState = GUIStates.HidingHireInfoForced;
            _forceExitState = false;
        }
    }
    
    void HireInfo_ExitState(){
    }
    
    /// <summary>
    /// The reverse of the show: the room panel is turned back on and slides in while hire info
    /// slides out, ending in RoomInfo.
    /// </summary>
    IEnumerator HidingHireInfo_EnterState(){
     
        hireInfo.Hide();
        roomInfo.gameObject.SetActive(true);
        roomInfo.Show();
        
        StartCoroutine(
            EaseInOutGUI(hireInfo.gameObject, _hireInfoOffPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        yield return StartCoroutine( 
            EaseInOutGUI(roomInfo.gameObject, _roomInfoOnPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        hireInfo.gameObject.SetActive(false);
        
        currentState = GUIStates.RoomInfo;
        
    }
    
    /// <summary>
    /// Used when another panel was requested; it only slides hire info away and hands control to
    /// Default.
    /// </summary>
    IEnumerator HidingHireInfoForced_EnterState(){
     
        hireInfo.Hide();
        
        yield return StartCoroutine( 
            EaseInOutGUI(hireInfo.gameObject, _hireInfoOffPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        hireInfo.gameObject.SetActive(false);
        
        currentState = GUIStates.Default;
        
    }
    
    
    /*
     * 
     * Objectives info popup
     * 
     */
    

    
    IEnumerator ShowingObjectivesInfo_EnterState(){
        gameCamera.BlockInput();
        
        _objectivesInfoOffPosition = GUIUtils.GetDefaultRightPagePosition();
        
        objectivesInfo.Show();
        
        // Filled before the object is activated and slid in.
        objectivesInfo.SetupObjectivesInfo();
        
        objectivesInfo.gameObject.SetActive(true);
        
        yield return StartCoroutine( 
            EaseInOutGUI(objectivesInfo.gameObject, _objectivesInfoOnPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        currentState = GUIStates.ObjectivesInfo;
    }

    void ShowingObjectivesInfo_ExitState(){
    }
    
    void ObjectivesInfo_EnterState(){
    }

    /// <summary>
    /// Both flags lead to the same hide; the force exit is checked last and clears its own flag.
    /// </summary>
    void ObjectivesInfo_Update(){
        if(_exitObjectives){
            currentState = GUIStates.HidingObjectivesInfo;
            _exitObjectives = false;
        }
        
        if(_forceExitState){
            currentState = GUIStates.HidingObjectivesInfo;
            _forceExitState = false;
        }
        
    }
    
    void ObjectivesInfo_ExitState(){
    }
    
    IEnumerator HidingObjectivesInfo_EnterState(){
     
        objectivesInfo.Hide();
        
        yield return StartCoroutine( 
            EaseInOutGUI(objectivesInfo.gameObject, _objectivesInfoOffPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        
        // Input and deactivation are handled by HidingObjectivesInfo_ExitState, which runs when
        // this change leaves the hiding state.
        currentState = GUIStates.Default;
    }
    
    /// <summary>
    /// Deactivating only when the hide state is left keeps the panel visible for its whole slide.
    /// </summary>
    void HidingObjectivesInfo_ExitState(){
        gameCamera.AllowInput();
        objectivesInfo.gameObject.SetActive(false);
    }
    
    /*
     * 
     * Mint info popup
     * 
     */
    
    IEnumerator ShowingMintInfo_EnterState(){
        // Blocked before setup so the camera takes no input during the slide.
        gameCamera.BlockInput();
        
        _mintInfoOffPosition = GUIUtils.GetDefaultRightPagePosition();
        
        mintInfo.SetupMintInfo();
        
        mintInfo.Show();
        
        mintInfo.gameObject.SetActive(true);
        
        yield return StartCoroutine( 
            EaseInOutGUI(mintInfo.gameObject, _mintInfoOnPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        currentState = GUIStates.MintInfo;
    }

    void ShowingMintInfo_ExitState(){
    }
    
    void MintInfo_EnterState(){
    }

    /// <summary>
    /// Same pattern as objectives: either a normal or a forced exit hides the panel and returns to
    /// Default.
    /// </summary>
    void MintInfo_Update(){
        if(_exitMintInfo){
            currentState = GUIStates.HidingMintInfo;
            _exitMintInfo = false;
        }
        
        if(_forceExitState){
            currentState = GUIStates.HidingMintInfo;
            _forceExitState = false;
        }
        
    }
    
    void MintInfo_ExitState(){
    }
    
    IEnumerator HidingMintInfo_EnterState(){
     
        mintInfo.Hide();
        
        yield return StartCoroutine( 
            EaseInOutGUI(mintInfo.gameObject, _mintInfoOffPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        currentState = GUIStates.Default;
    }
    
    /// <summary>
    /// Input returns and the panel turns off only after the slide, when the hiding state is left.
    /// </summary>
    void HidingMintInfo_ExitState(){
        gameCamera.AllowInput();
        mintInfo.gameObject.SetActive(false);
    }
    
    /*
     * 
     * Dialogue popup
     * 
     */
    
    void Dialogue_EnterState(){
        
        // Dialogue is not animated: the popup is placed on-screen at once and shown.
        gameCamera.BlockInput();
        
        _dialogueOffPosition = GUIUtils.GetDefaultRightPagePosition();
        
        // The position is set directly instead of slid.
        dialoguePopup.transform.localPosition = _dialogueOnPosition;
        
        dialoguePopup.gameObject.SetActive(true);
        
        dialoguePopup.ShowDialogue();
    }
    
    /// <summary>
    /// Input is blocked again every frame, so camera input cannot come back during the dialogue.
    /// </summary>
    void Dialogue_Update(){
        gameCamera.BlockInput();
        if(_exitDialogue){
            currentState = GUIStates.HidingDialogue;
            _exitDialogue = false;
        } 
    }
    
    /// <summary>
    /// The popup is moved off-screen at once; it stays active until Default_EnterState turns it
    /// off.
    /// </summary>
    IEnumerator HidingDialogue_EnterState(){
        dialoguePopup.transform.localPosition = _dialogueOffPosition;
        // A fixed half-second pause before input is allowed and the state returns to Default.
        yield return new WaitForSeconds(0.5f);
        gameCamera.AllowInput();
        
        currentState = GUIStates.Default;
    }
    
    /// <summary>
    /// Keeps input blocked during that pause.
    /// </summary>
    void HidingDialogue_Update(){
        gameCamera.BlockInput();
    }
    
    /*
     * 
     * Trade info
     * 
     */
    
    
    IEnumerator ShowingTradeInfo_EnterState(){
        // Input stays blocked until HidingTradeInfo_ExitState allows it again.
        gameCamera.BlockInput();
        
        _tradeInfoOffPosition = GUIUtils.GetDefaultRightPagePosition();
        
        tradeInfo.Show();
        
        tradeInfo.SetupTradeInfo();
        
        tradeInfo.gameObject.SetActive(true);
        
        yield return StartCoroutine( 
            EaseInOutGUI(tradeInfo.gameObject, _tradeInfoOnPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        currentState = GUIStates.TradeInfo;
    }

    void ShowingTradeInfo_ExitState(){
    }
    
    void TradeInfo_EnterState(){
    }

    /// <summary>
    /// Same exit pattern as mint and objectives; a forced exit from another request also leads to
    /// HidingTradeInfo.
    /// </summary>
    void TradeInfo_Update(){
        if(_exitTradeInfo){
            currentState = GUIStates.HidingTradeInfo;
            _exitTradeInfo = false;
        }
        
        if(_forceExitState){
            currentState = GUIStates.HidingTradeInfo;
            _forceExitState = false;
        }
        
    }
    
    void TradeInfo_ExitState(){
    }
    
    IEnumerator HidingTradeInfo_EnterState(){
     
        tradeInfo.Hide();
        
        yield return StartCoroutine( 
            EaseInOutGUI(tradeInfo.gameObject, _tradeInfoOffPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        
        currentState = GUIStates.Default;
    }
    
    /// <summary>
    /// Input and deactivation wait until the hiding state is left, after the slide.
    /// </summary>
    void HidingTradeInfo_ExitState(){
        gameCamera.AllowInput();
        tradeInfo.gameObject.SetActive(false);
    }
    
    
    /*
     * 
     * Level complete info
     * 
     */
    
    IEnumerator ShowingLevelCompleteInfo_EnterState(){
        gameCamera.BlockInput();
        
        _levelCompleteInfoOffPosition = GUIUtils.GetDefaultRightPagePosition();
        
        levelCompleteInfo.gameObject.SetActive(true);
        // Unlike the other panels, this one is moved off-screen before sliding, so it always comes
        // in from the right page position.
        levelCompleteInfo.transform.localPosition = _levelCompleteInfoOffPosition;
        
        levelCompleteInfo.SetupLevelCompleteScreen(mission);
        
        yield return StartCoroutine( 
            EaseInOutGUI(levelCompleteInfo.gameObject, _levelCompleteInfoOnPosition, _pageMoveTime, EasingType.Quadratic)
        );
        
        currentState = GUIStates.LevelCompleteInfo;
    }
    
    void LevelCompleteInfo_EnterState(){

    }

    /// <summary>
    /// No handler here moves out of LevelCompleteInfo, so once shown the panel stays up.
    /// </summary>
    void LevelCompleteInfo_Update(){

    }
    
    void LevelCompleteInfo_ExitState(){
        
    }
    
    /*
     * 
     * Debug
     * 
     */
    
    private GUIStyle _debugStyle;
    
    public void OnGUI(){
        
        // Draws only in debug builds and while this behaviour's useGUI is on.
        if(!Debug.isDebugBuild || ! useGUI){
            return;
        }
        
        // The style is built lazily on the first call and reused after that.
        if(_debugStyle == null){
            _debugStyle = new GUIStyle("label");
            _debugStyle.normal.textColor = new Color(1f,1f,1f,0.8f);
            _debugStyle.fontSize = 12;
            _debugStyle.alignment = TextAnchor.UpperCenter;
        }
        
        Vector2 position = guiCamera.WorldToScreenPoint(transform.position);
        // Only the horizontal screen position is used; the label always sits 30 pixels from the
        // top.
        position.y = 30;
            
        // The 400-wide rect starts 200 left of the controller's screen x, so the label is centred
        // on it.
        GUI.Label(new Rect(position.x-200f, position.y, 400, 40), "GUI State : "+currentState, _debugStyle);
        
    }
}
