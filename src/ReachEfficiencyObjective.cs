/*
 * An efficiency objective: CheckComplete records the mission's overallEfficiency and is met once
 * it reaches efficiencyToReach.
 */
using UnityEngine;

public class ReachEfficiencyObjective : Objective {
	
	public float efficiencyToReach;
	float previousEfficiency = 0f;
	
	void Awake () {
		this.objectiveType = ObjectiveType.ReachEfficiency;
	}
	
	// Mission updates overallEfficiency (a percentage) every five seconds
	public bool CheckComplete(Mission mission) {
		
		previousEfficiency = mission.overallEfficiency;
		
		return previousEfficiency >= efficiencyToReach;
	}
	
	public override string GetSecondaryText()
	{
		// [A] is floored, so 79.9 shows as 79, while the check compares the unrounded value.
		return secondaryText.Replace("[A]", Mathf.FloorToInt(previousEfficiency).ToString()).Replace("[B]", efficiencyToReach.ToString());
	}
	
	public override string GetDescriptionText()
	{
		return descriptionText;
	}
}
