/*
 * A trade objective: CheckComplete reads the mission's coinsGainedFromTrade, flags a notification
 * when it has changed since the last check, and is met once it reaches coinsToEarn.
 */
using UnityEngine;

public class TradeObjective : Objective {
	
	public int coinsToEarn;
	int previousEarnedCount = 0;
	
	void Awake () {
		this.objectiveType = ObjectiveType.TradeResources;
	}
	
	public bool CheckComplete(Mission mission) {
		
		// Because the previous count starts at 0, the first check with a nonzero total flags a
		// notification.
		if (previousEarnedCount != mission.coinsGainedFromTrade) {
			_needsNotification = true;
		}
		
		previousEarnedCount = mission.coinsGainedFromTrade;
		
		return previousEarnedCount >= coinsToEarn;
	}
	
	public override string GetSecondaryText()
	{
		return secondaryText.Replace("[A]", previousEarnedCount.ToString()).Replace("[B]", coinsToEarn.ToString());
	}
	
	public override string GetDescriptionText()
	{
		return descriptionText;
	}
	
	public override string GetNotificationText() {
		
		if (!_needsNotification) {
			return null;
		}
		
		_needsNotification = false;
		
		return "Earned " + previousEarnedCount.ToString() + "/" + coinsToEarn.ToString() + " p from Trade";
	}
}
