/*
 * Lets a room be tapped; a disabled SelectableRoom is ignored by the selection controller, and
 * Room.SetSelectable turns it on and off. The offset and scroll range place the camera, relative
 * to the room, while the room is viewed.
 */
using UnityEngine;

public class SelectableRoom : MonoBehaviour
{
	public Vector3 cameraOffset = new Vector3(0, 0, 0);
	public Vector3 cameraScrollMin = new Vector3(0, 0, 0);
	public Vector3 cameraScrollMax = new Vector3(0, 0, 0);
}
