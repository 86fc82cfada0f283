using UnityEngine;

public class GUIPrioritySelector : MonoBehaviour
{
	public tk2dButton noneButton;
	public tk2dButton mintOfficeButton;
	public tk2dButton meltingHouseButton;
	public tk2dButton beatingHouseButton;
	public tk2dButton blankingHouseButton;
	public tk2dButton coiningHouseButton;

	public tk2dSlicedSprite selectionSprite;

	private ActorBehaviour _actor;

	private void Start()
	{
	}

	public void SetupForActor(ActorBehaviour actor)
	{
		this._actor = actor;
		this.SetSelectionForRoomType(this._actor.labourerRoomPriority);
	}

	private void Update()
	{
	}

	private void PriorityButtonPressed(tk2dButton origin)
	{
		GUIPriorityButton button = origin.GetComponent<GUIPriorityButton>();
		if (button == null)
		{
			return;
		}

		this.SetSelectionForRoomType(button.roomType);
		this._actor.labourerRoomPriority = button.roomType;
	}

	private void SetSelectionForRoomType(RoomType roomType)
	{
		Vector3 selectionPosition = this.selectionSprite.transform.position;
		if (roomType == RoomType.None)
		{
			selectionPosition = this.noneButton.transform.position;
		}
		else if (roomType == RoomType.MintOffice)
		{
			selectionPosition = this.mintOfficeButton.transform.position;
		}
		else if (roomType == RoomType.MeltingHouse)
		{
			selectionPosition = this.meltingHouseButton.transform.position;
		}
		else if (roomType == RoomType.BeatingHouse)
		{
			selectionPosition = this.beatingHouseButton.transform.position;
		}
		else if (roomType == RoomType.BlankingHouse)
		{
			selectionPosition = this.blankingHouseButton.transform.position;
		}
		else if (roomType == RoomType.CoiningHouse)
		{
			selectionPosition = this.coiningHouseButton.transform.position;
		}
		this.selectionSprite.transform.position = selectionPosition;
	}
}
