// Builds the Mission01 scene: the mission with its level and objective chain, the game and GUI cameras, the street
// (MissionSceneStreet.cs: buildings, room prefabs, piles, actors, missing and help items) and the game GUI
// (MissionSceneGUI.cs). The level content (objectives, room data, dialogue text) lives here.
// World units are pixels at the default zoom: the street runs along y = 0, ground-floor rooms stand from y 0 to
// 300 and upper-floor rooms from 300 to 600; actors walk at y 40.
using UnityEngine;

public static partial class MissionScene
{
    const int GUILayer = SceneKit.GUILayer;

    public static void Build()
    {
        // The root is switched off before anything is put under it, so every object parented here
        // (the portrait collection, the mint-info entry prefabs) is inactive in the hierarchy and
        // none of its components wake or update.
        Transform prefabs = SceneKit.Make("Prefabs", null, Vector3.zero).transform;
        prefabs.gameObject.SetActive(false);

        // The mission first, so that its Start has copied the objectives before the GUI reads them.
        Mission mission = SceneKit.Add<Mission>("Mint", null, Vector3.zero);
        mission.tag = "Mission";
        mission.gameObject.AddComponent<SelectionController>();
        mission.gameObject.AddComponent<Mint>();
        mission.levelData = SceneKit.MakeLevel(1);
        mission.chapter = Chapter.ChapterOne;
        mission.coinsAvailable = 2000;
        mission.openingDialogue = Dialogue("Opening", OpeningText);
        mission.closingDialogue = Dialogue("Closing", ClosingText);

        // Centred at x 640, y 300, halfway up the two floors that stand from y 0 to 600.
        Camera gameCamera = SceneKit.Camera("Game Camera", new Vector3(640f, 300f, -100f), 400f, 0, "MainCamera");
        ClampOrthographicCamera clamp = gameCamera.gameObject.AddComponent<ClampOrthographicCamera>();
        // The clamp limits and the defaults at defaultMinimumPosition and defaultMaximumPosition
        // hold the same numbers. The y range of -100 to 700 leaves 100 units below the street and
        // 100 above the top of the upper floors.
        clamp.minimumX = -1000f;
        clamp.maximumX = 5000f;
        clamp.minimumY = -100f;
        clamp.maximumY = 700f;
        GameCameraBehaviour cameraBehaviour = gameCamera.gameObject.AddComponent<GameCameraBehaviour>();
        cameraBehaviour.trackSpeed = 1200f;
        cameraBehaviour.actorFocusZoomTime = 0.5f;
        cameraBehaviour.roomFocusZoomTime = 0.5f;
        cameraBehaviour.buildingFocusZoomTime = 0.5f;
        cameraBehaviour.horizontalVelocityDrag = 2000f;
        cameraBehaviour.horizontalVelocityRatio = 4f;
        cameraBehaviour.defaultMinimumPosition = new Vector2(-1000f, -100f);
        cameraBehaviour.defaultMaximumPosition = new Vector2(5000f, 700f);
        // Actors look the game camera up by the tag "GameCamera" (for their debug labels); the camera itself is
        // tagged MainCamera, so a switched-off camera beside it carries that tag.
        Camera tagged = SceneKit.Add<Camera>("Game Camera Tag", gameCamera.transform, Vector3.zero);
        tagged.tag = "GameCamera";
        // Switched off, this camera renders nothing. It sits at zero offset under the game camera,
        // so it moves with it and only holds the tag.
        tagged.enabled = false;
        // On the GUI layer, with its centre at the origin, so GUI positions are measured from the
        // middle of the screen.
        Camera guiCamera = SceneKit.Camera("GUI Camera", new Vector3(0f, 0f, -100f), 400f, GUILayer);

        // BuildGUI reads mission.availableRooms and mission.levelData.objectiveCache to size its
        // lists, so it runs after the mission's level data is set and after the street.
        BuildStreet(mission, prefabs);
        BuildGUI(mission, guiCamera, prefabs);
    }

    // The level's objectives, chained through objectivesToSpawn; the first is ready to activate.
    public static Objective[] Objectives()
    {
        // Built through Raw so that typesToBuild and roomNames are already set when
        // Awake(workshops) makes the woken copy.
        BuildRoomTypesObjective workshops = Raw<BuildRoomTypesObjective>();
        workshops.typesToBuild = new RoomType[] { RoomType.MintOffice, RoomType.MeltingHouse, RoomType.BeatingHouse, RoomType.BlankingHouse };
        workshops.roomNames = new string[] { "Mint Office", "Melting House", "Beating House", "Blanking House" };
        Set(workshops, "BuildWorkshops", "Build the workshops", "Build a [A]",
            "Old coins are examined in the Mint Office, melted into ingots in the Melting House, beaten into sheets in the Beating House and cut into blanks in the Blanking House. Tap an empty plot to build.", 100);
        // From here on `workshops` is the copy, so the state below and the chain links set later
        // land on the instance that is returned.
        workshops = Awake(workshops);
        workshops.state = ObjectiveState.ReadyToActivate;

        // The remaining objectives are created with CreateInstance directly, and their fields are
        // set after it returns.
        HireWorkerTypesObjective staff = ScriptableObject.CreateInstance<HireWorkerTypesObjective>();
        staff.typesToHire = new ActorType[] { ActorType.Master, ActorType.Melter, ActorType.Beater, ActorType.Blanker };
        // An empty secondary text is passed here and for the person objective, while the others
        // carry their own.
        Set(staff, "HireWorkshopStaff", "Staff the workshops", "", "Open each workshop and hire a worker for it.", 100);

        BuildRoomAtLocationObjective tower = ScriptableObject.CreateInstance<BuildRoomAtLocationObjective>();
        tower.typeToBuild = RoomType.WardensOffice;
        tower.locationBuildingNames = new string[] { "Round Tower" };
        Set(tower, "BuildInTower", "Build a Wardens' Office in the Round Tower", "Build in the Round Tower",
            "The Warden keeps watch from the Round Tower's upper floor.", 100);

        BuildSeveralRoomsObjective coining = ScriptableObject.CreateInstance<BuildSeveralRoomsObjective>();
        coining.typeToBuild = RoomType.CoiningHouse;
        coining.numberToBuild = 2;
        Set(coining, "BuildCoiningHouses", "Build two Coining Houses", "Built [A]/[B] Coining Houses",
            "The King wants his coins quickly: build two Coining Houses to strike the blanks.", 100);

        HireWorkersObjective hire = ScriptableObject.CreateInstance<HireWorkersObjective>();
        hire.numberToHire = 6;
        Set(hire, "HireWorkers", "Hire six workers", "Hired [A]/[B] workers", "Hire a Coiner, and a Warden for the Wardens' Office.", 100);

        MintCoinsObjective coins = ScriptableObject.CreateInstance<MintCoinsObjective>();
        coins.coinsToMint = 25;
        Set(coins, "MintCoins", "Mint new coins", "Minted [A]/[B] coins",
            "Labourers carry the new coins from the Coining Houses to the coffer.", 150);
        coins.closingDialogue = Dialogue("FirstCoins", FirstCoinsText);

        TradeObjective trade = ScriptableObject.CreateInstance<TradeObjective>();
        trade.coinsToEarn = 40;
        Set(trade, "Trade", "Trade with the merchants", "Earned [A]/[B] p from trade",
            "Open the trade book and sell ingots, sheets or blanks to the merchants.", 100);

        FindObjectsObjective find = ScriptableObject.CreateInstance<FindObjectsObjective>();
        find.objectNamesToFind = new string[] { "Stolen Ledger", "Stolen Die" };
        Set(find, "FindStolenItems", "Find the stolen items", "Found [A]/[B] items",
            "A ledger and a coining die have been stolen. Some things stay hidden until a warden walks past them.", 150);
        find.startingDialogue = Dialogue("Thieves", ThievesText);

        FindPersonObjective person = ScriptableObject.CreateInstance<FindPersonObjective>();
        person.actorNameToFind = "Hubert";
        Set(person, "FindHubert", "Find Hubert", "", "Hubert is somewhere on Mint Street. Tap him when you see him.", 100);

        RepairRoomsObjective repair = ScriptableObject.CreateInstance<RepairRoomsObjective>();
        repair.numberToRepair = 1;
        Set(repair, "RepairRooms", "Repair a workshop", "Repaired [A]/[B] rooms",
            "Workshops wear out and stop. Open a damaged room and repair it.", 100);

        ReachEfficiencyObjective efficiency = ScriptableObject.CreateInstance<ReachEfficiencyObjective>();
        efficiency.efficiencyToReach = 60f;
        Set(efficiency, "ReachEfficiency", "Run the mint well", "Efficiency [A]% of [B]%",
            "Keep all five workshops staffed and working.", 100);

        FireWorkersObjective fire = ScriptableObject.CreateInstance<FireWorkersObjective>();
        fire.actorNamesToFire = new string[] { "Ned Crooke" };
        Set(fire, "FireThief", "Fire the thief", "Fired [A]/[B] workers", "Ned Crooke has been losing blanks. Fire him.", 100);

        ClearMintObjective clear = ScriptableObject.CreateInstance<ClearMintObjective>();
        Set(clear, "ClearMint", "Clear the street", "[A] rooms left to clear",
            "The mint moves inside the Tower walls: sell every room on the street.", 200);
        // A separate TextAsset is built from ClosingText, apart from the mission's own
        // closingDialogue, because each call to Dialogue creates a new asset.
        clear.closingDialogue = Dialogue("Closing", ClosingText);

        // Thirteen objectives in the order they are normally reached.
        Objective[] chain = { workshops, staff, tower, coining, hire, coins, trade, find, person, repair, efficiency, fire, clear };
        // Each objective spawns the one after it. The last, clear, gets an empty array rather than
        // null. For example, chain[0] (workshops) spawns staff, and chain[12] (clear) spawns
        // nothing.
        for (int i = 0; i < chain.Length; i++)
        {
            chain[i].objectivesToSpawn = i + 1 < chain.Length ? new Objective[] { chain[i + 1] } : new Objective[0];
        }
        // Finding the stolen items brings two objectives at once, to be done in either order: Find Hubert, and the
        // repair that the rest of the chain follows.
        find.objectivesToSpawn = new Objective[] { person, repair };
        // Without this, person would keep the link the loop gave it to chain[9] (repair), and
        // repair would then be spawned both by find and by person.
        person.objectivesToSpawn = new Objective[0];
        // The array holds all thirteen objectives, but only the first has been set to
        // ReadyToActivate here. The rest are reached through objectivesToSpawn.
        return chain;
    }

    static void Set(Objective objective, string name, string shortText, string secondaryText, string descriptionText, int reward)
    {
        // Copies the display texts and the reward into the objective. Rewards in this level run
        // from 100 to 200.
        objective.name = name;
        objective.shortText = shortText;
        objective.secondaryText = secondaryText;
        objective.descriptionText = descriptionText;
        objective.reward = reward;
    }

    // BuildRoomTypesObjective.Awake reads typesToBuild, which a saved asset has before it wakes but a fresh
    // CreateInstance does not: its fields are set on an unwoken instance, and Awake runs on a copy of it.
    static T Raw<T>() where T : ScriptableObject
    {
        // Passing true lets Activator use a non-public parameterless constructor.
        return (T)System.Activator.CreateInstance(typeof(T), true);
    }

    static T Awake<T>(T raw) where T : ScriptableObject
    {
        // Object.Instantiate copies the serialized fields into a new instance, which is woken with
        // them already set. Unity names a clone "(Clone)", so the name is copied back.
        T asset = (T)Object.Instantiate(raw);
        asset.name = raw.name;
        return asset;
    }

    // A dialogue asset in the form GUIDialogue reads: {"sequence":[{"char_id","text","format"}...]}.
    static TextAsset Dialogue(string name, string[] lines)
    {
        // The lines array is read three entries at a time as speaker, text and format, so its
        // length has to be a multiple of three or lines[i + 2] goes out of range. OpeningText has
        // 12 entries and gives 4 sequence objects. A comma goes before each object except the
        // first.
        System.Text.StringBuilder json = new System.Text.StringBuilder("{\"sequence\":[");
        for (int i = 0; i < lines.Length; i += 3)
        {
            json.Append(i > 0 ? "," : "").Append("{\"char_id\":\"").Append(lines[i]).Append("\",\"text\":\"")
                .Append(lines[i + 1]).Append("\",\"format\":\"").Append(lines[i + 2]).Append("\"}");
        }
        // Closes the array and the outer object, then wraps the string in a TextAsset.
        TextAsset asset = new TextAsset(json.Append("]}").ToString());
        asset.name = name;
        return asset;
    }

    // Speaker, line, layout (Left or Right), one after another.
    static readonly string[] OpeningText =
    {
        "narrator", "London. The King has ordered a new coinage, and every old coin must be reminted.", "Left",
        "hubert", "Welcome to Mint Street, apprentice. Tap an empty plot to build your first workshops.", "Right",
        "hubert", "Old coins are examined, melted into ingots, beaten into sheets, cut into blanks and struck as new coins.", "Right",
        "clerk", "The labourers carry the work from room to room. Good luck!", "Left",
    };

    /// <summary>
    /// Read by the mint-coins objective as its closing dialogue.
    /// </summary>
    static readonly string[] FirstCoinsText =
    {
        "hubert", "Our first new coins! The King will be pleased.", "Right",
    };

    /// <summary>
    /// Read by the find-objects objective as its starting dialogue.
    /// </summary>
    static readonly string[] ThievesText =
    {
        "clerk", "Thieves! A ledger and a coining die have gone missing from the mint.", "Left",
        "warden", "Some things stay hidden until a warden walks past them. I will search the street.", "Right",
    };

    static readonly string[] LedgerText =
    {
        "clerk", "The ledger tells where the thief hid the die. It must be close by.", "Left",
    };

    /// <summary>
    /// Used twice: for the mission's closing dialogue and for the clear-street objective.
    /// </summary>
    static readonly string[] ClosingText =
    {
        "hubert", "The street is clear. The mint moves inside the Tower walls.", "Right",
        "narrator", "Your apprenticeship is over. Well done!", "Left",
    };

    // Small builders over SceneKit: positions are local, buttons and texts sit just in front of their parent.
    static GameObject Go(string name, Transform parent, float x, float y, float z = 0f, int layer = -1)
    {
        // Positions are local to the parent; the layer is passed through to SceneKit.Make as it
        // stands.
        return SceneKit.Make(name, parent, new Vector3(x, y, z), layer);
    }

    static T Add<T>(string name, Transform parent, float x, float y, float z = 0f) where T : Component
    {
        return SceneKit.Add<T>(name, parent, new Vector3(x, y, z));
    }

    static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text = "")
    {
        return SceneKit.Text(name, parent, new Vector3(x, y, -1f), text);
    }

    static tk2dButton Button(string name, Transform parent, float x, float y, GameObject target, string message, float width = 200f, float height = 60f)
    {
        return SceneKit.Button(name, parent, new Vector3(x, y, -1f), target, message, new Vector3(width, height, 1f));
    }

    static tk2dSprite Sprite(string name, Transform parent, float x, float y, string spriteName = null)
    {
        return SceneKit.Sprite(name, parent, new Vector3(x, y, -1f), spriteName);
    }

    static tk2dSlicedSprite Sliced(string name, Transform parent, float x, float y, string spriteName = null)
    {
        // Unlike the other visuals, sliced sprites go to z +1, behind their parent. They serve as
        // the selection highlights and the list bottoms.
        return SceneKit.Sprite<tk2dSlicedSprite>(name, parent, new Vector3(x, y, 1f), spriteName);
    }

    static BoxCollider Box(GameObject go, float cx, float cy, float w, float h)
    {
        // An existing BoxCollider on the object is reused; otherwise one is added. Its depth is
        // fixed at 10, and the centre and size come from the arguments.
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        box.center = new Vector3(cx, cy, 0f);
        box.size = new Vector3(w, h, 10f);
        return box;
    }
}
