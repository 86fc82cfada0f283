/*
 * Shows a scripted conversation one line at a time in a panel that slides in and out vertically.
 * SetupForTextAsset must run first: it picks the level's portrait atlas and parses a JSON
 * "sequence" into dialogueArray. ShowDialogue and the button handlers only set flags or the index,
 * and the Update method of the current GUIDialogueStates state turns those flags into state
 * changes. Each shown line advances currentDialogueIndex. On hide, the panel does one of three
 * things: for a new speaker it slides out and back in; for the same speaker it swaps the text
 * after a short pause; after the last line it closes and calls guiController.EndDialogue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using System;

public class GUIDialogue : StateMachineBehaviourEx
{
    public GameObject dialogueRoot;
    public GameObject textContainer;

    public GUIController guiController;

    public tk2dTextMesh dialogueText;
    public tk2dTextMesh nameText;

    public tk2dSprite portraitSprite;
    public tk2dSpriteCollectionData[] portraitAtlasArray;

    public tk2dButton skipButton;

    /// <summary>
    /// The off position is wherever dialogueRoot sits in the scene at Start; the on position keeps
    /// its x and z but sets y to 0, so the panel only moves vertically.
    /// </summary>
    private Vector3 _dialogueOffPosition;
    private Vector3 _dialogueOnPosition;

    /// <summary>
    /// Duration passed to every slide-in and slide-out ease below.
    /// </summary>
    private float _dialogueMoveTime = 0.275f;

    /// <summary>
    /// Filled by SetupForTextAsset with one entry per child of the JSON "sequence", in file order.
    /// </summary>
    private DialogueObject[] dialogueArray;

    /// <summary>
    /// Index of the next entry to display; ShowingDialogue_EnterState increments it right after
    /// showing an entry, so during DialogueVisible it is one past the visible line.
    /// </summary>
    private int currentDialogueIndex;

    /// <summary>
    /// The default layout puts the portrait at x -320 with the text at its scene position; the
    /// alternate layout, used for "Right" lines, puts the portrait at x 320 and the text container
    /// at x -160.
    /// </summary>
    private Vector3 _defaultTextContainerPosition;
    private Vector3 _defaultPortraitPosition;
    private Vector3 _alternateTextContainerPosition;
    private Vector3 _alternatePortraitPosition;

    private Mission mission;

    private void Start()
    {
        // Also fetched lazily in SetupForTextAsset, in case that is called before Start has run.
        mission = Mission.GetMission();

        _dialogueOffPosition = dialogueRoot.transform.localPosition;
        _dialogueOnPosition = new Vector3(_dialogueOffPosition.x, 0f, _dialogueOffPosition.z);

        _defaultTextContainerPosition = textContainer.transform.localPosition;
        _defaultPortraitPosition = new Vector3(-320f, 0f, 0f);

        _alternateTextContainerPosition = new Vector3(-160f, _defaultTextContainerPosition.y, _defaultTextContainerPosition.z);
        _alternatePortraitPosition = new Vector3(320f, _defaultPortraitPosition.y, _defaultPortraitPosition.z);

        currentState = GUIDialogueStates.Idle;
    }

    /// <summary>
    /// Prepares a conversation but does not show it; ShowDialogue must follow. It resets the index
    /// to 0 and parks the panel off screen, so calling it again replaces any earlier sequence.
    /// </summary>
    public void SetupForTextAsset(TextAsset textAsset)
    {
        if (mission == null)
        {
            mission = Mission.GetMission();
        }

        //set the seprite
        for (int i = 0; i < portraitAtlasArray.Length; i++)
        {
            // The atlas name must equal levelID followed by "PortraitsSpriteCollection" exactly;
            // if none matches, the sprite keeps whatever collection it already had.
            if (portraitAtlasArray[i].name.CompareTo(mission.levelData.levelID + "PortraitsSpriteCollection") == 0)
            {
                portraitSprite.Collection = portraitAtlasArray[i];
                portraitSprite.ForceBuild();
                break;
            }
        }

        currentDialogueIndex = 0;

        //parse text asset
        var json = SimpleJSON.JSON.Parse(textAsset.text);
        // Expected shape is {"sequence": [{"char_id": ..., "text": ..., "format": ...}, ...]};
        // each of the three values is trimmed before use.
        JSONNode sequence = json["sequence"];

        dialogueRoot.transform.localPosition = _dialogueOffPosition;

        // The array is sized once from the child count and filled through a running counter.
        dialogueArray = new DialogueObject[sequence.Childs.Count()];
        int dialogueIndex = 0;
        foreach (JSONNode node in sequence.Childs)
        {
            DialogueObject entry = new DialogueObject();
            entry.characterID = node["char_id"].Value.Trim();
            entry.text = node["text"].Value.Trim();
            entry.format = node["format"].Value.Trim();

            dialogueArray[dialogueIndex] = entry;

            dialogueIndex++;
        }
    }

    /// <summary>
    /// Only raises a flag that Idle_Update acts on; the skip button stays hidden until the first
    /// slide-in has finished.
    /// </summary>
    public void ShowDialogue()
    {
        skipButton.gameObject.SetActive(false);
        _showDialogue = true;
    }

    /// <summary>
    /// Fills the text, name and portrait for one entry. A format of exactly "Right" mirrors the
    /// layout and flips the portrait with a -1 x scale; any other format, including an empty one,
    /// uses the default layout.
    /// </summary>
    private void SetDialogue(DialogueObject dialogue)
    {
        dialogueText.text = dialogue.text;
        dialogueText.Commit();

        nameText.text = GetNameForCharacterID(dialogue.characterID);
        nameText.Commit();

        portraitSprite.spriteId = portraitSprite.GetSpriteIdByName(GetSpriteIDForCharacterID(dialogue.characterID));

        if (dialogue.format.CompareTo("Right") == 0)
        {
            portraitSprite.transform.localPosition = _alternatePortraitPosition;
            textContainer.transform.localPosition = _alternateTextContainerPosition;

            portraitSprite.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            portraitSprite.transform.localPosition = _defaultPortraitPosition;
            textContainer.transform.localPosition = _defaultTextContainerPosition;

            portraitSprite.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// True when the entry after dialogueIndex has a different character id or a different format.
    /// For example, "hubert"/"Right" followed by "hubert" with an empty format counts as new
    /// because the side changes. The caller must keep dialogueIndex + 1 in range;
    /// HidingDialogue_EnterState calls it only when at least one entry remains.
    /// </summary>
    private bool CheckForNewSpeaker(int dialogueIndex)
    {
        DialogueObject lastDialogue = dialogueArray[dialogueIndex];
        DialogueObject nextDialogue = dialogueArray[dialogueIndex + 1];

        if (lastDialogue.characterID.CompareTo(nextDialogue.characterID) == 0 && lastDialogue.format.CompareTo(nextDialogue.format) == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Matches ids case-sensitively. Several ids share one name (guard, guard1 and guard2 all give
    /// "Guard"), and any unlisted id gives "Unknown".
    /// </summary>
    private string GetNameForCharacterID(string characterID)
    {
        if (characterID.CompareTo("narrator") == 0)
        {
            return "Narrator";
        }
        else if (characterID.CompareTo("hubert") == 0)
        {
            return "Hubert Alio De Aste";
        }
        else if (characterID.CompareTo("clerk") == 0)
        {
            return "Clerk";
        }
        else if (characterID.CompareTo("melter") == 0)
        {
            return "Melter";
        }
        else if (characterID.CompareTo("beater") == 0)
        {
            return "Beater";
        }
        else if (characterID.CompareTo("blanker") == 0)
        {
            return "Blanker";
        }
        else if (characterID.CompareTo("hugh") == 0)
        {
            return "Hugh Wynchyngham";
        }
        else if (characterID.CompareTo("plaguedude") == 0)
        {
            return "Plague Ridden Employee";
        }
        else if (characterID.CompareTo("walter") == 0)
        {
            return "Walter de Bardi";
        }
        else if (characterID.CompareTo("warden") == 0)
        {
            return "Warden";
        }
        else if (characterID.CompareTo("guard1") == 0)
        {
            return "Guard";
        }
        else if (characterID.CompareTo("guard2") == 0)
        {
            return "Guard";
        }
        else if (characterID.CompareTo("nanfre") == 0)
        {
            return "Nanfre Molakyn";
        }
        else if (characterID.CompareTo("note") == 0)
        {
            return "Note from Joan to John";
        }
        else if (characterID.CompareTo("clerk") == 0)
        {
            return "Clerk";
        }
        else if (characterID.CompareTo("goldbeter") == 0)
        {
            return "Bartholomew Goldbeter";
        }
        else if (characterID.CompareTo("williamfoxley") == 0)
        {
            return "William Foxley";
        }
        else if (characterID.CompareTo("sleepingfoxley") == 0)
        {
            return "William Foxley";
        }
        else if (characterID.CompareTo("henrynorris") == 0)
        {
            return "Henry Norris";
        }
        else if (characterID.CompareTo("henryviii") == 0)
        {
            return "King Henry VIII";
        }
        else if (characterID.CompareTo("elizabeth") == 0)
        {
            return "Queen Elizabeth";
        }
        else if (characterID.CompareTo("master") == 0)
        {
            return "William Humphrey";
        }
        else if (characterID.CompareTo("guard") == 0)
        {
            return "Guard";
        }
        else if (characterID.CompareTo("slingsby") == 0)
        {
            return "Henry Slingsby";
        }
        else if (characterID.CompareTo("pepys") == 0)
        {
            return "Samuel Pepys";
        }
        else if (characterID.CompareTo("newton") == 0)
        {
            return "Sir Isaac Newton";
        }

        return "Unknown";
    }

    /// <summary>
    /// Returns a sprite name looked up in the current portrait collection. Unlisted ids, and
    /// narrator lines outside chapters one to three, fall back to "Narrator_Portrait".
    /// </summary>
    private string GetSpriteIDForCharacterID(string characterID)
    {
        if (characterID.CompareTo("hubert") == 0)
        {
            return "Hubert";
        }
        else if (characterID.CompareTo("clerk") == 0)
        {
            return "Clerk";
        }
        else if (characterID.CompareTo("melter") == 0)
        {
            return "Melter";
        }
        else if (characterID.CompareTo("beater") == 0)
        {
            return "Beater";
        }
        else if (characterID.CompareTo("blanker") == 0)
        {
            return "Blanker";
        }
        else if (characterID.CompareTo("hugh") == 0)
        {
            return "Hugh";
        }
        else if (characterID.CompareTo("plaguedude") == 0)
        {
            return "Plague_Dude";
        }
        else if (characterID.CompareTo("walter") == 0)
        {
            return "Walter_Portrait";
        }
        else if (characterID.CompareTo("warden") == 0)
        {
            return "Warden_Portrait";
        }
        else if (characterID.CompareTo("guard1") == 0)
        {
            return "Guard_01";
        }
        else if (characterID.CompareTo("guard2") == 0)
        {
            return "Guard_02";
        }
        else if (characterID.CompareTo("nanfre") == 0)
        {
            return "Nanfre_Portrait";
        }
        else if (characterID.CompareTo("note") == 0)
        {
            return "Note";
        }
        else if (characterID.CompareTo("goldbeter") == 0)
        {
            return "Master";
        }
        else if (characterID.CompareTo("williamfoxley") == 0)
        {
            return "William_Foxley";
        }
        else if (characterID.CompareTo("sleepingfoxley") == 0)
        {
            return "Sleeping_Foxley";
        }
        else if (characterID.CompareTo("henrynorris") == 0)
        {
            return "Henry_Norris";
        }
        else if (characterID.CompareTo("henryviii") == 0)
        {
            return "HenryVIII";
        }
        else if (characterID.CompareTo("guard") == 0)
        {
            return "Guard_01";
        }
        else if (characterID.CompareTo("elizabeth") == 0)
        {
            return "Queen_Portrait";
        }
        else if (characterID.CompareTo("master") == 0)
        {
            return "Master";
        }
        else if (characterID.CompareTo("slingsby") == 0)
        {
            return "Slingsby";
        }
        else if (characterID.CompareTo("pepys") == 0)
        {
            return "Pepys";
        }
        else if (characterID.CompareTo("newton") == 0)
        {
            bool deathState = false;

            // With no active profile the plain "Newton" sprite is used; "Newton02" is returned
            // only when the active profile's visitedMint is true.
            if (ProfileManager.Instance.ActiveProfile != null)
            {
                if (ProfileManager.Instance.ActiveProfile.visitedMint == true)
                {
                    deathState = true;
                }
            }

            if (deathState == false)
            {
                return "Newton";
            }
            else
            {
                return "Newton02";
            }
        }
        else if (characterID.CompareTo("narrator") == 0)
        {
            // Reads mission, which Start or SetupForTextAsset must already have set.
            if (mission.chapter == Chapter.ChapterOne)
            {
                return "Narrator_Chapter01";
            }
            else if (mission.chapter == Chapter.ChapterTwo)
            {
                return "Narrator_Chapter02";
            }
            else if (mission.chapter == Chapter.ChapterThree)
            {
                return "Narrator_Chapter03";
            }
        }

        return "Narrator_Portrait";
    }

    /// <summary>
    /// Ignored unless a line is fully shown, so presses during a slide or pause are dropped.
    /// </summary>
    public void ContinueButtonPressed()
    {
        if (currentState == GUIDialogueStates.DialogueVisible)
        {
            _hideDialogue = true;
        }
    }

    /// <summary>
    /// Moving the index to the end makes HidingDialogue_EnterState treat the visible line as the
    /// last one and close the panel.
    /// </summary>
    public void SkipButtonPressed()
    {
        if (currentState == GUIDialogueStates.DialogueVisible)
        {
            currentDialogueIndex = dialogueArray.Length;
            _hideDialogue = true;
        }
    }

    #region state machine

    /// <summary>
    /// Each flag is reset by the state that reads it. _showDialogueInstant is set only when the
    /// next line has the same speaker and format.
    /// </summary>
    private bool _showDialogue;
    private bool _showDialogueInstant;
    private bool _hideDialogue;

    private void Idle_EnterState()
    {
        dialogueRoot.transform.localPosition = _dialogueOffPosition;
    }

    private void Idle_Update()
    {
        if (_showDialogue)
        {
            currentState = GUIDialogueStates.ShowingDialogue;
            _showDialogue = false;
        }
    }

    /// <summary>
    /// Shows the entry at currentDialogueIndex and advances the index. For a same-speaker
    /// continuation the panel is already on screen, so it waits 0.2 s instead of sliding. Otherwise
    /// it plays the slide-in sound, waits for the ease to finish, then enables the skip button.
    /// Only after that does it enter DialogueVisible, where button presses are accepted.
    /// </summary>
    private IEnumerator ShowingDialogue_EnterState()
    {
        SetDialogue(dialogueArray[currentDialogueIndex]);

        currentDialogueIndex ++;

        if (_showDialogueInstant)
        {
            _showDialogueInstant = false;
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            AudioController.Play("Item_Slide_In");
            yield return StartCoroutine(GUIController.EaseInOutGUI(dialogueRoot, _dialogueOnPosition, _dialogueMoveTime, EasingType.Quadratic));

            skipButton.gameObject.SetActive(true);

        }

        currentState = GUIDialogueStates.DialogueVisible;
    }

    private void ShowingDialogue_Update()
    {

    }


    private void DialogueVisible_EnterState()
    {

    }

    private void DialogueVisible_Update()
    {
        if (_hideDialogue)
        {
            currentState = GUIDialogueStates.HidingDialogue;
            _hideDialogue = false;
        }
    }


    private IEnumerator HidingDialogue_EnterState()
    {
        // Snaps the panel to the on position so each ease starts from a known place.
        dialogueRoot.transform.localPosition = _dialogueOnPosition;

        // Example: with 3 entries, the index is 3 after the third is shown, so this is the last
        // line; SkipButtonPressed forces the same result.
        bool isLastDialogue = 
            currentDialogueIndex >= dialogueArray.Length;

        if (isLastDialogue)
        {
            skipButton.gameObject.SetActive(false);

            AudioController.Play("Item_Slide_Out");
            yield return StartCoroutine(GUIController.EaseInOutGUI(dialogueRoot, _dialogueOffPosition, _dialogueMoveTime, EasingType.Quadratic));

            // The index is reset and the state returned to Idle before EndDialogue runs, leaving
            // the panel ready for the next SetupForTextAsset.
            currentDialogueIndex = 0;

            dialogueRoot.transform.localPosition = _dialogueOffPosition;
            currentState = GUIDialogueStates.Idle;

            guiController.EndDialogue();
        }
        else
        {
            // Compares the line just shown (index - 1) with the line about to be shown (index).
            bool isNewSpeaker =
                CheckForNewSpeaker(currentDialogueIndex - 1);

            if (isNewSpeaker)
            {
                AudioController.Play("Item_Slide_Out");
                yield return StartCoroutine(GUIController.EaseInOutGUI(dialogueRoot, _dialogueOffPosition, _dialogueMoveTime, EasingType.Quadratic));
            }
            else
            {
                // Same speaker and side: the panel stays up, and the flag makes ShowingDialogue
                // skip its slide-in.
                yield return new WaitForSeconds(0.2f);
                _showDialogueInstant = true;
            }

            currentState = GUIDialogueStates.ShowingDialogue;
        }
    }

    private void HidingDialogue_Update()
    {

    }

    #endregion


    /// <summary>
    /// Clears the atlas references held in the array when the component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = 0; i < portraitAtlasArray.Length; i ++)
        {
            portraitAtlasArray[i] = null;
        }
    }
}
