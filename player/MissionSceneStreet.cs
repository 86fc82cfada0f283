// Mission01's street: the room data and a room prefab for each, the buildings with their slots and dividers,
// the coffer and trade piles, spawn points, the actor pool, the missing items and the help items.
using System.Collections.Generic;
using UnityEngine;

public static partial class MissionScene
{
    /// <summary>
    /// Unity layer indices for the actor root, room fronts, building slots and the missing-items
    /// root. Work areas and piles are put back on layer 0, so only room fronts and slots sit on
    /// their own layers.
    /// </summary>
    const int ActorsLayer = 9, RoomsLayer = 10, BuildingsLayer = 11, ItemsLayer = 12;
    /// <summary>
    /// A room is SlotWidth times its roomSize wide, so a size-1 room is 400 wide and the great
    /// melting house 800. FloorHeight is the y of the Round Tower's upper slot.
    /// </summary>
    const float SlotWidth = 400f, FloorHeight = 300f;
    // The street's objects stand at z 20, as the actors do, in front of the game camera even when focusing on an
    // actor brings it to z 0.
    const float StreetDepth = 20f;

    /// <summary>
    /// Builds everything the street needs in one pass. Room data comes first, and then the room
    /// prefabs, because RoomPrefab reads roomSize and writes employeeSlots on the shared RoomData.
    /// The buildings, gatehouse, coffer, trade piles and spawn points follow, then the actor pool
    /// and the items.
    /// </summary>
    static void BuildStreet(Mission mission, Transform prefabs)
    {
        // Room data: the five workshops in the order the work passes through them, then the helpers.
        RoomData office = Room("MintOffice", "Mint Office", RoomType.MintOffice, ActorType.Master, 150, ResourceType.OldCoins, ResourceType.ExaminedOldCoins,
            "The Master examines the old coins brought to the mint.");
        RoomData melting = Room("MeltingHouse", "Melting House", RoomType.MeltingHouse, ActorType.Melter, 200, ResourceType.ExaminedOldCoins, ResourceType.Ingots,
            "The Melter melts the examined coins down into ingots.");
        RoomData beating = Room("BeatingHouse", "Beating House", RoomType.BeatingHouse, ActorType.Beater, 200, ResourceType.Ingots, ResourceType.RefinedIngots,
            "The Beater hammers the ingots into thin sheets.");
        RoomData blanking = Room("BlankingHouse", "Blanking House", RoomType.BlankingHouse, ActorType.Blanker, 250, ResourceType.RefinedIngots, ResourceType.Blanks,
            "The Blanker cuts round blanks from the sheets.");
        RoomData coining = Room("CoiningHouse", "Coining House", RoomType.CoiningHouse, ActorType.Coiner, 300, ResourceType.Blanks, ResourceType.NewCoins,
            "The Coiner strikes the blanks between the dies into new coins.");
        RoomData guard = Room("GuardHouse", "Guard House", RoomType.GuardHouse, ActorType.Guard, 150, ResourceType.None, ResourceType.None,
            "A guard patrols the street and keeps the workers near him honest.");
        RoomData warden = Room("WardensOffice", "Wardens' Office", RoomType.WardensOffice, ActorType.Warden, 200, ResourceType.None, ResourceType.None,
            "The Warden keeps watch over the mint and finds what others miss.");
        RoomData engraving = Room("EngravingHouse", "Engraving House", RoomType.EngravingHouse, ActorType.Engraver, 250, ResourceType.None, ResourceType.None,
            "The Engraver cuts the dies, making every worker more skilled.");
        // Shares the melting house's RoomType, worker and resources, so it differs only in size,
        // cost and speed.
        RoomData greatMelting = Room("GreatMeltingHouse", "Great Melting House", RoomType.MeltingHouse, ActorType.Melter, 300, ResourceType.ExaminedOldCoins, ResourceType.Ingots,
            "Two furnaces melt twice the coins.");
        // roomSize must be set before the prefab loop below: RoomPrefab turns 2 into an 800-wide
        // front with two work areas and two employee slots. productionTime 2 replaces the 3 that
        // Room gives every room.
        greatMelting.roomSize = 2;
        greatMelting.productionTime = 2f;
        // The upgrade also gets its own nextProcessRoom (beating), so the process chain is kept
        // whichever melting room stands.
        melting.roomUpgrade = greatMelting;
        office.nextProcessRoom = melting;
        melting.nextProcessRoom = beating;
        greatMelting.nextProcessRoom = beating;
        beating.nextProcessRoom = blanking;
        blanking.nextProcessRoom = coining;

        // greatMelting is in all, so it gets a prefab, but it is left out of availableRooms.
        // roomPrefabs follows the order of all, not of availableRooms.
        RoomData[] all = { office, melting, beating, blanking, coining, guard, warden, engraving, greatMelting };
        mission.availableRooms = new RoomData[] { office, melting, beating, blanking, coining, guard, warden, engraving };
        mission.roomPrefabs = new GameObject[all.Length];
        // Both pile sprites are parented under prefabs and shared by every pile built below.
        tk2dSprite pileTop = Sprite("Pile Top", prefabs, 0f, 0f, "Resource_Top");
        tk2dSprite pileTile = Sprite("Pile Tile", prefabs, 0f, 0f, "Resource_Tile");
        for (int i = 0; i < all.Length; i++)
        {
            mission.roomPrefabs[i] = RoomPrefab(all[i], prefabs, pileTop, pileTile);
        }

        // The buildings: slots in order (divider i between slots i and i+1); the Round Tower's upper floor first.
        Buildings buildings = Add<Buildings>("Buildings", null, 0f, 0f, StreetDepth);
        // Slot offsets are 400 apart, so each of these buildings spans 1600 from its x: Old Mint
        // 0..1600 and Counting House 1800..3400.
        BuildingAt("Old Mint", buildings.transform, 0f, new Vector2[] { new Vector2(0, 0), new Vector2(400, 0), new Vector2(800, 0), new Vector2(1200, 0) });
        BuildingAt("Counting House", buildings.transform, 1800f, new Vector2[] { new Vector2(0, 0), new Vector2(400, 0), new Vector2(800, 0), new Vector2(1200, 0) });
        // Slot 0 is the upper floor at y 300 and slot 1 the ground floor, so the single divider
        // sits at x 200, y 150, between the floors.
        Building roundTower = BuildingAt("Round Tower", buildings.transform, 3600f, new Vector2[] { new Vector2(0, FloorHeight), new Vector2(0, 0) });
        // Limits the Tower to these four rooms; the Master's office and the melting, beating and
        // coining houses can't go there.
        roundTower.availableRoomsOverride = new RoomData[] { warden, guard, engraving, blanking };

        // The gatehouse stands apart from the mint's buildings: its room is the Tower's and can't be chosen.
        Transform street = Go("Street", null, 0f, 0f, StreetDepth).transform;
        // Placed under the Street root, not under the Buildings object, at x -700, so it spans
        // -700..-300.
        Building gatehouse = BuildingAt("Gatehouse", street, -700f, new Vector2[] { new Vector2(0, 0) });
        gatehouse.gameObject.AddComponent<ForceRoomsUnselectable>();
        // Cost 0 and resourceOut None make a passive room with no repair times. RoomPrefab then
        // builds no piles, so the null pile sprites passed below are never used.
        RoomData gate = Room("Tower Gatehouse", "Tower Gatehouse", RoomType.GuardHouse, ActorType.Guard, 0, ResourceType.None, ResourceType.None,
            "The gate into the Tower of London.");
        // "Rooms" is the empty child that BuildingAt creates in every building.
        GameObject gateRoom = RoomPrefab(gate, gatehouse.transform.FindChild("Rooms"), null, null);
        gateRoom.GetComponent<Room>().parentBuilding = gatehouse;
        // Overrides the sellable flag that RoomPrefab gives every passive room.
        gateRoom.GetComponent<Room>().isSellable = false;
        // The only slot is marked taken and then deactivated, so the plot shows no empty slot to
        // build on.
        gatehouse.slots[0].occupyingRoom = gateRoom.GetComponent<Room>();
        gatehouse.slots[0].gameObject.SetActive(false);

        // The coffer the new coins are delivered to, and the merchants' piles the trade page buys into.
        ResourceCoffer coffer = Add<ResourceCoffer>("Coffer", street, 1650f, 40f);
        coffer.tag = "ResourceIn";
        coffer.mission = mission;
        Pile(coffer, ResourceType.NewCoins, 0, pileTop, pileTile);
                // The mission object must already carry a Mint component; otherwise GetComponent
                // returns null and this line throws.
                mission.GetComponent<Mint>().coffer = coffer;
        mission.GetComponent<Mint>().chapter = Chapter.ChapterOne;
        // traded and tradedNames are parallel arrays; index i pairs a resource with its pile name.
        ResourceType[] traded = { ResourceType.Ingots, ResourceType.RefinedIngots, ResourceType.Blanks };
        string[] tradedNames = { "Ingot Pile", "Sheet Pile", "Blank Pile" };
        for (int i = 0; i < traded.Length; i++)
        {
            // The piles stand 120 apart at x 4300, 4420 and 4540. Each starts with 20 units and
            // holds up to 1000.
            ResourcePile pile = Add<ResourcePile>("Wharf " + tradedNames[i], street, 4300f + 120f * i, 40f);
            pile.tag = "ResourceOut";
            pile.gameObject.AddComponent<TradePile>();
            Pile(pile, traded[i], 1000, pileTop, pileTile);
            pile.resourceAmount = 20;
        }
        for (int i = 0; i < 2; i++)
        {
            // One spawn point stands left of the gatehouse (x -900) and one right of the wharf
            // piles (x 4800). Their boxes match an actor's box.
            GameObject spawn = Go("Spawn " + (i + 1), street, i == 0 ? -900f : 4800f, 40f);
            spawn.tag = "Spawn";
            Box(spawn, 0f, 40f, 80f, 120f);
        }

        BuildActors(prefabs);
        BuildItems(mission);
    }

    /// <summary>
    /// Every room starts with a production time of 3 and uses and produces 10 per run, matching the
    /// pile increment of 10 set in Pile. prefabName is used three ways: as the asset name, as the
    /// room object's name, and in the "Room_" and "Static_" sprite names. roomSize is not set here;
    /// it keeps RoomData's default unless a caller changes it.
    /// </summary>
    static RoomData Room(string prefabName, string displayName, RoomType type, ActorType employee, int cost, ResourceType resourceIn, ResourceType resourceOut, string description)
    {
        // Created at run time as an in-memory ScriptableObject.
        RoomData data = ScriptableObject.CreateInstance<RoomData>();
        data.name = prefabName;
        data.prefabName = prefabName;
        data.displayName = displayName;
        data.roomType = type;
        data.employeeType = employee;
        data.purchaseCost = cost;
        data.resourceIn = resourceIn;
        data.resourceOut = resourceOut;
        data.roomPurchaseDescription = description;
        data.roomInfoDescription = description;
        data.productionTime = 3f;
        data.resourcesUsed = 10;
        data.resourcesProduced = 10;
        // Repair times are set only for workshops, the rooms that produce something. Other rooms
        // keep RoomData's defaults.
        if (resourceOut != ResourceType.None)
        {
            data.timeTilRepairMin = 120f;
            data.timeTilRepairMax = 200f;
        }
        return data;
    }

    // A room: the tappable top half of its front on the Rooms layer, its anchor at the bottom-left corner, a work
    // area per worker, navigation nodes, a repair icon anchor, and for a workshop its in and out piles.
    static GameObject RoomPrefab(RoomData data, Transform parent, tk2dSprite pileTop, tk2dSprite pileTile)
    {
        float width = SlotWidth * data.roomSize;
        Room room = Add<Room>(data.prefabName, parent, 0f, 0f);
        room.gameObject.layer = RoomsLayer;
        room.roomData = data;
        // A room is a workshop exactly when it has an output. Workshops process and can't be sold;
        // the rest are passive and sellable.
        bool workshop = data.resourceOut != ResourceType.None;
        room.roomFunctionType = workshop ? RoomFunctionType.Process : RoomFunctionType.Passive;
        room.isSellable = !workshop;
        // Same box as an empty slot's, so a built room covers the slot it fills. For a 400-wide
        // room it spans x 5..395 and y 150..300.
        Box(room.gameObject, width / 2f, 225f, width - 10f, 150f);
        SelectableRoom selectable = room.gameObject.AddComponent<SelectableRoom>();
        selectable.cameraOffset = new Vector3(width / 2f, 150f, 300f);
        selectable.cameraScrollMin = new Vector3(-600f, 0f, 0f);
        selectable.cameraScrollMax = new Vector3(600f, 0f, 0f);
        Sprite(data.prefabName + " Front", room.transform, width / 2f, 150f, "Room_" + data.prefabName);

        // The anchor is at the room's origin, like a slot's anchor, so a room placed on a slot
        // lines up with the slot's bottom-left corner.
        room.roomAnchorPoint = Go("Anchor", room.transform, 0f, 0f, 0f, 0);
        room.repairIconAnchor = Go("Repair Icon", room.transform, width / 2f, 320f, 0f, 0);
        // Nodes are 60 in from each side: x 60 and 340, or 60 and 740 in the double room.
        room.navigationNodes = new GameObject[] { Go("Nav Node 1", room.transform, 60f, 40f, 0f, 0), Go("Nav Node 2", room.transform, width - 60f, 40f, 0f, 0) };
        // Only roomSize 2 gives two work areas; any other size gives one. The count is written
        // back into the RoomData as its employeeSlots.
        int areas = data.roomSize == 2 ? 2 : 1;
        data.employeeSlots = areas;
        room.workAreas = new WorkArea[areas];
        for (int i = 0; i < areas; i++)
        {
            // Work areas stand at x 160, and at 360 for the second one in the double room.
            WorkArea area = Add<WorkArea>("Work Area " + (i + 1), room.transform, 160f + 200f * i, 40f);
            area.gameObject.layer = 0;
            Box(area.gameObject, 0f, 50f, 60f, 100f);
            // Only the Master's office and the Wardens' office seat their worker.
            area.workPositionType = data.roomType == RoomType.MintOffice || data.roomType == RoomType.WardensOffice ? WorkPositionType.SittingFacingLeft : WorkPositionType.StandingFacingRight;
            area.staticAnimation = Sprite("Work Area " + (i + 1) + " Tools", area.transform, 0f, 50f, "Static_" + data.prefabName).gameObject;
            room.workAreas[i] = area;
        }
        if (workshop)
        {
            // The in pile stands 40 from the left edge and the out pile 40 from the right (x 360,
            // or 760). Each holds up to 40.
            room.resourceInPile = Add<ResourcePile>("In Pile", room.transform, 40f, 40f);
            room.resourceInPile.tag = "ResourceIn";
            Pile(room.resourceInPile, data.resourceIn, 40, pileTop, pileTile);
            // Only the Master's office takes OldCoins in, so its in pile is the only unlimited
            // one.
            room.resourceInPile.resourcePileData.unlimitedResources = data.resourceIn == ResourceType.OldCoins;
            room.resourceOutPile = Add<ResourcePile>("Out Pile", room.transform, width - 40f, 40f);
            room.resourceOutPile.tag = "ResourceOut";
            Pile(room.resourceOutPile, data.resourceOut, 40, pileTop, pileTile);
        }
        return room.gameObject;
    }

    /// <summary>
    /// Each pile gets its own ResourcePileData instance, named from the enum, such as "Ingots Pile
    /// Data". It moves 10 units at a step.
    /// </summary>
    static void Pile(ResourcePile pile, ResourceType type, int max, tk2dSprite top, tk2dSprite tile)
    {
        pile.gameObject.layer = 0;
        Box(pile.gameObject, 0f, 0f, 60f, 60f);
        pile.resourcePileData = ScriptableObject.CreateInstance<ResourcePileData>();
        pile.resourcePileData.name = type + " Pile Data";
        pile.resourcePileData.resourceType = type;
        pile.resourcePileData.resourceIncrements = 10;
        pile.resourcePileData.maxResources = max;
        pile.topSpritePrefab = top;
        pile.tileSpritePrefab = tile;
    }

    // A building at x with a slot at each offset (the slot's bottom-left corner) and a divider between neighbours.
    static Building BuildingAt(string name, Transform parent, float x, Vector2[] slots)
    {
        Building building = Add<Building>(name, parent, x, 0f);
        Go("Rooms", building.transform, 0f, 0f);
        Transform slotHolder = Go("Slots", building.transform, 0f, 0f).transform;
        Transform dividerHolder = Go("Dividers", building.transform, 0f, 0f).transform;
        building.slots = new SelectableSlot[slots.Length];
        // Max keeps a one-slot building, such as the gatehouse, at an empty divider array instead
        // of a negative length.
        building.dividers = new GameObject[System.Math.Max(0, slots.Length - 1)];
        float right = 0f;
        for (int i = 0; i < slots.Length; i++)
        {
            SelectableSlot slot = Add<SelectableSlot>(name + " Slot " + (i + 1), slotHolder, slots[i].x, slots[i].y);
            slot.gameObject.layer = BuildingsLayer;
            Box(slot.gameObject, SlotWidth / 2f, 225f, SlotWidth - 10f, 150f);
            slot.anchorPoint = Go("Anchor", slot.transform, 0f, 0f);
            building.slots[i] = slot;
            // right tracks the furthest right edge: 1200+400 = 1600 for the Old Mint, and 400 for
            // the stacked Round Tower.
            right = System.Math.Max(right, slots[i].x + SlotWidth);
            if (i > 0)
            {
                // Sits midway between the right edge of slot i-1 and the left edge of slot i. For
                // the Old Mint, i = 1 gives (400+0+400)/2 = 400, their shared edge, at y 150.
                building.dividers[i - 1] = Sprite(name + " Divider " + i, dividerHolder, (slots[i].x + slots[i - 1].x + SlotWidth) / 2f, slots[i].y + 150f, "Divider").gameObject;
            }
        }
        // This runs after the loop because right is known only then. Every slot shares one camera
        // offset centred on the building: x 800 for the Old Mint, 200 for the Tower.
        foreach (SelectableSlot slot in building.slots)
        {
            slot.cameraOffset = new Vector3(right / 2f, 200f, 350f);
        }
        return building;
    }

    // The actor pool: labourers at work on the street, and for hire (waiting off screen) every kind of worker,
    // guards and wardens; Hubert stands on the street to be found, and Ned Crooke is the thief to fire.
    static void BuildActors(Transform prefabs)
    {
        Transform actors = Go("Actors", null, 0f, 0f, 0f, ActorsLayer).transform;
        actors.gameObject.AddComponent<Actors>();
        // Only the hireable workers get this sprite; labourers and Hubert get null.
        GameObject guarded = Sprite("Guarded Sprite", prefabs, 0f, 0f, "Icon_Guarded").gameObject;

        // One favourite per labourer, so there are six labourers, two of them favouring NewCoins.
        // They stand at x 300, 800 … 2800, and their hire cost and wage are 0.
        ResourceType[] favourites = { ResourceType.ExaminedOldCoins, ResourceType.Ingots, ResourceType.RefinedIngots, ResourceType.Blanks, ResourceType.NewCoins, ResourceType.NewCoins };
        for (int i = 0; i < favourites.Length; i++)
        {
            ActorBehaviour labourer = Actor(actors, "Labourer " + (i + 1), ActorType.Labourer, "", 0, 0, 5f, 6f, new Vector3(300f + 500f * i, 40f, 20f), null);
            labourer.favouriteResource = favourites[i];
            labourer.isFireable = false;
            labourer.isHireable = false;
        }

        // Type, name (empty: one from the chapter's names file), hire cost, wage, skill, loyalty.
        object[,] workers =
        {
            { ActorType.Master, "", 60, 12, 7f, 6f }, { ActorType.Master, "", 40, 8, 4f, 5f },
            { ActorType.Melter, "", 55, 10, 6f, 6f }, { ActorType.Melter, "", 35, 7, 3f, 7f },
            { ActorType.Beater, "", 55, 10, 6f, 5f }, { ActorType.Beater, "", 35, 7, 4f, 6f },
            { ActorType.Blanker, "", 50, 9, 6f, 6f }, { ActorType.Blanker, "", 30, 6, 3f, 5f },
            { ActorType.Coiner, "Ned Crooke", 70, 14, 8f, 1.5f }, { ActorType.Coiner, "", 45, 9, 5f, 7f }, { ActorType.Coiner, "", 35, 7, 3f, 6f },
            { ActorType.Engraver, "", 55, 11, 7f, 6f },
            { ActorType.Guard, "", 40, 8, 6f, 8f }, { ActorType.Guard, "", 30, 6, 4f, 7f },
            { ActorType.Warden, "", 60, 12, 7f, 8f }, { ActorType.Warden, "", 45, 9, 5f, 7f },
        };
        // Each row's values are unboxed with exact casts. An int column written as 60f, or a float
        // column written as 7, would throw InvalidCastException.
        Dictionary<ActorType, int> counts = new Dictionary<ActorType, int>();
        for (int i = 0; i < workers.GetLength(0); i++)
        {
            ActorType type = (ActorType)workers[i, 0];
            string actorName = (string)workers[i, 1];
            // The count goes up for named rows too, so the coiners after Ned Crooke become "Coiner
            // 2" and "Coiner 3".
            counts[type] = counts.ContainsKey(type) ? counts[type] + 1 : 1;
            string objectName = actorName != "" ? actorName : type + " " + counts[type];
            // Hireable workers start at (-2000, -2000), off the street.
            Actor(actors, objectName, type, actorName, (int)workers[i, 2], (int)workers[i, 3], (float)workers[i, 4], (float)workers[i, 5],
                new Vector3(-2000f, -2000f, 20f), guarded);
        }

        // Stands at x 2950, inside the Counting House's span. The description set next replaces
        // the one Actor builds from the type.
        ActorBehaviour hubert = Actor(actors, "Hubert", ActorType.DeputyMaster, "Hubert Alio De Aste", 0, 0, 9f, 9f, new Vector3(2950f, 40f, 20f), null);
        hubert.GetComponent<ActorData>().actorDescription = "The Deputy Master of the mint.";
        hubert.isHireable = false;
        hubert.isFireable = false;
        hubert.isIgnorable = false;
    }

    /// <summary>
    /// skill is stored as efficiency and loyalty as honesty. The object takes the given position,
    /// under the Actors root. Its box matches the spawn points'.
    /// </summary>
    static ActorBehaviour Actor(Transform actors, string objectName, ActorType type, string actorName, int hireCost, int wage, float skill, float loyalty, Vector3 position, GameObject guarded)
    {
        GameObject go = Go(objectName, actors, position.x, position.y, position.z);
        ActorData data = go.AddComponent<ActorData>();
        data.actorName = actorName;
        data.actorType = type;
        data.actorDescription = ActorData.GetActorTypeString(type) + " of the mint.";
        data.chapter = Chapter.ChapterOne;
        data.hireCost = hireCost;
        data.wage = wage;
        data.efficiency = skill;
        data.honesty = loyalty;
        ActorBehaviour actor = go.AddComponent<ActorBehaviour>();
        actor.movementSpeed = 200f;
        actor.movementSpeedProdded = 400f;
        actor.guardedSpritePrefab = guarded;
        go.AddComponent<Seeker>();
        Box(go, 0f, 40f, 80f, 120f);
        go.AddComponent<SelectableActor>();
        go.AddComponent<ActorAudio>();

        // The bone animation lives on a child object named after the actor. Types for which
        // WorkSounds returns null get no work triggers.
        SmoothMoves.BoneAnimation bones = Add<SmoothMoves.BoneAnimation>(objectName + " Bones", go.transform, 0f, 0f);
        string[] work = WorkSounds(type);
        if (work != null)
        {
            // Both work clips share the same array instance.
            bones.userTriggers["Work"] = work;
            bones.userTriggers["Work_Sat"] = work;
        }
        return actor;
    }

    // The user triggers of each worker's work clips, as ActorAudio hears them.
    static string[] WorkSounds(ActorType type)
    {
        // A new array is returned on each call. Labourers, guards, the Deputy Master and any other
        // unlisted type get null.
        switch (type)
        {
            case ActorType.Master: return new string[] { "Write" };
            case ActorType.Melter: return new string[] { "Bellows", "SFX_Pour" };
            case ActorType.Beater: return new string[] { "SFX_Roller", "SFX_Hammer" };
            case ActorType.Blanker: return new string[] { "SFX_Blank", "SFX_Cut" };
            case ActorType.Coiner: return new string[] { "SFX_Press", "SFX_Coin" };
            case ActorType.Engraver: return new string[] { "Scrape" };
            case ActorType.Warden: return new string[] { "Think", "Close_Book" };
            default: return null;
        }
    }

    // Missing items: the stolen ledger lies in one of two places (kept at random) and brings out the die, which
    // stays hidden until a warden comes near; the Tower coin shows only once the Tower has been visited.
    // Help items: hints over the street that fade in and out.
    static void BuildItems(Mission mission)
    {
        // The root is placed at the street's depth, in front of the camera, and on the items
        // layer.
        MissingItems items = Add<MissingItems>("Mission Objects", null, 0f, 0f, StreetDepth);
        items.gameObject.layer = ItemsLayer;
        items.randomisedObjectNames = new string[] { "Stolen Ledger", "Stolen Die" };
        // The die stands at x 2300 with a reward of 30. Its flash child sits 30 above it and gets
        // a MeshRenderer added.
        MissingItem die = Item(items.transform, "Stolen Die", 2300f, 30);
        die.hidden = true;
        FlashingItem flashing = die.gameObject.AddComponent<FlashingItem>();
        flashing.glintAnimation = Add<tk2dAnimatedSprite>("Stolen Die Flash", die.transform, 0f, 30f);
        flashing.glintAnimation.gameObject.AddComponent<MeshRenderer>();
        // Two ledgers with the same name and reward, at x 1000 and 3000. Each activates the same
        // die and shows the same dialogue.
        foreach (float x in new float[] { 1000f, 3000f })
        {
            MissingItem ledger = Item(items.transform, "Stolen Ledger", x, 20);
            ledger.itemsToActivate = new MissingItem[] { die };
            ledger.dialogueToShow = Dialogue("Ledger", LedgerText);
        }
        // At x -500 the coin lies inside the gatehouse's span. It carries the largest reward here,
        // 50.
        MissingItem towerCoin = Item(items.transform, "Tower Coin", -500f, 50);
        towerCoin.forceVisible = true;
        towerCoin.gameObject.AddComponent<CollectableItem>();
        mission.missingItemController = items;

        HelpItems help = Add<HelpItems>("Help Items", null, 0f, 0f, StreetDepth);
        HelpHint(help.transform, "Build Help", 600f, 420f, "Tap an empty plot to build a room.");
        HelpHint(help.transform, "Street Help", 2200f, 420f, "Labourers carry the work between the rooms.");
        mission.helpItemController = help;
    }

    /// <summary>
    /// Every item sits at y 60 with a 60x60 box. Its sprite is found by name with spaces made
    /// underscores, so "Stolen Ledger" looks up "Item_Stolen_Ledger".
    /// </summary>
    static MissingItem Item(Transform parent, string name, float x, int reward)
    {
        MissingItem item = Add<MissingItem>(name, parent, x, 60f);
        Box(item.gameObject, 0f, 0f, 60f, 60f);
        item.collectionReward = reward;
        GlintingItem glint = item.gameObject.AddComponent<GlintingItem>();
        glint.sprite = item.gameObject.AddComponent<tk2dSprite>();
        glint.sprite.spriteId = glint.sprite.GetSpriteIdByName("Item_" + name.Replace(' ', '_'));
        // The glint sits 1 nearer the camera than the item and starts inactive.
        glint.glintAnimation = Add<tk2dAnimatedSprite>(name + " Glint", item.transform, 0f, 0f, -1f);
        glint.glintAnimation.gameObject.SetActive(false);
        return item;
    }

    /// <summary>
    /// Each hint is a sliced bubble with its text, plus a 400x100 hit box. The hit box's button
    /// sends "HideButtonPressed" to the HelpItem's own object.
    /// </summary>
    static void HelpHint(Transform parent, string name, float x, float y, string text)
    {
        HelpItem item = Add<HelpItem>(name, parent, x, y);
        Sliced(name + " Bubble", item.transform, 0f, 0f, "UI_Help_Bubble");
        Text(name + " Text", item.transform, 0f, 0f, text);
        tk2dSprite hitBox = Sprite("Hit Box", item.transform, 0f, 0f);
        Box(hitBox.gameObject, 0f, 0f, 400f, 100f);
        tk2dButton button = hitBox.gameObject.AddComponent<tk2dButton>();
        button.targetObject = item.gameObject;
        button.messageName = "HideButtonPressed";
    }
}
