/*
 * Counts the workers assigned to rooms against a target. It keeps the last count for its texts and
 * flags a notification whenever the count changes between checks.
 */
using UnityEngine;

public class HireWorkersObjective : Objective {
	
	public int numberToHire;
	int previousHiredCount = 0;
	
	void Awake () {
		this.objectiveType = ObjectiveType.HireWorkers;
	}
	
	// A worker counts as hired while it is assigned to a room
	public bool CheckComplete(Actors actors) {
		
		int hiredCount = 0;
		for (int i = 0; i < actors.actorArray.Length; i++) {
			if (actors.actorArray[i].GetAssignedRoom() != null) {
				hiredCount++;
			}
		}
		
		// Any change, up or down, raises the flag, including the first check that finds a nonzero
		// count.
		if (previousHiredCount != hiredCount) {
			_needsNotification = true;
		}
		
		previousHiredCount = hiredCount;
		
		return hiredCount >= numberToHire;
	}
	
	public override string GetSecondaryText()
	{
		// For example, with 2 hired of 5, "[A]/[B]" becomes "2/5".
		return secondaryText.Replace("[A]", previousHiredCount.ToString()).Replace("[B]", numberToHire.ToString());
	}
	
	public override string GetDescriptionText()
	{
		return descriptionText;
	}
	
	public override string GetNotificationText() {
		
		// Returns null when nothing has changed, and clears the flag so each change is reported
		// only once.
		if (!_needsNotification) {
			return null;
		}
		
		_needsNotification = false;
		
		return "Hired " + previousHiredCount.ToString() + "/" + numberToHire.ToString() + " Workers";
	}
}
