using UnityEngine;
using System.Collections;

/// <summary>
/// The loading scene's controller: shows the loading screen for a frame, then loads the scene
/// named in LoadSceneUtility.
/// </summary>
public class LoadingController : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return null;
        Application.LoadLevel(LoadSceneUtility.Instance.GetSceneToLoad());
    }
}
