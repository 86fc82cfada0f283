/*
 * Shows the mission's current objectives as a row of tabs plus an info strip. At Start and then
 * every second, UpdateObjectives copies each Active or ReadyToCollect objective, in mission order,
 * onto the next child tab, hides the leftover tabs and keeps one tab selected. Selecting a tab,
 * whether by a press, SelectTabForObjective or the refresh itself, writes that objective's
 * secondary text and colour into the info strip; with nothing to show it falls back to a fixed
 * message. The bar's own button hands the selected objective to the GUI controller.
 */
using UnityEngine;

public class GUIObjectiveBar : MonoBehaviour
{	
	public tk2dTextMesh secondaryText;
	
	private GUIObjectiveTab[] tabs;
	private Mission mission;
	private Objective selectedObjective;
	
	private tk2dSprite infoSprite;

	private GUIController guiController;
	/// <summary>
	/// Captured at Start; the length-based shrinking in SetInfoForObjective always scales from this
	/// value, so repeated calls don't compound.
	/// </summary>
	private Vector3 defaultTextScale;

	private float updateTimer = 1f;
	private float updateTime = 1f;

	private void Start()
	{
		infoSprite = GetComponent<tk2dSprite>();
		tabs = GetComponentsInChildren<GUIObjectiveTab>();
		mission = Mission.GetMission();
		guiController = Mission.GetGUIController();

		defaultTextScale = secondaryText.scale;

		UpdateObjectives();
	}

	private void Update()
	{
		updateTimer -= Time.deltaTime;
		if (updateTimer <= 0f)
		{
			UpdateObjectives();
			updateTimer = updateTime;
		}
	}

	private void UpdateObjectives()
	{
		// Tabs are filled from index 0 upward, so activeTabCount is both the number of shown tabs
		// and the index of the first free one.
		int activeTabCount = 0;
		bool hasActiveObjective = false;
		for (int i = 0; i < mission.objectives.Length; i++)
		{
			Objective objective = mission.objectives[i];
			if (objective.state == ObjectiveState.Active || objective.state == ObjectiveState.ReadyToCollect)
			{
				tabs[activeTabCount].SetupForObjective(objective);
				tabs[activeTabCount].gameObject.SetActive(true);
				hasActiveObjective = true;
				activeTabCount++;
			}
		}
		for (int j = activeTabCount; j < tabs.Length; j++)
		{
			tabs[j].gameObject.SetActive(false);
			tabs[j].objective = null;
		}
		// A selection whose objective has left the Active and ReadyToCollect states is dropped, so
		// a shown objective gets selected instead.
		if (selectedObjective != null && selectedObjective.state != ObjectiveState.Active && selectedObjective.state != ObjectiveState.ReadyToCollect)
		{
			selectedObjective = null;
		}
		if (hasActiveObjective)
		{
			if (selectedObjective == null)
			{
				// With no selection the last filled tab is chosen: objectives [Active, Inactive,
				// ReadyToCollect] fill tabs 0 and 1, so tab 1 is selected.
				SetSelectedTab(tabs[activeTabCount - 1]);
			}
			else
			{
				for (int k = 0; k < tabs.Length; k++)
				{
					if (tabs[k].objective == selectedObjective)
					{
						SetSelectedTab(tabs[k]);
					}
				}
			}
		}
		else
		{
			SetInfoForNoObjectives();
		}
	}

	public void SetSelectedTab(GUIObjectiveTab tab)
	{
		for (int i = 0; i < tabs.Length; i++)
		{
			if (tabs[i] == tab)
			{
				tabs[i].SetSelected();
				selectedObjective = tab.objective;
				SetInfoForObjective(tab.objective);
			}
			else
			{
				tabs[i].SetDeselected();
			}
		}
	}

	public void SelectTabForObjective(Objective objective)
	{
		UpdateObjectives();
		for (int i = 0; i < tabs.Length; i++)
		{
			if (tabs[i].objective == objective)
			{
				SetSelectedTab(tabs[i]);
			}
		}
	}

	public void SetInfoForObjective(Objective objective)
	{
		secondaryText.text = objective.GetSecondaryText();
		secondaryText.color = objective.GetTextColour();
		// Longer texts shrink: over 25 characters uses 80% of the default scale and 21 to 25 uses
		// 90%, so a 22-character text gets 0.9.
		if (secondaryText.text.Length > 25)
		{
			secondaryText.scale = defaultTextScale * 0.8f;
		}
		else if (secondaryText.text.Length > 20)
		{
			secondaryText.scale = defaultTextScale * 0.9f;
		}
		else
		{
			secondaryText.scale = defaultTextScale;
		}
		secondaryText.Commit();

		Color color = objective.GetColour();
		// GetColour's components are treated as 0–255 and divided down to Unity's 0–1 range.
		infoSprite.color = new Color(color.r / 255f, color.g / 255f, color.b / 255f, 1f);
	}

	public void SetInfoForNoObjectives()
	{
		secondaryText.text = "You have no Objectives.";
		secondaryText.color = Color.white;
		secondaryText.scale = defaultTextScale;
		secondaryText.Commit();

		Color color = new Color(238f, 46f, 21f);
		infoSprite.color = new Color(color.r / 255f, color.g / 255f, color.b / 255f, 1f);
	}

	public void TabButtonPressed()
	{
		if (selectedObjective == null)
		{
			return;
		}

		guiController.ShowObjectiveInfoForFlag(selectedObjective);
	}
}
