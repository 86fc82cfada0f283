/*
 * Hiring page for one room slot. SetupForRoom stores the room and slot, then has hireList rebuild
 * itself, which calls ShowSelectedActor for its first entry. The focused actor's own object is
 * moved into this page for display and moved back afterwards. A hire press, if affordable, only
 * sets a flag and closes the page; the hire itself happens in HideActor, 0.5 s after Hide. While
 * the "cannot afford" popup is open, _popupActive blocks closing, hiring and selection until
 * PopupOK clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIHireInfo : MonoBehaviour 
{
    private Room _room;
    private int _slot;

    private GUIController _guiController;

    public GUIHireList hireList;

    private ActorBehaviour _focusedActor;
    private ActorBehaviour _previousFocusedActor;

    /// <summary>
    /// Local position of the focused actor inside this page, where it is drawn at double scale.
    /// </summary>
    private Vector3 actorOnscreenPosition = new Vector3(-340f, 200f, -10f);
    private Actors _actorController;

    public tk2dButton hireButton;
    public tk2dTextMesh hireCostText;
    public tk2dTextMesh wagesText;

    public GameObject hireDetailsGameObject;

    private Mission _mission;

    private bool _popupActive;

    public GUIHelpOverlay hireHelpOverlay;

    /// <summary>
    /// Set by an affordable hire press so that the delayed HideActor performs the hire.
    /// </summary>
    private bool _hireOnExit;

    private void Start () 
    {
        _mission = Mission.GetMission();
        _guiController = Mission.GetGUIController();
        _actorController = Mission.GetActorController();

        transform.localPosition = GUIUtils.GetDefaultRightPagePosition();
        hireDetailsGameObject.SetActive(false);
    }

    public void SetupForRoom(Room room, int slot)
    {
        _room = room;
        _slot = slot;

        _focusedActor = null;
        _previousFocusedActor = null;

        hireList.SetupForRoom(room);
    }

    public void Show()
    {
        hireList.AllowButtonInput();
        AudioController.Play("Page_Slide");
    }

    public void Hide()
    {
        hireButton.enabled = true;

        hireList.BlockButtonInput();

        _guiController.HideHireInfo();

        AudioController.Play("Book_Close");

        hireHelpOverlay.Hide();

        // Invoke runs HideActor after 0.5 s; the check keeps a second Hide within that window from
        // scheduling it twice.
        if (IsInvoking("HideActor") == false)
        {
            Invoke("HideActor", 0.5f);
        }
    }

    public void UpdateHireGUI()
    {
        hireList.UpdateListMovement();
    }

    public void CloseButtonPressed()
    {
        if (_popupActive == true)
        {
            return;
        }

        Hide();
    }

    /// <summary>
    /// Returns false and changes nothing while the popup is open or when actor is already focused.
    /// Otherwise the old focus becomes _previousFocusedActor and ShowingActor swaps the two.
    /// </summary>
    public bool ShowSelectedActor(ActorBehaviour actor)
    {
        if (_popupActive == true)
        {
            return false;
        }

        if (_focusedActor == null)
        {
            _focusedActor = actor;
            ShowingActor();
        }
        else
        {
            if (_focusedActor == actor)
            {
                return false;
            }

            _previousFocusedActor = _focusedActor;
            _focusedActor = actor;
            
            ShowingActor();
        }

        return true;
    }

    private void HireButtonPressed(tk2dButton origin)
    {
        if (_popupActive == true)
        {
            return;
        }

        if (_mission.CanAffordTransaction(_focusedActor.actorData.hireCost) == false)
        {
            _guiController.messagePopup.ShowPopup("Hire Unsuccessful", "You cannot afford to hire this worker", gameObject);
            _popupActive = true;
            return;
        }

        _hireOnExit = true;
        Hide();
    }

    private void PopupOK()
    {
        _guiController.messagePopup.HidePopup();
        _popupActive = false;
    }

    public void HelpButtonPressed()
    {
        hireHelpOverlay.Show();
    }

    /// <summary>
    /// Reparents the focused actor under this page on the GUI layer and fills the texts; for
    /// example, a hire cost of 15 shows "Hire Cost : 15 p". It then returns the previous actor:
    /// inactive, on the Actors layer, parented back to the actor controller, parked at (-2000,
    /// -2000, 20) and at scale 1.
    /// </summary>
    private void ShowingActor()
    {
        hireList.BlockButtonInput();
        hireButton.enabled = true;

        _focusedActor.gameObject.SetActive(true);
        MPUtils.SetLayerRecursively(_focusedActor.gameObject, LayerMask.NameToLayer("GUI"));
        _focusedActor.transform.parent = gameObject.transform;
        _focusedActor.transform.localPosition = actorOnscreenPosition;
        _focusedActor.gameObject.transform.localScale = new Vector3 (2f, 2f, 2f);
        _focusedActor.boneAnimation.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

        hireDetailsGameObject.SetActive(true);
        hireCostText.text = "Hire Cost : " + _focusedActor.actorData.hireCost.ToString() +  " p";
        hireCostText.Commit();

        wagesText.text = "Wage : " + _focusedActor.actorData.wage.ToString() + " p";
        wagesText.Commit();

        if (_previousFocusedActor != null)
        {
            _previousFocusedActor.gameObject.SetActive(false);
            MPUtils.SetLayerRecursively(_previousFocusedActor.gameObject, LayerMask.NameToLayer("Actors"));
            _previousFocusedActor.transform.parent = _actorController.gameObject.transform;
            _previousFocusedActor.transform.position = new Vector3(-2000f, -2000f, 20f);
            _previousFocusedActor.gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);

            _previousFocusedActor = null;
        }
    }

    /// <summary>
    /// Returns the focused actor the same way ShowingActor returns the previous one. HireActor
    /// reads _focusedActor, so it has to run before the field is cleared.
    /// </summary>
    public void HideActor()
    {
        if (_focusedActor != null)
        {
            _focusedActor.gameObject.SetActive (false);
            MPUtils.SetLayerRecursively(_focusedActor.gameObject, LayerMask.NameToLayer("Actors"));
            _focusedActor.transform.position = new Vector3 (-2000f, -2000f, 20f);
            _focusedActor.transform.parent = _actorController.gameObject.transform;
            _focusedActor.gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
        }

        if (_hireOnExit)
        {
            _hireOnExit = false;
            HireActor();
        }

        _focusedActor = null;
    }

    /// <summary>
    /// Assigns the actor to the stored room and slot, refreshes the actor list and deducts the hire
    /// cost.
    /// </summary>
    private void HireActor()
    {
        AudioController.Play("Hire_Worker");
        _focusedActor.HireActor(_room, _slot);
        _actorController.RefreshActorList();
        
        _mission.CoinsLost(_focusedActor.actorData.hireCost);
    }

    public void ShowDescription()
    {
        hireDetailsGameObject.SetActive(true);
    }

    public void HideDescription()
    {
        hireDetailsGameObject.SetActive(false);
    }
}
