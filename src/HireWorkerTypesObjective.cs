/*
 * Tracks which worker types have been hired, marking each type once an active actor of that type
 * is seen in a state other than idle or despawned, and never clearing the mark. The mark array is
 * created in ActivateObjective, so CheckComplete and GetDescriptionText need activation first.
 * CheckComplete also keeps a hired count whose change raises the notification flag, and
 * GetSecondaryText names the first type still missing.
 */
using UnityEngine;

public class HireWorkerTypesObjective : Objective {
	
	public ActorType[] typesToHire;
	bool[] typesHired;
	int previousHireCount = 0;
	
	void Awake () {
		this.objectiveType = ObjectiveType.HireWorkerTypes;
	}
	
	public override void ActivateObjective (Mission mission) {
		if (typesHired == null) {
			typesHired = new bool[typesToHire.Length];
			for (int i = 0; i < typesHired.Length; i++) {
				typesHired[i] = false;
			}
		}
		
		base.ActivateObjective(mission);
	}
	
	public bool CheckComplete(Actors actors) {
		
		for (int i = 0; i < actors.actorArray.Length; i++) {
			
			ActorBehaviour aActor = actors.actorArray[i];
			
			// Inactive, idle and despawned actors are skipped, so only actors in any other state
			// count as hired.
			if (!aActor.gameObject.activeInHierarchy) {
				continue;
			}
			
			if ((ActorStates)aActor.currentState == ActorStates.Idle) {
				continue;
			} else if ((ActorStates)aActor.currentState == ActorStates.Despawned) {
				continue;
			}
			
			for (int j = 0; j < typesToHire.Length; j++) {
				
				if (aActor.actorData.actorType == typesToHire[j]) {
					typesHired[j] = true;
				}
			}
		}
		
		bool complete = true;
		int hiredCount = 0;
		for (int i = 0; i < typesHired.Length; i++) {
			if (!typesHired[i]) {
				complete = false;
			} else {
				hiredCount++;
			}
		}
		
		if (previousHireCount != hiredCount) {
			_needsNotification = true;
		}
		
		previousHireCount = hiredCount;
		
		return complete;
	}
	
	public override string GetSecondaryText()
	{
		string text = null;
		if (typesHired != null) {
			for (int i = 0; i < typesHired.Length; i++) {
				if (!typesHired[i]) {
					// Only Engraver gets the article "an"; every other type gets "a".
					if (typesToHire[i] == ActorType.Engraver) {
						text = "Hire an " + typesToHire[i].ToString();
					} else {
						text = "Hire a " + typesToHire[i].ToString();
					}
					break;
				}
			}
		}
		
		
		if (text != null) {
			return text;
		}
		
		// Reached when every type is marked, or when the array is still null because the objective
		// has not been activated.
		return "All Workers Hired.";
	}
	
	public override string GetDescriptionText() {
		
		string text = descriptionText;
		for (int i = 0; i < typesToHire.Length; i++) {
			if (typesHired[i]) {
				text += "\n\n" + typesToHire[i].ToString() +  " : Hired.";
			} else {
				text += "\n\n" + typesToHire[i].ToString() + " : Not Hired.";
			}
		}
		
		text += "\n\nHire all of the above workers to complete the objective.";
		
		return text;
	}
	
	public override string GetNotificationText() {
		
		
		if (!_needsNotification) {
			return null;
		}
		
		_needsNotification = false;
		
		return "Hired " + previousHireCount.ToString() + "/" + typesToHire.Length.ToString()+ " Workers";
	}
}
