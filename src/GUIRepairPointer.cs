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
		this.guiCamera = Mission.GetGUIController().guiCamera;
		this.gameCamera = Mission.GetGameCamera().camera;

		this.rightXPosition = base.transform.parent.transform.position.x + GUIUtils.ConvertXPosition(615f);
		this.leftXPosition = base.transform.parent.transform.position.x + GUIUtils.ConvertXPosition(-615f);

		base.gameObject.SetActive(false);
	}

	private void Awake()
	{
		arrowSprite.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	private void LateUpdate()
	{
		if (this._target != null && this._target.repairIconAnchor != null)
		{
			float scale = this.guiCamera.orthographicSize / this.gameCamera.orthographicSize;

			Vector3 roomPosition = this._target.repairIconAnchor.transform.position;
			float roomX = roomPosition.x - this.gameCamera.transform.position.x;
			roomX *= scale;
			float roomY = roomPosition.y - (this.gameCamera.transform.position.y - this.gameCamera.orthographicSize);
			roomY *= scale;
			Vector3 point = new Vector3(roomX, roomY, this.transform.localPosition.z);

			Vector3 delta = point - this.transform.parent.position;
			Vector3 arrowPosition = this.transform.position;
			arrowPosition.y = this.transform.parent.position.y + point.y;
			arrowPosition.x = point.x;

			float maxPosition = this.leftXPosition - this.arrowSprite.transform.localPosition.x;
			float minPosition = this.rightXPosition - this.arrowSprite.transform.localPosition.x;

			arrowPosition.x = Mathf.Clamp(arrowPosition.x, maxPosition, minPosition);

			if (delta.x > this.rightXPosition)
			{
				this._arrowTargetPosition = new Vector3(62f, 0f, 0f);
			}
			else if (delta.x < this.leftXPosition)
			{
				this._arrowTargetPosition = new Vector3(-62f, 0f, 0f);
			}
			else
			{
				this._arrowTargetPosition = new Vector3(0f, 0f, 0f);
			}

			this.transform.position = arrowPosition;

			Vector3 arrowPos = this.arrowSprite.transform.localPosition;
			if (arrowPos != this._arrowTargetPosition)
			{
				float arrowMove = this._arrowMoveSpeed * Time.deltaTime;
				if (arrowPos.x < this._arrowTargetPosition.x)
				{
					arrowPos.x += arrowMove;
					if (arrowPos.x >= this._arrowTargetPosition.x)
					{
						arrowPos = this._arrowTargetPosition;
					}
				}

				if (arrowPos.x > this._arrowTargetPosition.x)
				{
					arrowPos.x -= arrowMove;
					if (arrowPos.x <= this._arrowTargetPosition.x)
					{
						arrowPos = this._arrowTargetPosition;
					}
				}
			}

			this.arrowSprite.transform.localPosition = arrowPos;

			if (arrowPos.x > 0f)
			{
				this.arrowSprite.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else if (arrowPos.x < 0f)
			{
				this.arrowSprite.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
		}
	}

	public void UpdateTarget(Room targetRoom)
	{
		this._target = targetRoom;
	}
}
