// Mission01's game GUI: every panel GUIController names (top bar, character, room, hire, building, objectives,
// mint, trade, dialogue, level complete, pause, objective complete), the popups, help overlays, repair pointer,
// achievement popup and the bottom bar of buttons that open the books. Seen through the GUI camera, 1 unit = 1
// pixel; a page is on screen at (0, 0, 50) and waits off screen at x = +-2200.
using UnityEngine;

public static partial class MissionScene
{
    /// <summary>
    /// Builds the popups, the pages and the overlays first, then the GUI object with its
    /// controller. The controller gets a reference to each page, and the mint, trade and dialogue
    /// pages get a reference back to it. The bottom bar of buttons is added last. Every page except
    /// the top bar, and the overlays along the bottom edge, is parked at x 2200 or -2200 or above
    /// the screen.
    /// </summary>
    static void BuildGUI(Mission mission, Camera guiCamera, Transform prefabs)
    {
        // The pages are built under "GUI Pages" before the GUI object itself, so that every page has started
        // before the controller's Start closes them; then they are moved under the GUI object.
        Transform pages = Go("GUI Pages", null, 0f, 0f, 0f, GUILayer).transform;
        // The popup anchor stands at y -400, the screen's bottom edge. Children placed relative to
        // it, such as the pause menu at y 1400, end up at 1000 in GUI space.
        Transform popups = Go("Popups", pages, 0f, -400f, 0f).transform;
        // The popups are stacked by z: the share popup (3) sits in front of the message popup (4),
        // which sits in front of the confirm popup (5).
        GUIPopup confirm = SceneKit.Popup<GUIPopup>("ConfirmPopup", popups, new Vector3(0f, 0f, 5f), "Yes", "No");
        GUIPopup message = SceneKit.Popup<GUIPopup>("MessagePopup", popups, new Vector3(0f, 0f, 4f), "OK");
        GUIPopup share = SceneKit.Popup<GUIPopup>("SharePopup", popups, new Vector3(0f, 0f, 3f), "OK");

        GUITopBar topBar = BuildTopBar(pages, mission, guiCamera);
        GUICharacterInfo character = BuildCharacterInfo(pages);
        GUIRoomInfo roomInfo = BuildRoomInfo(pages);
        GUIHireInfo hireInfo = BuildHireInfo(pages, guiCamera);
        // One building-list entry for each room in mission.availableRooms.
        GUIBuildingInfo buildingInfo = BuildBuildingInfo(pages, guiCamera, mission.availableRooms.Length);
        GUIObjectivesInfo objectivesInfo = BuildObjectivesInfo(pages, guiCamera, mission);
        GUIMintInfo mintInfo = BuildMintInfo(pages, guiCamera, prefabs);

        GUITradeInfo tradeInfo = Add<GUITradeInfo>("TradeInfo", pages, 2200f, 0f, 50f);
        // The sell page stands on the left half and the buy page on the right half of the same
        // trade screen.
        tradeInfo.sellPage = TradePage<GUITradeSellPage>("Sell", tradeInfo.transform, -320f);
        tradeInfo.buyPage = TradePage<GUITradeBuyPage>("Buy", tradeInfo.transform, 320f);
        // FindChild looks up the button that TradePage named after its prefix ("Sell" or "Buy").
        // If either name changes, FindChild returns null and GetComponent throws.
        tradeInfo.sellPage.sellButton = tradeInfo.sellPage.transform.FindChild("Sell").GetComponent<tk2dButton>();
        tradeInfo.buyPage.buyButton = tradeInfo.buyPage.transform.FindChild("Buy").GetComponent<tk2dButton>();
        PageButtons("Trade", tradeInfo.gameObject);
        tradeInfo.tradeHelpOverlay = Help("Trade", tradeInfo.transform, "Buy resources for your workshops, or sell what you have. Press + and - to choose the amounts.");

        GUIDialogue dialogue = Add<GUIDialogue>("Dialogue", pages, 2200f, 0f, 50f);
        // The dialogue root starts 700 units below the page's centre, 300 below the screen's
        // bottom edge.
        GameObject dialogueRoot = Go("DialogueRoot", dialogue.transform, 0f, -700f);
        dialogue.dialogueRoot = dialogueRoot;
        dialogue.portraitSprite = Sprite("DialoguePortrait", dialogueRoot.transform, -320f, 0f);
        dialogue.textContainer = Go("DialogueTextBox", dialogueRoot.transform, 160f, 0f);
        dialogue.nameText = Text("DialogueName", dialogue.textContainer.transform, 0f, 80f);
        dialogue.dialogueText = Text("DialogueText", dialogue.textContainer.transform, 0f, 0f);
        // Continue and Skip share x 450 and stand 240 apart, below and above the text box. Both
        // send their messages to the dialogue component.
        Button("DialogueContinue", dialogueRoot.transform, 450f, -120f, dialogue.gameObject, "ContinueButtonPressed");
        dialogue.skipButton = Button("DialogueSkip", dialogueRoot.transform, 450f, 120f, dialogue.gameObject, "SkipButtonPressed");
        // A one-element array of portrait collections. Its single collection is parented under the
        // inactive Prefabs root.
        dialogue.portraitAtlasArray = new tk2dSpriteCollectionData[]
        {
            SceneKit.Add<tk2dSpriteCollectionData>("Mission01PortraitsSpriteCollection", prefabs, Vector3.zero)
        };

        GUILevelCompleteInfo levelComplete = Add<GUILevelCompleteInfo>("LevelComplete", pages, 2200f, 0f, 50f);
        Transform lc = levelComplete.transform;
        // The summary steps 65 units a line down from the first, so thirteen lines take 780 of the screen's 800: the
        // list starts at the top edge in the right column, and the rest stands in the left column.
        Text("LevelCompleteTitle", lc, -400f, 330f, "Episode Complete!");
        levelComplete.coinsText = Text("LevelCompleteCoins", lc, -400f, 250f);
        levelComplete.objectivesText = Text("LevelCompleteObjectives", lc, -100f, 385f, "Objectives");
        levelComplete.coinSprite = Sprite("LevelCompleteCoin", lc, -400f, 100f);
        // A single entry is built under SummaryList at (150, 385) and becomes defaultEntry, the
        // entry the level-complete page starts its summary from.
        GUISummaryObjectiveEntry summary = Add<GUISummaryObjectiveEntry>("Summary", Go("SummaryList", lc, 150f, 385f).transform, 0f, 0f);
        summary.objectiveText = Text("SummaryText", summary.transform, 0f, 0f);
        summary.tickSprite = Sprite("SummaryTick", summary.transform, 320f, 0f, "UI_Tick");
        levelComplete.defaultEntry = summary;
        // The share and exit buttons stand 80 apart (-150, -230, -310) down the left column. All
        // three send their messages to the level-complete page.
        levelComplete.FacebookShareButton = Button("ShareFacebookLevel", lc, -400f, -150f, lc.gameObject, "FacebookButtonPressed");
        levelComplete.FacebookShareText = Text("ShareFacebookLevelText", levelComplete.FacebookShareButton.transform, 0f, 0f, "Share on Facebook");
        levelComplete.TwitterShareButton = Button("ShareTwitterLevel", lc, -400f, -230f, lc.gameObject, "TwitterButtonPressed");
        levelComplete.TwitterShareText = Text("ShareTwitterLevelText", levelComplete.TwitterShareButton.transform, 0f, 0f, "Share on Twitter");
        Button("LevelCompleteExit", lc, -400f, -310f, lc.gameObject, "ExitButtonPressed");

        // Shown at (0, 400) of the popup anchor, which sits on the screen's bottom edge; waiting above the screen.
        GUIPauseMenu pause = Add<GUIPauseMenu>("PauseMenu", popups, 0f, 1400f, 10f);
        Text("PauseTitle", pause.transform, 0f, 150f, "Paused");
        // The three buttons stand 80 apart. Resume sends ExitButtonPressed to the pause menu
        // itself.
        Button("Resume", pause.transform, 0f, 60f, pause.gameObject, "ExitButtonPressed");
        Button("RestartMission", pause.transform, 0f, -20f, pause.gameObject, "ResetMissionButtonPressed");
        Button("ExitMission", pause.transform, 0f, -100f, pause.gameObject, "ExitMissionButtonPressed");

        // At z 8 this panel sits in front of the pause menu at z 10.
        GUIObjectiveComplete objectiveComplete = Add<GUIObjectiveComplete>("ObjectiveComplete", popups, 0f, 1400f, 8f);
        objectiveComplete.titleText = Text("ObjectiveCompleteTitle", objectiveComplete.transform, 0f, 120f);
        objectiveComplete.messageText = Text("ObjectiveCompleteText", objectiveComplete.transform, 0f, 20f);
        Button("ObjectiveCompleteOK", objectiveComplete.transform, 0f, -120f, objectiveComplete.gameObject, "OKButtonPressed");

        // The repair pointer runs along the screen's bottom edge; it waits inactive after its first frame.
        GUIRepairPointer pointer = Add<GUIRepairPointer>("RepairPointer", Go("RepairPointerBar", pages, 0f, -400f, 10f).transform, 0f, 0f);
        pointer.arrowSprite = Sprite("RepairArrow", pointer.transform, 0f, 0f, "UI_Repair_Arrow");
        Text("RepairPointerText", pointer.transform, 0f, 50f, "Repair!");

        GUIAchievementsPopup achievementPopup = Add<GUIAchievementsPopup>("AchievementPopup", pages, 0f, -400f, 2f);
        // The panel hangs 125 below the popup's own origin, which itself sits on the bottom edge.
        GameObject panel = Go("AchievementPanel", achievementPopup.transform, 0f, -125f);
        achievementPopup.popupGameObject = panel;
        achievementPopup.textMesh = Text("AchievementText", panel.transform, -100f, 0f);
        achievementPopup.FacebookButton = Button("ShareFacebook", panel.transform, 250f, 0f, achievementPopup.gameObject, "ShareFacebookSelected", 120f);
        achievementPopup.TwitterButton = Button("ShareTwitter", panel.transform, 400f, 0f, achievementPopup.gameObject, "ShareTwitterSelected", 120f);
        achievementPopup.confirmationPopup = share;

        GameObject guiObject = Go("GUI", null, 0f, 0f, 0f, GUILayer);
        // Setting Transform.parent keeps the world position. The GUI object is at the origin, so
        // the pages do not move.
        pages.parent = guiObject.transform;
        GUIController gui = guiObject.AddComponent<GUIController>();
        gui.guiCamera = guiCamera;
        gui.achievementPopup = achievementPopup;
        gui.characterInfo = character;
        gui.roomInfo = roomInfo;
        gui.hireInfo = hireInfo;
        gui.buildingInfo = buildingInfo;
        gui.topBar = topBar;
        gui.yesNoPopup = confirm;
        gui.messagePopup = message;
        gui.objectivesInfo = objectivesInfo;
        gui.mintInfo = mintInfo;
        gui.dialoguePopup = dialogue;
        gui.tradeInfo = tradeInfo;
        gui.levelCompleteInfo = levelComplete;
        gui.pauseMenu = pause;
        gui.objectiveComplete = objectiveComplete;
        // These three pages get a reference back to the controller, in addition to the
        // controller's reference to each of them.
        mintInfo.guiController = gui;
        tradeInfo.guiController = gui;
        dialogue.guiController = gui;

        // The bottom bar: the books and the pause menu.
        Transform hud = Go("HUD", guiObject.transform, 0f, -360f, 10f).transform;
        Button("Objectives", hud, -520f, 0f, guiObject, "ShowObjectivesInfo");
        Button("MintInfo", hud, -290f, 0f, guiObject, "ShowMintInfo");
        Button("Trade", hud, -60f, 0f, guiObject, "ShowTradeInfo");
        // The pause button sends Show straight to the pause menu rather than to the controller.
        Button("Pause", hud, 520f, 0f, pause.gameObject, "Show");
    }

    static GUITopBar BuildTopBar(Transform pages, Mission mission, Camera guiCamera)
    {
        // The only page built on screen: at y 350, near the top edge, at z 20.
        GUITopBar topBar = Add<GUITopBar>("TopBar", pages, 0f, 350f, 20f);
        GUIObjectiveBar bar = Add<GUIObjectiveBar>("ObjectiveBar", topBar.transform, -250f, 0f);
        bar.gameObject.AddComponent<tk2dSprite>();
        bar.secondaryText = Text("ObjectiveText", bar.transform, 100f, 0f);
        // A 400-wide button over the objective text, at the same x, so tapping the text sends
        // TabButtonPressed to the bar.
        Button("ObjectiveInfo", bar.transform, 100f, 0f, bar.gameObject, "TabButtonPressed", 400f);
        // Four tabs 70 apart, at x -330, -260, -190 and -120 relative to the bar. Each one has a
        // sprite, an icon, a 60 by 60 collider and its own button that sends TabButtonPressed to
        // the tab.
        for (int i = 0; i < 4; i++)
        {
            GUIObjectiveTab tab = Add<GUIObjectiveTab>("ObjectiveTab" + (i + 1), bar.transform, -330f + 70f * i, 0f);
            tab.gameObject.AddComponent<tk2dSprite>();
            tab.iconSprite = Sprite("ObjectiveTab" + (i + 1) + "Icon", tab.transform, 0f, 0f);
            tab.mission = mission;
            Box(tab.gameObject, 0f, 0f, 60f, 60f);
            tk2dButton button = tab.gameObject.AddComponent<tk2dButton>();
            button.targetObject = tab.gameObject;
            button.messageName = "TabButtonPressed";
        }
        topBar.objectiveBar = bar;

        GUINotification notification = Add<GUINotification>("Notification", topBar.transform, 300f, -90f);
        notification.guiCamera = guiCamera;
        // The panel is offset 200 to the left of the notification's origin. Its 400-wide button
        // covers the text.
        notification.notificationGameObject = Go("NotificationPanel", notification.transform, -200f, 0f);
        notification.notificationText = Text("NotificationText", notification.notificationGameObject.transform, 0f, 0f);
        Button("NotificationButton", notification.notificationGameObject.transform, 0f, 0f, notification.gameObject, "NotificationButtonPressed", 400f);
        topBar.notification = notification;

        GUIChest chest = Add<GUIChest>("Chest", topBar.transform, 560f, 0f);
        // The lid sits at z -1, in front of the chest, and the glow at z +1, behind it.
        chest.lidAnimatedSprite = Add<tk2dAnimatedSprite>("ChestLid", chest.transform, 0f, 20f, -1f);
        chest.glowAnimatedSprite = Add<tk2dAnimatedSprite>("ChestGlow", chest.transform, 0f, 0f, 1f);
        // The open position is 40 units below the chest's resting y of 0.
        chest.openPosition = new Vector3(560f, -40f, 0f);
        topBar.chest = chest;
        topBar.coins = new GUICoin[5];
        for (int i = 0; i < topBar.coins.Length; i++)
        {
            // Five coins, all starting at (560, 80, -2), 80 above the chest and in front of it.
            // Each has its _defaultPosition set to the same point and targetY set to 0, the
            // chest's y.
            GUICoin coin = Add<GUICoin>("Coin" + (i + 1), topBar.transform, 560f, 80f, -2f);
            // AddComponent and GetComponent return the same sprite here, so the id is looked up
            // and set on the component just added.
            coin.gameObject.AddComponent<tk2dSprite>().spriteId = coin.GetComponent<tk2dSprite>().GetSpriteIdByName("UI_Coin");
            coin._defaultPosition = new Vector3(560f, 80f, -2f);
            coin.targetY = 0f;
            topBar.coins[i] = coin;
        }
        topBar.coinsText = Text("Coins", topBar.transform, 450f, 0f);
        return topBar;
    }

    static GUICharacterInfo BuildCharacterInfo(Transform pages)
    {
        GUICharacterInfo character = Add<GUICharacterInfo>("CharacterInfo", pages, 2200f, 0f, 50f);
        Transform c = character.transform;
        character.nameValueText = Text("CharacterName", c, -300f, 250f);
        character.jobValueText = Text("CharacterJob", c, -300f, 190f);
        character.descriptionValueText = Text("CharacterDescription", c, -300f, 100f);

        // The worker section and the labourer section both stand at (300, 0), on the right half of
        // the page.
        GameObject worker = Go("WorkerSection", c, 300f, 0f);
        character.workerSection = worker;
        character.wageValueText = Text("Wage", worker.transform, 0f, 200f);
        character.skillBar = Abacus("SkillBar", worker.transform, 0f, 120f);
        character.skillValueText = Text("Skill", worker.transform, 200f, 120f);
        character.loyaltyBar = Abacus("LoyaltyBar", worker.transform, 0f, 40f);
        character.loyaltyValueText = Text("Loyalty", worker.transform, 200f, 40f);
        character.fireButton = Button("Fire", worker.transform, 0f, -150f, character.gameObject, "FireButtonPressed");
        character.fireButton.gameObject.AddComponent<tk2dSprite>();

        GUIPrioritySelector selector = Add<GUIPrioritySelector>("LabourerSection", c, 300f, 0f);
        character.labourerSection = selector;
        // The priorities and labels arrays run in parallel and must stay in step: index i of
        // labels names priorities[i]. The buttons step down 70 at a time from y 280, giving 280,
        // 210, 140, 70, 0 and -70.
        RoomType[] priorities = { RoomType.None, RoomType.MintOffice, RoomType.MeltingHouse, RoomType.BeatingHouse, RoomType.BlankingHouse, RoomType.CoiningHouse };
        string[] labels = { "No Priority", "Mint Office", "Melting House", "Beating House", "Blanking House", "Coining House" };
        tk2dButton[] buttons = new tk2dButton[priorities.Length];
        for (int i = 0; i < priorities.Length; i++)
        {
            // The button name is built from the enum value, for example "PriorityNone". Each
            // button carries a GUIPriorityButton that holds its room type.
            buttons[i] = Button("Priority" + priorities[i], selector.transform, 0f, 280f - 70f * i, selector.gameObject, "PriorityButtonPressed");
            buttons[i].gameObject.AddComponent<GUIPriorityButton>().roomType = priorities[i];
            Text("Priority" + priorities[i] + "Label", buttons[i].transform, 0f, 0f, labels[i]);
        }
        // The assignments go by index into the arrays above: buttons[0] is the None button, and so
        // on up to buttons[5], the Coining House button.
        selector.noneButton = buttons[0];
        selector.mintOfficeButton = buttons[1];
        selector.meltingHouseButton = buttons[2];
        selector.beatingHouseButton = buttons[3];
        selector.blankingHouseButton = buttons[4];
        selector.coiningHouseButton = buttons[5];
        // The highlight starts at y 280, over the No Priority button.
        selector.selectionSprite = Sliced("PrioritySelection", selector.transform, 0f, 280f, "UI_Selection");
        character.prodButton = Button("Tip", selector.transform, 0f, -160f, character.gameObject, "ProdButtonPressed");
        character.prodButton.gameObject.AddComponent<tk2dSprite>();
        Button("PrevLabourer", selector.transform, -110f, -240f, character.gameObject, "PrevLabourerButtonPressed");
        Button("NextLabourer", selector.transform, 110f, -240f, character.gameObject, "NextLabourerButtonPressed");

        PageButtons("Character", character.gameObject);
        character.labourerHelpOverlay = Help("Labourer", c, "Labourers carry resources between the rooms. Give one a priority to send him to one kind of room, or tip him to make him run.");
        character.workerHelpOverlay = Help("Worker", c, "Skill makes a room work faster; a worker with low loyalty may lose what he makes.");
        return character;
    }

    static GUIRoomInfo BuildRoomInfo(Transform pages)
    {
        // This is the only page that waits at x -2200, to the left; the other pages wait at +2200.
        GUIRoomInfo roomInfo = Add<GUIRoomInfo>("RoomInfo", pages, -2200f, 0f, 50f);
        GameObject r = roomInfo.gameObject;
        GameObject page = Go("RoomPage", r.transform, 0f, 0f, -10f);
        roomInfo.roomPage = page;
        roomInfo.roomNameText = Text("RoomName", page.transform, 0f, 280f);
        roomInfo.workerButtons = new tk2dButton[3];
        roomInfo.workerTexts = new tk2dTextMesh[3];
        // Three worker slots, each 260 by 120, at x -300, 0 and 300. All three send
        // WorkerButtonPressed to the room-info object.
        for (int i = 0; i < 3; i++)
        {
            roomInfo.workerButtons[i] = Button("WorkerSlot" + (i + 1), page.transform, -300f + 300f * i, 100f, r, "WorkerButtonPressed", 260f, 120f);
            roomInfo.workerTexts[i] = Text("WorkerSlot" + (i + 1) + "Label", roomInfo.workerButtons[i].transform, 0f, 0f);
        }
        roomInfo.sellButton = Button("Sell", page.transform, -300f, -150f, r, "SellButtonPressed");
        roomInfo.upgradeButton = Button("Upgrade", page.transform, 0f, -150f, r, "UpgradeButtonPressed");
        roomInfo.repairButton = Button("Repair", page.transform, 300f, -150f, r, "RepairButtonPressed");
        Button("RoomDescription", page.transform, 0f, -250f, r, "DescriptionButtonPressed");
        // The close and help buttons are placed under RoomPage but still send their messages to
        // the room-info object.
        PageButtons("Room", r, page.transform);

        // The description page occupies the same place as RoomPage, at z -10. It starts inactive,
        // and its Close button also messages the room-info object.
        GUIRoomDescription description = Add<GUIRoomDescription>("DescriptionPage", r.transform, 0f, 0f, -10f);
        Transform d = description.transform;
        description.nameText = Text("DescriptionName", d, 0f, 280f);
        description.descriptionText = Text("DescriptionText", d, 0f, 180f);
        // Rows stand 60 apart, at y 60, 0, -60 and -120.
        description.baseEfficiencyText = Row("BaseEfficiency", d, 60f, "Base Efficiency");
        description.currentEfficiencyText = Row("CurrentEfficiency", d, 0f, "Current Efficiency");
        description.resourcesProducedText = Row("Produced", d, -60f, "Produced");
        description.resourcesLostText = Row("Lost", d, -120f, "Lost");
        Button("DescriptionClose", d, 0f, -250f, r, "DescriptionCloseButtonPressed");
        description.gameObject.SetActive(false);
        roomInfo.descriptionPage = description;
        roomInfo.roomHelpOverlay = Help("Room", r.transform, "Tap an empty worker slot to hire, or a worker to see him. Rooms can be sold, upgraded and repaired here.");
        return roomInfo;
    }

    static GUIHireInfo BuildHireInfo(Transform pages, Camera guiCamera)
    {
        GUIHireInfo hire = Add<GUIHireInfo>("HireInfo", pages, 2200f, 0f, 50f);
        // The list sits on the left at x -250 and the hire details on the right at x 300.
        GUIHireList list = Add<GUIHireList>("HireList", hire.transform, -250f, 0f);
        list.hireInfo = hire;
        list.guiCamera = guiCamera;
        list.entryArray = new GUIHireListEntry[4];
        // Four entries at y 200, 0, -200 and -400, with the list bottom at -600 under the last
        // one. Every View and Ignore button sends the same message name to the list.
        for (int i = 0; i < list.entryArray.Length; i++)
        {
            string p = "HireEntry" + (i + 1);
            GUIHireListEntry entry = Add<GUIHireListEntry>(p, list.transform, 0f, 200f - 200f * i);
            Transform e = entry.transform;
            entry.nameText = Text(p + "Name", e, -150f, 60f);
            entry.costText = Text(p + "Cost", e, -150f, 20f);
            entry.wageText = Text(p + "Wage", e, -150f, -20f);
            entry.skillRack = Abacus(p + "SkillBar", e, 50f, 40f);
            entry.skillValueText = Text(p + "Skill", e, 200f, 40f);
            entry.loyaltyRack = Abacus(p + "LoyaltyBar", e, 50f, -10f);
            entry.loyaltyValueText = Text(p + "Loyalty", e, 200f, -10f);
            entry.selectedSprite = Sliced(p + "Selected", e, 0f, 0f, "UI_Selection");
            Button(p + "View", e, -100f, -70f, list.gameObject, "ViewButtonPressed", 160f, 50f);
            entry.ignoreButton = Button(p + "Ignore", e, 100f, -70f, list.gameObject, "IgnoreButtonPressed", 160f, 50f);
            list.entryArray[i] = entry;
        }
        list.bottomSprite = Sliced("HireListBottom", list.transform, 0f, -600f).gameObject;
        // The empty-list text stands at y 200, the first entry's place.
        list.emptyEntry = Text("NoCandidates", list.transform, 0f, 200f, "No one is looking for this work.").gameObject;
        hire.hireList = list;

        hire.hireDetailsGameObject = Go("HireDetails", hire.transform, 300f, 0f);
        hire.hireCostText = Text("HireCost", hire.hireDetailsGameObject.transform, 0f, 100f);
        hire.wagesText = Text("HireWage", hire.hireDetailsGameObject.transform, 0f, 50f);
        hire.hireButton = Button("Hire", hire.hireDetailsGameObject.transform, 0f, -100f, hire.gameObject, "HireButtonPressed");
        PageButtons("Hire", hire.gameObject);
        hire.hireHelpOverlay = Help("Hire", hire.transform, "The dearest workers come first. View one to see his costs, ignore those you don't want, and hire.");
        return hire;
    }

    static GUIBuildingInfo BuildBuildingInfo(Transform pages, Camera guiCamera, int entries)
    {
        GUIBuildingInfo building = Add<GUIBuildingInfo>("BuildingInfo", pages, 2200f, 0f, 50f);
        GUIBuildingList list = Add<GUIBuildingList>("RoomList", building.transform, -250f, 0f);
        list.buildingInfo = building;
        list.guiCamera = guiCamera;
        // Entries are placed at 250 - 200i. With five rooms they fall at 250, 50, -150, -350 and
        // -550, and the bottom sprite stays at -600 whatever the count.
        list.entryArray = new GUIRoomListEntry[entries];
        for (int i = 0; i < entries; i++)
        {
            string p = "RoomEntry" + (i + 1);
            GUIRoomListEntry entry = Add<GUIRoomListEntry>(p, list.transform, 0f, 250f - 200f * i);
            entry.nameText = Text(p + "Name", entry.transform, -80f, 20f);
            entry.costText = Text(p + "Cost", entry.transform, 150f, 20f);
            entry.selectedSprite = Sliced(p + "Selected", entry.transform, 0f, 0f, "UI_Selection");
            Button(p + "View", entry.transform, 0f, -40f, list.gameObject, "ViewButtonPressed", 300f, 50f);
            list.entryArray[i] = entry;
        }
        list.bottomSprite = Sliced("RoomListBottom", list.transform, 0f, -600f).gameObject;
        list.emptyEntry = Text("NoRooms", list.transform, 0f, 250f, "No room fits here.").gameObject;
        building.buildingList = list;

        building.roomDescriptionGameObject = Go("PurchaseDetails", building.transform, 300f, 0f);
        building.purchaseRoomNameText = Text("PurchaseName", building.roomDescriptionGameObject.transform, 0f, 250f);
        building.purchaseRoomDescriptionText = Text("PurchaseDescription", building.roomDescriptionGameObject.transform, 0f, 100f);
        Button("Purchase", building.roomDescriptionGameObject.transform, 0f, -250f, building.gameObject, "PurchaseButtonPressed");
        PageButtons("Building", building.gameObject);
        building.buildingHelpOverlay = Help("Building", building.transform, "Choose a room that fits the free plots of this building and purchase it.");
        return building;
    }

    static GUIObjectivesInfo BuildObjectivesInfo(Transform pages, Camera guiCamera, Mission mission)
    {
        GUIObjectivesInfo info = Add<GUIObjectivesInfo>("ObjectivesInfo", pages, 2200f, 0f, 50f);
        info.objectiveListPage = Go("ObjectiveListPage", info.transform, 0f, 0f, -10f);
        GUIObjectivesList list = Add<GUIObjectivesList>("ObjectiveList", info.objectiveListPage.transform, 0f, 0f);
        list.objectivesInfo = info;
        list.guiCamera = guiCamera;
        // The list gets one entry for each cached objective, at 250 - 200i; for example, the third
        // entry (i = 2) sits at -150.
        list.entryArray = new GUIObjectivesListEntry[mission.levelData.objectiveCache.Length];
        for (int i = 0; i < list.entryArray.Length; i++)
        {
            string p = "ObjectiveEntry" + (i + 1);
            GUIObjectivesListEntry entry = Add<GUIObjectivesListEntry>(p, list.transform, 0f, 250f - 200f * i);
            entry.objectiveTitleText = Text(p + "Title", entry.transform, -100f, 30f);
            entry.objectiveDescriptionText = Text(p + "Text", entry.transform, -100f, -20f);
            entry.tickSprite = Sprite(p + "Tick", entry.transform, 300f, 0f, "UI_Tick");
            entry.detailButton = Button(p + "Detail", entry.transform, 420f, 0f, list.gameObject, "DetailButtonPressed", 150f);
            list.entryArray[i] = entry;
        }
        list.bottomSprite = Sliced("ObjectiveListBottom", list.transform, 0f, -600f).gameObject;
        list.emptyEntry = Text("NoObjectives", list.transform, 0f, 250f, "You have no objectives.").gameObject;
        info.objectivesList = list;
        // This page has its own close button in the spot PageButtons uses, and no help button.
        info.exitButton = Button("ObjectivesClose", info.transform, 560f, 330f, info.gameObject, "CloseButtonPressed", 80f);

        // The detail page stands over the list page at the same z of -10. Its Close button
        // messages the objectives page, not the detail page.
        GUIObjectiveDetail detail = Add<GUIObjectiveDetail>("ObjectiveDetailPage", info.transform, 0f, 0f, -10f);
        detail.objectiveText = Text("ObjectiveDetailText", detail.transform, 0f, 100f);
        detail.mission = mission;
        detail.objectivesInfo = info;
        Button("DetailClose", detail.transform, 0f, -250f, info.gameObject, "DetailCloseButtonPressed");
        info.detailPage = detail;
        return info;
    }

    static GUIMintInfo BuildMintInfo(Transform pages, Camera guiCamera, Transform prefabs)
    {
        GUIMintInfo mintInfo = Add<GUIMintInfo>("MintInfo", pages, 2200f, 0f, 50f);
        GUIMintInfoList list = Add<GUIMintInfoList>("MintList", mintInfo.transform, 0f, 0f);
        list.mintInfo = mintInfo;
        list.guiCamera = guiCamera;
        list.topAnchor = Go("MintListTop", list.transform, 0f, 250f);
        // Five entry prefabs under the inactive Prefabs root. Each "Last" variant is 20 taller
        // than its plain one (140 against 120, 180 against 160), and the empty variant is 120 tall
        // with no stats.
        list.smallEntryPrefab = MintEntry("MintEntrySmall", prefabs, 120f, true);
        list.smallLastEntryPrefab = MintEntry("MintEntrySmallLast", prefabs, 140f, true);
        list.largeEntryPrefab = MintEntry("MintEntryLarge", prefabs, 160f, true);
        list.largeLastEntryPrefab = MintEntry("MintEntryLargeLast", prefabs, 180f, true);
        list.emptyLastEntryPrefab = MintEntry("MintEntryEmpty", prefabs, 120f, false);
        // The overall efficiency and the coins minted sit at the page's bottom, at y -330, left
        // and right of centre.
        list.totalEfficiencyText = Text("OverallEfficiency", mintInfo.transform, -250f, -330f);
        list.coinsMintedText = Text("CoinsMinted", mintInfo.transform, 250f, -330f);
        list.bottomSprite = Sliced("MintListBottom", list.transform, 0f, -600f).gameObject;
        list.emptyEntry = Text("NoMintRooms", list.transform, 0f, 200f, "No workshops yet.").gameObject;
        mintInfo.mintInfoList = list;
        PageButtons("Mint", mintInfo.gameObject);
        mintInfo.mintHelpOverlay = Help("Mint", mintInfo.transform, "Every workshop with its efficiency, staff and the resources waiting in and out.");
        return mintInfo;
    }

    // A mint-info entry prefab of the given height: a workshop's name, efficiency, staff and resource bars, or
    // (empty) just the icon of a kind of workshop not built yet.
    static GUIMintInfoEntry MintEntry(string name, Transform prefabs, float height, bool full)
    {
        // Made on the GUI layer straight under the prefabs root, so the entry is inactive like the
        // other prefabs.
        GUIMintInfoEntry entry = SceneKit.Make(name, prefabs, Vector3.zero, GUILayer).AddComponent<GUIMintInfoEntry>();
        Transform e = entry.transform;
        // The anchors mark the entry's top and bottom edges. For a height of 160 they sit at y +80
        // and -80.
        entry.topAnchor = Go("Top", e, 0f, height / 2f);
        entry.bottomAnchor = Go("Bottom", e, 0f, -height / 2f);
        entry.iconSprite = Sprite("MintEntryIcon", e, -520f, 0f);
        // The empty variant stops after its icon and text, so the name, efficiency, staff,
        // resource fields and bars stay unset on it.
        if (!full)
        {
            Text("MintEntryMissing", e, -300f, 0f, "Not built yet");
            return entry;
        }
        entry.roomNameText = Text("MintEntryName", e, -350f, 30f);
        entry.efficiencyCountText = Text("MintEntryEfficiency", e, -350f, -20f);
        entry.employeeCountText = Text("MintEntryStaff", e, -120f, 0f);
        entry.resourceInIconSprite = Sprite("MintEntryInIcon", e, 20f, 30f);
        entry.resourceInAmountText = Text("MintEntryIn", e, 120f, 30f);
        entry.resourceInBar = Bar("MintEntryInBar", e, 330f, 30f);
        entry.resourceOutIconSprite = Sprite("MintEntryOutIcon", e, 20f, -20f);
        entry.resourceOutAmountText = Text("MintEntryOut", e, 120f, -20f);
        entry.resourceOutBar = Bar("MintEntryOutBar", e, 330f, -20f);
        return entry;
    }

    // A trade page: for ingots, sheets and blanks the stock, - and + (held down they count fast), the amount and
    // its price; the total and the Buy or Sell button.
    static T TradePage<T>(string prefix, Transform parent, float x) where T : GUITradePage
    {
        T page = Add<T>(prefix + "Page", parent, x, 0f);
        Transform t = page.transform;
        // Any prefix other than "Sell" gets the buy title.
        Text(prefix + "Title", t, 0f, 300f, prefix == "Sell" ? "Sell to the merchants" : "Buy from the merchants");
        string[] goods = { "Ingots", "Sheets", "Blanks" };
        tk2dTextMesh[] have = new tk2dTextMesh[3], amount = new tk2dTextMesh[3], price = new tk2dTextMesh[3];
        tk2dButton[] plus = new tk2dButton[3], minus = new tk2dButton[3];
        for (int i = 0; i < 3; i++)
        {
            string p = prefix + goods[i];
            // Rows stand 130 apart, at y 180, 50 and -80, each with its label 40 above.
            float y = 180f - 130f * i;
            Text(p + "Label", t, -230f, y + 40f, goods[i]);
            have[i] = Text(p + "Have", t, -230f, y);
            // The message names come from the goods, for example "IngotsMinusButtonPressed" and
            // "SheetsPlusButtonPressed".
            minus[i] = Button(p + "Minus", t, -120f, y, page.gameObject, goods[i] + "MinusButtonPressed", 60f);
            amount[i] = Text(p + "Amount", t, -30f, y);
            plus[i] = Button(p + "Plus", t, 60f, y, page.gameObject, goods[i] + "PlusButtonPressed", 60f);
            price[i] = Text(p + "Price", t, 180f, y);
        }
        page.ingotsCurrentAmountText = have[0];
        page.sheetsCurrentAmountText = have[1];
        page.blanksCurrentAmountText = have[2];
        page.ingotsSelectedAmountText = amount[0];
        page.sheetsSelectedAmountText = amount[1];
        page.blanksSelectedAmountText = amount[2];
        page.ingotsPriceText = price[0];
        page.sheetsPriceText = price[1];
        page.blanksPriceText = price[2];
        page.ingotsPlusButton = plus[0];
        page.sheetsPlusButton = plus[1];
        page.blanksPlusButton = plus[2];
        page.ingotsMinusButton = minus[0];
        page.sheetsMinusButton = minus[1];
        page.blanksMinusButton = minus[2];
        page.totalText = Text(prefix + "Total", t, 0f, -220f);
        // The button is named by the prefix alone, which is the name BuildGUI looks up with
        // FindChild. Its message is "SellButtonPressed" or "BuyButtonPressed".
        Button(prefix, t, 0f, -300f, page.gameObject, prefix + "ButtonPressed").gameObject.AddComponent<tk2dSprite>();
        return page;
    }

    // A page's close and help buttons ("<name>Close", "<name>Help") in its top-right corner.
    static void PageButtons(string name, GameObject page, Transform parent = null)
    {
        // The buttons are 80 wide and 100 apart, at x 560 and 460, y 330. They go under parent
        // when one is given, but their messages always go to the page.
        Button(name + "Close", parent ?? page.transform, 560f, 330f, page, "CloseButtonPressed", 80f);
        Button(name + "Help", parent ?? page.transform, 460f, 330f, page, "HelpButtonPressed", 80f);
    }

    // A help overlay over its page, hidden until its help button shows it (the game pauses meanwhile).
    static GUIHelpOverlay Help(string name, Transform page, string text)
    {
        // At z -20 the overlay sits in front of the page's buttons and texts, which are at -1. It
        // starts inactive, and its Hide button messages the overlay itself.
        GUIHelpOverlay help = Add<GUIHelpOverlay>(name + "HelpOverlay", page, 0f, 0f, -20f);
        Text(name + "HelpText", help.transform, 0f, 0f, text);
        Button(name + "HelpHide", help.transform, 0f, -300f, help.gameObject, "HideButtonPressed");
        help.gameObject.SetActive(false);
        return help;
    }

    static tk2dTextMesh Row(string name, Transform parent, float y, string label)
    {
        // The label stands 150 to the left and the value 150 to the right. Only the value text is
        // returned.
        Transform row = Go(name + "Row", parent, 0f, y).transform;
        Text(name + "Label", row, -150f, 0f, label);
        return Text(name, row, 150f, 0f);
    }

    static AbacusBar Abacus(string name, Transform parent, float x, float y)
    {
        AbacusBar bar = Add<AbacusBar>(name, parent, x, y);
        // Five beads 40 apart, from x -80 to 80, centred on the bar.
        bar.beads = new tk2dSprite[5];
        for (int i = 0; i < bar.beads.Length; i++)
        {
            bar.beads[i] = Sprite(name + "Bead" + (i + 1), bar.transform, -80f + 40f * i, 0f, "UI_Bead");
        }
        return bar;
    }

    static GUIBar Bar(string name, Transform parent, float x, float y)
    {
        GUIBar bar = Add<GUIBar>(name, parent, x, y);
        // Seven segments 30 apart, from x -90 to 90, centred on the bar.
        bar.segments = new tk2dSprite[7];
        for (int i = 0; i < bar.segments.Length; i++)
        {
            bar.segments[i] = Sprite(name + "Segment" + (i + 1), bar.transform, -90f + 30f * i, 0f, "UI_Bar_Segment");
        }
        return bar;
    }
}
