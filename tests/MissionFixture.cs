using System.Linq;
using UnityEngine;
using Xunit;

// Shared steps for the Mission tests: load Mission01, play the player's command lines, find objects and objectives.
public abstract class MissionFixture : TestEnv
{
	protected Mission mission;

	// Loads Mission01; skip: continue the opening dialogue once, skip the rest, so the first objective activates.
	protected void Load(bool skip = true)
	{
		Host.LoadScene("Mission01");
		mission = Comp<Mission>("Mint");
		if (skip)
			Play("wait 1", "press DialogueContinue", "wait 1", "press DialogueSkip", "wait 2");
	}

	protected Objective Objective(string name)
	{
		return mission.objectives.First(o => o.name == name);
	}

	// The objectives before the named one are done, it is ready to activate, the ones after wait.
	protected void StartAt(string name)
	{
		int at = System.Array.FindIndex(mission.objectives, o => o.name == name);
		for (int i = 0; i < mission.objectives.Length; i++)
			mission.objectives[i].state = i < at ? ObjectiveState.Finalised : i == at ? ObjectiveState.ReadyToActivate : ObjectiveState.Inactive;
	}

	// No objective runs (and no completion popup stops the play).
	protected void NoObjectives()
	{
		foreach (Objective objective in mission.objectives)
			objective.state = ObjectiveState.Inactive;
	}

	// Taps the building's first free slot (a room takes the first free slots), scrolls the room list for an entry
	// below the fourth, views the entry, purchases it and confirms; returns the new room.
	protected Room Build(string building, int entry = 1)
	{
		SelectableSlot free = Comp<Building>(building).slots.First(s => s.gameObject.activeSelf);
		Play("tap " + free.name, "wait 1", entry > 4 ? "drag 0 500" : "", "wait 1", "press RoomEntry" + entry + "View", "wait 0.5", "press Purchase", "press ConfirmPopupYes", "wait 1");
		return free.occupyingRoom;
	}

	// Opens the room, hires the first (dearest) candidate into slot 1 and closes; returns the hired worker.
	protected ActorBehaviour Hire(Room room)
	{
		Play("tap " + room.name, "wait 1", "press WorkerSlot1", "wait 1", "press Hire", "wait 1", "press RoomClose", "wait 1");
		return room.workers[0];
	}

	// Runs half-second steps until the condition holds (at most that many seconds); fails if it never does.
	protected static void WaitFor(System.Func<bool> condition, float seconds = 60f)
	{
		for (float t = 0f; t < seconds && !condition(); t += 0.5f)
			Host.Run(0.5f);
		Assert.True(condition(), "waited " + seconds + " s in vain");
	}

	// Hires into the room's first slot and waits until the worker stands at work.
	protected ActorBehaviour HireAtWork(Room room)
	{
		ActorBehaviour worker = Hire(room);
		WaitFor(() => worker.currentState is ActorStates && (ActorStates)worker.currentState == ActorStates.Working);
		return worker;
	}

	protected Buildings Buildings
	{
		get { return Comp<Buildings>("Buildings"); }
	}

	protected static Profile UseProfile()
	{
		Profile profile = ScriptableObject.CreateInstance<Profile>();
		profile.name = "Profile1";
		profile.profileName = "Alice";
		ProfileManager.Instance.ActiveProfile = profile;
		return profile;
	}
}
