/*
 * Asks the player to collect named missing items. Activation shows only the scene items named like
 * the first entry. CheckComplete walks the mission's item array in order, matching it against the
 * name list with a cursor, and rebuilds foundArray on each call. GetSecondaryText then counts that
 * array to fill its placeholders.
 */
using UnityEngine;

public class FindObjectsObjective : Objective {
	
	public string[] objectNamesToFind;
	bool[] foundArray;
	
	void Awake () {
		this.objectiveType = ObjectiveType.FindObjects;
	}
	
	public override void ActivateObjective (Mission mission) {
		
		// Activate the items matching the first object name
		if (objectNamesToFind != null && objectNamesToFind.Length > 0) {
			
			string firstObjectName =  objectNamesToFind[0];
			for (int i = 0; i < mission.missingItemController.itemArray.Length; i++) {
				if(mission.missingItemController.itemArray[i].name.CompareTo(firstObjectName) == 0) {
					mission.missingItemController.itemArray[i].gameObject.SetActive(true);
				}
			}
		}
		
		base.ActivateObjective(mission);
	}
	
	public bool CheckComplete(MissingItems missingItemController) {
		
		// Stays true when nothing matches, including a null or empty name list.
		bool allFound = true;
		
		if (objectNamesToFind != null && objectNamesToFind.Length > 0) {
			
			// Recreated on each call, so the flags reflect only this pass and any name never
			// matched stays false.
			foundArray = new bool[objectNamesToFind.Length];
			
			// Cursor into objectNamesToFind that advances only when an item with the currently
			// expected name is seen, so items are matched only when they appear in itemArray in
			// list order.
			int objectiveIndex = 0;
			// Get true/false for whether all objectives have been discovered
			for (int i = 0; i < missingItemController.itemArray.Length; i++) {
				
				
				string objectName =  objectNamesToFind[objectiveIndex];
				if(missingItemController.itemArray[i].name.CompareTo(objectName) == 0) {
					
					if (missingItemController.itemArray[i].collected == false) {
						allFound = false; //If all the above don't match this fill fail
						foundArray[objectiveIndex] = false;
					} else {
						foundArray[objectiveIndex] = true;
					}
					objectiveIndex++;
					if (objectiveIndex >= objectNamesToFind.Length) {
						// Clamps the cursor at the last name, so later items with that name keep
						// overwriting its flag instead of indexing past the array.
						objectiveIndex =  objectNamesToFind.Length-1;
					}
					
				}
			}
		}
		
		return allFound; //Return whether all the objects in the find list have been found
	}
	
	
	
	public override string GetSecondaryText()
	{
		string text = string.Copy(secondaryText);
		int foundCount = 0;
		if (foundArray != null) {
			for (int i = 0; i < foundArray.Length; i++) {
				if (foundArray[i]) {
					foundCount++;
				}
			}
		}
		text = text.Replace("[A]", foundCount.ToString());
		text = text.Replace("[B]", objectNamesToFind.Length.ToString());
		// [C] and [D] are one higher than [A] and [B], e.g. 2 of 3 found gives 3 and 4.
		text = text.Replace("[C]", (foundCount+1).ToString());
		text = text.Replace("[D]", (objectNamesToFind.Length+1).ToString());
		return text;
	}
	
	public override string GetDescriptionText()
	{
		return descriptionText;
	}
}
