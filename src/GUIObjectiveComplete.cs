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
		this._mission = Mission.GetMission();
		this._defaultPosition = base.transform.localPosition;
	}

	private void Update()
	{
	}

	public void SetObjective(Objective objective)
	{
		_objective = objective;

		this.titleText.text = "Objective Complete!";
		this.titleText.Commit();

		this.messageText.text = "You have completed the objective:\n\n" + this._objective.GetPrimaryText() + "\n\n Well Done!";
		this.messageText.Commit();
	}

	public void Show()
	{
		base.transform.localPosition = new Vector3(0f, 400f, 10f);
		base.gameObject.SetActive(true);
		this._mission.Pause(false);

		AudioController.Play("Objective_Complete");
	}

	public void Hide()
	{
		_mission.CollectObjective(_objective);

		base.transform.localPosition = _defaultPosition;
		base.gameObject.SetActive(false);
		this._mission.Unpause();
	}

	private void OKButtonPressed()
	{
		this.Hide();
	}

	private void FadeButtonPressed()
	{
	}
}
