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
	
	public virtual string GetPrimaryText() {
		return shortText;
	}
	
	// r, g, b in 0-255: green once complete, amber while active
	public virtual Color GetColour() {
		return state == ObjectiveState.ReadyToCollect ? new Color(60f, 180f, 75f) : new Color(245f, 170f, 30f);
	}
	
	public virtual Color GetTextColour() {
		return Color.white;
	}
	
	public virtual string GetIconSpriteID() {
		return objectiveType.ToString();
	}
	
	public bool CheckActivatable() {
		return true;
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
