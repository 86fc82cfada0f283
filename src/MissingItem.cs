/*
 * Represents a hidden collectable that the player taps to earn coins. Start deactivates it unless
 * forceVisible is set, and a Collect on another item can activate it through that item's
 * itemsToActivate. A hidden item counts as visible only for _hideTime seconds after the latest
 * MakeVisible call. Collect ignores taps while the item is invisible or already collected.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class MissingItem : MonoBehaviour
{
    private Mission mission;
    public bool collected;
    public bool hidden;
    public int collectionReward;
    public MissingItem[] itemsToActivate;
    public bool forceVisible;
    private bool _isVisible = false;
    public TextAsset dialogueToShow;

    private float _hideTimer = 0.5f;
    private float _hideTime = 0.5f;

	// Use this for initialization
	void Start () 
    {
        mission = Mission.GetMission();
        if (!forceVisible)
        {
            gameObject.SetActive(false);
        }
	}

    void Update()
    {
        if (hidden && _isVisible)
        {
            // Counts down only while visible; each MakeVisible call restarts the 0.5 second
            // window.
            _hideTimer -= Time.deltaTime;
            if (_hideTimer <= 0)
            {
                _hideTimer = _hideTime;
                _isVisible = false;
            }
        }
    }
	
    public void Collect()
    {
        if (collected)
        {
            return;
        }

        if (!GetIsVisible())
        {
            return;
        }

        // The collected flag is set before the reward is paid, so a repeat call returns early and
        // pays only once.
        collected = true;
        mission.CoinsEarned(collectionReward);

        if (itemsToActivate != null)
        {
            for (int i = 0; i < itemsToActivate.Length; i++)
            {
                itemsToActivate[i].gameObject.SetActive(true);
            }
        }

        if (dialogueToShow != null)
        {
            // Dialogue goes through the GUIController on the object named "GUI"; if either is
            // missing, the dialogue is skipped.
            GameObject guiObj = GameObject.Find("GUI");
            if (guiObj != null)
            {
                GUIController guiController = guiObj.GetComponent<GUIController>();

                if (guiController != null)
                {
                    guiController.StartDialogue(dialogueToShow);
                }
            }
            
        }
    }

    public void MakeVisible()
    {
        _isVisible = true;
        _hideTimer = _hideTime;
    }

    public bool GetIsVisible()
    {
        if (!hidden)
        {
            return true;
        } else {
            return _isVisible;
        }
    }
}
