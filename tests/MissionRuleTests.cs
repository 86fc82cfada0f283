/*
 * Checks the mission's rules at their limits by playing the Mission01 scene: refusals and caps in
 * hiring and trade, confirmation before firing, workers given empty paths, a single tip
 * achievement, state re-entry in the popup state machine, the tower coin's visibility and the
 * efficiency average. Each test loads the scene, usually clears the objective chain, then acts
 * through Play or by setting fields directly and asserts on coins, piles, GUI states and the log.
 */
using UnityEngine;
using Xunit;

// Hiring, firing and tipping, trade limits, the state machine, collectable items and the overall efficiency.
public class MissionRuleTests : MissionFixture
{
	[Fact]
	public void Hire_CantAffordShowsThePopupAndHiresNoOne()
	{
		Load();
		NoObjectives();
		Room room = Build("Old Mint");
		mission.coinsAvailable = 10;
		// With only 10 coins the hire is refused: the unsuccessful popup closes on OK, no slot is
		// filled and no coins are taken.
		Play("tap " + room.name, "wait 1", "press WorkerSlot1", "wait 1", "press Hire");
		Assert.Equal("Hire Unsuccessful", Text("MessagePopupTitle"));
		Play("press MessagePopupOK", "wait 1");
		Assert.False(Go("MessagePopup").activeSelf);
		Assert.Null(room.workers[0]);
		Assert.Equal(10, mission.coinsAvailable);
	}

	[Fact]
	public void Hire_ListLeavesOutTheHiredAndSaysWhenNoOneIsLeft()
	{
		Load();
		NoObjectives();
		Room first = Build("Old Mint"), second = Build("Old Mint");
		Hire(first);
		// '#2' picks the second MintOffice clone. With the 60 p candidate already taken by the
		// first room, only the 40 p one is listed, and ignoring it shows NoCandidates in place of
		// the details.
		Play("tap MintOffice(Clone) #2", "wait 1", "press WorkerSlot1", "wait 1");
		Assert.Same(second, Comp<GameCameraBehaviour>("Game Camera").focusedRoom);
		Assert.Equal("Hire Cost : 40 p", Text("HireCost"));
		Assert.False(Go("HireEntry2").activeSelf);
		Play("press HireEntry1Ignore", "wait 0.5");
		Assert.True(Go("NoCandidates").activeSelf);
		Assert.False(Go("HireDetails").activeSelf);
	}

	[Theory]
	[InlineData("No", true, ObjectiveState.Active)]
	[InlineData("Yes", false, ObjectiveState.ReadyToCollect)]
	public void Fire_OnlyAfterYesAndThenTheThiefObjectiveCompletes(string answer, bool kept, ObjectiveState state)
	{
		// Ned Crooke is hired into the Counting House room. 'No' keeps him in the slot and the
		// room, with no fire sound and FireThief still Active; 'Yes' removes him, plays
		// Fire_Worker and completes the objective.
		Load();
		NoObjectives();
		Room room = Build("Counting House", 5);
		ActorBehaviour ned = Hire(room);
		StartAt("FireThief");
		Play("wait 1", "tap " + room.name, "wait 1", "press WorkerSlot1", "wait 1");
		Assert.Equal("Ned Crooke", Text("CharacterName"));
		Play("press Fire");
		Assert.Equal("Fire Worker?", Text("ConfirmPopupTitle"));
		Play("press ConfirmPopup" + answer, "wait 1");
		Assert.Equal(kept, room.workers[0] == ned);
		Assert.Equal(kept, ned.GetAssignedRoom() != null);
		Assert.Equal(!kept, log.Contains("Audio: Fire_Worker"));
		Assert.Equal(state, Objective("FireThief").state);
	}

	// An unreachable target gives an empty path: the worker gives it up and goes on, with no error.
	[Theory]
	[InlineData(ActorStates.TravellingToResources)]
	[InlineData(ActorStates.LookingForIdleLocation)]
	[InlineData(ActorStates.LookingForWorkerIdleLocation)]
	public void Path_AnEmptyPathIsGivenUp(ActorStates state)
	{
		// The state is set directly and PathFound is sent with a zero-length path. Within 0.2
		// seconds the worker must have left that state, and no Error line may be logged.
		Load();
		NoObjectives();
		ActorBehaviour worker = Hire(Build("Old Mint", 2));
		worker.transform.position = new Vector3(worker.transform.position.x, 100f, worker.transform.position.z);
		worker.currentState = state;
		worker.SendMessage("PathFound", new Pathfinding.Path { vectorPath = new Vector3[0] });
		Play("wait 0.2");
		Assert.NotEqual(state, (ActorStates)worker.currentState);
		Assert.DoesNotContain(log, l => l.StartsWith("Error:"));
	}

	[Fact]
	public void Tip_CostsTwentyFiveAndAwardsTipWorkerOnce()
	{
		// Two tips on two labourers cost 25 each, taking coins from 2000 to 1950. The second tip
		// leaves the popup Idle, and the profile holds a single achievement record.
		UseProfile();
		Load();
		NoObjectives();
		GUIAchievementsPopup popup = Comp<GUIAchievementsPopup>("AchievementPopup");
		Play("tap Labourer 1", "wait 1", "press Tip", "wait 0.5");
		Assert.NotEqual(GUIAchievementPopupStates.Idle, (GUIAchievementPopupStates)popup.currentState);
		Play("wait 9", "press NextLabourer", "wait 1", "press Tip", "wait 0.5");
		Assert.Equal(1950, mission.coinsAvailable);
		Assert.Equal(GUIAchievementPopupStates.Idle, (GUIAchievementPopupStates)popup.currentState);
		Assert.Single(ProfileManager.Instance.ActiveProfile.achievementProgress);
	}

	[Fact]
	public void Trade_BuyingMoreThanTheCoinsIsRefused()
	{
		Load();
		NoObjectives();
		// Buying one step of ingots at 200 with only 100 coins is refused, leaving the coins and
		// the pile of 20 untouched.
		mission.coinsAvailable = 100;
		Play("press Trade", "wait 1", "press BuyIngotsPlus", "wait 0.2", "press Buy", "wait 0.2");
		Assert.Equal("Trade Unsuccessful", Text("MessagePopupTitle"));
		Assert.Equal(100, mission.coinsAvailable);
		Assert.Equal(20, Comp<ResourcePile>("Wharf Ingot Pile").resourceAmount);
	}

	[Fact]
	public void Trade_SellsNoMoreThanTheStock()
	{
		Load();
		NoObjectives();
		// One plus step on sheets is capped at the 20 in stock, which sell for 35: coins reach
		// 2035, trade reaches 35, the pile and amount drop to 0 and Sell is disabled.
		Play("press Trade", "wait 1", "press SellSheetsPlus", "wait 0.2");
		Assert.Equal("20", Text("SellSheetsAmount"));
		Assert.Equal("35p", Text("SellSheetsPrice"));
		Play("press Sell", "wait 0.2");
		Assert.Equal(2035, mission.coinsAvailable);
		Assert.Equal(35, mission.coinsGainedFromTrade);
		Assert.Equal(0, Comp<ResourcePile>("Wharf Sheet Pile").resourceAmount);
		Assert.Equal("0", Text("SellSheetsAmount"));
		Assert.False(Comp<tk2dButton>("Sell").enabled);
	}

	[Fact]
	public void StateMachine_SameStateReEntersAndAChangeStopsTheEnterCoroutine()
	{
		// The popup is Shown at 5 seconds. Setting Shown again restarts that state, so it is still
		// Shown 4 seconds later and Idle only after 4 more. Switching to Idle during Showing stops
		// the enter coroutine, so 2 seconds later the popup has not reached Shown.
		Load();
		NoObjectives();
		GUIAchievementsPopup popup = Comp<GUIAchievementsPopup>("AchievementPopup");
		popup.Show("'Test'", AchievementType.TipWorker, true);
		Play("wait 5");
		Assert.Equal(GUIAchievementPopupStates.Shown, (GUIAchievementPopupStates)popup.currentState);
		popup.currentState = GUIAchievementPopupStates.Shown;
		Play("wait 4");
		Assert.Equal(GUIAchievementPopupStates.Shown, (GUIAchievementPopupStates)popup.currentState);
		Play("wait 4");
		Assert.Equal(GUIAchievementPopupStates.Idle, (GUIAchievementPopupStates)popup.currentState);
		popup.Show("'Test'", AchievementType.TipWorker, true);
		Play("wait 0.3");
		Assert.Equal(GUIAchievementPopupStates.Showing, (GUIAchievementPopupStates)popup.currentState);
		popup.currentState = GUIAchievementPopupStates.Idle;
		Play("wait 2");
		Assert.Equal(GUIAchievementPopupStates.Idle, (GUIAchievementPopupStates)popup.currentState);
	}

	[Theory]
	[InlineData(false, false, true)] // no profile
	[InlineData(true, false, false)]
	[InlineData(true, true, true)]
	public void TowerCoin_ShowsOnlyAfterTheOnSiteVisit(bool profile, bool visited, bool shown)
	{
		// Without a profile the coin shows; with a profile it shows only when visitedMint is set.
		if (profile)
			UseProfile().visitedMint = visited;
		Load(false);
		Play("wait 0.5");
		Assert.Equal(shown, Go("Tower Coin").activeSelf);
	}

	[Fact]
	public void OverallEfficiency_AveragesTheFiveWorkshopKinds()
	{
		// One staffed Old Mint room, averaged over the five workshop kinds, gives 20, which does
		// not unlock HighEfficiency.
		UseProfile();
		Load();
		NoObjectives();
		HireAtWork(Build("Old Mint"));
		mission.UpdateOverallEfficiency();
		Assert.Equal(20f, mission.overallEfficiency);
		Assert.False(ProfileManager.Instance.GetAchievementComplete("HighEfficiency"));
	}
}
