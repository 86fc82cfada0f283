/*
 * Declares the shared vocabulary of the game: actor, objective, achievement and resource kinds,
 * state values for UI panels and the camera, audio selection modes, and pathfinding callback and
 * debug types. It holds no logic, only named values, delegate signatures and two small interfaces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// None is the zero value, so an unset field reads as None. Inserting a member anywhere renumbers
/// every later one, which changes the meaning of any value stored as an integer.
/// </summary>
public enum AchievementType
{
	None,

	CompleteEpisode01,
	CompleteEpisode02,
	CompleteEpisode03,
	CompleteEpisode04,
	CompleteEpisode05,
	CompleteEpisode06,
	CompleteEpisode07,
	CompleteEpisode08,
	CompleteEpisode09,

	AllObjectives,
	BuildTwoStorey,
	FillAllRooms,
	HighEfficiency,
	PlayAtTower,
	ShareGameSocial,
	TipWorker,
};
public enum ActorSize
{
	Small,	// Actor is ~1 square
	Large,	// Actor is ~4 squares
};
/// <summary>
/// States are grouped by activity: looking for a target, travelling to it (resources and delivery
/// also have a Prodded variant), then arriving or acting. Work, despawn, guard and investigate
/// follow the same pattern.
/// </summary>
public enum ActorStates
{
	None,

	Despawned,
	Idle,
	LookingForIdleLocation,
	TravellingToIdleLocation,
	ReachedIdleLocation,

	LookingForResources,
	TravellingToResources,
	TravellingToResourcesProdded,
	PickingUpResources,

	LookingForDelivery,
	TravellingToDelivery,
	TravellingToDeliveryProdded,
	DeliveringResources,
	
	AssignedToWork,
	TravellingToWork,
	ReadyToWork,
	UnableToWork,
	Working,

	LookingForWorkerIdleLocation,
	TravellingToWorkerIdleLocation,
	ReachedWorkerIdleLocation,

	LookingForDespawn,
	TravellingToDespawn,
	ReadyToDespawn,

	AssignedToGuard,
	TravellingToGuard,	
	Guarding,

	AssignedToInvestigate,	
	TravellingToInvestigationLocation,	
	Investigating,
};
public enum ActorType
{
	None,

	Labourer,
	Guard,

	Master,

	Warden,

	Engraver,
	Melter,
	Beater,
	Blanker,
	Coiner,
	
	DeputyMaster,
};
public enum AudioPickSubItemMode
{
	Disabled,
	Random,
	RandomNotSameTwice,
	Sequence,
	SequenceWithRandomStart,
	AllSimultaneously,
	TwoSimultaneously,
};
public enum AudioSubItemType
{
	Clip,
	Item,
};

public enum BundleDownloadState			{ InProgress, Failure, Success };
public enum Chapter						{ ChapterOne, ChapterTwo, ChapterThree, };
public enum ConnectionType				{ Connection, ModifyNode, };
public enum EasingType					{ Step, Linear, Sine, Quadratic, Cubic, Quartic, Quintic, };
public enum GUIAchievementPopupStates	{ Idle, Showing, Shown, Hiding };
public enum GUIChestStates				{ Idle, Opening, Open, Closing };
public enum GUICoinDirection			{ Up, Down };
public enum GUIDialogueStates			{ Idle, ShowingDialogue, DialogueVisible, HidingDialogue };
public enum GUIMainMenuStates			{ MainMenu, ShowingProfile, Profile, HidingProfile, ShowingLevelSelect, LevelSelect, HidingLevelSelect, ShowingAchievements, Achievements, HidingAchievements, ShowingOptionsMenu, OptionsMenu, HidingOptionsMenu };
public enum GUINotificationStates		{ Idle, Showing, Shown, Hiding };
public enum GUIObjectivesInfoStates		{ Idle, ShowingDetail, Detail, HidingDetail };
public enum GUIOnSiteStates				{ Idle, ShowingOnSite, Active, HidingOnSite };
public enum GUIOptionsStates			{ Idle, Active, ShowingCredits, Credits, HidingCredits, ShowingClearConfirmation, ClearConfirmation, HidingClearConfirmation, ShowingLegal, Legal, HidingLegal, };
public enum GUIProfileStates			{ Idle, Active, ShowingProfileCreation, ProfileCreation, HidingProfileCreation, EnterTextInput, TextInput, ExitTextInput, LoadProfile, };
public enum GUIRoomInfoStates			{ Hidden, Idle, ShowingDescription, Description, HidingDescription, SellPopup, UpgradePopup };
/// <summary>
/// Each panel has Showing, visible and Hiding values, plus direct switch states such as
/// SwitchingActorInfo and RoomInfoToActorInfo.
/// </summary>
public enum GUIStates					{ Default, ShowingActorInfo, ActorInfo, HidingActorInfo, ShowingRoomInfo, RoomInfo, HidingRoomInfo, ShowingHireInfo, HireInfo, HidingHireInfo, HidingHireInfoForced, 
										  ShowingBuildingInfo, BuildingInfo, HidingBuildingInfo, ShowingObjectivesInfo, ObjectivesInfo, HidingObjectivesInfo, ShowingMintInfo, MintInfo, HidingMintInfo, Dialogue, 
										  HidingDialogue, ShowingTradeInfo, TradeInfo, HidingTradeInfo, ShowingLevelCompleteInfo, LevelCompleteInfo, SwitchingActorInfo, RoomInfoToActorInfo, ActorInfoToRoomInfo };
public enum GameCameraStates			{ Idle, FreeScrolling, Locked, FocusingOnActor, DefocusingFromActor, SwitchingFocusedActor, FocusingOnRoom, ViewingRoom, DefocusingFromRoom, FocusingOnBuilding, 
										  ViewingBuilding, DefocusingFromBuilding, Panning, };
public delegate Vector3[] GetNextTargetDelegate(Pathfinding.Path p, Vector3 currentPosition);
/// <summary>
/// G, H and F follow A* naming: the cost so far, the heuristic estimate, and their sum.
/// </summary>
public enum GraphDebugMode
{
	Areas,
	G,
	H,
	F,
	Penalty,
	Connections,
	Tags,
};
/// <summary>
/// None comes last, so its value is 3; a zero-initialised field reads as Manhattan, not None.
/// </summary>
public enum Heuristic
{
	Manhattan,
	DiagonalManhattan,
	Euclidean,
	None,
};
/// <summary>
/// Both methods fill lists supplied by the caller instead of returning results; BuildFunnelCorridor
/// works on the path slice from sIndex to eIndex.
/// </summary>
public interface IFunnelGraph
{
	void BuildFunnelCorridor(Pathfinding.Node[] path, int sIndex, int eIndex, List<Vector3> left, List<Vector3> right);
	void AddPortal(Pathfinding.Node n1, Pathfinding.Node n2, List<Vector3> left, List<Vector3> right);
};
public interface IRegisteredComponent
{
	Type GetRegisteredComponentBaseClassType();
};
/// <summary>
/// Inactive is the zero value, so a default ObjectiveState is Inactive.
/// </summary>
public enum ObjectiveState
{
	Inactive,
	ReadyToActivate,
	Active,
	ReadyToCollect,
	ReadyToSpawn,
	Finalised,
};
public enum ObjectiveType
{
	None,

	TotalCoins,
	MintCoins,

	HireWorkerTypes,
	HireWorkers,
	FireWorkers,

	BuildRoomTypes,

	FindObjects,
	FindActor,

	TradeResources,

	RepairRooms,

	ReachEfficiency,

	BuildRoomAtLocation,
	BuildSeveralRooms,
	
	ClearMint,
};
public delegate void OnGraphDelegate(Pathfinding.NavGraph graph);
public delegate void OnPathDelegate(Pathfinding.Path p);
public delegate void OnScanDelegate(AstarPath script);
public delegate void OnVoidDelegate();
public enum PathLog
{
	None,
	Normal,
	Heavy,
	InGame,
	OnlyErrors,
};
public enum PostTarget			{ Facebook, Twitter, };
public enum ResourceType		{ None, OldCoins, ExaminedOldCoins, Ingots, RefinedIngots, Blanks, NewCoins, };
public enum RoomFunctionType	{ Process, Passive, };
