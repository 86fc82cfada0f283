using UnityEngine;

public class GUIObjectiveDetail : MonoBehaviour
{
	public tk2dTextMesh objectiveText;
	public Mission mission;

	private Objective _objective;

	public GUIObjectivesInfo objectivesInfo;

	private float _objectiveUpdateTimer = 2.5f;
	private float _objectiveUpdateTime = 2.5f;

	private void Start()
	{
	}

	private void Update()
	{
		this._objectiveUpdateTimer -= Time.deltaTime;
		if (this._objectiveUpdateTimer <= 0f)
		{
			this.UpdateText();
			this._objectiveUpdateTimer = this._objectiveUpdateTime;
		}
	}

	public void SetupForObjective(Objective objective)
	{
		this._objective = objective;
		this._objectiveUpdateTimer = this._objectiveUpdateTime;
		this.UpdateText();
	}

	private void UpdateText()
	{
		if (this._objective == null)
		{
			return;
		}
		this.objectiveText.text = this._objective.GetDescriptionText();
		this.objectiveText.Commit();
	}
}
