/*
 * Scrolls a horizontal list by touch. While dragging, the list follows the finger's world x. After
 * release it coasts on a velocity summed from recent frames, then springs back if it is past its x
 * limits. The owning page must call UpdateListMovement once per frame; it also blocks button input
 * during fast drags and allows it again after release.
 */
using UnityEngine;
public class GUIHorizontalList : MonoBehaviour
{
	public Transform targetList;
	public Camera guiCamera;
	private float _listVelocity;
	private Vector2 _dragTouchOrigin;
	private Vector2 _dragCameraOrigin;
	/// <summary>
	/// Holds the last 10 scaled per-frame drag deltas; their sum becomes the release velocity.
	/// </summary>
	private float [] _dragVelocityHistory = new float[10];
	private bool _isInteractive = true;

	private float _listVelocityDrag = 900.0f;
	private float _listVelocityRatio = 2.25f;
	public float _minimumLocalPosition = -2060.0f;
	public float _maximumLocalPosition = 2060.0f;

	public void UpdateListMovement()
	{
		//Init new touch
		if(MintInput.GetTouchBegan())
		{
			_dragTouchOrigin = MintInput.GetTouchLocation();
			_dragCameraOrigin = targetList.transform.localPosition;
			_listVelocity = 0.0f;
			return;
		}

		//Drag the list with the touch
		if(MintInput.GetTouched() && _dragTouchOrigin != Vector2.zero)
		{
			Vector3 nextPos;
			float currentDrag = guiCamera.ScreenToWorldPoint(MintInput.GetTouchLocation()).x;
			float previousDrag = guiCamera.ScreenToWorldPoint(_dragTouchOrigin).x;
			float deltaDrag = (currentDrag - previousDrag);
			nextPos = targetList.transform.localPosition;
			nextPos.x = _dragCameraOrigin.x + deltaDrag;
			float deltaVelocity = (nextPos.x - targetList.transform.localPosition.x);
			deltaVelocity *= _listVelocityRatio;
			// For example, moving 4 units every frame gives 4 × 2.25 × 10 = 90 units/s once the
			// history is full.
			for (int i = _dragVelocityHistory.Length - 1; i > 0; i--)
			{
				_dragVelocityHistory[i] = _dragVelocityHistory[i-1];
			}
			_dragVelocityHistory[0] = deltaVelocity;

			_listVelocity = 0;
			for (int i = 0; i < _dragVelocityHistory.Length; i++)
			{
				_listVelocity += _dragVelocityHistory[i];
			}
			// Drops the fractional part toward zero, so 12.7 becomes 12 and -12.7 becomes -12.
			nextPos.x -= nextPos.x % 1.0f;
			targetList.transform.localPosition = nextPos;

			if(deltaVelocity > Screen.width * 0.05f || deltaVelocity < -(Screen.width * 0.05f))
			{
				BlockButtonInput();
			}
		}

		//Transition back to 0 drag velocity
		else if(!MintInput.GetTouched())
		{
			if(!_isInteractive && !IsInvoking("AllowButtonInput"))
			{
				Invoke("AllowButtonInput", 0.2f);
			}
			float currentXPosition = targetList.transform.localPosition.x;
			if(currentXPosition > _minimumLocalPosition && currentXPosition < _maximumLocalPosition)
			{
				// At 60 fps the friction step is 15, so 90 units/s stops after 6 frames; below one
				// step the velocity snaps to 0.
				float deltaVelocity = _listVelocityDrag * Time.deltaTime;
				if(_listVelocity <= 0 - deltaVelocity)
				{
					_listVelocity += deltaVelocity;
				}
				else if(_listVelocity >= 0 + deltaVelocity)
				{
					_listVelocity -= deltaVelocity;
				}
				else
				{
					_listVelocity = 0f;
					ClearDragHistory();
				}

				Vector3 nextPos = targetList.transform.localPosition;
				nextPos.x += _listVelocity * Time.deltaTime;
				targetList.transform.localPosition = nextPos;
			}
			else
			{
				// Moves back at 5× the overshoot per second, so x 2160 moves about -8.3 at 60 fps.
				// Exactly at a limit the bounce is 0.
				float bounceVelocity = 0.0f;
				ClearDragHistory();
				if(currentXPosition < _minimumLocalPosition)
				{
					bounceVelocity = _minimumLocalPosition - currentXPosition;
				}
				else if(currentXPosition > _maximumLocalPosition)
				{
					bounceVelocity = _maximumLocalPosition - currentXPosition;
				}
				Vector3 nextPos = targetList.transform.localPosition;
				nextPos.x += bounceVelocity * 5.0f * Time.deltaTime;
				targetList.transform.localPosition = nextPos;
			}
		}
	}

	public void ClearDragHistory()
	{
		_listVelocity = 0.0f;
		for(int i = 0; i < _dragVelocityHistory.Length; i++)
		{
			_dragVelocityHistory[i] = 0;
		}
	}

	public void AllowButtonInput()
	{
		_isInteractive = true;
	}
	public void BlockButtonInput()
	{
		_isInteractive = false;
	}
}
