using UnityEngine;

public class GUIPauseMenu : MonoBehaviour
{
	private Vector3 _defaultPosition;

	private Mission _mission;

	private void Start()
	{
		this._mission = Mission.GetMission();
		_defaultPosition = base.transform.localPosition;
	}

	private void Update()
	{
	}

	public void Show()
	{
		base.transform.localPosition = new Vector3(0f, 400f, 10f);
		base.gameObject.SetActive(true);
		this._mission.Pause(true);
	}

	public void Hide()
	{
		base.transform.localPosition = _defaultPosition;
		this._mission.Unpause();
	}

	private void ResetMissionButtonPressed()
	{
		LoadSceneUtility.Instance.SetSceneToLoad(Application.loadedLevelName);
	}

	private void ExitMissionButtonPressed()
	{
		LoadSceneUtility.Instance.SetSceneToLoad("MainMenu");
	}

	private void ExitButtonPressed()
	{
		this.Hide();
	}

	private void FadeButtonPressed()
	{
	}
}
