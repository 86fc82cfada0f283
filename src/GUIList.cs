/*
 * Scrolls a list vertically by drag, with fling momentum and a spring back at the edges.
 * Subclasses call UpdateListMovement once per frame. A touch records the start position; while the
 * touch is held the list follows the finger and stores each frame's scaled movement in a ten-slot
 * history, whose sum becomes the fling velocity on release. After release, velocity decays by a
 * fixed drag while the list is inside its bounds, and outside them the list eases back toward the
 * nearest limit. A fast drag clears _isInteractive, which is restored 0.2 seconds after release.
 */
using UnityEngine;

public class GUIList : MonoBehaviour
{
	/// <summary>
	/// Consumed by the next update, which drops the current drag origin once and then clears the
	/// flag.
	/// </summary>
	protected bool _blockInput;

	/// <summary>
	/// A zero origin means no drag is in progress. A drag that starts exactly at screen position
	/// (0,0) therefore does not move the list.
	/// </summary>
	protected Vector2 _dragTouchOrigin = Vector2.zero;
	protected Vector2 _dragCameraOrigin = Vector2.zero;

	protected float _listVelocity = 0.0f;
	
	/// <summary>
	/// Deceleration in units per second squared, applied as _listVelocityDrag times deltaTime each
	/// frame.
	/// </summary>
	protected float _listVelocityDrag = 1600.0f;
	/// <summary>
	/// Scale applied to each frame's drag movement before it enters the history.
	/// </summary>
	protected float _listVelocityRatio = 2.25f;

	/// <summary>
	/// Scroll limits are offsets from _defaultY. The valid local y range is from _defaultY + min to
	/// _defaultY + max.
	/// </summary>
	protected float _minimumLocalPosition = 0.0f;
	protected float _maximumLocalPosition = 1000.0f;

	protected float _defaultY = 0.0f;
	protected float _defaultX = 0.0f;

	protected bool _isInteractive = true;
 
	/// <summary>
	/// Newest scaled delta sits at index 0. Older ones shift down one slot each frame, and the
	/// oldest is dropped.
	/// </summary>
	protected float[] _dragVelocityHistory = new float[10];

	public GameObject bottomSprite;

	public GameObject emptyEntry;

	/////

	public Camera guiCamera;

	void Awake()
	{
		// The starting local position becomes the baseline for the scroll limits.
		_defaultY = transform.localPosition.y;
		_defaultX = transform.localPosition.x;
	}

	public virtual void UpdateListMovement()
	{	
		if(Mission.IsPaused)
		{
			return;
		}

		if (_blockInput)
		{
			_blockInput = false;
			_dragTouchOrigin = Vector2.zero;
			_dragCameraOrigin = Vector2.zero;
			return;
		}

		if (MintInput.GetTouchBegan())
		{
			_dragTouchOrigin = MintInput.GetTouchLocation();
			_dragCameraOrigin = transform.localPosition;
			_listVelocity = 0;
		}
		else if (MintInput.GetTouched() && _dragTouchOrigin != Vector2.zero)
		{

			// Both points are converted to world space, so the offset is in the list's own units
			// rather than pixels.
			Vector2 world1 = guiCamera.ScreenToWorldPoint(MintInput.GetTouchLocation());
			Vector2 world2 = guiCamera.ScreenToWorldPoint(_dragTouchOrigin);
			
			float difference = world1.y - world2.y;
			
			Vector3 finalPosition = transform.localPosition;
			finalPosition.y = _dragCameraOrigin.y + difference;
			
			// Change in y since the last frame. For example, a 4-unit move is stored as 9 with the
			// 2.25 ratio.
			float tempListVelocity = finalPosition.y - transform.localPosition.y;
			
			tempListVelocity *= _listVelocityRatio;
			
			for(int i = _dragVelocityHistory.Length - 1; i > 0; i--)
			{
				_dragVelocityHistory[i] = _dragVelocityHistory[i - 1];
			}
			
			_dragVelocityHistory[0] = tempListVelocity;
			
			_listVelocity = 0;
			// Fling velocity is the sum of all ten slots. Ten frames of 9 each give 90 units per
			// second.
			for(int i = 0; i < _dragVelocityHistory.Length; i++)
			{
				_listVelocity += _dragVelocityHistory[i];
			}
			
			// Drops the fractional part toward zero: 12.7 becomes 12 and -12.7 becomes -12,
			// because C# % keeps the sign.
			finalPosition.y -= finalPosition.y % 1.0f;
			transform.localPosition = finalPosition;
			
			// The threshold is 5% of the screen height. On a 1080-pixel-tall screen, a scaled
			// delta beyond 54 blocks button input.
			if (tempListVelocity > Screen.height * 0.05f || tempListVelocity < -(Screen.height * 0.05f))
			{
				BlockButtonInput();
			}
		}
		else if (!MintInput.GetTouched())
		{
			// The IsInvoking check keeps at most one pending re-enable while the touch stays
			// lifted.
			if (!_isInteractive && !IsInvoking("AllowButtonInput"))
			{
				Invoke("AllowButtonInput", 0.2f);
			}
			
			float yPos = transform.localPosition.y;
			
			// Momentum applies only strictly inside the bounds. On or past a limit the spring-back
			// branch runs instead.
			if (yPos > _minimumLocalPosition + _defaultY && yPos < _maximumLocalPosition + _defaultY)
			{
				float listVelocityDrag = _listVelocityDrag*Time.deltaTime;

				// Drag pulls velocity toward zero. Once it is within one frame's drag of zero it
				// stops outright. For example, 1600 × 0.016 s removes 25.6 per frame.
				if (_listVelocity <= 0 - listVelocityDrag)
				{
					_listVelocity += listVelocityDrag;
				}
				else if (_listVelocity >= 0 + listVelocityDrag)
				{
					_listVelocity -= listVelocityDrag;
				}
				else
				{
					_listVelocity = 0;
					ClearDragHistory();
				}
				
				Vector3 finalPosition = transform.localPosition;
				finalPosition.y += _listVelocity * Time.deltaTime;
				transform.localPosition = finalPosition;
			}
			else
			{
				// Moves 5 × distance × deltaTime per frame, so the approach slows as the list
				// nears the limit. For example, 100 units past the limit at 0.02 s moves 10 units
				// this frame.
				float targetY = 0;
				ClearDragHistory();
				if (yPos < _minimumLocalPosition + _defaultY)
				{
					targetY = _minimumLocalPosition + _defaultY - yPos;
				}
				else if (yPos > _maximumLocalPosition + _defaultY)
				{
					targetY = _maximumLocalPosition + _defaultY - yPos;
				}
				
				Vector3 finalPosition = transform.localPosition;
				finalPosition.y += targetY * 5.0f * Time.deltaTime;
				transform.localPosition = finalPosition;
			}
		}
	}
	
	/// <summary>
	/// Clearing both the velocity and the history keeps an earlier fling from adding to the next
	/// one.
	/// </summary>
	public void ClearDragHistory()
	{
		_listVelocity = 0;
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
	
	public void BlockMovementInput()
	{
		_blockInput = true;
	}
	
	public void AllowMovementInput()
	{
		_blockInput = false;
	}
}
