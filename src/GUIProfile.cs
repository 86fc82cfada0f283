/*
 * Runs the profile screen: three slots, plus a creation window with a name field and six avatar
 * choices. Choosing a slot makes its profile the active one. A slot still named "New Profile"
 * opens the creation window, and any other slot returns control to the front menu through
 * LoadProfile. Creation moves through ProfileCreation, EnterTextInput, TextInput and ExitTextInput
 * as the touch keyboard is used, with button methods setting flags that the current state's Update
 * acts on. Confirming validates the name, writes the name and avatar into the active profile,
 * saves it and leaves the screen.
 */
using UnityEngine;
using System;
using System.Collections;

public class GUIProfile : StateMachineBehaviourEx
{
    /// <summary>
    /// Characters that make a name invalid, the digits among them; any one of them anywhere rejects
    /// the name.
    /// </summary>
    private const string Punctuation = @"`|????!??$%^&*()_+-=~@#'}{][;:?/><""\1234567890";

    public GUIFrontMenu frontMenu;
    public GUIProfileEntry ProfileEntryOne;
    public GUIProfileEntry ProfileEntryTwo;
    public GUIProfileEntry ProfileEntryThree;
    public Transform ProfileCreationWindow;
    public GUIPopup MessagePopup;
    public tk2dTextMesh NewProfileName;

    /// <summary>
    /// The slot whose profile is active; CreateNewProfile uses it to refresh that slot's text and
    /// avatar.
    /// </summary>
    private GUIProfileEntry ActiveEntry;
    
    private TouchScreenKeyboard keyboardInput;
    /// <summary>
    /// The name being typed. It passes to finalName when text input ends, and finalName is what
    /// ValidateTextInput checks.
    /// </summary>
    private string textNameInput = string.Empty;
    /// <summary>
    /// TextInput_Update copies keyboard text only while it is shorter than this, so at most 15
    /// characters reach the display and the saved name.
    /// </summary>
    private int maxStringLength = 16;
    private bool _enterText;
    private bool _exitText;

    private bool _enterCreation;
    private bool _exitCreation;
    private bool _loadProfile;  

    private bool _deactivate;
    private bool _activate;

    private float cursorTimeStep = 0.0f;
    private bool cursor = false;
    private string finalName;
    public tk2dSprite[] avatarSprites;
    public tk2dSlicedSprite selection;
    /// <summary>
    /// Sprite id of the chosen avatar, written into the profile on creation.
    /// </summary>
    private int spriteID;

    void Start() 
    {
        ProfileCreationWindow.gameObject.SetActive(false);
        // The creation window has a fixed position; it is only shown and hidden, never moved.
        ProfileCreationWindow.transform.position = new Vector3(0.0f, 425.0f, 45.0f);
        currentState = GUIProfileStates.Idle;
    }

    void Idle_Update()
    {
        if (_activate)
        {
            currentState = GUIProfileStates.Active;
            _activate = false;
            return;
        }
    }

    /// <summary>
    /// Returns after each transition so only one happens per frame. Creation takes priority over
    /// loading, and loading over deactivation.
    /// </summary>
    void Active_Update()
    {
        //handle showing creation or loading case
        if (_enterCreation)
        {
            currentState = GUIProfileStates.ShowingProfileCreation;
            _enterCreation = false;
            return;
        }
        if (_loadProfile)
        {
            currentState = GUIProfileStates.LoadProfile;
            _loadProfile = false;
            return;
        }
        if (_deactivate)
        {
            currentState = GUIProfileStates.Idle;
            _deactivate = false;
        }
    }

    public bool Activate()
    {
        if (currentState == GUIProfileStates.Idle)
        {
            _activate = true;
            return true;
        }
        return false;
    }

    public bool Deactivate()
    {
        if (currentState == GUIProfileStates.Active)
        {
            _deactivate = true;
            return true;
        }
        return false;
    }

    void ProfileOneSelected()
    {
        if (currentState == GUIProfileStates.Active)
        {
            // ValidateNewProfile reads the name from the profile made active here.
            ProfileManager.Instance.ActiveProfile = ProfileEntryOne.profileObject;
            ActiveEntry = ProfileEntryOne;
            ValidateNewProfile();
        }
    }

    void ProfileTwoSelected()
    {
        if (currentState == GUIProfileStates.Active)
        {
            ProfileManager.Instance.ActiveProfile = ProfileEntryTwo.profileObject;
            ActiveEntry = ProfileEntryTwo;
            ValidateNewProfile();
        }
    }

    void ProfileThreeSelected()
    {
        if (currentState == GUIProfileStates.Active)
        {
            ProfileManager.Instance.ActiveProfile = ProfileEntryThree.profileObject;
            ActiveEntry = ProfileEntryThree;
            ValidateNewProfile();
        }
    }

    void ValidateNewProfile()
    {
        // The placeholder name "New Profile" marks an empty slot, which opens creation; any other
        // name loads the profile. Outside Active nothing is requested.
        if(ProfileManager.Instance.ActiveProfile.profileName == "New Profile" && currentState == GUIProfileStates.Active)
        {
            _enterCreation = true;
        }
        else if(currentState == GUIProfileStates.Active)
        {
            _loadProfile = true;
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Returns false when the name fails validation, leaving the window open behind an error popup.
    /// From TextInput, the typed text is first taken as the name and text input is also asked to
    /// end. On success, CreateNewProfile writes the profile and the window is asked to close.
    /// </summary>
    public bool CreateProfileOK()
    {
        if (currentState == GUIProfileStates.ProfileCreation)
        {
            if (!ValidateTextInput())
                return false;

            StartCoroutine(CreateNewProfile());
            _exitCreation = true;
            return true;
        }
        if ((GUIProfileStates)currentState == GUIProfileStates.TextInput)
        {
            finalName = textNameInput;
            if (!ValidateTextInput())
                return false;

            _exitText = true;
            StartCoroutine(CreateNewProfile());
            _exitCreation = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Cancels creation. In TextInput the name is also reset to the placeholder so nothing typed
    /// survives.
    /// </summary>
    void exitButtonClicked()
    {
        if (currentState == GUIProfileStates.ProfileCreation)
        {
            _exitCreation = true;
            return;
        }
        if ((GUIProfileStates)currentState == GUIProfileStates.TextInput)
        {
            finalName = string.Empty;
            textNameInput = "Enter Name";
            _exitText = true;
            _exitCreation = true;
            return;
        }
    }

    void NameInputSelected()
    {
        if(currentState == GUIProfileStates.ProfileCreation)
        {
            _enterText = true;
        }
    }

    bool ValidateTextInput()
    {
        //check if is a valid name
        if (finalName == string.Empty || finalName == "Enter Name" || finalName == null)
        {
            MessagePopup.ShowPopup("Invalid Name", "You need to choose a name first. Please enter a name.", gameObject);
            return false;
        }
        else if (ContainsPunctuation(finalName))
        {
            MessagePopup.ShowPopup("Invalid Name", "Your name contains invalid characters. Please use only letters, A-Z a-z.", gameObject);
            return false;
        }

        return true;
    }

    /// <summary>
    /// True when any listed character appears: for example, "Anne" passes and "Anne2" fails on the
    /// digit.
    /// </summary>
    public static bool ContainsPunctuation(string text)
    {
        return (text.IndexOfAny(Punctuation.ToCharArray()) >= 0);
    }

    void PopupOK()
    {
        MessagePopup.HidePopup();
    }

    #region ShowingProfileCreation
    IEnumerator ShowingProfileCreation_EnterState()
    {
        yield return new WaitForSeconds(0.1f);
        // Each opening starts from the "Enter Name" placeholder with finalName cleared.
        finalName = string.Empty;
        textNameInput = "Enter Name";
        NewProfileName.text = textNameInput;
        NewProfileName.Commit();
        ProfileCreationWindow.gameObject.SetActive(true);
        // currentState is set before Avatar_01Selected runs, because avatar selection acts only in
        // ProfileCreation or TextInput; this makes the first avatar the default.
        currentState = GUIProfileStates.ProfileCreation;
        Avatar_01Selected();
        yield return null;
    }
    #endregion ShowingProfileCreation
    #region ProfileCreation
    void ProfileCreation_Update()
    {
        if (_enterText)
        {
            currentState = GUIProfileStates.EnterTextInput;
            _enterText = false;
        }
        // If both flags are set in one frame, the later assignment wins and the window starts
        // hiding.
        if (_exitCreation)
        {
            currentState = GUIProfileStates.HidingProfileCreation;
            _exitCreation = false;
        }

        // A back touch sets the exit flag after it has been checked, so hiding starts on the next
        // frame.
        if (MintInput.GetTouchBack())
        {
            _exitCreation = true;
        }
    }
    #endregion ProfileCreation
    #region HidingProfileCreation

    IEnumerator HidingProfileCreation_EnterState()
    {
        yield return new WaitForSeconds(0.1f);
        ProfileCreationWindow.gameObject.SetActive(false);
           currentState = GUIProfileStates.Active;
        yield return null;
    }
    #endregion HidingProfileCreation

    #region EnterTextInput

    IEnumerator EnterTextInput_EnterState()
    {
        yield return new WaitForSeconds(0.1f);
        finalName = string.Empty;
        textNameInput = string.Empty;
        NewProfileName.text = textNameInput;
        NewProfileName.Commit();
        // The keyboard opens with empty text, matching the cleared name field.
        keyboardInput = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
        currentState = GUIProfileStates.TextInput;
        yield return null;
    }
    #endregion EnterTextInput
    #region TextInput
    void TextInput_Update()
    {
        // Once the keyboard text reaches 16 characters the display stops updating and keeps the
        // last shorter text. Typed one character per frame, that leaves the 15-character text on
        // show.
        if (keyboardInput.text.Length < maxStringLength)
        {
            NewProfileName.text = (keyboardInput.text);
            NewProfileName.Commit();
        }
        if(keyboardInput.done)
        {
            // The displayed, length-limited text is taken as the name, not the keyboard's own
            // text.
            textNameInput = NewProfileName.text;
            currentState = GUIProfileStates.ExitTextInput;
        }

        if (_exitText == true && cursor == false)
        {
            currentState = GUIProfileStates.ExitTextInput;
            _exitText = false;
            CreateProfileOK();
        }
    }
    #endregion TextInput

    #region ExitTextInput
    IEnumerator ExitTextInput_EnterState()
    {
        yield return new WaitForSeconds(0.1f);
        // Hands the typed text to finalName and returns to ProfileCreation, where CreateProfileOK
        // validates it.
        finalName = textNameInput;
        textNameInput = string.Empty;
        currentState = GUIProfileStates.ProfileCreation;
    }
    #endregion ExitTextInput

    #region LoadProfile
    IEnumerator LoadProfile_EnterState()
    {
        // Loading needs nothing more here than telling the front menu to leave the profile screen
        // and going back to Idle.
        frontMenu.ProfileDeselected();
        currentState = GUIProfileStates.Idle;
        yield return null;
    }
    #endregion LoadProfile

    /// <summary>
    /// Moves the selection frame onto the avatar and remembers its sprite id; choosing an avatar
    /// while typing also ends text input. Each avatar method uses a fixed index, so avatarSprites
    /// needs six entries.
    /// </summary>
    void Avatar_01Selected()
    {
        if (currentState == GUIProfileStates.ProfileCreation)
        {
            selection.transform.position = avatarSprites[0].transform.position;
            spriteID = avatarSprites[0].spriteId;
        }
        if ((GUIProfileStates)currentState == GUIProfileStates.TextInput)
        {
            selection.transform.position = avatarSprites[0].transform.position;
            spriteID = avatarSprites[0].spriteId;
            _exitText = true;
        }
    }

    void Avatar_02Selected()
    {
        if (currentState == GUIProfileStates.ProfileCreation)
        {
            selection.transform.position = avatarSprites[1].transform.position;
            spriteID = avatarSprites[1].spriteId;
        }
        if ((GUIProfileStates)currentState == GUIProfileStates.TextInput)
        {
            selection.transform.position = avatarSprites[1].transform.position;
            spriteID = avatarSprites[1].spriteId;
            _exitText = true;
        }
    }

    void Avatar_03Selected()
    {
        if (currentState == GUIProfileStates.ProfileCreation)
        {
            selection.transform.position = avatarSprites[2].transform.position;
            spriteID = avatarSprites[2].spriteId;
        }
        if ((GUIProfileStates)currentState == GUIProfileStates.TextInput)
        {
            selection.transform.position = avatarSprites[2].transform.position;
            spriteID = avatarSprites[2].spriteId;
            _exitText = true;
        }
    }

    void Avatar_04Selected()
    {
        if (currentState == GUIProfileStates.ProfileCreation)
        {
            selection.transform.position = avatarSprites[3].transform.position;
            spriteID = avatarSprites[3].spriteId;
        }
        if ((GUIProfileStates)currentState == GUIProfileStates.TextInput)
        {
            selection.transform.position = avatarSprites[3].transform.position;
            spriteID = avatarSprites[3].spriteId;
            _exitText = true;
        }
    }

    void Avatar_05Selected()
    {
        if (currentState == GUIProfileStates.ProfileCreation)
        {
            selection.transform.position = avatarSprites[4].transform.position;
            spriteID = avatarSprites[4].spriteId;
        }
        if ((GUIProfileStates)currentState == GUIProfileStates.TextInput)
        {
            selection.transform.position = avatarSprites[4].transform.position;
            spriteID = avatarSprites[4].spriteId;
            _exitText = true;
        }
    }

    void Avatar_06Selected()
    {
        if (currentState == GUIProfileStates.ProfileCreation)
        {
            selection.transform.position = avatarSprites[5].transform.position;
            spriteID = avatarSprites[5].spriteId;
        }
        if ((GUIProfileStates)currentState == GUIProfileStates.TextInput)
        {
            selection.transform.position = avatarSprites[5].transform.position;
            spriteID = avatarSprites[5].spriteId;
            _exitText = true;
        }
    }

    IEnumerator CreateNewProfile()
    {
        // Writes into the profile made active when its slot was chosen.
        ProfileManager.Instance.ActiveProfile.profileName = finalName;
        ProfileManager.Instance.ActiveProfile.avatarSpriteID = spriteID;
        // Updates the slot's display directly instead of through UpdateProfileEntry, which would
        // call Load on the profile first.
        if (ActiveEntry != null)
        {
            ActiveEntry.textMeshName.text = finalName;
            ActiveEntry.textMeshName.Commit();
            ActiveEntry.textMeshDescription.text = "Tap to start a new game.";
            ActiveEntry.textMeshDescription.Commit();
            ActiveEntry.profileAvatar.spriteId = spriteID;
        }
        ProfileManager.Instance.ActiveProfile.Save();
        // Logs the profile object's name, not the typed profileName.
        Flurry.Instance.LogEvent("Profile Created Using " + ProfileManager.Instance.ActiveProfile.name);
        // The front menu leaves the profile screen only after a 0.35 s pause.
        yield return new WaitForSeconds(0.35f);
        frontMenu.ProfileDeselected();
    }
}
