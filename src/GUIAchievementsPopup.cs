/*
 * Moves an achievement popup through Idle, Showing, Shown and Hiding states. Show stores the text
 * and sets a flag that Idle_Update turns into Showing; Showing eases the panel on screen, Shown
 * waits a fixed time or for a hide flag, and Hiding eases it back to Idle. The share buttons build
 * a per-achievement post for Facebook or Twitter and ask for the popup to hide. Completion
 * callbacks record which network posted and open a confirmation popup, whose OK handler, PopupOK,
 * grants the sharing achievement once and announces it with the share buttons hidden.
 */
using UnityEngine;
using System.Collections;

public class GUIAchievementsPopup : StateMachineBehaviourEx
{
	/// <summary>
	/// Panel that the state coroutines move between _onPosition and _offPosition.
	/// </summary>
	public GameObject popupGameObject = null;
	/// <summary>
	/// Opened by showPostedConfirmation after a post completes; PopupOK hides it again.
	/// </summary>
	public GUIPopup confirmationPopup = null;

	public tk2dTextMesh textMesh = null;

	public tk2dButton FacebookButton;
	public tk2dButton TwitterButton;

	/// <summary>
	/// Kept after Show so ShareSocialPrompt can pass it into the Facebook post.
	/// </summary>
	private string achievementText;
	/// <summary>
	/// Set by Show; picks which pair of messages ShareSocialPrompt sends.
	/// </summary>
	public AchievementType achievementType;

	/// <summary>
	/// Local positions for the panel; sliding between them moves it 200 units vertically, from y
	/// -125 up to y 75.
	/// </summary>
	private Vector3 _onPosition = new Vector3(0.0f, 75f, 0.0f);
	private Vector3 _offPosition = new Vector3(0.0f, -125f, 0.0f);

	/// <summary>
	/// Seconds the Shown state waits before it moves to Hiding on its own.
	/// </summary>
	private float _displayTime = 6f;

	/// <summary>
	/// When true, Show hides both share buttons whatever disableSocial says.
	/// </summary>
	private bool _disableSharingOverride = false;
	/// <summary>
	/// These two flags record which network was used; PopupOK reads them to decide which sharing
	/// message to announce.
	/// </summary>
	private bool isFacebook = false;
	private bool isTwitter = false;

	/// <summary>
	/// Requests set from outside and consumed inside the state updates: _show by Idle_Update, _hide
	/// by Shown_Update, so transitions happen only in the matching state.
	/// </summary>
	private bool _show = false;
	private bool _hide = false;

	/// <summary>
	/// Set by twitterCompletedCallback and cleared by Idle_Update, so that confirmation waits until
	/// the popup is idle.
	/// </summary>
	public bool twitterHasCompleted = false;

	// Use this for initialization
	void Start ()
	{
		// Android completion events for Twitter and Facebook go to the callbacks below, which mark
		// the network and open the confirmation.
		TwitterAndroidManager.requestSucceededEvent += twitterAndroidCompletedCallback;
		FacebookManager.dialogCompletedWithUrlEvent += facebookCompletedCallback_ANDROID;

		// The panel starts off screen and Idle, the only state in which Show does anything.
		popupGameObject.transform.localPosition = _offPosition;
		currentState = GUIAchievementPopupStates.Idle;
	}
	
	/// <summary>
	/// Calls made while the popup is not Idle are dropped, not queued. disableSocial hides both
	/// share buttons for this showing only; the next call that passes false shows them again.
	/// </summary>
	public void Show(string text, AchievementType type, bool disableSocial)
	{
		if((GUIAchievementPopupStates)currentState == GUIAchievementPopupStates.Idle)
		{
			if (disableSocial || _disableSharingOverride)
			{
				FacebookButton.gameObject.SetActive(false);
				TwitterButton.gameObject.SetActive(false);
			}
			else
			{
				FacebookButton.gameObject.SetActive(true);	
				TwitterButton.gameObject.SetActive(true);	
			}

			achievementType = type;

			achievementText = text;
			textMesh.text = achievementText;
			// The 2D Toolkit text mesh rebuilds its geometry only on Commit, so the new text would
			// not appear without it.
			textMesh.Commit();

			// The actual transition to Showing happens on the next Idle_Update.
			_show = true;
		}
	}
	
	/// <summary>
	/// Has an effect only while Shown; both branches just set _hide, which Shown_Update turns into
	/// Hiding, so the panel still eases out rather than vanishing.
	/// </summary>
	public void Hide(bool instant)
	{
		if((GUIAchievementPopupStates)currentState == GUIAchievementPopupStates.Shown && !instant)
		{
			_hide = true;
		}
		else if((GUIAchievementPopupStates)currentState == GUIAchievementPopupStates.Shown && instant)
		{
			currentState = GUIAchievementPopupStates.Shown;
			_hide = true;
		}
	}
	
	/// <summary>
	/// The button is disabled after one press so the same post cannot be sent twice;
	/// Showing_EnterState re-enables it the next time the popup opens.
	/// </summary>
	void ShareFacebookSelected()
	{
		ShareSocialPrompt(PostTarget.Facebook);
		
		isFacebook = true;

		Hide (true);

		FacebookButton.enabled = false;
	}

	void ShareTwitterSelected()
	{		
		ShareSocialPrompt(PostTarget.Twitter);

		isTwitter = true;

		Hide (true);

		TwitterButton.enabled = false;
	}

	/// <summary>
	/// Facebook posts run FacebookOperator.Instance.PostMessage as a coroutine, with a fixed first
	/// argument, a second that differs per achievement, the stored achievement text and a
	/// description. Twitter posts go through PostPlatformSpecificTwitterMessage. Types not listed
	/// in the switch post nothing.
	/// </summary>
	public void ShareSocialPrompt (PostTarget target)
	{
		switch(achievementType)
		{
		case AchievementType.AllObjectives:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Side_Quests", achievementText, "Proved my dedication and completed all the objectives on Mint Master"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				// The handle is appended inside PostPlatformSpecificTwitterMessage, so it is left
				// out of each message here.
				PostPlatformSpecificTwitterMessage("Proved my dedication and completed all the objectives in #MintMaster");

			}
			break;
			
		case AchievementType.BuildTwoStorey:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Second_Story", achievementText, "Moved up a level and gave The Royal Mint a top floor in Mint Master"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Moved up a level and gave the Royal Mint a top floor on #MintMaster");
			}
			break;
			
		case AchievementType.CompleteEpisode01:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Apprentice", achievementText, "Started making money - literally - on Mint Master!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Started making money - literally - on #MintMaster");
			}
			break;
			
		case AchievementType.CompleteEpisode02:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Melter", achievementText, "Avoided the plague and thrived on Mint Master!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Just survived the plague and thrived #MintMaster");
			}
			break;
			
		case AchievementType.CompleteEpisode03:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Beater", achievementText, "Solved a mystery at The Royal Mint on Mint Master!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Solved a mystery at the Tower of London on #MintMaster");
			}
			break;
			
		case AchievementType.CompleteEpisode04:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Blanker", achievementText, "Helped my boss prove his innocence on Mint Master!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage(" Help my boss prove his innocence on #MintMaster");
			}
			break;
			
		case AchievementType.CompleteEpisode05:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Coiner", achievementText, "Just showed Henry VIII a thing or two in Mint Master!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Just showed Henry VIII a thing or two #MintMaster");
			}
			break;
			
		case AchievementType.CompleteEpisode06:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Deputy_Warden", achievementText, "Elizabeth Aye! Just impressed Queen Elizabeth I in Mint Master!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Elizabeth Aye! Just impressed Queen Elizabeth I on #MintMaster");
			}
			break;
			
		case AchievementType.CompleteEpisode07:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Warden", achievementText, "Just made history in Mint Master with an entry in Pepys' diary!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Just made history on Mint Street with an entry in Pepys' diary #MintMaster");
			}
			break;
			
		case AchievementType.CompleteEpisode08:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Deputy_Master", achievementText, "Hung out with Isaac Newton, minted a load of coins. Normal day on Mint Street!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Hung out with Isaac Newton, minted a load of coins. Normal day on Mint Street #MintMaster");
			}
			break;
			
		case AchievementType.CompleteEpisode09:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Master", achievementText, "Successfully completed my stint at The Royal Mint in Mint Master!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Successfully completed my stint at the Mint #MintMaster");
			}
			break;
			
		case AchievementType.FillAllRooms:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Fill_Street", achievementText, "We're going to need a bigger road, Mint Street is full!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("We're going to need a bigger road, Mint Street is full! #MintMaster");
			}
			break;
			
		case AchievementType.HighEfficiency:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Efficency", achievementText, "Joined the ranks of true Masters of the Mint by hitting 80% efficiency in Mint Master!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Joined the ranks of true Masters of the Mint by hitting 80% efficiency #MintMaster");
			}
			break;
			
		case AchievementType.PlayAtTower:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Tower", achievementText, "Mintception! Just played Mint Master right next to Mint Street, at the Tower of London."));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Mintception! Just played #MintMaster right next to Mint Street!");
			}
			break;

		case AchievementType.ShareGameSocial:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Social", achievementText, "I'm playing Mint Master! You should too!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("I'm playing #MintMaster! You should too!");
			}
			break;
			
		case AchievementType.TipWorker:
			if(target == PostTarget.Facebook) 
			{
				StartCoroutine(FacebookOperator.Instance.PostMessage("Write something..", "Big_Tipper", achievementText, "Just splashed my cash around while playing Mint Master and tipped my labourers!"));
			}	
			else if(target == PostTarget.Twitter) 
			{
				PostPlatformSpecificTwitterMessage("Just splashed my cash around on #MintMaster");
			}
			break;
			
			// Any other achievement type sends nothing to either network.
			default:
			break;
		}

	}

	/// <summary>
	/// Joins the message and the fixed handle with a single space before passing it on; completion
	/// comes back through the Android Twitter event hooked in Start.
	/// </summary>
	private void PostPlatformSpecificTwitterMessage(string message)
	{
		string mintMasterHandle = "@ExampleHandle";
		AndroidTwitterManager.Instance.SetupMessageForPost (message + " " + mintMasterHandle);
	}

	#region Idle State

	/// <summary>
	/// Snaps the panel off screen whenever the machine returns to Idle.
	/// </summary>
	void Idle_EnterState()
	{
		popupGameObject.transform.localPosition = _offPosition;
	}
	
	/// <summary>
	/// Polled every frame while Idle. Each flag is cleared once acted on, so one request causes one
	/// transition or one confirmation.
	/// </summary>
	void Idle_Update()
	{
		if(_show)
		{
			currentState = GUIAchievementPopupStates.Showing;
			_show = false;
		}

		if(twitterHasCompleted)
		{
			showPostedConfirmation();
			twitterHasCompleted = false;
		}
	}

	#endregion

	#region Showing State

	/// <summary>
	/// Re-enables the buttons disabled by an earlier share, and snaps to the off position so every
	/// ease starts from the same place. The state becomes Shown only after the 0.85-second ease
	/// finishes.
	/// </summary>
	IEnumerator Showing_EnterState()
	{
		TwitterButton.enabled = true;
		FacebookButton.enabled = true;
		popupGameObject.transform.localPosition = _offPosition;

		yield return StartCoroutine(GUIController.EaseInOutGUI(popupGameObject, _onPosition, 0.85f, EasingType.Cubic));

		currentState = GUIAchievementPopupStates.Shown;
	}

	#endregion

	#region Shown State

	/// <summary>
	/// After _displayTime seconds the popup hides by itself; Shown_Update can move it to Hiding
	/// sooner when _hide is set.
	/// </summary>
	IEnumerator Shown_EnterState()
	{
		popupGameObject.transform.localPosition = _onPosition;

		yield return new WaitForSeconds(_displayTime);

		currentState = GUIAchievementPopupStates.Hiding;
	}
	
	void Shown_Update()
	{
		if(_hide)
		{
			currentState = GUIAchievementPopupStates.Hiding;
			_hide = false;
		}
	}

	#endregion

	#region Hiding State

	/// <summary>
	/// Starts from the on position so the 0.85-second ease always covers the full distance. Only
	/// after it ends does the state return to Idle, where a pending Show can begin.
	/// </summary>
	IEnumerator Hiding_EnterState()
	{		
		popupGameObject.transform.localPosition = _onPosition;
		
		yield return StartCoroutine(GUIController.EaseInOutGUI(popupGameObject, _offPosition, 0.85f, EasingType.Cubic));

		currentState = GUIAchievementPopupStates.Idle;
	}

	#endregion

	/// <summary>
	/// Same handling as the Android callback: it marks Facebook as used and opens the confirmation
	/// straight away.
	/// </summary>
	public void facebookCompletedCallback_IOS(string response)
	{
		isFacebook = true;

		showPostedConfirmation();
	}

	public void facebookCompletedCallback_ANDROID(string response)
	{
		isFacebook = true;

		showPostedConfirmation();
	}
	
	/// <summary>
	/// Unlike the other callbacks, this one does not open the confirmation itself; it leaves a flag
	/// that Idle_Update picks up.
	/// </summary>
	public void twitterCompletedCallback(bool response)
	{
		isTwitter = true;
		twitterHasCompleted = true;
	}

	/// <summary>
	/// The event payload is ignored; any success marks Twitter as used.
	/// </summary>
	public void twitterAndroidCompletedCallback(object obj)
	{
		isTwitter = true;

		showPostedConfirmation();
	}

	/// <summary>
	/// Closes the confirmation, then tries to grant the sharing achievement for Twitter and then
	/// for Facebook. Each block checks completion again first, so if both flags are set and the
	/// Twitter block completes it, the Facebook block is skipped and the achievement is announced
	/// once.
	/// </summary>
	public void PopupOK()
	{
		if(confirmationPopup != null)
			confirmationPopup.HidePopup();

		if(!ProfileManager.Instance.GetAchievementComplete(AchievementType.ShareGameSocial.ToString()) && isTwitter)
		{
			bool wasComplete = false;
			bool completedNow = false;
			
			wasComplete = ProfileManager.Instance.GetAchievementComplete(AchievementType.ShareGameSocial.ToString());        
			// The new popup appears only if this progress call returns true for an achievement
			// that was not complete before. Show passes true for disableSocial so the popup hides
			// its share buttons, and it does nothing if the popup has not yet returned to Idle.
			completedNow = ProfileManager.Instance.UpdateAchievementProgress(AchievementType.ShareGameSocial.ToString(), true);
			
			if(!wasComplete && completedNow)
			{			
				Show("'Shared Mint Master on Twitter'", AchievementType.ShareGameSocial, true);
			}
		}

		if(!ProfileManager.Instance.GetAchievementComplete(AchievementType.ShareGameSocial.ToString()) && isFacebook)
		{
			bool wasComplete = false;
			bool completedNow = false;
			
			wasComplete = ProfileManager.Instance.GetAchievementComplete(AchievementType.ShareGameSocial.ToString());        
			completedNow = ProfileManager.Instance.UpdateAchievementProgress(AchievementType.ShareGameSocial.ToString(), true);
			
			if(!wasComplete && completedNow)
			{			
				Show("'Shared Mint Master on Facebook'", AchievementType.ShareGameSocial, true);
			}
		}
	}
	
	/// <summary>
	/// Opens the confirmation with a fixed title and message.
	/// </summary>
	void showPostedConfirmation()
	{
		confirmationPopup.ShowPopup("Success!",  "Your message has been posted!", gameObject);
	}
}
