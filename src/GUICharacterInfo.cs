/*
 * Shows the info page for one selected actor and handles its buttons. SetupForActor fills in the
 * name, job and description. For a labourer it then shows the priority selector with no fire
 * button; for a worker it shows the wage, the skill and loyalty bars with their raw values, and a
 * fire button whose colour and enabled state depend on whether the worker can be fired. Update
 * keeps the labourer's prod button in step with CanProd each frame. Firing goes through a yes/no
 * popup guarded by firePopupActive, and each prod costs 25 coins and may advance the tip
 * achievement.
 */
using UnityEngine;

public class GUICharacterInfo : MonoBehaviour
{

    public tk2dTextMesh nameValueText;
    public tk2dTextMesh jobValueText;
    public tk2dTextMesh descriptionValueText;

    public GameObject workerSection;
    public GUIPrioritySelector labourerSection;

    public tk2dTextMesh wageValueText;
    public AbacusBar skillBar;
    public tk2dTextMesh skillValueText;
    public AbacusBar loyaltyBar;
    public tk2dTextMesh loyaltyValueText;


    private GUIController _guiController;
    private ActorBehaviour _actor;
    private SelectionController _selectionController;
    public tk2dButton fireButton;
    public tk2dButton prodButton;
    /// <summary>
    /// Set while the fire confirmation is open; it blocks closing and repeated fire presses, and
    /// PopupYes fires only when it is set.
    /// </summary>
    private bool firePopupActive;
    private Mission _mission;
    public GUIHelpOverlay labourerHelpOverlay;
    public GUIHelpOverlay workerHelpOverlay;

    void Start()
    {
        _mission = Mission.GetMission();
        _selectionController = _mission.GetComponent<SelectionController>();
        _guiController = Mission.GetGUIController();

        // Make the descriptionValueText very wide for wrapping.
        descriptionValueText.formatting = true;
        // The width works out to 220000 units.
        descriptionValueText.wordWrapWidth = 20000 * 11;
        descriptionValueText.Commit();
    }

    void Update()
    {
        // Nothing is checked until SetupForActor has given the page an actor.
        if (_actor != null)
        {
            // If actor is a labourer, check prod.
            if (_actor.actorData.actorType == ActorType.Labourer)
            {
                // Check if the prod button is active.
                if (!prodButton.gameObject.activeInHierarchy)
                {
                    // A hidden prod button is left alone, so its state is only refreshed while it
                    // is shown.
                    return;
                }

                // Check of the labourer can currently be prodded.
                if (_actor.CanProd())
                {
                    // Each branch acts only when the button's enabled state differs from CanProd,
                    // so the sprites are swapped once per change rather than every frame; the
                    // sprite id is also set directly, so the shown sprite changes along with the
                    // button's state sprites.
                    if (!prodButton.enabled)
                    {
                        prodButton.enabled = true;
                        prodButton.buttonUpSprite = "UI_Button_Blue";
                        prodButton.buttonDownSprite = "UI_Button_Blue";
                        prodButton.buttonPressedSprite = "UI_Button_Blue";
                        prodButton.UpdateSpriteIds();
                        tk2dSprite prodButtonSprite = prodButton.GetComponent<tk2dSprite>();
                        prodButtonSprite.spriteId = prodButtonSprite.GetSpriteIdByName("UI_Button_Blue");
                    }
                }
                else
                {
                    if (prodButton.enabled)
                    {
                        prodButton.enabled = false;
                        prodButton.buttonUpSprite = "UI_Button_Grey";
                        prodButton.buttonDownSprite = "UI_Button_Grey";
                        prodButton.buttonPressedSprite = "UI_Button_Grey";
                        prodButton.UpdateSpriteIds();
                        tk2dSprite prodButtonSprite = prodButton.GetComponent<tk2dSprite>();
                        prodButtonSprite.spriteId = prodButtonSprite.GetSpriteIdByName("UI_Button_Grey");
                    }
                }
            }
        }
    }

    public void SetupForActor(ActorBehaviour actor)
    {
        // Setup for actor.
        _actor = actor;

			// Open from right side.
			transform.localPosition = new Vector3(Screen.width * 1.5f, 0f, 50f);

        // Setup first label.
        string displayName = "Unnamed";
        // A null or empty name is shown as "Unnamed".
        if (_actor.actorData.actorName != null && _actor.actorData.actorName != string.Empty)
        {
            displayName = _actor.actorData.actorName;
        }
        nameValueText.text = displayName;
        nameValueText.Commit();

        // Setup second label.
        jobValueText.text = ActorData.GetActorTypeString(_actor.actorData.actorType);
        jobValueText.Commit();

        // Setup description.
        descriptionValueText.text = _actor.actorData.actorDescription;
        descriptionValueText.Commit();

        if (actor.actorData.actorType == ActorType.Labourer)
        {
            // Enable the right sections.
            workerSection.SetActive(false);
            labourerSection.gameObject.SetActive(true);

            // Set priority labels and spinners.
            labourerSection.SetupForActor(_actor);

            // Make the fire button inactive for labourers.
            fireButton.gameObject.SetActive(false);
        }
        else
        {
            // Enable the right sections.
            workerSection.SetActive(true);
            labourerSection.gameObject.SetActive(false);

            // Setup stat labels.
            wageValueText.text = _actor.actorData.wage.ToString() + " p";
            wageValueText.Commit();

            // Normalise efficency/honesty ratings and set bar values.
            float efficiency = _actor.actorData.GetEfficiencyValue();
            skillBar.SetBarValue(efficiency);
            float loyalty = _actor.actorData.GetHonestyValue();
            loyaltyBar.SetBarValue(loyalty);

            // Get raw honesty/trust for alt mouseover info.
            loyaltyValueText.text = _actor.actorData.GetRawHonestyValue().ToString("F1");
            loyaltyValueText.Commit();
            fireButton.gameObject.SetActive(true);


            skillValueText.text = _actor.actorData.GetRawEfficiencyValue().ToString("F1");
            skillValueText.Commit();

            // The fire button is greyed and disabled when the worker has no assigned room or
            // isFireable is false, and is enabled in red otherwise.
            if (actor.GetAssignedRoom() == null || !actor.isFireable)
            {
                fireButton.buttonUpSprite = "UI_Button_Grey";
                fireButton.buttonDownSprite = "UI_Button_Grey";
                fireButton.buttonPressedSprite = "UI_Button_Grey";
                fireButton.enabled = false;
                tk2dSprite fireButtonSprite = fireButton.GetComponent<tk2dSprite>();
                fireButtonSprite.spriteId = fireButtonSprite.GetSpriteIdByName("UI_Button_Grey");
            }
            else
            {
                fireButton.enabled = true;
                fireButton.buttonUpSprite = "UI_Button_Red";
                fireButton.buttonDownSprite = "UI_Button_Red";
                fireButton.buttonPressedSprite = "UI_Button_Red";
                tk2dSprite fireButtonSprite = fireButton.GetComponent<tk2dSprite>();
                fireButtonSprite.spriteId = fireButtonSprite.GetSpriteIdByName("UI_Button_Red");
            }

            Invoke("UpdateSpriteIDs", 0.25f);
        }
    }

    public void Show()
    {
        AudioController.Play("Page_Slide");
    }

    public void Hide()
    {
        // Closing the page also dismisses any open confirmation and clears the fire flag, so the
        // next page starts with input unblocked.
        _guiController.yesNoPopup.HidePopup();
        firePopupActive = false;
        AudioController.Play("Book_Close");
        labourerHelpOverlay.Hide();
        workerHelpOverlay.Hide();
    }

    private void UpdateSpriteIDs()
    {

    }

    public void FireButtonPressed()
    {
        if (firePopupActive)
        {
            return;
        }

        // The flag is set before the popup opens and is cleared only by PopupYes, PopupNo or Hide.
        firePopupActive = true;
        _guiController.yesNoPopup.ShowPopup("Fire Worker?",
            "Are you sure you want to fire this worker?",
            gameObject);
    }

    public void HelpButtonPressed()
    {
        if (_actor == null)
        {
            return;
        }

        if (_actor.actorData.actorType == ActorType.Labourer)
            labourerHelpOverlay.Show();
        else
            workerHelpOverlay.Show();
    }

    void DoFire()
    {
        // FireActor reports whether the worker was let go; if it fails, the page stays open and
        // unchanged.
        bool fireSuccess = _actor.FireActor();

        if (fireSuccess)
        {
            AudioController.Play("Fire_Worker");
            // The page is refreshed for the fired actor before it is hidden.
            SetupForActor(_actor);
            _selectionController.HideActorInfo();
        }
    }

    public void CloseButtonPressed()
    {
        if (firePopupActive)
        {
            return;
        }

        _selectionController.HideActorInfo();
    }

    private void PopupYes()
    {
        // The worker is fired only when this popup was opened by the fire button.
        if (firePopupActive)
        {
            DoFire();
        }

        firePopupActive = false;
        _guiController.yesNoPopup.HidePopup();
    }

    private void PopupNo()
    {
        firePopupActive = false;
        _guiController.yesNoPopup.HidePopup();
    }

    public void ProdButtonPressed()
    {
        // CanProd is checked again here rather than relying on the button's enabled state, so a
        // press when prodding is not possible does nothing.
        if (_actor.CanProd())
        {
            AudioController.Play("Tip_Worker");
            _actor.ProdActor();
            // Each prod costs a fixed 25 coins.
            _mission.CoinsLost(25);

            // Achievement.
            bool wasComplete = false;
            bool progressMade = false;
            // Completion is read before progress is recorded, so the popup appears only when the
            // achievement was not already complete and this press made progress.
            wasComplete = ProfileManager.Instance.GetAchievementComplete((AchievementType.TipWorker).ToString());
            progressMade = ProfileManager.Instance.UpdateAchievementProgress((AchievementType.TipWorker).ToString(), true);

            if (!wasComplete && progressMade)
            {
                _guiController.achievementPopup.Show("'Tip A Labourer'", AchievementType.TipWorker, false);
            }
        }
    }

    public void NextLabourerButtonPressed()
    {
        // Passes the shown actor as the starting point for choosing the next labourer.
        _selectionController.SelectNextLabourer(_actor);
    }

    public void PrevLabourerButtonPressed()
    {
        _selectionController.SelectPreviousLabourer(_actor);
    }
}
