/*
 * Shows an objective's description text and refreshes it every 2.5 seconds so the text follows
 * changes in the objective.
 */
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
		_objectiveUpdateTimer -= Time.deltaTime;
		if (_objectiveUpdateTimer <= 0f)
		{
			UpdateText();
			_objectiveUpdateTimer = _objectiveUpdateTime;
		}
	}

	public void SetupForObjective(Objective objective)
	{
		_objective = objective;
		// Resetting the timer puts the next automatic refresh a full interval after this immediate
		// one.
		_objectiveUpdateTimer = _objectiveUpdateTime;
		UpdateText();
	}

	private void UpdateText()
	{
		if (_objective == null)
		{
			return;
		}
		objectiveText.text = _objective.GetDescriptionText();
		objectiveText.Commit();
	}
}
