/*
 * Keeps the next scene's name in one lazily created shared instance, then opens the loading scene,
 * which reads the name back.
 */
using UnityEngine;


public class LoadSceneUtility
{

	private string _sceneToLoad;
	private static LoadSceneUtility _instance;
	public LoadSceneUtility ()
	{
	}

	public static LoadSceneUtility Instance {
		get {
			if (_instance == null) {
				_instance = new LoadSceneUtility ();
			}
			return _instance;
		}
	}

	public string GetSceneToLoad ()
	{
		return _sceneToLoad;
	}

	public void SetSceneToLoad (string sceneName)
	{
		_sceneToLoad = sceneName;
		// The name is stored first so the loading scene finds it set.
		Application.LoadLevel ("LoadingScene");
	}
}
