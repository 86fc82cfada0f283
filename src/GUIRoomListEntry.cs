/*
 * One row of a room list: it shows a room type's name, its purchase cost and a highlight, and
 * returns the data it was set up with.
 */
using UnityEngine;

public class GUIRoomListEntry : MonoBehaviour
{
    public tk2dTextMesh nameText;
    public tk2dTextMesh costText;
    public tk2dSlicedSprite selectedSprite;

    private RoomData _roomData;

    public void SetupForRoomData(RoomData roomData)
    {
        _roomData = roomData;

        nameText.text = _roomData.displayName;
        nameText.Commit();

        // For example, a cost of 250 shows as "250 p".
        costText.text = _roomData.purchaseCost.ToString() + " p";
        costText.Commit();
    }

    public void SetSelected(bool selected)
    {
        selectedSprite.gameObject.SetActive(selected);
    }

    public RoomData GetRoomData()
    {
        // Returns null until SetupForRoomData has been called.
        return _roomData;
    }
}
