/*
 * Tracks which of a list of room types have been built, marking each one once a matching room is
 * seen and never clearing the mark, so losing a room later does not undo progress. CheckComplete,
 * polled by the mission while the objective is active, updates those marks and a built count. A
 * change in that count raises the base notification flag that GetNotificationText consumes, and
 * the text methods read the same marks.
 */
using UnityEngine;

public class BuildRoomTypesObjective : Objective {
	
	public RoomType[] typesToBuild;
	public string[] roomNames;
	/// <summary>
	/// Parallel by index to typesToBuild and roomNames; it is created in Awake, so CheckComplete
	/// and GetDescriptionText rely on Awake having run.
	/// </summary>
	bool[] typesBuilt;
	int previousBuiltCount = 0;
	
	void Awake () {
		this.objectiveType = ObjectiveType.BuildRoomTypes;
		if (typesBuilt == null) {
			typesBuilt = new bool[typesToBuild.Length];
			for (int i = 0; i < typesBuilt.Length; i++) {
				typesBuilt[i] = false;
			}
		}
	}
	
	public bool CheckComplete(Buildings buildings) {
		
		for (int i = 0; i < buildings.rooms.Length; i++) {
			Room room = buildings.rooms[i];
			for (int j = 0; j < typesToBuild.Length; j++) {
				if (room.roomData.roomType == typesToBuild[j]) {
					typesBuilt[j] = true;
				}
			}
		}
		
		bool typesBuiltComplete = true;
		int builtCount = 0;
		for (int i = 0; i < typesBuilt.Length; i++) {
			if (!typesBuilt[i]) {
				typesBuiltComplete = false;
			} else {
				builtCount++;
			}
		}
		
		if (previousBuiltCount != builtCount) {
			_needsNotification = true;
		}
		
		previousBuiltCount = builtCount;
		
		return typesBuiltComplete;
	}
	
	public override string GetSecondaryText()
	{
		string text = string.Copy(secondaryText);
		string missingRoomName = null;
		if (typesBuilt != null) {
			for (int i = 0; i < typesBuilt.Length; i++) {
				// Entries with no matching roomNames entry are skipped, so a shorter name list can
				// leave an unbuilt type unnamed and fall through to the all-built text.
				if (!typesBuilt[i] && i < roomNames.Length) {
					missingRoomName = roomNames[i].ToString();
					break;
				}
			}
		}
		if (missingRoomName != null) {
			text = text.Replace("[A]", missingRoomName);
		} else {
			text = "All Rooms Built.";
		}
		
		return text;
	}
	
	public override string GetDescriptionText() {
		
		string text = descriptionText;
		for (int i = 0; i < typesToBuild.Length && i < roomNames.Length; i++) {
			if (typesBuilt[i]) {
				text += "\n\n" + roomNames[i].ToString() + " : Built.";
			} else {
				text += "\n\n" + roomNames[i].ToString() + " : Not Built.";
			}
		}
		
		text += "\n\nBuild all of the above rooms to complete the objective.";
		
		return text;
	}
	
	public override string GetNotificationText() {
		
		
		if (!_needsNotification) {
			return null;
		}
		
		_needsNotification = false;
		
		return "Built " + previousBuiltCount.ToString() + "/" + typesToBuild.Length.ToString()+ " Rooms";
	}
	
}
