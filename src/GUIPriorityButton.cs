/*
 * Marks a priority button with the room type GUIPrioritySelector applies when it is pressed.
 */
using UnityEngine;

public class GUIPriorityButton : MonoBehaviour
{
	public RoomType roomType;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
