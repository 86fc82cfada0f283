/*
 * Asks the player to remove every room: activation marks each room in the refreshed room array as
 * sellable, and CheckComplete completes once that array is empty, raising a notification whenever
 * the number left changes.
 */
using UnityEngine;

public class ClearMintObjective : Objective {
	
	/// <summary>
	/// Starts at zero, so the first check that finds any rooms sees a different count and raises a
	/// notification.
	/// </summary>
	int previousBuildingsLeftCount = 0;
	
	void Awake () {
		this.objectiveType = ObjectiveType.ClearMint;
	}
	
	public override void ActivateObjective (Mission mission)
	{
		Buildings buildingController = Mission.GetBuildingController();
		buildingController.UpdateRoomArray();
		for (int i = 0; i < buildingController.rooms.Length; i++) {
			buildingController.rooms[i].isSellable = true;
		}
		
		base.ActivateObjective (mission);
	}
	
	public bool CheckComplete(Buildings buildings) {
		
		int buildingsCount = buildings.rooms.Length;
		
		if (previousBuildingsLeftCount != buildingsCount) {
			_needsNotification = true;
		}
		
		previousBuildingsLeftCount = buildingsCount;
		
		return buildingsCount == 0;
	}
	
	public override string GetSecondaryText()
	{
		string text = string.Copy(secondaryText);
		text = text.Replace("[A]", previousBuildingsLeftCount.ToString());
		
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
		
		return previousBuildingsLeftCount.ToString() + " left to clear";
	}
}
