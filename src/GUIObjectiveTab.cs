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
		this.parentBar = base.transform.parent.GetComponent<GUIObjectiveBar>();
		this.mission = Mission.GetMission();
	}

	private void Update()
	{
	}

	public void SetupForObjective(Objective obj)
	{
		this.objective = obj;
		if (this.tabSprite == null)
		{
			this.tabSprite = base.GetComponent<tk2dSprite>();
		}

		Color color = this.objective.GetColour();
		this.tabSprite.color = new Color(color.r / 255f, color.g / 255f, color.b / 255f, 1f);

		this.iconSprite.spriteId = this.iconSprite.GetSpriteIdByName(this.objective.GetIconSpriteID());
	}

	public void TabButtonPressed()
	{
		if (Mission.IsPaused)
		{
			return;
		}
		this.parentBar.SetSelectedTab(this);
	}

	public void SetSelected()
	{
		Vector3 localPosition = base.transform.localPosition;
		localPosition.z = -1f;
		base.transform.localPosition = localPosition;
	}

	public void SetDeselected()
	{
		Vector3 localPosition = base.transform.localPosition;
		localPosition.z = 1f;
		base.transform.localPosition = localPosition;
	}
}
