/*
 * Plays the opening ambience and flies the cutscene camera along the path named "Camera Path" for
 * eight seconds, after a half-second delay.
 */
using UnityEngine;

public class IntroCameraBehaviour : MonoBehaviour {

    //This Camera is used for Cutscenes

    [HideInInspector]
    public bool animationComplete = false;

	void Start () {
        AudioController.Play("Ambience_Opening");
        Vector3 finalPosition = transform.position;

        float aspectRatio = GUIUtils.GetAspectRatio();

        // A 16:9 screen (about 1.78) shifts the start 5 units right; 16:10 (exactly 1.6) does not.
        if (aspectRatio > 1.6f)
        {
            finalPosition.x += 5.0f;
        }


        transform.position = finalPosition;

        Vector3[] path = iTweenPath.GetPath("Camera Path");

        // The first path point is replaced so the tween starts from the adjusted camera position.
        path[0] = finalPosition;

        iTween.MoveTo(gameObject, iTween.Hash(
            "path", path,
            "delay", 0.5f,
            "time", 8,
            "easetype", iTween.EaseType.easeInOutSine,
            "looptype", iTween.LoopType.none
            ));
        
	}
}
