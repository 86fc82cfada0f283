/*
 * Drives the options screen as a state machine with Idle and Active states. Credits and Legal
 * pages slide up from below while the front menu's on-site buttons are disabled. Each public
 * selection method acts only from its matching state and sets a flag, which the current state's
 * Update turns into a state change on a later frame. The screen also asks before clearing the
 * active profile, and shares one social popup between Twitter and Facebook, remembering which
 * service opened it so PopupOK signs in or out of the right one.
 */
using UnityEngine;
using System.Collections;

public class GUIOptionMenu : StateMachineBehaviourEx
{
    public GUIFrontMenu frontMenu;
    public GUIHorizontalList credits;
    public GUIHorizontalList legal;
    public GUIPopup OptionsMenuPopup;
    public GUISocialPopup SocialOptionPopup;
    public tk2dButton FacebookConnectButton;
    public tk2dButton TwitterConnectButton;

    /// <summary>
    /// Request flags, each set by a public method and cleared when the current state's Update acts
    /// on it.
    /// </summary>
    private bool _enterCredits;
    private bool _exitCredits;
    private bool _enterLegal;
    private bool _exitLegal;
    private bool _activate;
    private bool _deactivate;
    /// <summary>
    /// Record which service opened the shared SocialOptionPopup; PopupOK and PopupClosePressed
    /// clear them.
    /// </summary>
    private bool ConnectToTwitterPopup;
    private bool ConnectToFacebookPopup;

    private AndroidTwitterManager _androidTwitterManager = AndroidTwitterManager.Instance;
    private FacebookOperator _facebookOperator = FacebookOperator.Instance;

    /// <summary>
    /// Both pages use the same positions: y 40 on screen and y -800 below it, at depth 15.
    /// </summary>
    private Vector3 _creditsOnPosition = new Vector3(0.0f, 40.0f, 15.0f);
    private Vector3 _creditsOffPosition = new Vector3(0.0f, -800.0f, 15.0f);
    private Vector3 _legalOnPosition = new Vector3(0.0f, 40.0f, 15.0f);
    private Vector3 _legalOffPosition = new Vector3(0.0f, -800.0f, 15.0f);

    void Start() 
    {
        // The pages stay inactive until their showing state enables them.
        credits.gameObject.SetActive(false);
        legal.gameObject.SetActive(false);
        currentState = GUIOptionsStates.Idle;

    }

    void Idle_Update()
    {
        if (_activate)
        {
            currentState = GUIOptionsStates.Active;
            _activate = false;
        }
    }

    void Active_Update()
    {
        // Each set flag assigns currentState in turn. If several are set in one frame, the last
        // one decides, so _deactivate wins over Legal and Credits.
        if (_enterCredits)
        {
            currentState = GUIOptionsStates.ShowingCredits;
            _enterCredits = false;
        }
        if (_enterLegal)
        {
            currentState = GUIOptionsStates.ShowingLegal;
            _enterLegal = false;
        }
        if (_deactivate)
        {
            currentState = GUIOptionsStates.Idle;
            _deactivate = false;
        }
    }

    /// <summary>
    /// Activate and Deactivate return whether the request was accepted. False means the menu was
    /// not in the state the request starts from.
    /// </summary>
    public bool Activate()
    {
        if (currentState == GUIOptionsStates.Idle)
        {
            _activate = true;
            return true;
        }
        return false;
    }

    public bool Deactivate()
    {
        if (currentState == GUIOptionsStates.Active)
        {
            _deactivate = true;
            return true;
        }
        return false;
    }

    public bool CreditsSelected()
    {
        if(currentState == GUIOptionsStates.Active)
        {
            _enterCredits = true;
            return true;
        }
        return false;
    }

    public bool CreditsDeselected()
    {
        if (currentState == GUIOptionsStates.Credits)
        {
            _exitCredits = true;
            return true;
        }
        return false;
    }

    public bool LegalSelected()
    {
        if (currentState == GUIOptionsStates.Active)
        {
            _enterLegal = true;
            return true;
        }
        return false;
    }

    public bool LegalDeselected()
    {
        if (currentState == GUIOptionsStates.Legal)
        {
            _exitLegal = true;
            return true;
        }
        return false;
    }

    public bool ClearConfirmSelected()
    {
        if (currentState == GUIOptionsStates.Active)
        {
            // This only asks the question; the clearing happens in PopupYes.
            OptionsMenuPopup.ShowPopup("Clear Profile?", "Are you sure you want to clear your profile? All game progress and settings will be lost.", gameObject);
            return true;
        }
        return false;
    }

    public bool ConnectToTwitterSelected()
    {
        if (currentState == GUIOptionsStates.Active)
        {
            ConnectToTwitterPopup = true;
            // The popup opens with empty texts, and ValidateTwitterStatus then fills in the title,
            // message and button for the current sign-in state.
            SocialOptionPopup.ShowPopup(string.Empty, string.Empty, gameObject);
            SocialOptionPopup.ValidateTwitterStatus();
            return true;
        }
        return false;
    }

    public bool ConnectToFacebookSelected()
    {
        if (currentState == GUIOptionsStates.Active)
        {
            ConnectToFacebookPopup = true;
            SocialOptionPopup.ShowPopup(string.Empty, string.Empty, gameObject);
            SocialOptionPopup.ValidateFacebookStatus();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the active profile after confirmation. It switches the front menu from options to
    /// profile, then resets and saves the profile. The name is logged before ActiveProfile is set
    /// to null, because reading it afterwards would fail. Each profile entry then reloads its
    /// profile so the slots show the reset data.
    /// </summary>
    void PopupYes()
    {
        OptionsMenuPopup.HidePopup();
        frontMenu.OptionsMenuDeselected();
        frontMenu.ProfileSelected();
        ProfileManager.Instance.ActiveProfile.Reset();
        ProfileManager.Instance.ActiveProfile.Save();
        Flurry.Instance.LogEvent("Profile Deleted From " + ProfileManager.Instance.ActiveProfile.name);
        ProfileManager.Instance.ActiveProfile = null;
        frontMenu.profileMenu.ProfileEntryOne.UpdateProfileEntry();
        frontMenu.profileMenu.ProfileEntryTwo.UpdateProfileEntry();
        frontMenu.profileMenu.ProfileEntryThree.UpdateProfileEntry();
    }

    void PopupNo()
    {
        OptionsMenuPopup.HidePopup();
    }

    /// <summary>
    /// Toggles the sign-in state of whichever service opened the popup: a signed-in account logs
    /// out, otherwise it logs in. Twitter uses the manager cached when this object was created,
    /// while Facebook reads FacebookOperator.Instance each time.
    /// </summary>
    void PopupOK()
    {
        SocialOptionPopup.HidePopup();
        if (ConnectToTwitterPopup)
        {
            ConnectToTwitterPopup = false;
            if (_androidTwitterManager.LoggedIn == true)
            {
                Debug.Log("loggin out");
                _androidTwitterManager.Logout();
            }
            else
            {
                Debug.Log("logging in");
                _androidTwitterManager.LoginFromMenu();
            }
            Debug.Log("OK twitter popup pressed");
        }
        if (ConnectToFacebookPopup)
        {
            ConnectToFacebookPopup = false;
            if (FacebookOperator.Instance._isLoggedIn == true)
            {
                Debug.Log("logging out");
                FacebookOperator.Instance.Logout();
            }
            else
            {
                Debug.Log("logging in");
                FacebookOperator.Instance.Login();
            }
            Debug.Log("OK facebook popup pressed");
        }
    }

    /// <summary>
    /// Closing without OK clears both service flags, so the next OK acts only on the service that
    /// reopens the popup.
    /// </summary>
    void PopupClosePressed()
    {
        SocialOptionPopup.HidePopup();
        ConnectToTwitterPopup = ConnectToFacebookPopup = false;
    }

    #region ShowingCredits
    IEnumerator ShowingCredits_EnterState()
    {
        AudioController.Play("Page_Flip");
        // The on-site buttons stay disabled while the page is up; HidingCredits_EnterState enables
        // them again.
        frontMenu.DisableButtons(frontMenu.onSiteMenu.gameObject);
        Deactivate();
        // The page is placed below the screen before it is enabled, so it appears from there and
        // then eases up over the front menu's page time.
        credits.transform.position = _creditsOffPosition;
        credits.gameObject.SetActive(true);
        yield return StartCoroutine(GUIFrontMenu.EaseInOutGUI(credits.gameObject, _creditsOnPosition, frontMenu._pageMoveTime, EasingType.Quadratic));
        currentState = GUIOptionsStates.Credits;
        yield return null;
    }
    #endregion ShowingCredits

    #region Credits
    void Credits_Update()
    {
        // Scrolls the credits list on every frame the page is shown.
        credits.UpdateListMovement();
        // The exit flag is read before the back input is polled, so a back touch takes effect on
        // the following frame.
        if (_exitCredits)
        {
            currentState = GUIOptionsStates.HidingCredits;
            _exitCredits = false;
        }

        if (MintInput.GetTouchBack())
        {
            _exitCredits = true;
        }
    }
    #endregion Credits

    #region HidingCredits
    IEnumerator HidingCredits_EnterState()
    {
        AudioController.Play("Page_Slide");
        frontMenu.EnableButtons(frontMenu.onSiteMenu.gameObject);
        Activate();
        credits.transform.position = _creditsOnPosition;
        yield return StartCoroutine(GUIFrontMenu.EaseInOutGUI(credits.gameObject, _creditsOffPosition, frontMenu._pageMoveTime, EasingType.Quadratic));
        // The page is deactivated only after the slide ends, so it stays visible while it moves
        // off.
        credits.gameObject.SetActive(false);
        currentState = GUIOptionsStates.Active;
        yield return null;
    }
    #endregion HidingCredits

    #region ShowingLegal
    IEnumerator ShowingLegal_EnterState()
    {
        AudioController.Play("Page_Flip");
        frontMenu.DisableButtons(frontMenu.onSiteMenu.gameObject);
        Deactivate();
        legal.transform.position = _legalOffPosition;
        legal.gameObject.SetActive(true);
        yield return StartCoroutine(GUIFrontMenu.EaseInOutGUI(legal.gameObject, _legalOnPosition, frontMenu._pageMoveTime, EasingType.Quadratic));
        currentState = GUIOptionsStates.Legal;
        yield return null;
    }
    #endregion ShowingLegal

    #region Legal
    /// <summary>
    /// Works like Credits_Update but without list scrolling.
    /// </summary>
    void Legal_Update()
    {
        if (_exitLegal)
        {
            currentState = GUIOptionsStates.HidingLegal;
            _exitLegal = false;
        }

        if (MintInput.GetTouchBack())
        {
            _exitLegal = true;
        }
    }
    #endregion Legal
    #region HidingLegal
    IEnumerator HidingLegal_EnterState()
    {
        AudioController.Play("Page_Slide");
        frontMenu.EnableButtons(frontMenu.onSiteMenu.gameObject);
        Activate();
        legal.transform.position = _legalOnPosition;
        yield return StartCoroutine(GUIFrontMenu.EaseInOutGUI(legal.gameObject, _legalOffPosition, frontMenu._pageMoveTime, EasingType.Quadratic));
        legal.gameObject.SetActive(false);
        currentState = GUIOptionsStates.Active;
        yield return null;
    }
    #endregion HidingLegal

    /// <summary>
    /// Leaving options works only from Active, so the button does nothing while a page is shown or
    /// moving.
    /// </summary>
    void exitButtonClicked()
    {
        if (currentState == GUIOptionsStates.Active)
        {
            if (frontMenu.OptionsMenuDeselected())
            {
            }
        }
    }
}
