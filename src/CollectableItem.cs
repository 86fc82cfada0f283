/*
 * Hides this object at start while the active profile has not yet visited the mint.
 */
using UnityEngine;

public class CollectableItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    if (ProfileManager.Instance.ActiveProfile != null &&
            !ProfileManager.Instance.ActiveProfile.visitedMint)
        {
            gameObject.SetActive(false);
        }
	}
	
}
