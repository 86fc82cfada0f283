/*
 * Checks each objective type's completion rule right at its edge, mostly by calling CheckComplete
 * directly on objectives taken from the loaded Mission01 scene, and checks the chain's order when
 * two objectives finish together. Most tests clear the chain with NoObjectives and set counts or
 * build rooms by hand; the rest keep the chain running to watch objective states move.
 */
using UnityEngine;
using Xunit;

// Each objective type's completion rule at its edge, and the objective chain's order.
public class ObjectiveRuleTests : MissionFixture
{
	[Theory]
	[InlineData("MintCoins", 24, false)]
	[InlineData("MintCoins", 25, true)]
	[InlineData("Trade", 39, false)]
	[InlineData("Trade", 40, true)]
	[InlineData("ReachEfficiency", 59, false)]
	[InlineData("ReachEfficiency", 60, true)]
	public void MissionCounts_CompleteAtTheirTarget(string name, int value, bool expected)
	{
		Load();
		NoObjectives();
		// One value goes into minted coins, trade coins and efficiency alike, so each row tests
		// only its named objective. The targets are 25 minted, 40 traded and 60 efficiency; one
		// below the target stays incomplete, and the secondary text shows the value.
		mission.coinsMinted = mission.coinsGainedFromTrade = value;
		mission.overallEfficiency = value;
		Objective objective = Objective(name);
		bool complete = objective is MintCoinsObjective ? ((MintCoinsObjective)objective).CheckComplete(mission)
			: objective is TradeObjective ? ((TradeObjective)objective).CheckComplete(mission)
			: ((ReachEfficiencyObjective)objective).CheckComplete(mission);
		Assert.Equal(expected, complete);
		Assert.Contains(value + "", objective.GetSecondaryText());
	}

	[Fact]
	public void BuildRoomTypes_NeedsOneOfEachTypeNotFourRooms()
	{
		Load();
		// Four rooms of only three kinds (slot 1 built twice) leave the first objective Active and
		// name the missing Blanking House. A Counting House room as the fourth kind completes it,
		// while the level data's cached entry keeps ReadyToActivate.
		Objective workshops = mission.objectives[0];
		Build("Old Mint", 1);
		Build("Old Mint", 2);
		Build("Old Mint", 3);
		Build("Old Mint", 1);
		Assert.Equal(ObjectiveState.Active, workshops.state);
		Assert.Equal("Build a Blanking House", workshops.GetSecondaryText());
		Build("Counting House", 4);
		Assert.Equal(ObjectiveState.ReadyToCollect, workshops.state);
		Assert.Equal(ObjectiveState.ReadyToActivate, mission.levelData.objectiveCache[0].state);
	}

	[Fact]
	public void BuildSeveralRooms_CompletesAtTheNumber()
	{
		Load();
		NoObjectives();
		BuildSeveralRoomsObjective coining = (BuildSeveralRoomsObjective)Objective("BuildCoiningHouses");
		// One Counting House slot-5 room reads 1/2 Coining Houses and the second completes the
		// objective; in the next test a third still counts as complete.
		Build("Counting House", 5);
		Assert.False(coining.CheckComplete(Buildings));
		Assert.Equal("Built 1/2 Coining Houses", coining.GetSecondaryText());
		Build("Counting House", 5);
		Assert.True(coining.CheckComplete(Buildings));
	}

	[Fact]
	public void BuildSeveralRooms_StillCompleteBeyondTheNumber()
	{
		Load();
		NoObjectives();
		for (int i = 0; i < 3; i++)
			Build("Counting House", 5);
		Assert.True(((BuildSeveralRoomsObjective)Objective("BuildCoiningHouses")).CheckComplete(Buildings));
	}

	[Theory]
	[InlineData("Old Mint", 7)]    // a Wardens' Office elsewhere
	[InlineData("Round Tower", 2)] // another room in the Round Tower
	public void BuildAtLocation_NeedsThatTypeInThatBuilding(string building, int entry)
	{
		Load();
		NoObjectives();
		// Either a Wardens' Office in the Old Mint or another room kind in the Round Tower leaves
		// BuildInTower incomplete.
		Room room = Build(building, entry);
		Assert.NotNull(room);
		Assert.False(((BuildRoomAtLocationObjective)Objective("BuildInTower")).CheckComplete(Buildings));
	}

	[Fact]
	public void ClearMint_MakesWorkshopsSellableAndCompletesWhenAllAreSold()
	{
		Load();
		NoObjectives();
		// Rooms are not sellable until ClearMint is active. Once it is, the number of rooms left
		// shows, and selling the last one completes the objective.
		Room office = Build("Old Mint");
		Assert.False(office.isSellable);
		StartAt("ClearMint");
		Play("wait 1");
		Assert.Equal(ObjectiveState.Active, Objective("ClearMint").state);
		Assert.True(office.isSellable);
		Assert.Equal("1 rooms left to clear", Objective("ClearMint").GetSecondaryText());
		Play("tap " + office.name, "wait 1", "press Sell", "press ConfirmPopupYes", "wait 1");
		Assert.Equal(ObjectiveState.ReadyToCollect, Objective("ClearMint").state);
	}

	[Fact]
	public void HireWorkers_CountsWorkersWhileTheyHoldARoom()
	{
		Load();
		NoObjectives();
		HireWorkersObjective hire = (HireWorkersObjective)Objective("HireWorkers");
		// With the target lowered to 1, one hire completes the objective and firing that worker
		// undoes it, since only workers holding a room count.
		hire.numberToHire = 1;
		Actors actors = Comp<Actors>("Actors");
		Assert.False(hire.CheckComplete(actors));
		ActorBehaviour worker = Hire(Build("Old Mint"));
		Assert.True(hire.CheckComplete(actors));
		worker.FireActor();
		Assert.False(hire.CheckComplete(actors));
	}

	[Fact]
	public void HireWorkerTypes_NeedsEachTypeAtWork()
	{
		Load();
		// The four built rooms finish the first objective, and OK makes HireWorkshopStaff active.
		// Staffing slots 1 and 3 leaves the Melter missing; staffing slots 2 and 4 as well
		// completes it.
		Room[] rooms = { Build("Old Mint", 1), Build("Old Mint", 2), Build("Old Mint", 3), Build("Old Mint", 4) };
		Play("press ObjectiveCompleteOK", "wait 1");
		Objective staff = Objective("HireWorkshopStaff");
		Assert.Equal(ObjectiveState.Active, staff.state);
		Hire(rooms[0]);
		Hire(rooms[2]);
		Assert.Equal(ObjectiveState.Active, staff.state);
		Assert.Equal("Hire a Melter", staff.GetSecondaryText());
		Hire(rooms[1]);
		Hire(rooms[3]);
		Assert.Equal(ObjectiveState.ReadyToCollect, staff.state);
	}

	[Fact]
	public void FindObjects_AnItemNameTwiceIsCountedWithoutAnError()
	{
		Load();
		NoObjectives();
		MissingItems items = mission.missingItemController;
		MissingItem ledger = Comp<MissingItem>("Stolen Ledger"), die = Comp<MissingItem>("Stolen Die");
		// The die is listed twice. With the ledger collected the objective is still incomplete and
		// reports 1 of 2 items, with no error.
		items.itemArray = new MissingItem[] { ledger, die, die };
		ledger.collected = true;
		FindObjectsObjective find = (FindObjectsObjective)Objective("FindStolenItems");
		Assert.False(find.CheckComplete(items));
		Assert.Equal("Found 1/2 items", find.GetSecondaryText());
	}

	[Fact]
	public void FireWorkers_DescriptionBeforeTheFirstCheckListsEveryoneAsNotFired()
	{
		Load();
		NoObjectives();
		Assert.Contains("Ned Crooke : Not Fired.", Objective("FireThief").GetDescriptionText());
	}

	[Fact]
	public void FindPerson_AnotherActorOpensItsInfoInstead()
	{
		Load();
		StartAt("FindHubert");
		// Tapping a labourer during FindHubert opens that actor's info and leaves the objective
		// Active.
		Play("wait 1", "tap Labourer 1", "wait 1");
		Assert.Equal(ObjectiveState.Active, Objective("FindHubert").state);
		Assert.Equal(GUIStates.ActorInfo, (GUIStates)Comp<GUIController>("GUI").currentState);
	}

	[Fact]
	public void Chain_TwoCompletingAtOnceAreShownOneAfterTheOther()
	{
		Load();
		NoObjectives();
		Objective trade = Objective("Trade"), clear = Objective("ClearMint");
		// Trade and ClearMint are both made active, FindStolenItems is finalised, and trade coins
		// are set to the 40 target. Only Trade moves to ReadyToCollect, and while its popup shows,
		// a slot tap does nothing. After OK, its 100 reward gives 2100 and ClearMint's completion
		// follows.
		trade.state = clear.state = ObjectiveState.Active;
		Objective("FindStolenItems").state = ObjectiveState.Finalised;
		mission.coinsGainedFromTrade = 40;
		Play("wait 0.5");
		Assert.Equal(ObjectiveState.ReadyToCollect, trade.state);
		Assert.Equal(ObjectiveState.Active, clear.state);
		Assert.Contains("Trade with the merchants", Text("ObjectiveCompleteText"));
		Play("tap Old Mint Slot 1", "wait 0.5");
		Assert.Equal(GUIStates.Default, (GUIStates)Comp<GUIController>("GUI").currentState);
		Play("press ObjectiveCompleteOK", "wait 0.5");
		Assert.Equal(ObjectiveState.Finalised, trade.state);
		Assert.Equal(ObjectiveState.ReadyToCollect, clear.state);
		Assert.Contains("Clear the street", Text("ObjectiveCompleteText"));
		Assert.Equal(2100, mission.coinsAvailable);
	}
}
