/*
 * Plays the Mission01 scene through scripted player commands and checks one mission job per test
 * against scene objects, GUI texts and state values. Each test loads the scene through the
 * fixture, and often clears the objective chain with NoObjectives or jumps it with StartAt. It
 * then alternates Play steps (taps, presses, drags, holds and waits) with assertions on the
 * Mission object, on GUI component states and on logged audio and analytics lines. The numbers
 * asserted follow from the 2000 coins the mission starts with and from fixed prices and rewards,
 * so changing a price or reward breaks the matching test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test per Mission job, played on the real Mission01 scene through the player's commands.
public class MissionJobTests : MissionFixture
{
	[Fact]
	public void MissionFlow_DialogueFirstThenChainCollectsRewardAndOpensNext()
	{
		// Load(false) is the form used where the opening dialogue must run: the first objective
		// waits in ReadyToActivate until Skip ends the dialogue.
		Load(false);
		Play("wait 1");
		Objective first = mission.objectives[0], second = mission.objectives[1];
		Assert.Equal(ObjectiveState.ReadyToActivate, first.state);
		Play("press DialogueSkip", "wait 2");
		Assert.Equal(ObjectiveState.Active, first.state);
		Commands.Run("press ObjectiveCompleteOK");     // off screen until an objective completes: not pressed
		Assert.Equal(ObjectiveState.Active, first.state);
		// Rooms in Old Mint slots 1 to 4 are counted in the notification (1/4 after the first).
		// The fourth moves the first objective to ReadyToCollect with the completion popup up,
		// while the second objective stays Inactive until the reward is taken.
		Build("Old Mint", 1);
		Assert.Equal("Built 1/4 Rooms", Text("NotificationText"));
		Build("Old Mint", 2);
		Build("Old Mint", 3);
		Build("Old Mint", 4);
		Assert.Equal(ObjectiveState.ReadyToCollect, first.state);
		Assert.Equal("Objective Complete!", Text("ObjectiveCompleteTitle"));
		Assert.Equal(ObjectiveState.Inactive, second.state);
		// Pressing OK collects the reward: coins rise by exactly 100, the first objective is
		// Finalised, and only then does the second turn Active.
		int coins = mission.coinsAvailable;
		Play("press ObjectiveCompleteOK", "wait 1");
		Assert.Equal(coins + 100, mission.coinsAvailable);
		Assert.Equal(ObjectiveState.Finalised, first.state);
		Assert.Equal(ObjectiveState.Active, second.state);
	}

	[Fact]
	public void ObjectiveTypes_MissionChecksEachOnItsOwnRule()
	{
		Load();
		// StartAt jumps the chain to the named objective. Trade coins are set to 100 first, so
		// only the minted count decides MintCoins: 24 keeps it Active, and 25 completes it within
		// a tenth of a second.
		StartAt("MintCoins");
		Play("wait 1");
		Objective coins = Objective("MintCoins"), trade = Objective("Trade");
		Assert.Equal(ObjectiveState.Active, coins.state);
		mission.coinsGainedFromTrade = 100;
		mission.coinsMinted = 24;
		Play("wait 1");
		Assert.Equal(ObjectiveState.Active, coins.state);
		mission.coinsMinted = 25;
		Play("wait 0.1");
		Assert.Equal(ObjectiveState.ReadyToCollect, coins.state);
		// Collecting MintCoins opens Trade with Hubert's dialogue. Trade coins already stand at
		// 100, so continuing the dialogue is enough for Trade to complete.
		Play("press ObjectiveCompleteOK", "wait 1");
		Assert.Equal("Hubert Alio De Aste", Text("DialogueName"));
		Assert.Equal(ObjectiveState.Active, trade.state);
		Play("press DialogueContinue", "wait 1");
		Assert.Equal(ObjectiveState.ReadyToCollect, trade.state);
	}

	[Fact]
	public void ObjectivesDisplay_TabListAndDetail()
	{
		// With one active objective there is one tab. Its red channel is 245/255, compared to
		// three decimals, and its icon is the BuildRoomTypes sprite.
		Load();
		Play("wait 1");
		Assert.Equal("Build a Mint Office", Text("ObjectiveText"));
		Assert.True(Go("ObjectiveTab1").activeSelf);
		Assert.False(Go("ObjectiveTab2").activeSelf);
		Color tab = Comp<tk2dSprite>("ObjectiveTab1").color;
		Assert.Equal(245f / 255f, tab.r, 3);
		Assert.Equal(Comp<tk2dSprite>("ObjectiveTab1Icon").GetSpriteIdByName("BuildRoomTypes"), Comp<tk2dSprite>("ObjectiveTab1Icon").spriteId);
		// From HireWorkshopStaff, the list shows that objective first and the finished "Build the
		// workshops" second with a tick, and the third entry is hidden; its detail lists each
		// role's hire status.
		StartAt("HireWorkshopStaff");
		Play("wait 1", "press Objectives", "wait 1");
		Assert.Equal(GUIStates.ObjectivesInfo, (GUIStates)Comp<GUIController>("GUI").currentState);
		Assert.Equal("Staff the workshops", Text("ObjectiveEntry1Title"));
		Assert.Equal("Build the workshops", Text("ObjectiveEntry2Title"));
		Assert.True(Go("ObjectiveEntry2Tick").activeSelf);
		Assert.False(Go("ObjectiveEntry3").activeSelf);
		Play("press ObjectiveEntry1Detail", "wait 1");
		Assert.StartsWith("Open each workshop", Text("ObjectiveDetailText"));
		Assert.Contains("Master : Not Hired.", Text("ObjectiveDetailText"));
		Play("press DetailClose", "wait 1", "press ObjectivesClose", "wait 1");
		// Holding FindStolenItems in ReadyToSpawn adds a second tab, which starts selected on the
		// repair count. Tab 1 shows the person search, and Info opens the detail of whichever tab
		// is selected.
		StartAt("FindStolenItems");
		Objective("FindStolenItems").state = ObjectiveState.ReadyToSpawn;
		Play("wait 1");
		Assert.True(Go("ObjectiveTab2").activeSelf);
		Assert.Equal("Repaired 0/1 rooms", Text("ObjectiveText"));
		Play("press ObjectiveTab1");
		Assert.Equal("Hubert not found", Text("ObjectiveText"));
		Play("press ObjectiveTab2");
		Assert.Equal("Repaired 0/1 rooms", Text("ObjectiveText"));
		Play("press ObjectiveInfo", "wait 1");
		Assert.StartsWith("Workshops wear out", Text("ObjectiveDetailText"));
	}

	[Fact]
	public void Dialogue_SpeakersLayoutContinueAndSkip()
	{
		// The narrator's portrait sits at x -320 and Hubert's at +320, so the portrait side
		// follows the speaker. The objective stays ReadyToActivate through Continue and turns
		// Active only after Skip returns the dialogue to Idle.
		Load(false);
		Play("wait 1");
		Assert.Equal("Narrator", Text("DialogueName"));
		Assert.StartsWith("London.", Text("DialogueText"));
		Assert.Equal(-320f, Go("DialoguePortrait").transform.localPosition.x);
		Play("press DialogueContinue", "wait 1");
		Assert.Equal("Hubert Alio De Aste", Text("DialogueName"));
		Assert.Equal(320f, Go("DialoguePortrait").transform.localPosition.x);
		Assert.Equal(ObjectiveState.ReadyToActivate, mission.objectives[0].state);
		Play("press DialogueSkip", "wait 1");
		Assert.Equal(GUIDialogueStates.Idle, (GUIDialogueStates)Comp<GUIDialogue>("Dialogue").currentState);
		Assert.Equal(ObjectiveState.Active, mission.objectives[0].state);
	}

	[Fact]
	public void Camera_DragWithInertiaInClampsFocusRoomBuildingAndBack()
	{
		// A leftward drag of 300 moves the camera right by more than 200, and the half-second wait
		// that follows must carry it further, which is the inertia.
		Load();
		NoObjectives();
		Room room = Build("Old Mint");
		Transform camera = Go("Game Camera").transform;
		float start = camera.position.x;
		Play("drag -300 0");
		float dragged = camera.position.x;
		Assert.True(dragged > start + 200f);
		Play("wait 0.5");
		Assert.True(camera.position.x > dragged);
		// A far rightward drag is clamped at -1000 + 640, that is -360, checked to whole units.
		Play("drag 20000 0", "wait 2");
		Assert.Equal(-1000f + 640f, camera.position.x, 0);
		// Tapping a room zooms to orthographic size 300 in ViewingRoom, and closing returns to 400
		// in Idle; tapping an empty slot enters ViewingBuilding instead.
		Play("tap " + room.name, "wait 1");
		GameCameraBehaviour behaviour = camera.GetComponent<GameCameraBehaviour>();
		Assert.Equal(GameCameraStates.ViewingRoom, (GameCameraStates)behaviour.currentState);
		Assert.Equal(300f, camera.GetComponent<Camera>().orthographicSize, 0);
		Play("press RoomClose", "wait 1");
		Assert.Equal(GameCameraStates.Idle, (GameCameraStates)behaviour.currentState);
		Assert.Equal(400f, camera.GetComponent<Camera>().orthographicSize, 0);
		Play("tap Old Mint Slot 2", "wait 2");
		Assert.Equal(GameCameraStates.ViewingBuilding, (GameCameraStates)behaviour.currentState);
		Play("press BuildingClose", "wait 2");
		Assert.Equal(GameCameraStates.Idle, (GameCameraStates)behaviour.currentState);
	}

	[Fact]
	public void Selection_OnlyInDefaultStateAndFindsThePerson()
	{
		// While BuildingInfo is open, a tap on Hubert does not count. Once the panel is closed,
		// the same tap completes FindHubert and the GUI stays in Default.
		Load();
		StartAt("FindHubert");
		Play("wait 1");
		Objective find = Objective("FindHubert");
		Assert.Equal(ObjectiveState.Active, find.state);
		GUIController gui = Comp<GUIController>("GUI");
		Play("tap Old Mint Slot 1", "wait 1");
		Assert.Equal(GUIStates.BuildingInfo, (GUIStates)gui.currentState);
		Play("tap Hubert", "wait 1");
		Assert.Equal(ObjectiveState.Active, find.state);
		Play("press BuildingClose", "wait 1", "tap Hubert", "wait 0.5");
		Assert.Equal(ObjectiveState.ReadyToCollect, find.state);
		Assert.Equal(GUIStates.Default, (GUIStates)gui.currentState);
	}

	[Fact]
	public void BuildRoom_OwnListConfirmCostAndTwoStorey()
	{
		// The Round Tower slot lists only its own room kinds, with the fifth entry hidden. Viewing
		// an entry shows its name and effect before anything is bought.
		Profile profile = UseProfile();
		Load();
		StartAt("BuildInTower");
		Play("tap Round Tower Slot 1", "wait 1");
		Assert.Equal("Wardens' Office", Text("RoomEntry1Name"));
		Assert.False(Go("RoomEntry5").activeSelf);
		Play("press RoomEntry2View", "wait 0.5");
		Assert.Equal("Guard House", Text("PurchaseName"));
		Assert.Contains("+5 Loyalty to Workers near", Text("PurchaseDescription"));
		// The purchase is confirmed at 200 coins and nothing is taken until Yes, so coins go from
		// 2000 to 1800. The new room hides its slot, unlocks BuildTwoStorey in the profile and
		// completes BuildInTower.
		Play("press RoomEntry1View", "wait 0.5", "press Purchase");
		Assert.Contains("for 200 coins", Text("ConfirmPopupText"));
		Assert.Equal(2000, mission.coinsAvailable);
		Play("press ConfirmPopupYes", "wait 1");
		Room room = Comp<SelectableSlot>("Round Tower Slot 1").occupyingRoom;
		Assert.Equal(RoomType.WardensOffice, room.roomData.roomType);
		Assert.False(Go("Round Tower Slot 1").activeSelf);
		Assert.Equal(1800, mission.coinsAvailable);
		Assert.True(ProfileManager.Instance.GetAchievementComplete("BuildTwoStorey"));
		Assert.Equal(ObjectiveState.ReadyToCollect, Objective("BuildInTower").state);
	}

	[Fact]
	public void RoomInfo_WorkersDescriptionAndUpgradeAfterConfirm()
	{
		Load();
		NoObjectives();
		// The slot-2 room is a Melting House. With a worker hired, its info shows the worker's
		// name and no Sell button, and its description gives a base efficiency of 100.
		Room room = Build("Old Mint", 2);
		ActorBehaviour melter = Hire(room);
		Play("tap MeltingHouse(Clone)", "wait 1");
		Assert.Equal("Melting House", Text("RoomName"));
		Assert.Equal(melter.actorData.actorName, Text("WorkerSlot1Label"));
		Assert.False(Go("Sell").activeSelf);
		Play("press RoomDescription", "wait 1");
		Assert.Equal("100", Text("BaseEfficiency"));
		// The pile is set to 30 before the upgrade so the test can check that it carries over.
		room.resourceInPile.resourceAmount = 30;
		Play("press DescriptionClose", "wait 1", "press Upgrade");
		Assert.Contains("Great Melting House for 300 coins", Text("ConfirmPopupText"));
		int coins = mission.coinsAvailable;
		// The upgrade costs 300. The Great Melting House then occupies both slots 1 and 2 and
		// hides the divider between them. It keeps the same worker object and the 30 in its pile,
		// and the info panel switches to it.
		Play("press ConfirmPopupYes", "wait 1");
		Room great = Comp<SelectableSlot>("Old Mint Slot 2").occupyingRoom;
		Assert.Equal("Great Melting House", great.roomData.displayName);
		Assert.Same(great, Comp<SelectableSlot>("Old Mint Slot 1").occupyingRoom);
		Assert.False(Go("Old Mint Divider 1").activeSelf);
		Assert.Same(melter, great.workers[0]);
		Assert.Equal(30, great.resourceInPile.resourceAmount);
		Assert.Equal(coins - 300, mission.coinsAvailable);
		Assert.Equal("Great Melting House", Text("RoomName"));
	}

	[Fact]
	public void Hiring_DearestFirstIgnoreAndHirePays()
	{
		Load();
		NoObjectives();
		// The candidate list is sorted dearest first: the 60 p candidate heads two entries, and
		// ignoring it leaves only the 40 p one. Hiring takes exactly 40 coins, assigns the worker
		// to this room and plays Hire_Worker.
		Room room = Build("Old Mint");
		Play("tap MintOffice(Clone)", "wait 1", "press WorkerSlot1", "wait 1");
		Assert.Equal("Hire Cost : 60 p", Text("HireCost"));
		Assert.True(Go("HireEntry2").activeSelf);
		Assert.False(Go("HireEntry3").activeSelf);
		Play("press HireEntry1Ignore", "wait 0.5");
		Assert.False(Go("HireEntry2").activeSelf);
		Assert.Equal("Hire Cost : 40 p", Text("HireCost"));
		int coins = mission.coinsAvailable;
		Play("press Hire", "wait 1");
		ActorBehaviour worker = room.workers[0];
		Assert.NotNull(worker);
		Assert.Equal(40, worker.actorData.hireCost);
		Assert.Same(room, worker.GetAssignedRoom());
		Assert.Equal(coins - 40, mission.coinsAvailable);
		Assert.Contains("Audio: Hire_Worker", log);
	}

	[Fact]
	public void CharacterInfo_LabourerPriorityTipAndNext()
	{
		// A labourer's info has no Fire button, and the priority buttons set which room kind the
		// labourer favours.
		UseProfile();
		Load();
		NoObjectives();
		Play("tap Labourer 1", "wait 1");
		GUIController gui = Comp<GUIController>("GUI");
		Assert.Equal(GUIStates.ActorInfo, (GUIStates)gui.currentState);
		Assert.Equal("Labourer", Text("CharacterJob"));
		Assert.False(Go("Fire").activeInHierarchy);
		GameCameraBehaviour camera = Comp<GameCameraBehaviour>("Game Camera");
		ActorBehaviour labourer = camera.focusedActor;
		Assert.Equal(ActorType.Labourer, labourer.actorData.actorType);
		Play("press PriorityMeltingHouse");
		Assert.Equal(RoomType.MeltingHouse, labourer.labourerRoomPriority);
		// A tip costs 25. Afterwards the same labourer can't be prodded and Tip is disabled, and
		// the first tip also awards TipWorker with its popup text.
		int coins = mission.coinsAvailable;
		Play("press Tip", "wait 0.1");
		Assert.Equal(coins - 25, mission.coinsAvailable);
		Assert.False(labourer.CanProd());
		Assert.False(Comp<tk2dButton>("Tip").enabled);
		Assert.True(ProfileManager.Instance.GetAchievementComplete("TipWorker"));
		Assert.Equal("'Tip A Labourer'", Text("AchievementText"));
		// NextLabourer focuses a different labourer, keeps the camera at z -100 and enables Tip
		// again for the new one. After closing, the GUI is back in Default, so a slot tap opens
		// BuildingInfo.
		Play("press NextLabourer", "wait 1");
		Assert.NotSame(labourer, camera.focusedActor);
		Assert.Equal(-100f, camera.transform.position.z);
		Assert.Equal(ActorType.Labourer, camera.focusedActor.actorData.actorType);
		Assert.True(Comp<tk2dButton>("Tip").enabled);
		Play("press CharacterClose", "wait 1", "tap Old Mint Slot 1", "wait 1");
		Assert.Equal(GUIStates.BuildingInfo, (GUIStates)gui.currentState);
	}

	[Fact]
	public void Production_CarriedThroughTheWorkshopsIntoMintedCoins()
	{
		UseProfile();
		Load();
		NoObjectives();
		// Four Old Mint workshops plus a coining room in the Counting House form the chain. The
		// first four are staffed by Hire and the fifth through the GUI after skipping the first
		// candidate, so each room ends with one employee.
		Room[] rooms = { Build("Old Mint", 1), Build("Old Mint", 2), Build("Old Mint", 3), Build("Old Mint", 4), Build("Counting House", 5) };
		foreach (Room room in rooms.Take(4))
			Hire(room);
		Play("tap CoiningHouse(Clone)", "wait 1", "press WorkerSlot1", "wait 1", "press HireEntry1Ignore", "wait 0.5", "press Hire", "wait 1", "press RoomClose", "wait 1");
		Assert.All(rooms, r => Assert.Equal(1, r.GetEmployeeCount()));
		// After 90 seconds of play, every room must have produced something, coins must be minted
		// and efficiency must be above zero, which also unlocks HighEfficiency on this profile.
		Play("wait 90");
		Assert.All(rooms, r => Assert.True(r.GetResourcesProduced() > 0, r.name));
		Assert.True(mission.coinsMinted > 0);
		Assert.True(mission.overallEfficiency > 0f);
		Assert.True(ProfileManager.Instance.GetAchievementComplete("HighEfficiency"));
	}

	[Fact]
	public void DamageAndRepair_RoomStopsPointerShowsRepairRestarts()
	{
		Load();
		StartAt("RepairRooms");
		// Setting the first room kind's repair interval to exactly 1 second makes the built room
		// break during the one-second wait. It then can't work and the repair pointer shows.
		mission.availableRooms[0].timeTilRepairMin = 1f;
		mission.availableRooms[0].timeTilRepairMax = 1f;
		Room room = Build("Old Mint");
		Play("wait 1");
		Assert.True(room.needsRepair);
		Assert.False(room.CanWork());
		Assert.Equal(ObjectiveState.Active, Objective("RepairRooms").state);
		Assert.True(Go("RepairPointer").activeInHierarchy);
		// Repair clears the flag and counts one repair at once, but RepairRooms completes only
		// after the room panel is closed.
		Play("tap MintOffice(Clone)", "wait 1", "press Repair");
		Assert.False(room.needsRepair);
		Assert.Equal(1, room.timesRepaired);
		Assert.False(Go("RepairPointer").activeInHierarchy);
		Play("press RoomClose", "wait 1");
		Assert.Equal(ObjectiveState.ReadyToCollect, Objective("RepairRooms").state);
	}

	[Fact]
	public void Trade_BuyIntoTradePilesSellCountsAsTrade()
	{
		Load();
		NoObjectives();
		// One buy step of ingots costs 200: coins go from 2000 to 1800 and the wharf pile from 20
		// to 120. One sell step returns 100 ingots for 150, giving 1950 coins, 150 counted as
		// trade and 20 ingots left.
		ResourcePile ingots = Comp<ResourcePile>("Wharf Ingot Pile");
		Play("press Trade", "wait 1", "press BuyIngotsPlus", "wait 0.2");
		Assert.Equal("200d", Text("BuyIngotsPrice"));
		Play("press Buy", "wait 0.5");
		Assert.Equal(1800, mission.coinsAvailable);
		Assert.Equal(120, ingots.resourceAmount);
		Assert.Equal("Trade Successful", Text("MessagePopupTitle"));
		Play("press MessagePopupOK", "press SellIngotsPlus", "wait 0.2");
		Assert.Equal("150p", Text("SellIngotsPrice"));
		Play("press Sell", "wait 0.5");
		Assert.Equal(1950, mission.coinsAvailable);
		Assert.Equal(150, mission.coinsGainedFromTrade);
		Assert.Equal(20, ingots.resourceAmount);
		// Holding the plus button for 1.5 seconds must repeat the step until at least 300 sheets
		// are chosen.
		Play("hold BuySheetsPlus 1.5");
		Assert.True(int.Parse(Text("BuySheetsAmount")) >= 300);
	}

	[Fact]
	public void MintInfo_EntryPerRoomOrEmptyPerMissingType()
	{
		Load();
		NoObjectives();
		// With only a Melting House built, five entries show. One is for that room, with 0 of 1
		// staff, and four are empty, one for each workshop kind not yet built.
		Build("Old Mint", 2);
		Play("press MintInfo", "wait 1");
		GUIMintInfoEntry[] entries = Host.AllObjects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<GUIMintInfoEntry>()).Where(e => e != null).ToArray();
		Assert.Equal(5, entries.Length);
		Assert.Equal(4, entries.Count(e => e.roomNameText == null));
		GUIMintInfoEntry melting = entries.Single(e => e.roomNameText != null);
		Assert.Equal("Melting House", melting.roomNameText.text);
		Assert.Equal("0 / 1", melting.employeeCountText.text);
		Assert.Equal("Coins Minted : 0", Text("CoinsMinted"));
		Assert.StartsWith("Overall Efficiency : ", Text("OverallEfficiency"));
	}

	[Fact]
	public void MissingItems_OneLedgerKeptCollectedDieShownByWarden()
	{
		Load();
		NoObjectives();
		// The scene holds exactly one Stolen Ledger. A staffed Round Tower room is set up before
		// FindStolenItems starts, and the Clerk opens its dialogue; afterwards only the ledger is
		// out.
		Assert.Single(Host.AllObjects, go => go.name == "Stolen Ledger");
		Room office = Build("Round Tower");
		Hire(office);
		StartAt("FindStolenItems");
		Play("wait 1");
		Assert.Equal("Clerk", Text("DialogueName"));
		Play("press DialogueSkip", "wait 2");
		MissingItem ledger = Comp<MissingItem>("Stolen Ledger"), die = Comp<MissingItem>("Stolen Die");
		Assert.True(ledger.gameObject.activeSelf);
		Assert.False(die.gameObject.activeSelf);
		int coins = mission.coinsAvailable;
		// Tapping the ledger collects it for 20 coins and brings out the die. The die can't be
		// collected until it is visible, so the test waits on GetIsVisible before the second tap.
		Play("tap Stolen Ledger", "wait 0.5");
		Assert.True(ledger.collected);
		Assert.Equal(coins + 20, mission.coinsAvailable);
		Assert.True(die.gameObject.activeSelf);
		Assert.Equal(ObjectiveState.Active, Objective("FindStolenItems").state);
		Play("press DialogueContinue", "wait 1", "tap Stolen Die");
		Assert.False(die.collected);
		WaitFor(die.GetIsVisible);
		Play("tap Stolen Die", "wait 0.5");
		Assert.True(die.collected);
		Assert.Equal(ObjectiveState.ReadyToCollect, Objective("FindStolenItems").state);
	}

	[Fact]
	public void Help_OverlayPausesAndHidesHelpItemsFade()
	{
		// Three seconds after the dialogue ends, Build Help is shown at near full opacity. The
		// trade help overlay pauses the mission while it is open, and a press on the Hit Box after
		// leaving trade hides Build Help.
		Load(false);
		Play("wait 1", "press DialogueSkip", "wait 3");
		Assert.True(Go("Build Help").activeSelf);
		Assert.True(Comp<tk2dTextMesh>("Build Help Text").color.a > 0.9f);
		Play("press Trade", "wait 1", "press TradeHelp");
		Assert.True(Go("TradeHelpOverlay").activeSelf);
		Assert.True(Mission.IsPaused);
		Play("press TradeHelpHide");
		Assert.False(Go("TradeHelpOverlay").activeSelf);
		Assert.False(Mission.IsPaused);
		Play("press TradeClose", "wait 1", "press Hit Box", "wait 1");
		Assert.False(Go("Build Help").activeSelf);
	}

	[Fact]
	public void PauseMenu_PauseResumeRestartAndLeave()
	{
		// Pause sets timeScale to 0 and Resume sets it back to 1. Restart reloads Mission01, so
		// the 5 coins set here are gone and the fresh Mint reports 2000; ExitMission loads
		// MainMenu.
		Load();
		Play("press Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Mission.IsPaused);
		Play("press Resume");
		Assert.Equal(1f, Time.timeScale);
		mission.coinsAvailable = 5;
		Play("press Pause", "press RestartMission", "wait 0.5");
		Assert.Equal("Mission01", Application.loadedLevelName);
		Assert.Equal(2000, Comp<Mission>("Mint").coinsAvailable);
		Play("press Pause", "press ExitMission", "wait 0.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LevelComplete_ClosingDialogueSummarySavedProgressAndBack()
	{
		// ClearMint is already complete here. After OK, the closing dialogue takes two Continue
		// presses, and only after both does LevelCompleteInfo open.
		UseProfile();
		Load();
		StartAt("ClearMint");
		Play("wait 1");
		Assert.Equal(ObjectiveState.ReadyToCollect, Objective("ClearMint").state);
		Play("press ObjectiveCompleteOK", "wait 1");
		Assert.Equal("Hubert Alio De Aste", Text("DialogueName"));
		Assert.NotEqual(GUIStates.LevelCompleteInfo, (GUIStates)Comp<GUIController>("GUI").currentState);
		Play("press DialogueContinue", "wait 1", "press DialogueContinue", "wait 2");
		Assert.Equal(GUIStates.LevelCompleteInfo, (GUIStates)Comp<GUIController>("GUI").currentState);
		// The summary has 13 lines including the ClearMint title, and each must lie within the
		// screen height as projected by the GUI camera.
		string[] summary = Host.AllObjects.Where(go => go.name == "SummaryText").Select(go => go.GetComponent<tk2dTextMesh>().text).ToArray();
		Assert.Equal(13, summary.Length);
		Assert.Contains("Clear the street", summary);
		Camera guiCamera = Comp<Camera>("GUI Camera");
		Assert.All(Host.AllObjects.Where(go => go.name == "SummaryText"), go => Assert.InRange(guiCamera.WorldToScreenPoint(go.transform.position).y, 0f, Screen.height));
		// The saved progress string, the episode achievement and the timed analytics event are all
		// in place by the time the summary shows.
		Assert.StartsWith("Mission01_[13]_[True]_[", ProfileManager.Instance.GetLevelProgress("Mission01"));
		Assert.True(ProfileManager.Instance.GetAchievementComplete("CompleteEpisode01"));
		Assert.Contains("Flurry: Mission01 Timed (timed, ended)", log);
		Play("press LevelCompleteExit", "wait 0.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AchievementPopup_ShowsSharesAndAwardsShareOnce()
	{
		// The tip opens the achievement popup. Sharing to Twitter logs the post and shows a
		// success popup, and after OK the share achievement is awarded with its own text; 8
		// seconds later the popup is Idle.
		UseProfile();
		Load();
		NoObjectives();
		Play("tap Labourer 1", "wait 1", "press Tip", "wait 1.5");
		GUIAchievementsPopup popup = Comp<GUIAchievementsPopup>("AchievementPopup");
		Assert.Equal(GUIAchievementPopupStates.Shown, (GUIAchievementPopupStates)popup.currentState);
		Play("press ShareTwitter", "wait 0.1");
		Assert.Contains(log, l => l.StartsWith("Twitter post: Just splashed my cash around"));
		Assert.Equal("Success!", Text("SharePopupTitle"));
		Play("wait 2", "press SharePopupOK", "wait 1.5");
		Assert.True(ProfileManager.Instance.GetAchievementComplete("ShareGameSocial"));
		Assert.Equal("'Shared Mint Master on Twitter'", Text("AchievementText"));
		Play("wait 8");
		Assert.Equal(GUIAchievementPopupStates.Idle, (GUIAchievementPopupStates)popup.currentState);
	}

	[Fact]
	public void TopBar_CoinsCountWithChestAndCoins()
	{
		// Earning 100 sets the chest animating within 0.7 seconds. Once the count-up end sound
		// plays, the top bar reads 2100 and the chest is Idle again.
		Load();
		NoObjectives();
		Assert.Equal("2000", Text("Coins"));
		mission.CoinsEarned(100);
		Play("wait 0.7");
		GUIChest chest = Comp<GUIChest>("Chest");
		Assert.NotEqual(GUIChestStates.Idle, (GUIChestStates)chest.currentState);
		Play("wait 3");
		Assert.Contains("Audio: Coins_Count_Up_End", log);
		Assert.Equal("2100", Text("Coins"));
		Assert.Equal(GUIChestStates.Idle, (GUIChestStates)chest.currentState);
	}

	[Fact]
	public void Sound_NamedSoundsAndWorkerTriggers()
	{
		// The intro plays on load and Building_Create on a build. Master_Write is heard only once
		// the office worker is at work, here within 10 seconds of play.
		Load();
		NoObjectives();
		Assert.Contains("Audio: Intro_1", log);
		Room room = Build("Old Mint");
		Assert.Contains("Audio: Building_Create", log);
		Hire(room);
		Assert.Contains(log, l => l.StartsWith("Audio: Footstep"));
		Assert.DoesNotContain("Audio: Master_Write", log);     // the walk to work is no writing
		Play("tap MintOffice(Clone)", "wait 10");
		Assert.Contains("Audio: Master_Write", log);
	}

	[Fact]
	public void ForcedRooms_GatehouseRoomCantBeChosen()
	{
		// The gatehouse room has SelectableRoom disabled. Tapping it after dragging it into view
		// still clicks, but the GUI stays in Default.
		Load();
		NoObjectives();
		Room gate = Comp<Room>("Tower Gatehouse");
		Assert.False(gate.GetComponent<SelectableRoom>().enabled);
		Play("drag 800 0", "wait 2", "tap Tower Gatehouse", "wait 1");
		Assert.Equal(GUIStates.Default, (GUIStates)Comp<GUIController>("GUI").currentState);
		Assert.Contains("Audio: Click_Down", log);
		Assert.NotNull(Comp<Mint>("Mint"));
	}
}
