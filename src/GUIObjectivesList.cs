/*
 * Builds the scrolling list of revealed objectives: ResetList takes every objective that is
 * neither Inactive nor ReadyToActivate, puts Active ones first, fills the fixed pool of entries in
 * that order and sizes the scroll range and bottom sprite to match. A detail button on an entry
 * forwards that entry's objective to GUIObjectivesInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIObjectivesList : GUIList
{
	public GUIObjectivesListEntry[] entryArray;
	public GUIObjectivesInfo objectivesInfo;

	private Mission _mission;

	private void Start()
	{
		_mission = Mission.GetMission();
		for (int i = 0; i < entryArray.Length; i++)
		{
			entryArray[i].gameObject.SetActive(false);
		}
	}

	private void Update()
	{
	}

	public void DetailButtonPressed(tk2dButton origin)
	{
		if (!_isInteractive)
		{
			return;
		}
		GUIObjectivesListEntry entry = null;
		for (int i = 0; i < entryArray.Length; i++)
		{
			// The pressed button's parent object identifies which entry it belongs to.
			if (entryArray[i] == origin.gameObject.transform.parent.GetComponent<GUIObjectivesListEntry>())
			{
				entry = entryArray[i];
			}
		}
		if (entry != null)
		{
			objectivesInfo.ShowObjectiveDetail(entry.GetComponent<GUIObjectivesListEntry>().objective, false);
		}
	}

	public void ResetList()
	{
		_isInteractive = true;
		List<Objective> tempObjectives = new List<Objective>();
		for (int i = 0; i < _mission.objectives.Length; i++)
		{
			Objective objective = _mission.objectives[i];
			if (objective.state != ObjectiveState.Inactive && objective.state != ObjectiveState.ReadyToActivate)
			{
				tempObjectives.Add(objective);
			}
		}

		// ActiveComparer only ranks Active against non-Active; List.Sort isn't stable, so order
		// within each group may differ from mission order.
		tempObjectives.Sort(new ActiveComparer());

		GUIObjectivesListEntry lastShowingEntry = null;
		int lastShownIndex = 0;
		for (int j = 0; j < entryArray.Length; j++)
		{
			GUIObjectivesListEntry listEntry = entryArray[j];
			// Objectives beyond the size of entryArray get no entry.
			if (j < tempObjectives.Count)
			{
				listEntry.gameObject.SetActive(true);
				listEntry.SetupForObjective(tempObjectives[j]);
				lastShowingEntry = listEntry;
				lastShownIndex = j;
			}
			else
			{
				listEntry.gameObject.SetActive(false);
			}
		}
		if (lastShowingEntry != null)
		{
			bottomSprite.transform.localPosition = new Vector3(bottomSprite.transform.localPosition.x, lastShowingEntry.transform.localPosition.y - 128f, bottomSprite.transform.localPosition.z);
			// The limit grows 200 units per entry after the first: four shown entries give index 3
			// and a limit of 600.
			_maximumLocalPosition = (float)lastShownIndex * 200f;
			emptyEntry.SetActive(false);
		}
		else
		{
			// With nothing to list, the placeholder entry is shown, the bottom sprite sits under
			// it and the limit is zero.
			emptyEntry.SetActive(true);
			bottomSprite.transform.localPosition = new Vector3(bottomSprite.transform.localPosition.x, emptyEntry.transform.localPosition.y - 128f, bottomSprite.transform.localPosition.z);
			_maximumLocalPosition = 0f;
		}
	}
}

/// <summary>
/// Orders Active objectives before all others and treats any two in the same group as equal.
/// </summary>
public class ActiveComparer : IComparer<Objective>
{
	public int Compare(Objective x, Objective y)
	{
		bool xActive = x.state == ObjectiveState.Active;
		bool yActive = y.state == ObjectiveState.Active;
		if (xActive && !yActive)
		{
			return -1;
		}
		if (!xActive && yActive)
		{
			return 1;
		}
		return 0;
	}
}
