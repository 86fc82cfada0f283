using UnityEngine;

public class GUIRoomDescription : MonoBehaviour
{
	public tk2dTextMesh nameText;
	public tk2dTextMesh descriptionText;
	public tk2dTextMesh baseEfficiencyText;
	public tk2dTextMesh currentEfficiencyText;
	public tk2dTextMesh resourcesProducedText;
	public tk2dTextMesh resourcesLostText;

	private Room _room;

	private float _updateTimer = 2f;
	private float _updateTime = 2f;

	private void Start()
	{
		this.descriptionText.formatting = true;
		this.descriptionText.wordWrapWidth = 220000;
		this.descriptionText.Commit();
	}

	private void Update()
	{
		this._updateTimer -= Time.deltaTime;
		if (this._updateTimer <= 0f)
		{
			this.UpdateText();
			this._updateTimer = this._updateTime;
		}
	}

	public void SetupForRoom(Room room)
	{
		this._room = room;
		this.UpdateText();
	}

	private void UpdateText()
	{
		this.nameText.text = this._room.roomData.displayName;
		this.nameText.Commit();

		this.descriptionText.text = this._room.roomData.roomInfoDescription;
		this.descriptionText.Commit();

		if (this._room.roomFunctionType == RoomFunctionType.Process)
		{
			baseEfficiencyText.transform.parent.gameObject.SetActive(true);
			currentEfficiencyText.transform.parent.gameObject.SetActive(true);
			resourcesProducedText.transform.parent.gameObject.SetActive(true);
			resourcesLostText.transform.parent.gameObject.SetActive(true);

			this.baseEfficiencyText.text = this._room.roomData.baseEfficiency.ToString();
			this.baseEfficiencyText.Commit();

			this.currentEfficiencyText.text = this._room.GetCurrentEfficiency().ToString();
			this.currentEfficiencyText.Commit();

			this.resourcesProducedText.text = this._room.GetResourcesProduced().ToString();
			this.resourcesProducedText.Commit();

			this.resourcesLostText.text = this._room.GetResourcesLost().ToString();
			this.resourcesLostText.Commit();
		}
		else
		{
			baseEfficiencyText.transform.parent.gameObject.SetActive(false);
			currentEfficiencyText.transform.parent.gameObject.SetActive(false);
			resourcesProducedText.transform.parent.gameObject.SetActive(false);
			resourcesLostText.transform.parent.gameObject.SetActive(false);

		}
	}
}
