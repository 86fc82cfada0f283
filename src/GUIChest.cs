/*
 * Animates a GUI chest through the states Idle, Opening, Open and Closing. Open and Close only set
 * request flags, and the per-state update methods turn these into state changes on a later frame.
 * Opening eases the chest to openPosition and plays the lid animation, then enters Open, which
 * shows the glow. A close request must stay set for 0.5 seconds in Open before Closing starts.
 * Closing waits 0.1 seconds, eases back to the position saved in Start, hides the glow and plays
 * the lid-close animation, and an Open request during Closing sends the chest straight back to
 * Opening.
 */
using UnityEngine;
using System.Collections;

public class GUIChest : StateMachineBehaviourEx
{
	public tk2dAnimatedSprite lidAnimatedSprite;
    public tk2dAnimatedSprite glowAnimatedSprite;
    public Vector3 openPosition;
	
	private Vector3 _defaultPosition;
	private bool _open = false;
    private bool _close = false;
    /// <summary>
    /// Counts down from _closeDelayTime while a close is pending, and is reset to it when no close
    /// is pending or when closing starts.
    /// </summary>
    private float _closeDelayTimer = 0.5f;
    private float _closeDelayTime = 0.5f;
	
	void Start()
	{
		// Saved once here; Closing always eases back to this position.
		_defaultPosition = transform.localPosition;
        glowAnimatedSprite.gameObject.SetActive(false);
        currentState = GUIChestStates.Idle;
	}
	
	public void Open()
	{
		// Requests are only taken in Idle or Closing, so a call during Opening or Open has no
		// effect; clearing _close cancels any pending close.
		if ((GUIChestStates)currentState == GUIChestStates.Idle || (GUIChestStates)currentState == GUIChestStates.Closing)
		{
			_open = true;
            _close = false;
		}
	}

    public void Close()
    {
        // Only takes effect in the Open state.
        if ((GUIChestStates)currentState == GUIChestStates.Open)
        {
            _close = true;
        }
    }

    void Idle_EnterState()
    {
    }

    void Idle_Update()
    {
        if (_open)
        {
            currentState = GUIChestStates.Opening;
            _open = false;
        }
    }

    void Idle_ExitState()
    {
    }

    IEnumerator Opening_EnterState()
	{
		// Animate it.
		StartCoroutine(GUIController.EaseInOutGUI(gameObject, openPosition, 0.35f, EasingType.Quadratic));
		lidAnimatedSprite.Play("UIChestLidOpen");
		// Waits one frame at a time until the lid animation finishes, while the position ease runs
		// in its own coroutine.
		do
		{
			yield return null;
		}
		while (lidAnimatedSprite.Playing);
        currentState = GUIChestStates.Open;
	}

    void Open_EnterState()
    {
        glowAnimatedSprite.gameObject.SetActive(true);
    }

    void Open_Update()
	{
        // Wait a short delay before closing.
        if (_close)
        {
            // Example: with frames of 0.125 seconds, the chest starts closing on the fourth frame
            // after the request.
            _closeDelayTimer -= Time.deltaTime;
            if (_closeDelayTimer <= 0f)
            {
                currentState = GUIChestStates.Closing;
                _close = false;
                _closeDelayTimer = _closeDelayTime;
            }
        }
        else
        {
            _closeDelayTimer = _closeDelayTime;
        }
	}

	IEnumerator Closing_EnterState()
	{
		// Animate it.
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(GUIController.EaseInOutGUI(gameObject, _defaultPosition, 0.35f, EasingType.Quadratic));
		glowAnimatedSprite.gameObject.SetActive(false);
		glowAnimatedSprite.Stop();
		lidAnimatedSprite.Play("UIChestLidClose");
		do
		{
			yield return null;
		}
		while (lidAnimatedSprite.Playing);
        currentState = GUIChestStates.Idle;
    }

	void Closing_Update()
	{
		if (_open)
		{
			// Stops the close animation before switching back to Opening.
			lidAnimatedSprite.Stop();
			currentState = GUIChestStates.Opening;
			_open = false;
		}
	}
}
