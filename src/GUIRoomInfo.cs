/*
 * Show caches the controllers and opens the page in Idle, and SetupForRoom binds the room whose
 * data Idle then redraws every frame. Show therefore has to run before any button handler, and
 * SetupForRoom before the first Idle update. The description buttons only raise flags, which the
 * state updates act on, so a page flip starts only from a settled state. Sell and upgrade move to
 * a popup state and wait; PopupYes, PopupNo and PopupOK then act according to which popup state is
 * current.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The room page: the room's name, its workers by slot (an empty slot opens hiring, a filled one
/// shows the worker), the description page, and sell, upgrade and repair. Selling and upgrading
/// ask first through the yes/no popup. Idle is the plain page that accepts input.
/// </summary>
public class GUIRoomInfo : StateMachineBehaviourEx
{
    public GameObject roomPage;
    public GUIRoomDescription descriptionPage;
    public tk2dTextMesh roomNameText;

    // One button and label per worker slot, in slot order; buttons send WorkerButtonPressed.
    public tk2dButton[] workerButtons;
    public tk2dTextMesh[] workerTexts;

    public tk2dButton sellButton;
    public tk2dButton upgradeButton;
    public tk2dButton repairButton;

    public GUIHelpOverlay roomHelpOverlay;

    private Room _room;
    private GUIController _guiController;
    private SelectionController _selectionController;
    private Mission _mission;

    /// <summary>
    /// All four positions start at the origin with z = -10. The first Show sets the x of the two
    /// offscreen positions, description at -1500 and room page at 1500, each passed through
    /// GUIUtils.ConvertXPosition.
    /// </summary>
    private Vector3 _descriptionOffscreenPosition = new Vector3(0f, 0f, -10f);
    private Vector3 _descriptionOnscreenPosition = new Vector3(0f, 0f, -10f);
    private Vector3 _roomPageOffscreenPosition = new Vector3(0f, 0f, -10f);
    private Vector3 _roomPageOnscreenPosition = new Vector3(0f, 0f, -10f);
    /// <summary>
    /// Seconds each slide takes; both pages move together over this same time.
    /// </summary>
    private float _descriptionMoveTime = 0.5f;

    /// <summary>
    /// These requests are set by the description buttons and cleared by the state that acts on
    /// them.
    /// </summary>
    private bool _showDescription;
    private bool _hideDescription;

    public void Show()
    {
        // Runs only on the first Show, because later calls find _guiController already set.
        if (_guiController == null)
        {
            _guiController = Mission.GetGUIController();
            _mission = Mission.GetMission();
            _selectionController = _mission.GetComponent<SelectionController>();
            _descriptionOffscreenPosition.x = GUIUtils.ConvertXPosition(-1500f);
            _roomPageOffscreenPosition.x = GUIUtils.ConvertXPosition(1500f);
        }

        // Clears requests left over from an earlier showing, which would otherwise flip the page
        // as soon as it reopens.
        _showDescription = false;
        _hideDescription = false;
        currentState = GUIRoomInfoStates.Idle;
        AudioController.Play("Page_Slide");
    }

    public void Hide()
    {
        // Both popups are hidden because an upgrade may be waiting on either the yes/no popup or
        // the cannot-afford message.
        if ((GUIRoomInfoStates)currentState == GUIRoomInfoStates.SellPopup ||
            (GUIRoomInfoStates)currentState == GUIRoomInfoStates.UpgradePopup)
        {
            _guiController.yesNoPopup.HidePopup();
            _guiController.messagePopup.HidePopup();
        }

        currentState = GUIRoomInfoStates.Hidden;
        AudioController.Play("Book_Close");
        roomHelpOverlay.Hide();
    }

    public void SetupForRoom(Room room)
    {
        _room = room;
        UpdateRoomGUI();
    }

    private void UpdateRoomGUI()
    {
        roomNameText.text = _room.roomData.displayName;
        roomNameText.Commit();

        for (int i = 0; i < workerButtons.Length; i++)
        {
            // Buttons beyond the room's slot count are hidden. For example, three buttons and a
            // two-slot room leave the third button inactive.
            bool hasSlot = i < _room.workers.Length;
            workerButtons[i].gameObject.SetActive(hasSlot);
            if (!hasSlot)
            {
                continue;
            }

            // An empty slot reads "Hire Worker"; a worker whose name is null or empty reads
            // "Unnamed".
            string label = "Hire Worker";
            ActorBehaviour worker = _room.workers[i];
            if (worker != null)
            {
                label = "Unnamed";
                if (worker.actorData.actorName != null && worker.actorData.actorName != string.Empty)
                {
                    label = worker.actorData.actorName;
                }
            }

            // The text is set and committed only when it changes, since this runs on every Idle
            // frame.
            if (workerTexts[i].text != label)
            {
                workerTexts[i].text = label;
                workerTexts[i].Commit();
            }
        }

        sellButton.gameObject.SetActive(_room.isSellable);
        // Shown only when there is a parent building and it allows the upgrade;
        // UpgradeButtonPressed repeats the same test.
        upgradeButton.gameObject.SetActive(_room.parentBuilding != null && _room.parentBuilding.GetCanUpgrade(_room));
        repairButton.gameObject.SetActive(_room.needsRepair);
    }

    /*
     *
     * Buttons
     *
     */

    public void CloseButtonPressed()
    {
        // Closing works only from Idle, so it is ignored during a slide, on the description page
        // or while a popup is open.
        if ((GUIRoomInfoStates)currentState != GUIRoomInfoStates.Idle)
        {
            return;
        }

        _selectionController.HideRoomInfo();
    }

    public void HelpButtonPressed()
    {
        roomHelpOverlay.Show();
    }

    public void DescriptionButtonPressed()
    {
        if ((GUIRoomInfoStates)currentState == GUIRoomInfoStates.Idle)
        {
            _showDescription = true;
        }
    }

    public void DescriptionCloseButtonPressed()
    {
        if ((GUIRoomInfoStates)currentState == GUIRoomInfoStates.Description)
        {
            _hideDescription = true;
        }
    }

    private void WorkerButtonPressed(tk2dButton origin)
    {
        if ((GUIRoomInfoStates)currentState != GUIRoomInfoStates.Idle)
        {
            return;
        }

        // The slot is the button's index in workerButtons. A button not in the array gives -1, and
        // a slot past the room's worker array is ignored.
        int slot = System.Array.IndexOf(workerButtons, origin);
        if (slot < 0 || slot >= _room.workers.Length)
        {
            return;
        }

        if (_room.workers[slot] == null)
        {
            _guiController.ShowHireInfo(slot);
        }
        else
        {
            _selectionController.ExternalShowActorInfo(_room.workers[slot]);
        }
    }

    public void SellButtonPressed()
    {
        // Both conditions are checked again here, because a press can arrive after the state or
        // the room has changed.
        if ((GUIRoomInfoStates)currentState != GUIRoomInfoStates.Idle || !_room.isSellable)
        {
            return;
        }

        _guiController.yesNoPopup.ShowPopup("Sell Room?",
            "Are you sure you want to sell this room? Its workers will be dismissed.",
            gameObject);
        currentState = GUIRoomInfoStates.SellPopup;
    }

    public void UpgradeButtonPressed()
    {
        if ((GUIRoomInfoStates)currentState != GUIRoomInfoStates.Idle ||
            _room.parentBuilding == null || !_room.parentBuilding.GetCanUpgrade(_room))
        {
            return;
        }

        // The popup state is set before the affordability check, so the cannot-afford message also
        // blocks the other buttons. PopupOK and Hide can then return the page to Idle or close
        // that message.
        RoomData upgrade = _room.roomData.roomUpgrade;
        currentState = GUIRoomInfoStates.UpgradePopup;

        if (!_mission.CanAffordTransaction(upgrade.purchaseCost))
        {
            _guiController.messagePopup.ShowPopup("Upgrade Unsuccessful",
                "You cannot afford to upgrade this room.", gameObject);
            return;
        }

        _guiController.yesNoPopup.ShowPopup("Upgrade Room?",
            "Are you sure you want to upgrade this room to " + upgrade.displayName + " for " + upgrade.purchaseCost.ToString() + " coins?",
            gameObject);
    }

    public void RepairButtonPressed()
    {
        if ((GUIRoomInfoStates)currentState != GUIRoomInfoStates.Idle || !_room.needsRepair)
        {
            return;
        }

        // Refreshes the page at once instead of waiting for the next Idle frame.
        _room.Repair();
        UpdateRoomGUI();
    }

    private void PopupYes()
    {
        _guiController.yesNoPopup.HidePopup();

        if ((GUIRoomInfoStates)currentState == GUIRoomInfoStates.SellPopup)
        {
            // The state leaves SellPopup before the sale, so the page no longer counts as waiting
            // on a popup while it is closed.
            currentState = GUIRoomInfoStates.Hidden;
            DoSell();
        }
        else if ((GUIRoomInfoStates)currentState == GUIRoomInfoStates.UpgradePopup)
        {
            // The page returns to Idle before the upgrade and stays open, rebound to the new room.
            currentState = GUIRoomInfoStates.Idle;
            DoUpgrade();
        }
    }

    private void PopupNo()
    {
        _guiController.yesNoPopup.HidePopup();
        // Declining changes nothing and returns to Idle.
        currentState = GUIRoomInfoStates.Idle;
    }

    private void PopupOK()
    {
        // Only the cannot-afford message uses OK, so this ends an upgrade attempt.
        _guiController.messagePopup.HidePopup();
        currentState = GUIRoomInfoStates.Idle;
    }

    private void DoSell()
    {
        // Every filled slot's worker is fired before the room is sold; empty slots are skipped.
        for (int i = 0; i < _room.workers.Length; i++)
        {
            if (_room.workers[i] != null)
            {
                _room.workers[i].FireActor();
            }
        }

        _room.parentBuilding.SellRoom(_room);
        _selectionController.HideRoomInfo();
    }

    private void DoUpgrade()
    {
        // The cost is read from the current room's data before UpgradeRoom replaces the room.
        int cost = _room.roomData.roomUpgrade.purchaseCost;

        AudioController.Play("Building_Create");
        Room newRoom = _room.parentBuilding.UpgradeRoom(_room);
        // If UpgradeRoom returns null, nothing is charged and the page stays on the old room.
        if (newRoom == null)
        {
            return;
        }
        _mission.CoinsLost(cost);

        // The old room is gone: point the GUI, the camera and this page at the new one.
        _guiController.UpdateRoomReference(newRoom);
        SelectableRoom selectableRoom = newRoom.GetComponent<SelectableRoom>();
        if (selectableRoom != null)
        {
            Mission.GetGameCamera().SetRoomValues(selectableRoom);
        }
        // Rebinds _room and redraws the page for the new room.
        SetupForRoom(newRoom);
    }

    /*
     *
     * States
     *
     */

    void Idle_EnterState()
    {
        // Snaps both pages into place without a slide and deactivates the description, whether
        // entered from Show or after hiding the description.
        descriptionPage.transform.localPosition = _descriptionOffscreenPosition;
        descriptionPage.gameObject.SetActive(false);

        roomPage.transform.localPosition = _roomPageOnscreenPosition;
        roomPage.SetActive(true);
    }

    void Idle_Update()
    {
        // Returns straight away, so the room page is not redrawn on the frame its slide begins.
        if (_showDescription)
        {
            _showDescription = false;
            currentState = GUIRoomInfoStates.ShowingDescription;
            return;
        }

        UpdateRoomGUI();
    }

    IEnumerator ShowingDescription_EnterState()
    {
        AudioController.Play("Page_Flip");

        // The description is activated and filled before it slides in.
        descriptionPage.gameObject.SetActive(true);
        descriptionPage.SetupForRoom(_room);

        StartCoroutine(GUIController.EaseInOutGUI(roomPage, _roomPageOffscreenPosition, _descriptionMoveTime, EasingType.Quadratic));
        // Only the description slide is awaited. The room page slide runs over the same time, so
        // both finish together.
        yield return StartCoroutine(GUIController.EaseInOutGUI(descriptionPage.gameObject, _descriptionOnscreenPosition, _descriptionMoveTime, EasingType.Quadratic));

        // Description is entered only after the slide ends, so its close button is ignored while
        // the page moves.
        currentState = GUIRoomInfoStates.Description;
    }

    void Description_Update()
    {
        if (_hideDescription)
        {
            _hideDescription = false;
            currentState = GUIRoomInfoStates.HidingDescription;
        }
    }

    IEnumerator HidingDescription_EnterState()
    {
        AudioController.Play("Page_Flip");

        StartCoroutine(GUIController.EaseInOutGUI(roomPage, _roomPageOnscreenPosition, _descriptionMoveTime, EasingType.Quadratic));
        yield return StartCoroutine(GUIController.EaseInOutGUI(descriptionPage.gameObject, _descriptionOffscreenPosition, _descriptionMoveTime, EasingType.Quadratic));

        // Entering Idle snaps both positions again and deactivates the description.
        currentState = GUIRoomInfoStates.Idle;
    }
}
