/*
 * One row of the objectives list: shows an objective's primary and secondary text and, every 2.5
 * seconds while active, re-reads them and swaps the detail button for a tick once the objective is
 * Finalised or ReadyToSpawn.
 */
using UnityEngine;

public class GUIObjectivesListEntry : MonoBehaviour
{
	public tk2dTextMesh objectiveTitleText;
	public tk2dTextMesh objectiveDescriptionText;
	public tk2dSprite tickSprite;
	public tk2dButton detailButton;
	[HideInInspector]
	public Objective objective;

	private float _updateTimer = 2.5f;
	private float _updateTime = 2.5f;

	private void Start()
	{
	}

	private void Update()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		_updateTimer -= Time.deltaTime;
		if (_updateTimer <= 0f)
		{
			UpdateObjective();
			_updateTimer = _updateTime;
		}
	}

	public void SetupForObjective(Objective obj)
	{
		objective = obj;
		UpdateObjective();
	}

	public void UpdateObjective()
	{
		if (objective == null)
		{
			return;
		}
		objectiveTitleText.text = objective.GetPrimaryText();
		objectiveTitleText.Commit();
		objectiveDescriptionText.text = objective.GetSecondaryText();
		objectiveDescriptionText.Commit();

		// Finished objectives get a tick instead of a detail button, so their detail page can't be
		// opened from the list.
		if (objective.state == ObjectiveState.Finalised || objective.state == ObjectiveState.ReadyToSpawn)
		{
			detailButton.gameObject.SetActive(false);
			tickSprite.gameObject.SetActive(true);
		}
		else
		{
			detailButton.gameObject.SetActive(true);
			tickSprite.gameObject.SetActive(false);
		}
	}
}
