/*
 * Each test loads the mission fixture and clears its objectives. It then builds rooms by name and
 * index, staffs them, and sets pile amounts or worker stats directly. Next it either advances time
 * with a wait command or calls the room, pile and Buildings methods, and finally asserts amounts
 * and flags. The inline data rows carry the arithmetic behind each expected value.
 */
using UnityEngine;
using Xunit;

// Rooms (efficiency, production, loss, damage and repair), resource piles and the Buildings resource totals.
public class RoomRuleTests : MissionFixture
{
	[Theory]
	[InlineData(4f, false, 90f)]   // 100 x (0.5 + 4/10)
	[InlineData(7f, false, 100f)]  // 120 kept within 100
	[InlineData(0f, true, 100f)]   // a staffed Engraving House adds 5 skill
	public void Efficiency_FromTheSkillOfTheWorkerAtWork(float skill, bool engraving, float expected)
	{
		Load();
		NoObjectives();
		Room room = Build("Old Mint", 2);
		// An unstaffed room reports zero efficiency.
		Assert.Equal(0f, room.GetCurrentEfficiency());
		ActorBehaviour worker = HireAtWork(room);
		if (engraving)
			Hire(Build("Old Mint", 8));
		// In the engraving row skill 0 plus the 5 bonus gives 100 x (0.5 + 5/10) = 100.
		worker.actorData.efficiency = skill;
		Assert.Equal(expected, room.GetCurrentEfficiency());
		// A room needing repair is expected to drop to 0 whatever the worker's skill.
		room.needsRepair = true;
		Assert.Equal(0f, room.GetCurrentEfficiency());
	}

	[Theory]
	[InlineData(10, 0, 0, 10)]   // a batch: 10 in become 10 out
	[InlineData(5, 0, 5, 0)]     // too little input: the clock doesn't run
	[InlineData(10, 40, 10, 40)] // no room on the out pile
	public void Production_TurnsInputIntoOutputOnlyWhenBothPilesAllow(int inAmount, int outAmount, int inAfter, int outAfter)
	{
		Load();
		NoObjectives();
		Room room = Build("Old Mint", 2);
		HireAtWork(room);
		room.resourceInPile.resourceAmount = inAmount;
		room.resourceOutPile.resourceAmount = outAmount;
		Play("wait 4");
		Assert.Equal(inAfter, room.resourceInPile.resourceAmount);
		Assert.Equal(outAfter, room.resourceOutPile.resourceAmount);
		// Produced counts only what reached the out pile during the wait: 10 - 0 in the first row,
		// 0 in the others.
		Assert.Equal(outAfter - outAmount, room.GetResourcesProduced());
	}

	[Theory]
	[InlineData(false, 10, 0)] // a disloyal worker loses every batch
	[InlineData(true, 0, 10)]  // a staffed Wardens' Office adds 5 loyalty: no longer disgruntled
	public void Loss_DisgruntledWorkerLosesTheBatchUnlessAWardenWatches(bool warden, int lost, int produced)
	{
		Load();
		NoObjectives();
		Room room = Build("Old Mint", 2);
		ActorBehaviour worker = HireAtWork(room);
		if (warden)
			Hire(Build("Round Tower"));
		// Honesty 0 is expected to make the worker disgruntled unless the warden bonus applies;
		// then the 10 in the in pile count as lost rather than reaching the out pile.
		worker.actorData.honesty = 0f;
		room.resourceInPile.resourceAmount = 10;
		Play("wait 4");
		Assert.Equal(lost, room.GetResourcesLost());
		Assert.Equal(produced, room.resourceOutPile.resourceAmount);
		Assert.Equal(!warden, worker.isDisgruntled);
	}

	[Theory]
	[InlineData(true, 1f, true)]
	[InlineData(false, 1f, false)] // the mission has room damage off
	[InlineData(true, 0f, false)]  // a room whose maximum time is 0 never wears out
	public void Damage_OnlyWhileTheMissionHasItOnAndTheRoomWearsOut(bool damageActive, float time, bool damaged)
	{
		Load();
		NoObjectives();
		mission.roomDamageActive = damageActive;
		// Equal minimum and maximum pin the wear time: 1 s is inside the 2 s wait, and 0 means no
		// wear.
		mission.availableRooms[0].timeTilRepairMin = time;
		mission.availableRooms[0].timeTilRepairMax = time;
		Room room = Build("Old Mint");
		Play("wait 2");
		Assert.Equal(damaged, room.needsRepair);
		// The repair pointer is expected to show exactly when the room needs repair.
		Assert.Equal(damaged, Go("RepairPointer").activeInHierarchy);
	}

	[Fact]
	public void Repair_PointerMovesToTheNextDamagedRoomAndHidesWhenNoneIsLeft()
	{
		Load();
		NoObjectives();
		Room office = Build("Old Mint");
		Room melting = Build("Old Mint", 2);
		office.needsRepair = melting.needsRepair = true;
		office.Repair();
		Assert.True(Go("RepairPointer").activeInHierarchy);
		// The pointer stays up while the melting room still needs repair; repairing the already
		// repaired office again leaves timesRepaired at 1.
		office.Repair();
		Assert.Equal(1, office.timesRepaired);
		melting.Repair();
		Assert.False(Go("RepairPointer").activeInHierarchy);
		Assert.Equal(1, melting.timesRepaired);
	}

	[Fact]
	public void Pile_LabourerTakesAnIncrementOrWhatIsLeftAndDeliversUpToTheMaximum()
	{
		Load();
		NoObjectives();
		ResourcePile input = Build("Old Mint", 3).resourceInPile;
		ResourcePile pile = Comp<ResourcePile>("Wharf Ingot Pile");
		ActorBehaviour labourer = Comp<ActorBehaviour>("Labourer 1");
		pile.resourceAmount = 6;
		Assert.True(pile.CanGiveLabourerResources());
		// With 6 on the pile the labourer carries all 6; with 5 the pile refuses to give.
		pile.GiveLabourerResources(labourer);
		Assert.Equal(6, labourer.resourceAmount);
		Assert.Equal(0, pile.resourceAmount);
		pile.resourceAmount = 5;
		Assert.False(pile.CanGiveLabourerResources());
		// This room's input pile accepts ingots but not blanks.
		Assert.False(input.CanTakeResourcesFromLabourer(ResourceType.Blanks, 10));
		input.resourceAmount = 30;
		// 30 + 10 fits and 31 + 10 does not, so this pile holds at most 40.
		Assert.True(input.CanTakeResourcesFromLabourer(ResourceType.Ingots, 10));
		input.resourceAmount = 31;
		Assert.False(input.CanTakeResourcesFromLabourer(ResourceType.Ingots, 10));
		input.TakeResourcesFromLabourer(labourer);
		// The labourer still carries 6, so 31 + 6 = 37 and the labourer is emptied.
		Assert.Equal(37, input.resourceAmount);
		Assert.Equal(0, labourer.resourceAmount);
	}

	[Fact]
	public void Coffer_DeliveredCoinsAreMinted()
	{
		Load();
		NoObjectives();
		ActorBehaviour labourer = Comp<ActorBehaviour>("Labourer 5");
		labourer.GiveActorResources(10, ResourceType.NewCoins);
		Comp<ResourceCoffer>("Coffer").TakeResourcesFromLabourer(labourer);
		Assert.Equal(10, mission.coinsMinted);
		// Delivering 10 new coins adds 10 to both counts, so coinsAvailable starts at 2000 in this
		// mission.
		Assert.Equal(2010, mission.coinsAvailable);
		Assert.Equal(ResourceType.None, labourer.resourceType);
	}

	[Fact]
	public void Buildings_RemoveDrainsOutPilesThenInPilesAndTradeAddsOnlyToTradePiles()
	{
		Load();
		NoObjectives();
		Room melting = Build("Old Mint", 2), beating = Build("Old Mint", 3);
		ResourcePile wharf = Comp<ResourcePile>("Wharf Ingot Pile");
		wharf.resourceAmount = 4;
		melting.resourceOutPile.resourceAmount = 3;
		beating.resourceInPile.resourceAmount = 8;
		Buildings buildings = Buildings;
		buildings.UpdateRoomArray();
		// 15 = 4 on the wharf + 3 on the melting out pile + 8 on the beating in pile.
		Assert.Equal(15, buildings.GetTotalResourceAmount(ResourceType.Ingots));
		// Removing 10 drains the wharf (4) and the out pile (3) first, then takes 3 from the in
		// pile, leaving 5.
		buildings.RemoveResources(ResourceType.Ingots, 10);
		Assert.Equal(0, wharf.resourceAmount);
		Assert.Equal(0, melting.resourceOutPile.resourceAmount);
		Assert.Equal(5, beating.resourceInPile.resourceAmount);
		// Asking for more than remains empties the piles without going below 0.
		buildings.RemoveResources(ResourceType.Ingots, 100);
		Assert.Equal(0, beating.resourceInPile.resourceAmount);
		// Trade stock lands on the wharf pile and not on room piles.
		buildings.AddTradeResources(ResourceType.Ingots, 50);
		Assert.Equal(50, wharf.resourceAmount);
		Assert.Equal(0, melting.resourceOutPile.resourceAmount);
	}
}
