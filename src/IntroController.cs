/*
 * Fades a background sprite from opaque toward transparent each frame while counting down eleven
 * seconds, then asks the shared scene loader for the main menu.
 */
using UnityEngine;
using System.Collections;

public class IntroController : MonoBehaviour {
    public tk2dSlicedSprite FadeBackground;
    private float inputDelayTimer = 11.0f;

    private void Start() {
        StartCoroutine(FadeOut());
    }

    private void Update() {
        if (inputDelayTimer > 0f) {
            inputDelayTimer -= Time.deltaTime;
            // The outer check stops the countdown once it crosses zero, so the load is requested
            // once.
            if (inputDelayTimer <= 0f) {
                LoadNextScene();
            }
        }
    }

    private void LoadNextScene() {
        LoadSceneUtility.Instance.SetSceneToLoad("MainMenu");
    }

    private IEnumerator FadeOut() {
        FadeBackground.color = new Color(1f, 1f, 1f, Mathf.Lerp(1f, 0f, Time.deltaTime));
        while (FadeBackground.color.a > 0f) {
            // Moves alpha a deltaTime fraction toward zero, e.g. at 0.016s per frame 1 becomes
            // 0.984, so the fade slows as alpha shrinks.
            float alpha = Mathf.Lerp(FadeBackground.color.a, 0f, Time.deltaTime);
            FadeBackground.color = new Color(1f, 1f, 1f, alpha);
            yield return null;
        }
    }
}
