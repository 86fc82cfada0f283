/*
 * One tab in the objective bar: the bar fills it with an objective's colour and icon and moves it
 * in depth when selecting or deselecting, and a press asks the parent bar to select it unless the
 * mission is paused.
 */
using UnityEngine;

public class GUIObjectiveTab : MonoBehaviour
{
	private GUIObjectiveBar parentBar;
	public Objective objective;
	private tk2dSprite tabSprite;
	public tk2dSprite iconSprite;
	public Mission mission;

	private void Start()
	{
		parentBar = transform.parent.GetComponent<GUIObjectiveBar>();
		mission = Mission.GetMission();
	}

	private void Update()
	{
	}

	public void SetupForObjective(Objective obj)
	{
		objective = obj;
		// Fetched lazily because the bar can set a tab up before this tab's own Start has run.
		if (tabSprite == null)
		{
			tabSprite = GetComponent<tk2dSprite>();
		}

		Color color = objective.GetColour();
		tabSprite.color = new Color(color.r / 255f, color.g / 255f, color.b / 255f, 1f);

		iconSprite.spriteId = iconSprite.GetSpriteIdByName(objective.GetIconSpriteID());
	}

	public void TabButtonPressed()
	{
		if (Mission.IsPaused)
		{
			return;
		}
		parentBar.SetSelectedTab(this);
	}

	public void SetSelected()
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.z = -1f;
		transform.localPosition = localPosition;
	}

	public void SetDeselected()
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.z = 1f;
		transform.localPosition = localPosition;
	}
}
