/*
 * Static helpers that scale horizontal GUI positions by the ratio of the screen's aspect ratio to
 * a base of 1.6. They leave vertical positions unchanged and give default left and right page
 * positions.
 */
using UnityEngine;

public class GUIUtils 
{
	private const float baseAspectRatio = 1.6f; //original aspect ratio.
	
	public static float GetAspectRatio()
	{
		return (1.0f * Screen.width ) / ( Screen.height * 1.0f);	
	}
	
	public static float ConvertXPosition(float currentXPos)
	{
		float aspectRatio = (1.0f * Screen.width ) / ( Screen.height * 1.0f);
		// On a 1920x1080 screen the aspect ratio is about 1.778 and the scale about 1.111, so 2200
		// becomes about 2444.
		float scale = aspectRatio / baseAspectRatio;
		return currentXPos * scale;
	}
	
	public static float ConvertYPosition(float currentYPos)
	{
		return currentYPos;
	}

	public static Vector3 GetDefaultRightPagePosition()
	{		
		return new Vector3(ConvertXPosition(2200.0f), 0.0f, 50.0f);
	}
	
	public static Vector3 GetDefaultLeftPagePosition()
	{		
		return new Vector3(ConvertXPosition(-2200.0f), 0.0f, 50.0f);
	}
}
