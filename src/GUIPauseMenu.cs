/*
 * Pause overlay: Show moves it on screen, activates it and pauses the mission; Hide restores the
 * position recorded in Start and unpauses, and the reset and exit buttons queue a scene load
 * through LoadSceneUtility.
 */
using UnityEngine;

public class GUIPauseMenu : MonoBehaviour
{
	private Vector3 _defaultPosition;

	private Mission _mission;

	private void Start()
	{
		_mission = Mission.GetMission();
		_defaultPosition = transform.localPosition;
	}

	private void Update()
	{
	}

	public void Show()
	{
		transform.localPosition = new Vector3(0f, 400f, 10f);
		gameObject.SetActive(true);
		_mission.Pause(true);
	}

	public void Hide()
	{
		transform.localPosition = _defaultPosition;
		_mission.Unpause();
	}

	private void ResetMissionButtonPressed()
	{
		// Reloads whichever scene is currently loaded.
		LoadSceneUtility.Instance.SetSceneToLoad(Application.loadedLevelName);
	}

	private void ExitMissionButtonPressed()
	{
		LoadSceneUtility.Instance.SetSceneToLoad("MainMenu");
	}

	private void ExitButtonPressed()
	{
		Hide();
	}

	private void FadeButtonPressed()
	{
	}
}
