/*
 * Fills a fixed pool of GUIRoomListEntry rows with the rooms a building can take and handles
 * clicks on those rows. SetupForBuilding uses the building's own override list when it has one and
 * the mission's room list otherwise. It keeps only rooms whose size fits the free slots, turns on
 * one row per room and sets the scroll range to match. ViewButtonPressed finds the row whose
 * button was pressed and asks GUIBuildingInfo to show it, moving the highlight only when that call
 * reports the view changed. Start caches the mission that SetupForBuilding reads, so it must run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIBuildingList : GUIList
{
    // List of entries.
    public GUIRoomListEntry[] entryArray;
    public GUIBuildingInfo buildingInfo;
    /// <summary>
    /// Number of rooms that passed the fit filter in the last SetupForBuilding; it can exceed
    /// entryArray.Length, and then only the first entryArray.Length rooms get a row.
    /// </summary>
    public int displayedRoomCount;
    private Mission mission;

    void Start()
    {
        mission = Mission.GetMission();

        // Disable all entries.
        for (int i=0; i<entryArray.Length; ++i)
        {
            entryArray[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
    }

    public void SetupForBuilding(Building building)
    {
        // Reset interactive state.
        _isInteractive = true;
        // Restores the default Y so the offset left by an earlier building is not kept.
        transform.localPosition = new Vector3(transform.localPosition.x, _defaultY, transform.localPosition.z);

        // Get number of room slots available.
        int roomsAvailable = building.GetAvailableRoomSlots();
        List<RoomData> displayedRoomList = new List<RoomData>();

        // Start by getting the global room list and filtering out rooms that won't currently fit.
        if (building.availableRoomsOverride != null && building.availableRoomsOverride.Length > 0)
        {
            // Only reached with a non-empty override, which fully replaces the mission list; null
            // slots are skipped in both branches.
            for (int i = 0; i < building.availableRoomsOverride.Length; ++i)
            {
                RoomData data = building.availableRoomsOverride[i];

                if (data == null)
                    continue;

                // Don't consider rooms that don't fit.
                if (data.roomSize > roomsAvailable)
                {
                    continue;
                }

                displayedRoomList.Add(data);
            }
        }
        else
        {
            for (int i = 0; i < mission.availableRooms.Length; ++i)
            {
                RoomData data = mission.availableRooms[i];

                if (data == null)
                    continue;

                // Don't consider rooms that don't fit.
                if (data.roomSize > roomsAvailable)
                {
                    continue;
                }

                displayedRoomList.Add(data);
            }
        }

        displayedRoomCount = displayedRoomList.Count;

        // Update the list.
        GUIRoomListEntry lastEntry = null;
        int lastIndex = 0;
        // Rows past the room count are hidden, and every shown row is explicitly selected or
        // deselected, so no highlight carries over from the previous building.
        for (int i = 0; i < entryArray.Length; ++i)
        {
            GUIRoomListEntry currentEntry = entryArray[i];

            if (i < displayedRoomList.Count)
            {
                currentEntry.gameObject.SetActive(true);

                // Populate the entry.
                currentEntry.SetupForRoomData(displayedRoomList[i]);

                // Select the first entry by default.
                if (i == 0)
                {
                    currentEntry.SetSelected(true);
                }
                else
                {
                    currentEntry.SetSelected(false);
                }

                lastEntry = currentEntry;
                // Ends as the index of the last shown row, which sets the scroll limit below.
                lastIndex = i;
            }
            else
            {
                currentEntry.gameObject.SetActive(false);
            }
        }

        // Update the list for displayed entries.
        if (lastEntry != null)
        {
            // The bottom sprite sits 238 units below the last shown row, and the limit grows by
            // 200 for each row after the first: three rooms give lastIndex 2 and
            // _maximumLocalPosition 400.
            bottomSprite.transform.localPosition = new Vector3(bottomSprite.transform.localPosition.x, lastEntry.transform.localPosition.y - 238f, bottomSprite.transform.localPosition.z);
            _maximumLocalPosition = lastIndex * 200;
            emptyEntry.SetActive(false);
        }
        else
        {
            // With no fitting rooms, the empty placeholder stands in for the rows and the scroll
            // limit is 0.
            emptyEntry.SetActive(true);
            bottomSprite.transform.localPosition = new Vector3(bottomSprite.transform.localPosition.x, emptyEntry.transform.localPosition.y - 238f, bottomSprite.transform.localPosition.z);
            _maximumLocalPosition = 0;
        }
    }

    // Press and hold functions.
    public void ViewButtonPressed(tk2dButton origin)
    {
        if (!_isInteractive)
        {
            return;
        }

        GUIRoomListEntry owner = null;
        for (int i = 0; i < entryArray.Length; ++i)
        {
            // The pressed button is a child of its row, so the row is matched through the button's
            // parent.
            if (entryArray[i] == origin.transform.parent.GetComponent<GUIRoomListEntry>())
            {
                owner = entryArray[i];
            }
        }


        if (owner != null)
        {
            // Returns false while GUIBuildingInfo has a popup open, leaving the current highlight
            // unchanged.
            bool viewDataChanged = buildingInfo.ShowSelectedRoomData(owner.GetRoomData());
            if (viewDataChanged)
            {
                for (int i = 0; i < entryArray.Length; ++i)
                {
                    if (entryArray[i] == owner)
                    {
                        entryArray[i].SetSelected(true);
                    }
                    else
                    {
                        entryArray[i].SetSelected(false);
                    }
                }
            }
        }
    }
}
