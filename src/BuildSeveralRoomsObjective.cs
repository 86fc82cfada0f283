/*
 * Recounts the rooms of one type on each CheckComplete call and completes when that count reaches
 * numberToBuild, so the count can also fall again; a changed count raises the notification flag,
 * and the text methods show the last stored count.
 */
using UnityEngine;

public class BuildSeveralRoomsObjective: Objective {
	
	public RoomType typeToBuild;
	public int numberToBuild;
	int previousBuiltCount = 0;
	
	void Awake () {
		this.objectiveType = ObjectiveType.BuildSeveralRooms;
	}
	
	public bool CheckComplete(Buildings buildings) {
		
		int builtCount = 0;
		
		for (int i = 0; i < buildings.rooms.Length; i++) {
			Room room = buildings.rooms[i];
			if (room.roomData.roomType == typeToBuild) {
				builtCount++;
			}
		}
		
		if (previousBuiltCount != builtCount) {
			_needsNotification = true;
		}
		
		previousBuiltCount = builtCount;
		
		// Compares the count just stored, e.g. 3 built with 3 needed returns true, as does 4.
		return previousBuiltCount >= numberToBuild;
	}
	
	public override string GetSecondaryText()
	{
		string text = string.Copy(secondaryText);
		text = text.Replace("[A]", previousBuiltCount.ToString());
		text = text.Replace("[B]", numberToBuild.ToString());
		
		return text;
	}
	
	public override string GetDescriptionText() {
		
		return descriptionText;
	}
	
	public override string GetNotificationText() {
		
		
		if (!_needsNotification) {
			return null;
		}
		
		_needsNotification = false;
		
		return "Built " + previousBuiltCount.ToString() + "/" + numberToBuild.ToString()+ " Rooms";
	}
	
}
