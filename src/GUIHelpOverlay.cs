/*
 * A help panel that pauses the mission while visible: Show pauses and activates it, and Hide
 * unpauses and deactivates it. Both fetch the mission lazily, because Unity runs Start only once
 * the object is first active.
 */
using UnityEngine;

public class GUIHelpOverlay : MonoBehaviour 
{

    private Mission mission;

    // Use this for initialization
    void Start ()
    {
        mission = Mission.GetMission();
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    private void FadeButtonPressed()
    {

    }

    private void HideButtonPressed()
    {
        if (gameObject.activeSelf == true)
        {
            Hide();
        }
    }

    public void Show()
    {
        if (mission == null)
        {
            mission = Mission.GetMission();
        }

        mission.Pause(false);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (mission == null)
        {
            mission = Mission.GetMission();
        }

        mission.Unpause();
        gameObject.SetActive(false);
    }
}
