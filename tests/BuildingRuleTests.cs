/*
 * Checks Mission01's building rules by driving the UI with the fixture's command lines and then
 * reading slot, room, coin and popup state. Each test loads the mission and sets every objective
 * inactive first, so no objective popup stops the script. Rooms are bought with Build, which taps
 * the building's first active slot, and workers are hired with Hire. The expected values come from
 * the scene's own data: the Old Mint starts with four free slots, entry 2 is the Melting House and
 * entry 3 the Beating House.
 */
using UnityEngine;
using Xunit;

// Building: purchase refusals, free-slot runs, upgrade limits, selling, and where rooms count as two-storey.
public class BuildingRuleTests : MissionFixture
{
	[Theory]
	[InlineData(100, "MessagePopup", "OK", "Purchase Unsuccessful")] // can't afford
	[InlineData(2000, "ConfirmPopup", "No", "Purchase Room?")]       // asked, and said no
	public void Purchase_RefusedOrDeclinedBuildsNothingAndCostsNothing(int coins, string popup, string answer, string title)
	{
		Load();
		NoObjectives();
		mission.coinsAvailable = coins;
		// With 100 coins the purchase brings up the MessagePopup titled "Purchase Unsuccessful".
		// With 2000 it brings up the ConfirmPopup asking "Purchase Room?". The popup's title
		// object is named after the popup plus "Title".
		Play("tap Old Mint Slot 1", "wait 1", "press RoomEntry2View", "wait 0.5", "press Purchase");
		Assert.Equal(title, Text(popup + "Title"));
		Play("press " + popup + answer, "wait 0.5");
		Assert.False(Go(popup).activeSelf);
		Assert.Null(Comp<SelectableSlot>("Old Mint Slot 1").occupyingRoom);
		Assert.Equal(coins, mission.coinsAvailable);
		// Viewing another entry after the popup closes must still show its name, so a refused or
		// declined purchase leaves the room list usable.
		Play("press RoomEntry3View", "wait 0.5");
		Assert.Equal("Beating House", Text("PurchaseName"));
	}

	[Fact]
	public void AvailableSlots_OnlyTheFirstRunOfFreeSlotsCounts()
	{
		Load();
		NoObjectives();
		Building mint = Comp<Building>("Old Mint");
		Assert.Equal(4, mint.GetAvailableRoomSlots());
		// Two rooms from entry 6 fill the first free slots. Selling the first leaves a gap ahead
		// of the second room, and the count of 1 shows that only this leading run counts, not the
		// free slots after the second room.
		Room first = Build("Old Mint", 6);
		Build("Old Mint", 6);
		mint.SellRoom(first);
		Play("wait 1");
		Assert.Equal(1, mint.GetAvailableRoomSlots());
		// Refilling the gap makes the free slots after the second room the first run, so the count
		// rises to 2.
		Build("Old Mint");
		Assert.Equal(2, mint.GetAvailableRoomSlots());
	}

	/// <summary>
	/// before is the number of entry-6 rooms built ahead of the room under test, and after is the
	/// number built behind it. The rows cover an upgradable room, a Mint Office, a room in the last
	/// slot and a room whose next slot is taken.
	/// </summary>
	[Theory]
	[InlineData(0, 2, 0, true)]
	[InlineData(0, 1, 0, false)] // a Mint Office has no upgrade
	[InlineData(3, 2, 0, false)] // no slot after the last
	[InlineData(0, 2, 1, false)] // the next slot is taken
	public void Upgrade_OnlyWithUpgradeDataAndAFreeNextSlot(int before, int entry, int after, bool expected)
	{
		Load();
		NoObjectives();
		// There are enough coins for every Build in the loops.
		mission.coinsAvailable = 5000;
		for (int i = 0; i < before; i++)
			Build("Old Mint", 6);
		Room room = Build("Old Mint", entry);
		for (int i = 0; i < after; i++)
			Build("Old Mint", 6);
		// The rule is checked twice: directly through GetCanUpgrade, and through whether the room
		// panel shows its Upgrade button.
		Assert.Equal(expected, room.parentBuilding.GetCanUpgrade(room));
		Play("tap " + room.name, "wait 1");
		Assert.Equal(expected, Go("Upgrade").activeSelf);
	}

	[Fact]
	public void Upgrade_WithNoPrefabForTheUpgradeKeepsTheRoomItsWorkerAndTheCoins()
	{
		Load();
		NoObjectives();
		Room room = Build("Old Mint", 2);
		ActorBehaviour melter = Hire(room);
		// The upgrade now names a prefab that doesn't exist. The confirmed upgrade must then leave
		// everything as it was: the same room in slot 1, the same worker, the coins unchanged and
		// the panel still showing Melting House.
		room.roomData.roomUpgrade.prefabName = "No Such Room";
		int coins = mission.coinsAvailable;
		Play("tap " + room.name, "wait 1", "press Upgrade", "press ConfirmPopupYes", "wait 1");
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// checks that the room was not destroyed.
		Assert.True(room != null);
		Assert.Same(room, Comp<SelectableSlot>("Old Mint Slot 1").occupyingRoom);
		Assert.Same(melter, room.workers[0]);
		Assert.Same(room, melter.GetAssignedRoom());
		Assert.Equal(coins, mission.coinsAvailable);
		Assert.Equal("Melting House", Text("RoomName"));
	}

	[Fact]
	public void Sell_FreesEverySlotOfTheRoomShowsTheDividersAndDismissesTheWorker()
	{
		Load();
		NoObjectives();
		Room melting = Build("Old Mint", 2);
		ActorBehaviour worker = Hire(melting);
		// The upgraded room covers slots 1 and 2, so the divider between them is hidden until the
		// sale.
		Room great = melting.parentBuilding.UpgradeRoom(melting);
		Play("wait 1");
		Assert.False(Go("Old Mint Divider 1").activeSelf);
		great.isSellable = true;
		Play("tap " + great.name, "wait 1", "press Sell", "press ConfirmPopupYes", "wait 1");
		// Compared with null through Unity's equality, which shows the sold room was destroyed.
		Assert.True(great == null);
		Assert.True(Go("Old Mint Slot 1").activeSelf && Go("Old Mint Slot 2").activeSelf);
		Assert.Null(Comp<SelectableSlot>("Old Mint Slot 2").occupyingRoom);
		Assert.True(Go("Old Mint Divider 1").activeSelf);
		Assert.Null(worker.GetAssignedRoom());
		// The sold room is also gone from the Buildings list of rooms.
		Assert.Empty(Buildings.rooms);
	}

	[Fact]
	public void TwoStorey_NotForAGroundFloorRoom()
	{
		// A profile is made active so the achievement can be read back. A room built in the first
		// free slot must leave BuildTwoStorey incomplete.
		UseProfile();
		Load();
		NoObjectives();
		Assert.NotNull(Build("Old Mint"));
		Assert.False(ProfileManager.Instance.GetAchievementComplete("BuildTwoStorey"));
	}
}
