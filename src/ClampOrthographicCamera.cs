/*
 * Runs after other movement each frame and keeps the camera's centre at least orthographicSize
 * inside each bound on both axes. With minimumX 0 and size 100, x never drops below 100.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ClampOrthographicCamera : MonoBehaviour 
{
	public float minimumX;
	public float maximumX;
	public float minimumY;
	public float maximumY;

	void Start()
	{
	
	}

	void LateUpdate()
	{
		Vector3 pos = transform.position;
		float orthographicSize = camera.orthographicSize;
		
		if(pos.x <= minimumX + orthographicSize)
		{
			pos.x = minimumX + orthographicSize;
		}
		else if(pos.x >= maximumX - orthographicSize)
		{
			pos.x = maximumX - orthographicSize;
		}
		
		if(pos.y < minimumY + orthographicSize)
		{
			pos.y = minimumY + orthographicSize;
		}
		else if(pos.y > maximumY - orthographicSize)
		{
			pos.y = maximumY - orthographicSize;
		}
		
		transform.position = pos;
	}
}
