using UnityEngine;

public class GUIObjectiveBar : MonoBehaviour
{	
	public tk2dTextMesh secondaryText;
	
	private GUIObjectiveTab[] tabs;
	private Mission mission;
	private Objective selectedObjective;
	
	private tk2dSprite infoSprite;

	private GUIController guiController;
	private Vector3 defaultTextScale;

	private float updateTimer = 1f;
	private float updateTime = 1f;

	private void Start()
	{
		this.infoSprite = base.GetComponent<tk2dSprite>();
		this.tabs = base.GetComponentsInChildren<GUIObjectiveTab>();
		this.mission = Mission.GetMission();
		this.guiController = Mission.GetGUIController();

		this.defaultTextScale = this.secondaryText.scale;

		this.UpdateObjectives();
	}

	private void Update()
	{
		this.updateTimer -= Time.deltaTime;
		if (this.updateTimer <= 0f)
		{
			this.UpdateObjectives();
			this.updateTimer = this.updateTime;
		}
	}

	private void UpdateObjectives()
	{
		int num = 0;
		bool flag = false;
		for (int i = 0; i < this.mission.objectives.Length; i++)
		{
			Objective objective = this.mission.objectives[i];
			if (objective.state == ObjectiveState.Active || objective.state == ObjectiveState.ReadyToCollect)
			{
				this.tabs[num].SetupForObjective(objective);
				this.tabs[num].gameObject.SetActive(true);
				flag = true;
				num++;
			}
		}
		for (int j = num; j < this.tabs.Length; j++)
		{
			this.tabs[j].gameObject.SetActive(false);
			this.tabs[j].objective = null;
		}
		if (this.selectedObjective != null && this.selectedObjective.state != ObjectiveState.Active && this.selectedObjective.state != ObjectiveState.ReadyToCollect)
		{
			this.selectedObjective = null;
		}
		if (flag)
		{
			if (this.selectedObjective == null)
			{
				this.SetSelectedTab(this.tabs[num - 1]);
			}
			else
			{
				for (int k = 0; k < this.tabs.Length; k++)
				{
					if (this.tabs[k].objective == this.selectedObjective)
					{
						this.SetSelectedTab(this.tabs[k]);
					}
				}
			}
		}
		else
		{
			this.SetInfoForNoObjectives();
		}
	}

	public void SetSelectedTab(GUIObjectiveTab tab)
	{
		for (int i = 0; i < this.tabs.Length; i++)
		{
			if (this.tabs[i] == tab)
			{
				this.tabs[i].SetSelected();
				this.selectedObjective = tab.objective;
				this.SetInfoForObjective(tab.objective);
			}
			else
			{
				this.tabs[i].SetDeselected();
			}
		}
	}

	public void SelectTabForObjective(Objective objective)
	{
		this.UpdateObjectives();
		for (int i = 0; i < this.tabs.Length; i++)
		{
			if (this.tabs[i].objective == objective)
			{
				this.SetSelectedTab(this.tabs[i]);
			}
		}
	}

	public void SetInfoForObjective(Objective objective)
	{
		this.secondaryText.text = objective.GetSecondaryText();
		this.secondaryText.color = objective.GetTextColour();
		if (this.secondaryText.text.Length > 25)
		{
			this.secondaryText.scale = this.defaultTextScale * 0.8f;
		}
		else if (this.secondaryText.text.Length > 20)
		{
			this.secondaryText.scale = this.defaultTextScale * 0.9f;
		}
		else
		{
			this.secondaryText.scale = this.defaultTextScale;
		}
		this.secondaryText.Commit();

		Color color = objective.GetColour();
		this.infoSprite.color = new Color((float)color.r / 255f, (float)color.g / 255f, (float)color.b / 255f, 1f);
	}

	public void SetInfoForNoObjectives()
	{
		this.secondaryText.text = "You have no Objectives.";
		this.secondaryText.color = Color.white;
		this.secondaryText.scale = this.defaultTextScale;
		this.secondaryText.Commit();

		Color color = new Color(238f, 46f, 21f);
		this.infoSprite.color = new Color(color.r / 255f, color.g / 255f, color.b / 255f, 1f);
	}

	public void TabButtonPressed()
	{
		if (this.selectedObjective == null)
		{
			return;
		}

		this.guiController.ShowObjectiveInfoForFlag(this.selectedObjective);
	}
}
