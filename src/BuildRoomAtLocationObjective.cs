/*
 * Completes once any room of the configured type stands in a building whose name exactly matches
 * one of the listed location names; the mission's update loop polls CheckComplete while the
 * objective is active.
 */
using UnityEngine;

public class BuildRoomAtLocationObjective : Objective {
	
	public RoomType typeToBuild;
	public string[] locationBuildingNames;
		
	void Awake () {
		this.objectiveType = ObjectiveType.BuildRoomAtLocation;
	}
	
	public bool CheckComplete(Buildings buildings)
	{
		bool complete = false;
		for (int i = 0; i < buildings.rooms.Length; i++) {
			Room room =  buildings.rooms[i];
			for (int j = 0; j < locationBuildingNames.Length; j++) {
				if (room.parentBuilding.name.CompareTo(locationBuildingNames[j]) == 0 &&
					room.roomData.roomType == typeToBuild) {
					complete=true;
				}
			}
		}
		return complete;
	}
	
	public override string GetSecondaryText()
	{
		return string.Copy(secondaryText);
	}
	
	public override string GetDescriptionText()
	{
		return descriptionText;
	}
}
