/*
 * Popup announcing a finished objective: SetObjective fills its title and message, Show moves it
 * on screen, activates it, pauses the mission and plays a sound, and Hide, also reached through
 * the OK button, collects the objective, restores the position recorded in Start and unpauses.
 */
using UnityEngine;

public class GUIObjectiveComplete : MonoBehaviour
{
	public tk2dTextMesh titleText;
	public tk2dTextMesh messageText;
	
	private Vector3 _defaultPosition;

	private Mission _mission;
	private Objective _objective;

	private void Start()
	{
		_mission = Mission.GetMission();
		_defaultPosition = transform.localPosition;
	}

	private void Update()
	{
	}

	public void SetObjective(Objective objective)
	{
		_objective = objective;

		titleText.text = "Objective Complete!";
		titleText.Commit();

		messageText.text = "You have completed the objective:\n\n" + _objective.GetPrimaryText() + "\n\n Well Done!";
		messageText.Commit();
	}

	public void Show()
	{
		transform.localPosition = new Vector3(0f, 400f, 10f);
		gameObject.SetActive(true);
		_mission.Pause(false);

		AudioController.Play("Objective_Complete");
	}

	public void Hide()
	{
		// Needs SetObjective to have run first, since the stored objective is the one collected.
		_mission.CollectObjective(_objective);

		transform.localPosition = _defaultPosition;
		gameObject.SetActive(false);
		_mission.Unpause();
	}

	private void OKButtonPressed()
	{
		Hide();
	}

	private void FadeButtonPressed()
	{
	}
}
