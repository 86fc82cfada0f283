using UnityEngine;

public class GUIHelp : MonoBehaviour
{
	public Profile [] profiles;

	void Start()
	{
		ShowOrHideHelp();
	}

	//If we have at least 1 profile created - we dont want to show the help anymore
	void ShowOrHideHelp()
	{
		foreach(Profile p in profiles)
		{
			if(p.profileName != "New Profile")
			{
				gameObject.SetActive(false);
				return;
			}
		}

		gameObject.SetActive(true);
	}
}
