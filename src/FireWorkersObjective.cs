/*
 * Counts named workers as fired once they are seen with no assigned room, and keeps each mark so a
 * later reassignment does not undo it. CheckComplete builds the mark array on its first call,
 * updates it from the actor list, and raises the notification flag when the fired count changes.
 * The text methods read the same marks and tolerate a null array before the first check.
 */
using UnityEngine;

public class FireWorkersObjective : Objective {
	
	public string[] actorNamesToFire;
	
	private bool[] actorsFired;
	int previousFireCount = 0;
	
	void Awake () {
		this.objectiveType = ObjectiveType.FireWorkers;
	}
	
	public bool CheckComplete(Actors actors)
	{
		if (actorsFired == null) {
			actorsFired = new bool[actorNamesToFire.Length];
			for (int i = 0; i < actorsFired.Length; i++) {
				actorsFired[i] = false;
			}
		}
		
		// Mark actors as currently fired
		for (int i = 0; i < actors.actorArray.Length; i++) {

			ActorBehaviour aActor = actors.actorArray[i];
			

			
			if (aActor.GetAssignedRoom() != null) {
				continue;
			} 
			
			

			
			for (int j = 0; j < actorNamesToFire.Length; j++) {
				
				// One unassigned actor marks every list entry with its name, so duplicate names in
				// the list are all satisfied together.
				if (aActor.actorData.actorName.CompareTo(actorNamesToFire[j]) == 0) {
					actorsFired[j] = true;
				}
			}
		}
		
		bool complete = true;
		int firedCount = 0;
		for (int i = 0; i < actorsFired.Length; i++) {
			if (!actorsFired[i]) {
				complete = false;
			} else {
				firedCount++;
			}
		}
		
		if (previousFireCount != firedCount) {
			_needsNotification = true;
		}
		
		previousFireCount = firedCount;
		
		return complete;
	}
	
	public override string GetSecondaryText()
	{
		string text = string.Copy(secondaryText);
		int firedCount = 0;
		if (actorsFired != null) {
			for (int i = 0; i < actorsFired.Length; i++) {
				if (actorsFired[i]) {
					firedCount++;
				}
			}
		}
		text = text.Replace("[A]", firedCount.ToString());
		text = text.Replace("[B]", actorNamesToFire.Length.ToString());
		
		return text;
	}
	
	public override string GetDescriptionText() {
		
		string text = descriptionText;
		for (int i = 0; i < actorNamesToFire.Length; i++) {
			// The null check covers a description requested before CheckComplete has created the
			// array.
			if (actorsFired != null && actorsFired[i]) {
				text += "\n\n" + actorNamesToFire[i] +  " : Fired.";
			} else {
				text += "\n\n" + actorNamesToFire[i] + " : Not Fired.";
			}
		}

		text += "\n\nFire all of the above workers to complete the objective.";
		
		return text;
	}
	
	public override string GetNotificationText() {
		
		
		if (!_needsNotification) {
			return null;
		}
		
		_needsNotification = false;
		
		return "Fired " + previousFireCount.ToString() + "/" + actorNamesToFire.Length.ToString()+ " Workers";
	}
	
}
