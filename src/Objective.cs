using UnityEngine;


///<summary>
/// This base class is for objectives, extend this class to create more objective types
/// ie. collect object, spend amout on item, etc..
/// </summary>
public class Objective: ScriptableObject {
	
	public ObjectiveState state;

	public ObjectiveType objectiveType;
	
	public string shortText;
	public string secondaryText;
	public string descriptionText;
	public Texture2D icon;
	public int reward;
	public Objective[] objectivesToSpawn;
	
	public TextAsset startingDialogue;
	public TextAsset closingDialogue;
	
	
	//Mission modification methods for whether the objective adds or removes something from the game
	public virtual void ActivateObjective(Mission mission) {
		//Override this method if the objective alters something in the game - ie creating a missing items
	}
	
	public virtual void DeactivateObjective(Mission mission) {
		//Override this method if the objective alters something in the game
	}

	public virtual string GetSecondaryText() {
		return "Complete to actiate next objective"; //Override to dynamically replace the placeholders
	}
	
	public virtual string GetDescriptionText() {
		return "Complete the objective to proceed."; // Override
	}
	
	public bool CheckActivatable() {
		bool activatable = true;
		for (int i = 0; i < objectivesToSpawn.Length; i++) {
			Objective spawnObjective = objectivesToSpawn[i];
			if (spawnObjective.state == ObjectiveState.Inactive ||
			   (spawnObjective.state == ObjectiveState.ReadyToActivate)) {
				activatable = false;
			}
		}
		return activatable;
	}
	
	#region Utils
	protected bool _needsNotification = false;
	
	public virtual string GetNotificationText() {
		//Return notification string if it needs one - turns to false after it has returned one
		if (!_needsNotification) {
			return null;
		}
		_needsNotification = false;
		return GetSecondaryText();
	}
	#endregion
	
}

public enum ObjectiveState
{
	Inactive,
	ReadyToActivate,
	Active,
	ReadyToCollect,
	ReadyToSpawn,
	Finalised
}

public enum ObjectiveType
{
	Tutorial,
	HireWorkers,
	HireWorkerTypes,
	FireWorkers,
	BuildRoomTypes,
	FindObjects,
	FindActor,
	MintCoins,
	Trade,
	RepairRoom,
	ReachEfficiency,
	BuildRoomAtLocation,
	BuildSeveralRooms,
	ClearMint
}
