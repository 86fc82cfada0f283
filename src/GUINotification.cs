/*
 * Slides a notification banner in and out using a state machine whose states cycle Idle, Showing,
 * Shown, Hiding and back to Idle. DisplayNotification is accepted only while Idle; it sets the
 * text and raises show, which Idle_Update turns into the move to Showing. Showing eases the banner
 * to a position centred on the text width. Shown waits 10 seconds or for the button, then Hiding
 * eases the banner off screen and returns to Idle. MoveToYPosition lets a caller slide the whole
 * notification vertically, one step per call.
 */
using UnityEngine;
using System.Collections;

public class GUINotification : StateMachineBehaviourEx
{
	[HideInInspector]
	public bool show = false;

	/// <summary>
	/// Hide request, read only while the banner is Shown.
	/// </summary>
	private bool _hide = false;

	public tk2dTextMesh notificationText;
	public GameObject notificationGameObject;

	private Vector3 _offPosition;
	private Vector3 _onPosition;

	private float showTimer = 10.0f;
	private float showTime = 10.0f;

	public Camera guiCamera;

	private float _textWidth = 0.0f;
	// Use this for initialization
	void Start ()
	{
		// Adjusts the x position for the current screen before the on and off positions are
		// derived from the child banner.
		transform.localPosition = new Vector3(GUIUtils.ConvertXPosition( transform.localPosition.x ), transform.localPosition.y, transform.localPosition.z);

		_onPosition = notificationGameObject.transform.localPosition;

		// The off position is the on position moved 600 units right, and the banner starts there,
		// hidden.
		_offPosition = _onPosition;
		_offPosition.x += 600.0f;
		notificationGameObject.transform.localPosition = _offPosition;
		notificationGameObject.SetActive(false);

		//state will be "Idle" when the game starts
		currentState = GUINotificationStates.Idle;
	}
	
	public void DisplayNotification(string text)
	{
		// Requests made outside Idle are dropped, not queued.
		if( (GUINotificationStates)currentState == GUINotificationStates.Idle)
		{
			notificationText.text = text;
			notificationText.Commit();
			// The rendered width is kept so Showing can centre the banner on the text.
			_textWidth = notificationText.GetMeshDimensionsForString(text).x;
			show = true;
		}

	}

	void HideNotification()
	{
		if((GUINotificationStates)currentState == GUINotificationStates.Shown || (GUINotificationStates)currentState == GUINotificationStates.Showing)
		{
			_hide = true;
		}
	}

	public void MoveToYPosition(float yPos)
	{
		Vector3 position = transform.localPosition;
		// Moves at 250 units per second toward yPos and snaps to it once within one frame's step,
		// so it never overshoots.
		if(position.y != yPos)
		{
			float moveDistance = 250.0f * Time.deltaTime;
			
			if(position.y < yPos - moveDistance)
			{
				position.y += moveDistance;
			}
			else if(position.y > yPos + moveDistance)
			{
				position.y -= moveDistance;
			}
			else
			{
				position.y = yPos;
			}
			
			transform.localPosition = position;
		}
	}

	void NotificationButtonPressed()
	{
		HideNotification();
	}

	#region Idle State
	void Idle_EnterState()
	{
		notificationGameObject.SetActive(false);
	}

	void Idle_Update()
	{
		if(show == true)
		{
			currentState = GUINotificationStates.Showing;
			//reset our flag
			show = false;
		}
	}

	void Idle_ExitState()
	{

	}

	#endregion

	#region Showing State

	IEnumerator Showing_EnterState()
	{
		notificationGameObject.SetActive(true);	

		Vector3 showPosition = _onPosition;
		// Centres the text in the span from onX to -onX. For example, onX -300 gives a width of
		// 600, and 400-wide text gives a difference of 200, so the banner stops at x -200.
		float defaultOnX = _onPosition.x*-1.0f;
		float width = defaultOnX * 2;
		float difference = width - _textWidth;
		showPosition.x += difference * 0.5f;

		// The state does not change until the one-second ease finishes.
		yield return StartCoroutine( GUIController.EaseInOutGUI(notificationGameObject.gameObject, showPosition, 1.0f, EasingType.Quadratic) );
		
		currentState = GUINotificationStates.Shown;
	}

	#endregion

	#region Shown State
	void Shown_EnterState()
	{
		
	}

	void Shown_Update()
	{
		//count down
		showTimer -= Time.deltaTime;
		// When the 10-second display time runs out, it raises the same hide flag the button uses.
		if(showTimer <= 0.0f)
		{
			_hide = true;
			showTimer = showTime;
		}

		if(_hide == true)
		{
			currentState = GUINotificationStates.Hiding;
			_hide = false;
			// The timer is reset here too, so a banner hidden early by the button still gets the
			// full 10 seconds next time.
			showTimer = showTime;
		}
	}

	#endregion

	#region Hiding State
	// Yield functions allow for the execution to be paused until whatever criteria has been met.
	IEnumerator Hiding_EnterState()
	{


		// Returning to Idle waits for the slide-out, so a new notification cannot start
		// mid-animation.
		yield return StartCoroutine( GUIController.EaseInOutGUI(notificationGameObject.gameObject, _offPosition, 1.0f, EasingType.Quadratic) );

		currentState = GUINotificationStates.Idle;

	}

	#endregion

}
