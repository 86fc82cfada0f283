/*
 * Keeps an on-screen pointer over a room that needs repair. Each LateUpdate maps the room's repair
 * anchor from game-camera space into GUI space, clamps the pointer horizontally to fixed bounds,
 * and eases a child arrow sideways toward the side the room lies beyond, flipping it to face that
 * way.
 */
using UnityEngine;

public class GUIRepairPointer : MonoBehaviour
{
	private Camera guiCamera;
	private Camera gameCamera;

	public tk2dSprite arrowSprite;

	private float rightXPosition;
	private float leftXPosition;
	private Room _target;

	private Vector3 _arrowTargetPosition;

	private float _arrowMoveSpeed = 300f;

	private void Start()
	{
		guiCamera = Mission.GetGUIController().guiCamera;
		gameCamera = Mission.GetGameCamera().camera;

		rightXPosition = transform.parent.position.x + GUIUtils.ConvertXPosition(615f);
		leftXPosition = transform.parent.position.x + GUIUtils.ConvertXPosition(-615f);

		// Starts hidden; UpdateTarget only stores the room, and LateUpdate does nothing while the
		// target or its anchor is null.
		gameObject.SetActive(false);
	}

	private void Awake()
	{
		arrowSprite.transform.localPosition = Vector3.zero;
	}

	private void LateUpdate()
	{
		if (_target != null && _target.repairIconAnchor != null)
		{
			// The ratio of orthographic sizes maps game units to GUI units: GUI size 384 over game
			// size 192 gives 2, so an anchor 10 units right of the game camera lands at x 20.
			float scale = guiCamera.orthographicSize / gameCamera.orthographicSize;

			Vector3 roomPosition = _target.repairIconAnchor.transform.position;
			float roomX = roomPosition.x - gameCamera.transform.position.x;
			roomX *= scale;
			// Y is measured from the bottom edge of the game camera's view, not its centre, before
			// scaling.
			float roomY = roomPosition.y - (gameCamera.transform.position.y - gameCamera.orthographicSize);
			roomY *= scale;
			Vector3 point = new Vector3(roomX, roomY, transform.localPosition.z);

			Vector3 delta = point - transform.parent.position;
			Vector3 pointerPosition = transform.position;
			pointerPosition.y = transform.parent.position.y + point.y;
			pointerPosition.x = point.x;

			float minX = leftXPosition - arrowSprite.transform.localPosition.x;
			float maxX = rightXPosition - arrowSprite.transform.localPosition.x;

			pointerPosition.x = Mathf.Clamp(pointerPosition.x, minX, maxX);

			// Past a bound the arrow heads for an offset of 62 on that side; otherwise it returns
			// to the centre.
			if (delta.x > rightXPosition)
			{
				_arrowTargetPosition = new Vector3(62f, 0f, 0f);
			}
			else if (delta.x < leftXPosition)
			{
				_arrowTargetPosition = new Vector3(-62f, 0f, 0f);
			}
			else
			{
				_arrowTargetPosition = Vector3.zero;
			}

			transform.position = pointerPosition;

			Vector3 arrowPos = arrowSprite.transform.localPosition;
			if (arrowPos != _arrowTargetPosition)
			{
				// Moves at _arrowMoveSpeed units per second and snaps to the target if a step
				// would pass it.
				float arrowMove = _arrowMoveSpeed * Time.deltaTime;
				if (arrowPos.x < _arrowTargetPosition.x)
				{
					arrowPos.x += arrowMove;
					if (arrowPos.x >= _arrowTargetPosition.x)
					{
						arrowPos = _arrowTargetPosition;
					}
				}

				if (arrowPos.x > _arrowTargetPosition.x)
				{
					arrowPos.x -= arrowMove;
					if (arrowPos.x <= _arrowTargetPosition.x)
					{
						arrowPos = _arrowTargetPosition;
					}
				}
			}

			arrowSprite.transform.localPosition = arrowPos;

			// At exactly zero the previous facing is kept.
			if (arrowPos.x > 0f)
			{
				arrowSprite.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else if (arrowPos.x < 0f)
			{
				arrowSprite.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
		}
	}

	public void UpdateTarget(Room targetRoom)
	{
		_target = targetRoom;
	}
}
