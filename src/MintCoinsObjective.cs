/*
 * A coin-minting objective: CheckComplete records the mission's minted count and is met once that
 * count reaches coinsToMint.
 */
using UnityEngine;

public class MintCoinsObjective : Objective {
	
	public int coinsToMint;
	int previousMintedCount = 0;
	
	void Awake () {
		this.objectiveType = ObjectiveType.MintCoins;
	}
	
	public bool CheckComplete(Mission mission) {
		
		previousMintedCount = mission.coinsMinted;
		
		return previousMintedCount >= coinsToMint;
	}
	
	public override string GetSecondaryText()
	{
		// Shows the count from the last CheckComplete call, or 0 before the first call.
		return secondaryText.Replace("[A]", previousMintedCount.ToString()).Replace("[B]", coinsToMint.ToString());
	}
	
	public override string GetDescriptionText()
	{
		return descriptionText;
	}
}
