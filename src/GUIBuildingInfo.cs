/*
 * Drives the room-purchase page for a selected building. SetupForBuilding fills the
 * GUIBuildingList and shows the first room's name and description, list clicks come back through
 * ShowSelectedRoomData, and the purchase button goes through an affordability check and a yes/no
 * confirmation before DoPurchase runs. One _popupActive flag is shared by the selection, close and
 * purchase handlers: while it is set they do nothing, and only the popup answers or Hide clear it.
 * Start must run before the other methods because it caches the mission, GUI, selection and
 * building controllers they use.
 */
using UnityEngine;

public class GUIBuildingInfo : MonoBehaviour
{
    // Members.
    private Building _building;
    private SelectionController _selectionController;

    // Controls references.
    public GUIBuildingList buildingList;
    public tk2dTextMesh purchaseRoomNameText;
    public tk2dTextMesh purchaseRoomDescriptionText;
    public GameObject roomDescriptionGameObject;

    private Mission _mission;
    private RoomData _focusedRoomData;
    private GUIController _guiController;
    private GameCameraBehaviour gameCameraBehaviour;
    /// <summary>
    /// True while a message or yes/no popup opened by PurchaseButtonPressed is on screen; PopupYes,
    /// PopupNo, PopupOK and Hide set it back to false.
    /// </summary>
    private bool _popupActive = false;
    Buildings _buildingController;
    public GUIHelpOverlay buildingHelpOverlay;

    void Start()
    {
        // Store a reference to the GUI controller.
        _guiController = Mission.GetGUIController();
        _mission = Mission.GetMission();
        _selectionController = _mission.GetComponent<SelectionController>();
        _buildingController = Mission.GetBuildingController();
        gameCameraBehaviour = Mission.GetGameCamera();

        // Disable ourselves on startup.
        transform.localPosition = GUIUtils.GetDefaultRightPagePosition();
        roomDescriptionGameObject.SetActive(false);
    }

    public void SetupForBuilding(Building building)
    {
        _building = building;
        // Cleared first; it stays null when the new building offers no room that fits.
        _focusedRoomData = null;

        // The list must be filled before displayedRoomCount and entryArray[0] are read below,
        // since this call sets both.
        buildingList.SetupForBuilding(_building);

        // Select the first room by default.
        if (buildingList.displayedRoomCount > 0)
        {
            // The list marks entry 0 as selected, so showing its data keeps the description in
            // step with the highlighted row.
            ShowSelectedRoomData(buildingList.entryArray[0].GetRoomData());
        }
        else
        {
            roomDescriptionGameObject.SetActive(false);
        }
    }

    public void Show()
    {
        AudioController.Play("Page_Slide");
    }

    public void Hide()
    {
        _guiController.yesNoPopup.HidePopup();
        _popupActive = false;
        AudioController.Play("Book_Close");
        buildingHelpOverlay.Hide();
    }

    public void UpdateBuildingGUI()
    {
        buildingList.UpdateListMovement();
    }

    /// <summary>
    /// Returns false and changes nothing while a popup is open, which tells GUIBuildingList to
    /// leave its highlight alone; otherwise it stores the room, shows the panel and commits both
    /// text meshes so the new text appears.
    /// </summary>
    public bool ShowSelectedRoomData(RoomData roomData)
    {
        if (_popupActive)
        {
            return false;
        }

        _focusedRoomData = roomData;
        buildingList.BlockButtonInput();
        roomDescriptionGameObject.SetActive(true);

        purchaseRoomNameText.text = _focusedRoomData.displayName;
        purchaseRoomNameText.Commit();

        purchaseRoomDescriptionText.text = _focusedRoomData.GetPurchaseDescription();
        purchaseRoomDescriptionText.Commit();
        return true;
    }

    public void CloseButtonPressed()
    {
        if (_popupActive)
        {
            return;
        }

        buildingList.BlockButtonInput();
        _selectionController.HideBuildingInfo();
    }

    private void PurchaseButtonPressed(tk2dButton origin)
    {
        if (_popupActive)
        {
            return;
        }

        // An unaffordable room gets a one-button message instead of the confirmation, and the flag
        // still blocks input until PopupOK clears it.
        if (!_mission.CanAffordTransaction(_focusedRoomData.purchaseCost))
        {
            _guiController.messagePopup.ShowPopup("Purchase Unsuccessful",
                "You cannot afford to purchase this room.", gameObject);
            _popupActive = true;
            return;
        }

        // Example: a purchaseCost of 150 produces the question ending "for 150 coins?".
        _guiController.yesNoPopup.ShowPopup("Purchase Room?",
            "Are you sure you want to purchase this room for " + _focusedRoomData.purchaseCost.ToString() + " coins?",
            gameObject);

        _popupActive = true;
        buildingList.BlockButtonInput();
    }

    /// <summary>
    /// The room is added to the building before the coins are taken, and the building controller's
    /// room array is refreshed last, after the building has changed.
    /// </summary>
    private void DoPurchase()
    {
        AudioController.Play("Building_Create");
        _building.PurchaseRoomWithData(_focusedRoomData);
        _mission.CoinsLost(_focusedRoomData.purchaseCost);
        _buildingController.UpdateRoomArray();
    }

    /// <summary>
    /// Confirms the purchase, then closes the popup and the whole info page through the selection
    /// controller.
    /// </summary>
    private void PopupYes()
    {
        DoPurchase();
        _guiController.yesNoPopup.HidePopup();
        _popupActive = false;
        _selectionController.HideBuildingInfo();
    }

    private void PopupNo()
    {
        _popupActive = false;
        _guiController.yesNoPopup.HidePopup();
    }

    private void PopupOK()
    {
        _guiController.messagePopup.HidePopup();
        _popupActive = false;
    }

    public void HelpButtonPressed()
    {
        // Help is ignored until SetupForBuilding has given this page a building.
        if (_building == null)
        {
            return;
        }

        buildingHelpOverlay.Show();
    }
}
