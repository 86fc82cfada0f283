/*
 * Reports found or not found purely from state; Mission.CheckFindActorObjective completes it when
 * the named actor is selected.
 */
using UnityEngine;

public class FindPersonObjective : Objective {
	
	public string actorNameToFind;
	
	void Awake () {
		this.objectiveType = ObjectiveType.FindActor;
	}
	
	public override string GetSecondaryText () {
		string text = " ";
		if (state == ObjectiveState.Active) {
			text = actorNameToFind + " not found";
		} else {
			text = actorNameToFind + " found";
		}
		return text;
	}
	
	public override string GetDescriptionText()
	{
		return descriptionText;
	}
}
