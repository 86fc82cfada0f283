/*
 * Slides an on-site panel between an on-screen and an off-screen position, and runs a GPS check
 * that records a visit in the active profile. Public calls only set request flags. Idle_Update and
 * Active_Update turn those flags into state changes, and each entry coroutine eases the panel
 * before moving on, giving the cycle Idle, ShowingOnSite, Active, HidingOnSite and back to Idle. A
 * tap while Active opens a confirm popup, PopupYes starts CheckGPS, and CheckGPS updates the
 * profile, the achievement and the status text.
 */
using UnityEngine;
using System.Collections;

public class GUIOnSite : StateMachineBehaviourEx
{
    public GUIFrontMenu frontMenu;
    public GUIPopup ConfirmGPSUse;
    public GUIPopup popup;
    public tk2dTextMesh info;

    private bool atLocation = false;

    /// <summary>
    /// Request flags set by the public methods and cleared when the matching Update acts on them.
    /// </summary>
    private bool _enterOnSite;
    private bool _exitOnSite;

    /// <summary>
    /// Only x differs: 0 on screen and 1000 off screen, both at depth 75.
    /// </summary>
    private Vector3 _onSiteOnPos = new Vector3(0.0f, 0.0f, 75.0f);
    private Vector3 _onSiteOffPos = new Vector3(1000.0f, 0.0f, 75.0f);

    void Start()
    {
        // Starting in HidingOnSite rather than Idle slides the panel to its off position first, so
        // it begins hidden and then rests in Idle.
        currentState = GUIOnSiteStates.HidingOnSite;
    }

    void Idle_Update()
    {
        if (_enterOnSite)
        {
            currentState = GUIOnSiteStates.ShowingOnSite;
            _enterOnSite = false;
        }
    }

    /// <summary>
    /// With force the request is stored whatever the state. Only Idle_Update reads it, though, so a
    /// forced request waits until the panel is Idle. Without force the request is refused unless
    /// the panel is already Idle.
    /// </summary>
    public bool ActivateOnSite(bool force)
    {
        if (force == true)
        {
            _enterOnSite = true;
            return true;
        }
        else if (currentState == GUIOnSiteStates.Idle)
        {
            _enterOnSite = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only an Active panel can be asked to hide, and Active_Update acts on the request.
    /// </summary>
    public bool DeactivateOnSite()
    {
        if (currentState == GUIOnSiteStates.Active)
        {
            _exitOnSite = true;
            return true;
        }

        return false;
    }

    #region ShowingOnSite
    IEnumerator ShowingOnSite_EnterState()
    {
        yield return StartCoroutine(EaseInOutGUI(gameObject, _onSiteOnPos, 0.475f, EasingType.Quadratic));
        currentState = GUIOnSiteStates.Active;
    }
    #endregion ShowingOnSite

    #region Active

    void Active_Update()
    {

        if (_exitOnSite)
        {
            currentState = GUIOnSiteStates.HidingOnSite;
            _exitOnSite = false;
        }
    }
    #endregion Active

    #region HidingOnSite
    IEnumerator HidingOnSite_EnterState()
    {
        yield return StartCoroutine(EaseInOutGUI(gameObject, _onSiteOffPos, 0.475f, EasingType.Quadratic));
        currentState = GUIOnSiteStates.Idle;
    }
    #endregion HidingOnSite
    
    public void MintLocationClicked()
    {
        // While the options menu shows its credits or legal page, taps on this panel are ignored.
        if (frontMenu.optionsMenu.currentState == GUIOptionsStates.Credits)
        {
            return;
        }
        if (frontMenu.optionsMenu.currentState == GUIOptionsStates.Legal)
        {
            return;
        }

        // The confirm popup opens only when the panel is fully shown and the front menu is on its
        // main or profile screen.
        if (currentState == GUIOnSiteStates.Active && (GUIMainMenuStates)frontMenu.currentState == GUIMainMenuStates.MainMenu)
        {
            ConfirmGPSUse.ShowPopup("Check Location?", "Will you allow us to use your current location (GPS) to check if you are at the Tower of London?", gameObject);

        }
        else if (currentState == GUIOnSiteStates.Active && (GUIMainMenuStates)frontMenu.currentState == GUIMainMenuStates.Profile) //on site clicked while profile menu is open
        {
            ConfirmGPSUse.ShowPopup("Check Location?", "Will you allow us to use your current location (GPS) to check if you are at the Tower of London?", gameObject);
        }
    }

    public void PopupYes()
    {
        ConfirmGPSUse.HidePopup();
        ValidateLocation();
    }

    public void PopupNo()
    {
        ConfirmGPSUse.HidePopup();
    }

    public void PopupOK()
    {
        popup.HidePopup();
    }

    void ValidateLocation()
    {
        StartCoroutine(CheckGPS());
    }

    IEnumerator CheckGPS()
    {
        // Waits for the location coroutine to end so that atLocation holds this check's result
        // before it is read.
        yield return StartCoroutine(GPSLocation.instance.GetLocation((bool value) =>
        {
            atLocation = value;
        }));

        // With no active profile there is nothing to record, so only the status text changes.
        if (ProfileManager.Instance.ActiveProfile != null)
        {
            if (atLocation == true)
            {
                ProfileManager.Instance.ActiveProfile.visitedMint = true;
                popup.ShowPopup("Location Search Success", "Well done! You have unlocked a new costume for Isaac Newton in Episode 8!", gameObject);
                Debug.Log("At location." + GPSLocation.instance.distance);
                var achievementID = AchievementType.PlayAtTower.ToString();
                var achievementWasComplete = false;
                var achievementComplete = false;

                if (achievementID != null)
                {
                    // Reading completion before the update lets the popup appear only on the call
                    // that first completes the achievement.
                    achievementWasComplete = ProfileManager.Instance.GetAchievementComplete(achievementID);
                    achievementComplete = ProfileManager.Instance.UpdateAchievementProgress(AchievementType.PlayAtTower.ToString(), true);
                }

                if (!achievementWasComplete && achievementComplete)
                {
                    frontMenu.achievementPopup.Show("'Visit the Tower of London'", AchievementType.PlayAtTower, false);
                }

                // Saved after visitedMint and the achievement progress are both set;
                // DeactivateOnSite then asks the panel to hide.
                ProfileManager.Instance.ActiveProfile.Save();
                DeactivateOnSite();
                Flurry.Instance.LogEvent("Successful GPS Request");
                info.Commit();
            }
            else
            {
                ProfileManager.Instance.ActiveProfile.visitedMint = false;
                popup.ShowPopup("Location Search Failure", "Try again whilst at the Royal Mint in London to unlock new content.", gameObject);
                info.text = "Not at the Tower!";
                Flurry.Instance.LogEvent("Unsuccessful GPS Request");
                info.Commit();
            }
        }
        else
        {
            info.text = "Choose a profile!";
            info.Commit();
        }

        // Runs on every branch, so any status message is replaced by the default prompt after two
        // seconds.
        Invoke("Reset", 2.0f);
    }


    void Reset()
    {
        info.text = "At the Tower of London?";
        info.Commit();
    }

    /// <summary>
    /// Interpolates from the position captured at the start, so each frame's position depends only
    /// on t. Each frame t grows by deltaTime/time: with time 0.475 and frames of 1/60 s it gains
    /// about 0.035, so the move ends after roughly 29 frames. A time of 0 makes t infinite after
    /// the first frame, and the move ends at once.
    /// </summary>
    public static IEnumerator EaseInOutGUI(GameObject go, Vector3 target, float time, EasingType ease)
    {
        var t = 0f;
        var pos = go.transform.localPosition;
        while (t < 1f)
        {
            go.transform.localPosition = Vector3.Lerp(pos, target, Easing.EaseInOut(t, ease));
            t += Time.deltaTime / time;
            yield return null;
        }
        // The loop exits before t reaches 1, so this assignment lands the object exactly on the
        // target.
        go.transform.localPosition = target;
    }
}
