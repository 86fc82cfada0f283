/*
 * Builds the list of actors that can be hired into a room and drives selection on the hire page.
 * SetupForRoom filters the actor controller's actors and sorts them with HireCostComparer, highest
 * cost first. It fills the fixed entryArray in that order, sizes the scroll range and background,
 * and focuses the first actor in hireInfo. The view and ignore buttons find their entry through
 * the button's parent object. Ignoring marks the actor, clears the page's focus and rebuilds the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIHireList : GUIList 
{
    public GUIHireListEntry[] entryArray;

    private Actors actorManager;

    public GUIHireInfo hireInfo;

    public int displayedActorsCount;

    private Room _room;

	// Use this for initialization
	void Start () 
    {
        actorManager = Mission.GetActorController();

        for (int i = 0; i < entryArray.Length; i ++)
        {
            entryArray[i].gameObject.SetActive(false);
        }
	}
	
    public void SetupForRoom(Room room)
    {
        _room = room;

        _isInteractive = true;

        // Resets the scroll to its default y before rebuilding.
        transform.localPosition = new Vector3(transform.localPosition.x, _defaultY, transform.localPosition.z);

        for (int i = 0; i < entryArray.Length; i ++)
        {
            entryArray[i].gameObject.SetActive(false);
        }

        ActorType typeToSearchFor = room.roomData.employeeType;
        List<ActorBehaviour> availableActorList = new List<ActorBehaviour>();

        // An actor is listed only if it has data, matches the room's employee type, is hireable
        // and not ignored, has no assigned room and is in the Idle state.
        for (int i = 0; i < actorManager.actorArray.Length; i ++)
        {
            ActorBehaviour actor = actorManager.actorArray[i];

            if (actor == null)
            {
                continue;
            }

            if (actor.actorData == null)
            {
                continue;
            }

            if (actor.actorData.actorType != typeToSearchFor)
            {
                continue;
            }

            if (actor.isHireable == false)
            {
                continue;
            }

            if (actor.isIgnored == true)
            {
                continue;
            }

            if (actor.GetAssignedRoom() != null)
            {
                continue;
            }

            if ((ActorStates)actor.currentState != ActorStates.Idle)
            {
                continue;
            }

            availableActorList.Add(actor);
        }

        availableActorList.Sort(new HireCostComparer());

        GUIHireListEntry lastEntry = null;
        int lastIndex = 0;
        // Counts every matching actor, including any beyond entryArray.Length that get no entry.
        displayedActorsCount = availableActorList.Count;

        for (int i = 0; i < entryArray.Length; i ++)
        {
            GUIHireListEntry entry = entryArray[i];

            if (i < availableActorList.Count)
            {
                entry.gameObject.SetActive(true);
                entry.SetupForActor(availableActorList[i]);

                // The first entry is highlighted to match the actor that hireInfo shows further
                // down.
                if (i == 0)
                {
                    entry.SetSelected(true);
                }
                else
                {
                    entry.SetSelected(false);
                }

                lastEntry = entry;
                lastIndex = i;
            }
            else
            {
                entry.gameObject.SetActive(false);
            }
        }

        //position the background sprites (sliced sprites) appropriately
        if (lastEntry != null)
        {
            // The background bottom sits 238 below the last filled entry. The scroll limit is
            // lastIndex * 200; for example, 4 actors give lastIndex 3 and a limit of 600. With no
            // actors, the empty placeholder shows and the limit is 0.
            bottomSprite.transform.localPosition = new Vector3(bottomSprite.transform.localPosition.x, lastEntry.transform.localPosition.y - 238f, bottomSprite.transform.localPosition.z);
            _maximumLocalPosition = lastIndex * 200;
            emptyEntry.SetActive(false);
        }
        else
        {
            emptyEntry.SetActive(true);
            bottomSprite.transform.localPosition = new Vector3(bottomSprite.transform.localPosition.x, emptyEntry.transform.localPosition.y - 238f, bottomSprite.transform.localPosition.z);
            _maximumLocalPosition = 0f;
        }

        if (displayedActorsCount > 0)
        {
            hireInfo.ShowSelectedActor(entryArray[0].GetActor());
        }
        else
        {
            hireInfo.HideDescription();
        }
    }

    /// <summary>
    /// The highlight moves only when hireInfo accepts the actor. Clicking the entry already
    /// focused, or clicking while a popup is open, changes nothing.
    /// </summary>
    public void ViewButtonPressed(tk2dButton origin)
    {
        if (_isInteractive == false)
        {
            return;
        }

        GUIHireListEntry matchingEntry = null;

        for (int i = 0; i < entryArray.Length; i ++)
        {
            if (entryArray[i] == origin.transform.parent.GetComponent<GUIHireListEntry>())
            {
                matchingEntry = entryArray[i];
            }
        }

        if (matchingEntry != null)
        {
            bool shown = hireInfo.ShowSelectedActor(matchingEntry.GetActor());

            if (shown == true)
            {
                for (int i = 0; i < entryArray.Length; i ++)
                {
                    if (entryArray[i] == matchingEntry)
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

    public void IgnoreButtonPressed(tk2dButton origin)
    {
        if (_isInteractive == false)
        {
            return;
        }

        GUIHireListEntry matchingEntry = null;

        for (int i = 0; i < entryArray.Length; i ++)
        {
            if (entryArray[i] == origin.transform.parent.GetComponent<GUIHireListEntry>())
            {
                matchingEntry = entryArray[i];
            }
        }

        if (matchingEntry != null)
        {
            ActorBehaviour actor = matchingEntry.GetActor();

            // Ignored actors fail the filter in SetupForRoom, so the rebuild drops this one;
            // HideActor first returns it from the page.
            actor.isIgnored = true;

            hireInfo.HideActor();

            SetupForRoom(_room);
        }
    }
}
