/*
 * Runs one level. Start copies the level's objective assets so play works on copies rather than on
 * the assets, and Update, while the mission is active, advances each objective through a state
 * machine. An objective moves from ReadyToActivate to Active, where it is polled for notifications
 * and completion by concrete type. CompleteObjective moves it to ReadyToCollect, and
 * CollectObjective pays the reward and moves it to ReadyToSpawn. From there it unlocks its named
 * follow-ups and becomes Finalised. When all objectives are Finalised, the level-complete UI shows
 * and progress is saved. The class also holds coins, pause state, periodic efficiency and cached
 * controller lookups.
 */
using UnityEngine;
using System;
using CielaSpike;
using JsonFx.Json;

///<Summary>
/// Mission Controller 
///</Summary>

public class Mission : MonoBehaviour {
	
	public Level levelData;
	public Chapter chapter;
	/// <summary>
	/// Spendable balance, raised by CoinsMinted and CoinsEarned (which objective rewards go
	/// through) and lowered by CoinsLost with a floor of zero; coinsMinted only ever counts minted
	/// coins.
	/// </summary>
	public int coinsAvailable;
	public int coinsMinted;

	[HideInInspector]
	public Objective[] objectives;
	public RoomData[] availableRooms;
	public GameObject[] roomPrefabs;
	
	public bool roomDamageActive = true;

	/// <summary>
	/// Static caches filled on first use by the Get lookups below and shared by every caller;
	/// OnDestroy nulls all five, so the next scene looks them up again.
	/// </summary>
	static GUIController guiController;
	static Mission mission;
	static Actors actorController;
	static Buildings buildingController;
	static GameCameraBehaviour gameCameraBehaviour;
	
	/// <summary>
	/// Instance references taken from the static lookups in Start and used by Update and the
	/// efficiency calculation.
	/// </summary>
	GUIController _guiController;

	//Tutorial
	public TextAsset openingDialogue;
	public TextAsset closingDialogue;
	/// <summary>
	/// _missionStarted makes the opening dialogue, the timed analytics start and the help items run
	/// once, on the first Update; _missionActive gates all objective processing, timing and
	/// efficiency updates.
	/// </summary>
	bool _missionStarted = false;
	bool _missionActive = true;
	
	Actors _actorController;
	Buildings _buildingController;

	public MissingItems missingItemController;

	public float missionTime;
	
	public HelpItems helpItemController;

	/// <summary>
	/// Static so other scripts can read it; while it is set, Active objectives are neither notified
	/// nor checked for completion.
	/// </summary>
	public static bool IsPaused = false;
	

	public int coinsGainedFromTrade = 0;
	
	[HideInInspector]
	public float overallEfficiency = 0f;
	/// <summary>
	/// Counts down in Update and is reset to efficiencyUpdateTime each time it expires, so the
	/// first recompute comes about five seconds into active play.
	/// </summary>
	float efficiencyUpdateTimer = 5f; //update every 5 seconds
	float efficiencyUpdateTime = 5f; //update every 5 seconds
	
	/// <summary>
	/// Cleared once the profile reports the achievement complete, so later passes above the
	/// threshold skip the profile calls.
	/// </summary>
	bool efficiencyAchievementRequiresCheck = true;

	// Use this for initialization
	void Start () {
		
		_actorController = GetActorController();
		_buildingController = GetBuildingController();
		
		_guiController = GetGUIController();
			
		// instantiate copies of the level's objective scriptable objects - dont want to modify the defaults while playing
		// need to keep the names the same to ensure found objects need to match up to their spawn objectives to be activated
		objectives = new Objective[levelData.objectiveCache.Length];
		for (int i = 0; i < levelData.objectiveCache.Length; i++) {
			string objectiveName = levelData.objectiveCache[i].name;
			objectives[i] = Instantiate(levelData.objectiveCache[i]) as Objective;
			// Restores the asset's name, since the instantiated copy's name differs and the spawn
			// step in Update matches objectives by name.
			objectives[i].name = objectiveName;
		}
		
		if (chapter == Chapter.ChapterOne) {
			AudioController.Play("Intro_1");
		}
		else if (chapter == Chapter.ChapterTwo) {
			AudioController.Play("Intro_2");
		}
		else if (chapter == Chapter.ChapterThree) {
			AudioController.Play("Intro_3");
		}
		
		
		AudioController.Play("Ambience_01");
		AudioController.Play("Ambience_02");

		// Sets timeScale to 1 and clears IsPaused, so the level runs even if time had been stopped
		// before it loaded.
		Unpause();
			
	}
	
	// Awake called before start
	void Awake () {

		IsPaused = false;
		
		// if there is opening dialog, hide until the dialog ends
		if (openingDialogue != null) {
			// Objective processing stays off until ActivateObjectives is called; without opening
			// dialogue, objectives run from the first frame.
			_missionActive = false;
		}
	}
	
	public void ActivateObjectives () {
		_missionActive = true;
	}
	
	public void DeactivateObjectives () {
		_missionActive = false;
	}

	// Update is called once per frame
	void Update () {
		
		if (_missionActive) {
		
			missionTime += Time.deltaTime;
			
			
			
			efficiencyUpdateTimer -= Time.deltaTime;
			// E.g. at 60 frames per second the timer drops by about 0.0167 each frame and fires
			// roughly every 300 frames.
			if (efficiencyUpdateTimer <= 0f) {
				efficiencyUpdateTimer = efficiencyUpdateTime;
				UpdateOverallEfficiency();
			}
			
			// track number of complete objectives
			int completeNumber = 0;

			// iterate through all objectives and make sure objective is complete
			// each frame check whether objective is ready to activate (ie de-activate spawn objectives)
			// also if currently active, then check if the objective is complete (ie re-activate spawn
			// objectives).
			for (int i = 0; i < objectives.Length; i++) {
				
				Objective objective = objectives[i];
				
				switch (objective.state) {
				
				case ObjectiveState.Inactive:
				
					// do nothing
					break;
				
				case ObjectiveState.ReadyToActivate:
				
					// The base CheckActivatable always returns true, so in practice activation
					// waits only on the starting dialogue.
					bool activate = objective.CheckActivatable();
					if (activate == true) {

						//if there is a starting dialogue, set it as the activate
						bool canActivate = true;
						if (objective.startingDialogue != null) {
							// If the dialogue cannot start, the objective stays ReadyToActivate
							// and is tried again next frame.
							if (!_guiController.StartDialogue(objective.startingDialogue)) {
								canActivate = false;
							}
						}

						//Check whether the objective can now be activated
						if (canActivate) {
							objective.ActivateObjective(mission);
							objective.state = ObjectiveState.Active;
							// Uses the static GUI cache, which GetGUIController filled in Start.
							guiController.topBar.objectiveBar.SelectTabForObjective(objective);
						}
						
					}
					
				
					break;
					
				case ObjectiveState.Active:
					if (IsPaused) break; // the completion popup shows one objective at a time
					// Read before the completion checks below, so the notification reflects counts
					// stored by the previous frame's check.
					string notificationText = objective.GetNotificationText();
					if (notificationText != null) {
						_guiController.ShowNotification(notificationText);
					}
					
					// Each check casts to one concrete type; a type matching none of these, such
					// as FindPersonObjective, is completed elsewhere through
					// CheckFindActorObjective.
					if (objective as HireWorkersObjective != null) {
						if (((HireWorkersObjective)objective).CheckComplete(_actorController)) {
							CompleteObjective(objective);
						}
					}
					
					if (objective as HireWorkerTypesObjective != null) {
						if (((HireWorkerTypesObjective)objective).CheckComplete(_actorController)) {
							CompleteObjective(objective);
						}
					}

					if (objective as FireWorkersObjective != null) {
						if (((FireWorkersObjective)objective).CheckComplete(_actorController)) {
							CompleteObjective(objective);
						}
					}
					
					if (objective as BuildRoomTypesObjective != null) {
						if (((BuildRoomTypesObjective)objective).CheckComplete(_buildingController)) {
							CompleteObjective(objective);
						}
					}
					
					if (objective as FindObjectsObjective != null) {
						if (((FindObjectsObjective)objective).CheckComplete(missingItemController)) {
							CompleteObjective(objective);
						}
					}
					
					if (objective as MintCoinsObjective != null) {
						if (((MintCoinsObjective)objective).CheckComplete(this)) {
							CompleteObjective(objective);
						}
					}
					
					if (objective as TradeObjective != null) {
						if (((TradeObjective)objective).CheckComplete(this)) {
							CompleteObjective(objective);
						}
					}
					
					if (objective as RepairRoomsObjective != null) {
						if (((RepairRoomsObjective)objective).CheckComplete(buildingController)) {
							CompleteObjective(objective);
						}
					}
					
					
					
					if (objective as ReachEfficiencyObjective != null) {
						if (((ReachEfficiencyObjective)objective).CheckComplete(this)) {
							CompleteObjective(objective);
						}
					}
					
					if (objective as BuildRoomAtLocationObjective != null) {
						if (((BuildRoomAtLocationObjective)objective).CheckComplete(buildingController)) {
							CompleteObjective(objective);
						}
					}
					
					if (objective as BuildSeveralRoomsObjective != null) {
						if (((BuildSeveralRoomsObjective)objective).CheckComplete(buildingController)) {
							CompleteObjective(objective);
						}
					}
					
					if (objective as ClearMintObjective != null) {
						if (((ClearMintObjective)objective).CheckComplete(buildingController)) {
							CompleteObjective(objective);
						}
					}
					break;
					
				// Waits here until CollectObjective moves it on to ReadyToSpawn.
				case ObjectiveState.ReadyToCollect:

					break;
					
				case ObjectiveState.ReadyToSpawn:
					
					// activate objectives that appear when this objective completes
					for (int j = 0; j < objectives.Length; j++) {
						
						Objective otherObjective = objectives[j];
						
						// Matches by name because the spawn list refers to the assets, not the
						// copies made in Start; only Inactive objectives are moved, so running or
						// finished ones are left alone.
						for (int k = 0; k < objective.objectivesToSpawn.Length; k++) {
						
							if (otherObjective.name == objective.objectivesToSpawn[k].name && otherObjective.state == ObjectiveState.Inactive) {
								otherObjective.state = ObjectiveState.ReadyToActivate;
							}
							
						}

					}
					
					objective.DeactivateObjective(mission);
					
					// Counted as complete from the next frame on, since this pass has already
					// handled it.
					objective.state = ObjectiveState.Finalised;

					if (objective.closingDialogue != null) {
						_guiController.StartDialogue(objective.closingDialogue);
					}
					
					break;
					
				case ObjectiveState.Finalised:
				
					// mark this objective
					completeNumber++;
					
					break;
				}

			}
			
			// check all objectives are completed
			if (completeNumber == objectives.Length) {
				
				// post notification of victory
				_guiController.ShowLevelCompleteInfo();

                // Reached when completeNumber equals the objective count, so a level with no
                // objectives completes on its first active frame; the _missionActive reset below
                // stops the completion info and save from repeating each frame.
                ValidateAndSaveProgress();

				Flurry.Instance.LogTimedEventEnd(levelData.levelID + " Timed"); 
					
				// deactivate completed levels so that they dont keep scoring, etc..
				_missionActive = false;
			}

		}
		
		// Runs once, on the first Update, whether or not the mission is active yet.
		if (!_missionStarted) {
			
			//Play any opening dialogue
			if (openingDialogue != null) {
			
				_guiController.StartDialogue(openingDialogue);
				
			}

			
			Flurry.Instance.LogTimedEventStart(levelData.levelID + " Timed"); 
			foreach (HelpItem helpItem in helpItemController.itemArray) helpItem.Show(); // they fade in once the dialogue closes
			_missionStarted = true;

		}

	}

    /// <summary>
    /// Counts Finalised and ReadyToCollect objectives as complete, skipping null entries, then
    /// reports the count and the formatted mission time to the profile.
    /// </summary>
    public void ValidateAndSaveProgress() {

        // track number of complete objectives
        int completeNumber = 0;

        // iterate through all objectives and make sure objective is complete
        for (int i = 0; i < objectives.Length; i++) {

            Objective objective = objectives[i];
         
            if (objective == null) {
                continue;
            }
         
            if (objective.state == ObjectiveState.Finalised || objective.state == ObjectiveState.ReadyToCollect) {
                completeNumber++;
            }
        }

        // E.g. 125.7 seconds gives 2 minutes and 5 seconds, both values floored.
        int minutes = Mathf.FloorToInt(missionTime/60);
        int seconds = Mathf.FloorToInt(missionTime % 60);
        string formattedTime = minutes + " Mins " + seconds + " Sec";

        ProfileManager.Instance.UpdateLevelProgress(levelData.levelID, completeNumber, true, formattedTime);
    }

	/// <summary>
	/// Only marks the objective ReadyToCollect and shows the completion UI; the reward is paid
	/// later in CollectObjective.
	/// </summary>
	public void CompleteObjective (Objective objective) {

		objective.state = ObjectiveState.ReadyToCollect;
		_guiController.ShowObjectiveComplete(objective);

	}
	
	/// <summary>
	/// Pays any positive reward and hands the objective to Update's ReadyToSpawn step.
	/// </summary>
	public void CollectObjective(Objective objective) {
		
		if (objective.reward > 0) {
			CoinsEarned(objective.reward);
		}
		
		objective.state = ObjectiveState.ReadyToSpawn;
	}
	

	
	/// <summary>
	/// Completes the first Active FindPersonObjective whose actorNameToFind exactly equals the
	/// selected actor's GameObject name and returns whether one matched; at most one objective
	/// completes per call.
	/// </summary>
	public bool CheckFindActorObjective(SelectableActor selectableActor) {
		
		bool selectedTarget = false;
		
		ActorBehaviour actorBehaviour = selectableActor.GetComponent<ActorBehaviour>();

		// Get the objective list
		for (int i = 0; i < objectives.Length; i++) {
			
			FindPersonObjective findPersonObjective = objectives[i] as FindPersonObjective;
			
			if (findPersonObjective == null) {
				continue;
			}
			
			if (findPersonObjective.state != ObjectiveState.Active) {
				continue;
			}
			
			if (findPersonObjective.objectiveType != ObjectiveType.FindActor) {
				continue;
			}
			
			
			string actorName = findPersonObjective.actorNameToFind;
			if (actorName.CompareTo(actorBehaviour.name) != 0) {
				continue;
			}
			
			selectedTarget = true;
			
			CompleteObjective(findPersonObjective);
			
			break;

		}
		
		return selectedTarget;
		
	}
	
	public static string NamesFileForChapter(Chapter aChapter) {
		
		switch (aChapter) {
		
		case Chapter.ChapterOne:
			return "ChapterOne";
		case Chapter.ChapterTwo:
			return "ChapterTwo";
		case Chapter.ChapterThree:
			return "ChapterThree";
		// Any chapter not listed falls back to the ChapterOne file.
		default:
			return "ChapterOne";
		}
		
	}
	
	
	public void CoinsMinted(int amount) {
		
		coinsAvailable+=amount;
		coinsMinted+=amount;
	}
	
	public void CoinsEarned(int amount) {
		
		coinsAvailable+=amount;
	}
	
	/// <summary>
	/// E.g. a balance of 30 minus a loss of 50 leaves 0, not -20.
	/// </summary>
	public void CoinsLost(int amount) {
		
		coinsAvailable-=amount;
		if (coinsAvailable < 0) {
			coinsAvailable = 0;
		}
	}
	
	/// <summary>
	/// Equal amounts are affordable: 50 against a balance of 50 returns true.
	/// </summary>
	public bool CanAffordTransaction(int amount) {
		
		if (amount > coinsAvailable) {
			return false;
		}
		return true;
	}
	

	/// <summary>
	/// Without stopTime, game time keeps running but Active objectives stop being checked.
	/// </summary>
	public void Pause(bool stopTime) {

		if (stopTime) {
			Time.timeScale = 0;
		}
		
		IsPaused = true;
	}
	
	public void Unpause() {
		
		Time.timeScale = 1;

		IsPaused = false;
	
	}
	
	/// <summary>
	/// Averages each of the five room types separately and then averages the five results, with an
	/// absent type counting as 0. E.g. mint offices at 90 and 70 and a coining house at 100 give
	/// (80 + 100) / 5 = 36.
	/// </summary>
	public void UpdateOverallEfficiency() {
		
		// get the average efficiency of rooms on the five room types
		float total1 = 0;
		int number1 = 0;
		float total2 = 0;
		int number2 = 0;
		float total3 = 0;
		int number3 = 0;
		float total4 = 0;
		int number4 = 0;
		float total5 = 0;
		int number5 = 0;
		for (int i = 0; i < _buildingController.rooms.Length; i++) {
			
			Room room = _buildingController.rooms[i];
			
			if (room.roomData.roomType == RoomType.MintOffice) {
				total1 += room.GetCurrentEfficiency();
				number1 += 1;
			}
			else if (room.roomData.roomType == RoomType.MeltingHouse) {
				total2 += room.GetCurrentEfficiency();
				number2 += 1;
			}
			else if (room.roomData.roomType == RoomType.BeatingHouse) {
				total3 += room.GetCurrentEfficiency();
				number3 += 1;
			}
			else if (room.roomData.roomType == RoomType.BlankingHouse) {
				total4 += room.GetCurrentEfficiency();
				number4 += 1;
			}
			else if (room.roomData.roomType == RoomType.CoiningHouse) {
				total5 += room.GetCurrentEfficiency();
				number5 += 1;
			}
				
		}
		
		if (number1 != 0) {
			total1 /= number1;
		}
		
		if (number2 != 0) {
			total2 /= number2;
		}
		
		
		if (number3 != 0) {
			total3 /= number3;
		}
		
		
		if (number4 != 0) {
			total4 /= number4;
		}
		
		
		if (number5 != 0) {
			total5 /= number5;
		}
	
		// Calculate the average
		float total = (total1 + total2 + total3 + total4 + total5)/5f;
		
		
		overallEfficiency = total;
		
		//Check for the High Efficiency achievement 
		float efficiencyForAchievement = 80f;
		if (overallEfficiency >= efficiencyForAchievement) {
		
			if (efficiencyAchievementRequiresCheck) {
				
				
				
				bool previouslyComplete = false;
				bool complete = false;
				
				previouslyComplete = ProfileManager.Instance.GetAchievementComplete(AchievementType.HighEfficiency.ToString());        	
        		complete = ProfileManager.Instance.UpdateAchievementProgress(AchievementType.HighEfficiency.ToString(),true);
        		
        		efficiencyAchievementRequiresCheck = !complete;
        		
        		// The popup shows only on the pass where the achievement turns complete, not when
        		// the profile already had it complete.
        		if (!previouslyComplete && complete) {
        			
        			guiController.achievementPopup.Show("\'Reach "+efficiencyForAchievement.ToString()+"% Efficiency\'", AchievementType.HighEfficiency, false);
        		}
        		
        	}
		}
	
	}
	
	
	/// <summary>
	/// Each lookup finds its object by name (by tag for Mission) and caches the component; while
	/// nothing is found, every call searches again and logs another warning.
	/// </summary>
	public static GUIController GetGUIController() {
		
		if (guiController == null) {
			
			GameObject guiControllerObj = GameObject.Find("GUI");
			
			if (guiControllerObj != null) {
				guiController = guiControllerObj.GetComponent<GUIController>();				
			}
			
			if (guiController == null) {
				Debug.LogWarning("No GUI Controller found");
			}
		}

		return guiController;
	}
	
	public static Mission GetMission () {
		
		if (mission == null) {

			GameObject missionObj = GameObject.FindGameObjectWithTag("Mission");
						
			if (missionObj != null) {
				mission = missionObj.GetComponent<Mission>();				
			}
			
			if (mission == null) {
				Debug.LogWarning("No Mission found");
			}
		}
		
		return mission;
	}
	
	public static Actors GetActorController () {
		
		if (actorController == null) {

			GameObject actorContObj = GameObject.Find("Actors");
						
			if (actorContObj != null) {
				actorController = actorContObj.GetComponent<Actors>();				
			}
			
			if (actorController == null) {
				Debug.LogWarning("No Actor Controller found");
			}
		}
		
		return actorController;
	}
	
	public static Buildings GetBuildingController () {
		
		if (buildingController == null) {

			GameObject buildingContObj = GameObject.Find("Buildings");
						
			if (buildingContObj != null) {
				buildingController = buildingContObj.GetComponent<Buildings>();				
			}
			
			if (buildingController == null) {
				Debug.LogWarning("No Building Controller found");
			}
		}
		
		return buildingController;
	}
	
	public static GameCameraBehaviour GetGameCamera () {
		
		if (gameCameraBehaviour == null) {

			GameObject cameraGameObj = GameObject.Find("Game Camera");
						
			if (cameraGameObj != null) {
				gameCameraBehaviour = cameraGameObj.GetComponent<GameCameraBehaviour>();				
			}
			
			if (gameCameraBehaviour == null) {
				Debug.LogWarning("No Game Camera found");
			}
		}
		
		return gameCameraBehaviour;
	}
	
	/**
	 * Gets the prefab with the given name.
	 */
	public GameObject GetRoomPrefabWithName (string prefabName) {
		
		// Returns the first prefab whose name matches exactly, or null if none does.
		GameObject prefab = null;
		for (int i = 0; i < roomPrefabs.Length; i++) {
		
			if (roomPrefabs[i].name.CompareTo(prefabName) == 0) {
				prefab = roomPrefabs[i];
				break;
			}
		}
		
		return prefab;
	}
	
	
	/// <summary>
	/// Nulls the statics so a later Mission finds the new scene's controllers instead of keeping
	/// references to destroyed ones.
	/// </summary>
	void OnDestroy () {
		
		Debug.Log("Script was destroyed");
		
		//Remove prefabs from list
		for (int i = 0; i < roomPrefabs.Length; i++) {
			roomPrefabs[i] = null;
		}
		
		// Remove references to other objects
		_actorController = null;
		_buildingController = null;
		_guiController = null;
		gameCameraBehaviour = null;
		
		
		// Finally clear Statics
		
		buildingController = null;
		actorController = null;
		mission = null;
		guiController = null;
	}
}
