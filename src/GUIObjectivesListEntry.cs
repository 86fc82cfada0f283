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
		this._updateTimer -= Time.deltaTime;
		if (this._updateTimer <= 0f)
		{
			this.UpdateObjective();
			this._updateTimer = this._updateTime;
		}
	}

	public void SetupForObjective(Objective obj)
	{
		this.objective = obj;
		this.UpdateObjective();
	}

	public void UpdateObjective()
	{
		if (this.objective == null)
		{
			return;
		}
		objectiveTitleText.text = this.objective.GetPrimaryText();
		objectiveTitleText.Commit();
		objectiveDescriptionText.text = this.objective.GetSecondaryText();
		objectiveDescriptionText.Commit();

		if (this.objective.state == ObjectiveState.Finalised || this.objective.state == ObjectiveState.ReadyToSpawn)
		{
			this.detailButton.gameObject.SetActive(false);
			this.tickSprite.gameObject.SetActive(true);
		}
		else
		{
			this.detailButton.gameObject.SetActive(true);
			this.tickSprite.gameObject.SetActive(false);
		}
	}
}
