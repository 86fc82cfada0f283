/*
 * Room info panel: SetupForRoom stores a room and fills its name, description and, for process
 * rooms, efficiency and resource figures; Update repeats the fill every two seconds so the figures
 * follow the running room.
 */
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
		descriptionText.formatting = true;
		descriptionText.wordWrapWidth = 220000;
		descriptionText.Commit();
	}

	private void Update()
	{
		_updateTimer -= Time.deltaTime;
		if (_updateTimer <= 0f)
		{
			UpdateText();
			_updateTimer = _updateTime;
		}
	}

	public void SetupForRoom(Room room)
	{
		_room = room;
		UpdateText();
	}

	private void UpdateText()
	{
		// Assumes SetupForRoom has run, since every field is read through _room.
		nameText.text = _room.roomData.displayName;
		nameText.Commit();

		descriptionText.text = _room.roomData.roomInfoDescription;
		descriptionText.Commit();

		// Only Process rooms show the four stat rows; each row is toggled through the text mesh's
		// parent object, so the whole parent is shown or hidden, not just the text.
		if (_room.roomFunctionType == RoomFunctionType.Process)
		{
			baseEfficiencyText.transform.parent.gameObject.SetActive(true);
			currentEfficiencyText.transform.parent.gameObject.SetActive(true);
			resourcesProducedText.transform.parent.gameObject.SetActive(true);
			resourcesLostText.transform.parent.gameObject.SetActive(true);

			// Values are shown with their default ToString formatting.
			baseEfficiencyText.text = _room.roomData.baseEfficiency.ToString();
			baseEfficiencyText.Commit();

			currentEfficiencyText.text = _room.GetCurrentEfficiency().ToString();
			currentEfficiencyText.Commit();

			resourcesProducedText.text = _room.GetResourcesProduced().ToString();
			resourcesProducedText.Commit();

			resourcesLostText.text = _room.GetResourcesLost().ToString();
			resourcesLostText.Commit();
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
