/*
 * Lets the player choose which room type an actor's labourers favour. SetupForActor records the
 * actor and moves the highlight onto the button for its current priority; pressing a button
 * carrying a GUIPriorityButton moves the highlight and writes that button's room type back to the
 * actor.
 */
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
		_actor = actor;
		SetSelectionForRoomType(_actor.labourerRoomPriority);
	}

	private void Update()
	{
	}

	private void PriorityButtonPressed(tk2dButton origin)
	{
		GUIPriorityButton button = origin.GetComponent<GUIPriorityButton>();
		// Buttons without a GUIPriorityButton are ignored, leaving the actor unchanged.
		if (button == null)
		{
			return;
		}

		SetSelectionForRoomType(button.roomType);
		// Relies on SetupForActor having set _actor first.
		_actor.labourerRoomPriority = button.roomType;
	}

	private void SetSelectionForRoomType(RoomType roomType)
	{
		// Starting from the sprite's own position means a room type with no matching button leaves
		// the highlight where it is.
		Vector3 selectionPosition = selectionSprite.transform.position;
		if (roomType == RoomType.None)
		{
			selectionPosition = noneButton.transform.position;
		}
		else if (roomType == RoomType.MintOffice)
		{
			selectionPosition = mintOfficeButton.transform.position;
		}
		else if (roomType == RoomType.MeltingHouse)
		{
			selectionPosition = meltingHouseButton.transform.position;
		}
		else if (roomType == RoomType.BeatingHouse)
		{
			selectionPosition = beatingHouseButton.transform.position;
		}
		else if (roomType == RoomType.BlankingHouse)
		{
			selectionPosition = blankingHouseButton.transform.position;
		}
		else if (roomType == RoomType.CoiningHouse)
		{
			selectionPosition = coiningHouseButton.transform.position;
		}
		selectionSprite.transform.position = selectionPosition;
	}
}
