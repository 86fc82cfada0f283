using UnityEngine;

// Touch input as the game reads it, over the mouse (button 0 is the finger) and the back key
public static class MintInput
{
	public static bool GetTouchBegan()
	{
		return Input.GetMouseButtonDown(0);
	}

	public static bool GetTouched()
	{
		return Input.GetMouseButton(0);
	}

	public static Vector2 GetTouchLocation()
	{
		return Input.mousePosition;
	}

	// The position where a touch ended this frame, else Vector2.zero
	public static Vector2 GetTouchEnded()
	{
		return Input.GetMouseButtonUp(0) ? (Vector2)Input.mousePosition : Vector2.zero;
	}

	public static bool GetTouchBack()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}
}
