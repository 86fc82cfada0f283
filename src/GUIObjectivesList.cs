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
		this._mission = Mission.GetMission();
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
		if (!this._isInteractive)
		{
			return;
		}
		GUIObjectivesListEntry entry = null;
		for (int i = 0; i < this.entryArray.Length; i++)
		{
			if (this.entryArray[i] == origin.gameObject.transform.parent.GetComponent<GUIObjectivesListEntry>())
			{
				entry = this.entryArray[i];
			}
		}
		if (entry != null)
		{
			this.objectivesInfo.ShowObjectiveDetail(entry.GetComponent<GUIObjectivesListEntry>().objective, false);
		}
	}

	public void ResetList()
	{
		this._isInteractive = true;
		List<Objective> tempObjectives = new List<Objective>();
		for (int i = 0; i < this._mission.objectives.Length; i++)
		{
			Objective objective = this._mission.objectives[i];
			if (objective.state != ObjectiveState.Inactive && objective.state != ObjectiveState.ReadyToActivate)
			{
				tempObjectives.Add(objective);
			}
		}

		tempObjectives.Sort(new ActiveComparer());

		GUIObjectivesListEntry lastShowingEntry = null;
		int maxRange = 0;
		for (int j = 0; j < this.entryArray.Length; j++)
		{
			GUIObjectivesListEntry listEntry = this.entryArray[j];
			if (j < tempObjectives.Count)
			{
				listEntry.gameObject.SetActive(true);
				listEntry.SetupForObjective(tempObjectives[j]);
				lastShowingEntry = listEntry;
				maxRange = j;
			}
			else
			{
				listEntry.gameObject.SetActive(false);
			}
		}
		if (lastShowingEntry != null)
		{
			this.bottomSprite.transform.localPosition = new Vector3(this.bottomSprite.transform.localPosition.x, lastShowingEntry.transform.localPosition.y - 128f, this.bottomSprite.transform.localPosition.z);
			this._maximumLocalPosition = (float)maxRange * 200f;
			this.emptyEntry.SetActive(false);
		}
		else
		{
			this.emptyEntry.SetActive(true);
			this.bottomSprite.transform.localPosition = new Vector3(this.bottomSprite.transform.localPosition.x, this.emptyEntry.transform.localPosition.y - 128f, this.bottomSprite.transform.localPosition.z);
			this._maximumLocalPosition = 0f;
		}
	}
}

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
