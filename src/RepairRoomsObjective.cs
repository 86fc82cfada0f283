/*
 * A repair objective: CheckComplete sums timesRepaired over all rooms, flags a notification when
 * the total has changed since the last check, and is met once the total reaches numberToRepair.
 */
using UnityEngine;

public class RepairRoomsObjective : Objective {
	
	public int numberToRepair;
	int previousRepairedCount = 0;
	
	void Awake () {
		this.objectiveType = ObjectiveType.RepairRooms;
	}
	
	public bool CheckComplete(Buildings buildings) {
		
		int repairedCount = 0;
		for (int i = 0; i < buildings.rooms.Length; i++) {
			// Each repair of the same room counts, so one room repaired often enough can meet the
			// target alone.
			repairedCount += buildings.rooms[i].timesRepaired;
		}
		
		if (previousRepairedCount != repairedCount) {
			_needsNotification = true;
		}
		
		previousRepairedCount = repairedCount;
		
		return repairedCount >= numberToRepair;
	}
	
	public override string GetSecondaryText()
	{
		return secondaryText.Replace("[A]", previousRepairedCount.ToString()).Replace("[B]", numberToRepair.ToString());
	}
	
	public override string GetDescriptionText()
	{
		return descriptionText;
	}
	
	public override string GetNotificationText() {
		
		if (!_needsNotification) {
			return null;
		}
		
		// Clearing the flag means each change is announced only once.
		_needsNotification = false;
		
		return "Repaired " + previousRepairedCount.ToString() + "/" + numberToRepair.ToString() + " Rooms";
	}
}
