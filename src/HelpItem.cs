/*
 * Shows and hides a help panel by fading the alpha of every tk2d sprite, sliced sprite and text
 * mesh under it. Start caches those children and deactivates the panel, and Show and Hide rely on
 * that cache. Show reactivates the panel and starts one fade coroutine per child, skipping sprites
 * named "Hit Box". Hide fades out only the children active in the hierarchy. A sprite fade that
 * ends at zero deactivates the whole panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelpItem : MonoBehaviour {


    private tk2dSlicedSprite[] slicedSprites;
    private tk2dSprite[] sprites;
    private tk2dTextMesh[] textMeshes;
    private GUIController guiController;

    void Start()
    {
        guiController = Mission.GetGUIController();
        slicedSprites = GetComponentsInChildren<tk2dSlicedSprite>();
        sprites = GetComponentsInChildren<tk2dSprite>();
        textMeshes = GetComponentsInChildren<tk2dTextMesh>();
        gameObject.SetActive(false);
    }

    void Update()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < slicedSprites.Length; i++)
        {
            // Fade-ins pass defaultStateOnly as true, so they only advance while the GUI is in its
            // Default state.
            StartCoroutine(Fade(slicedSprites[i], true, 0.0f, 1.0f, 0.5f));
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name.CompareTo("Hit Box") == 0)
            {
                continue;
            }
            StartCoroutine(Fade(sprites[i], true, 0.0f, 1.0f, 0.5f));
        }

        for (int i = 0; i < textMeshes.Length; i++)
        {
            StartCoroutine(FadeText(textMeshes[i], true, 0.0f, 1.0f, 0.6f));
        }
    }

    /// <summary>
    /// Sets the start alpha at once, then each frame adds deltaTime divided by time to t until t
    /// reaches 1; time 0.5 at 60 frames per second takes about 30 frames. When defaultStateOnly is
    /// true, frames outside GUIStates.Default leave t and the colour unchanged, which pauses the
    /// fade.
    /// </summary>
    IEnumerator Fade(tk2dBaseSprite sprite, bool defaultStateOnly, float startAlpha, float endAlpha, float time)
    {
        float t = 0.0f;

        Color startColour = sprite.color;
        startColour.a = startAlpha;

        Color endColour = sprite.color;
        endColour.a = endAlpha;

        sprite.color = startColour;
        while (t < 1.0f)
        { 
            if(((GUIStates)guiController.currentState == GUIStates.Default && defaultStateOnly
                ) || !defaultStateOnly)
            {
                // Only alpha differs between the two colours, so the tint the sprite had before
                // the fade is kept.
                sprite.color = Color.Lerp(startColour, endColour, 
                Easing.EaseInOut(t, EasingType.Linear));
                t += Time.deltaTime / time;
            }
           
            yield return null;
        }

        // A fade to zero ends by deactivating the panel; fades to any other value leave it active.
        if (endAlpha == 0.0f)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Steps t the same way as Fade but for text, calling Commit after each colour change to apply
    /// it to the mesh; it never deactivates the panel.
    /// </summary>
    IEnumerator FadeText(tk2dTextMesh text, bool defaultStateOnly, float startAlpha, float endAlpha, float time)
    {
        float t = 0.0f;

        Color startColour = text.color;
        startColour.a = startAlpha;

        Color endColour = text.color;
        endColour.a = endAlpha;

        text.color = startColour;
        text.Commit();
        while (t < 1.0f)
        {
            if (((GUIStates)guiController.currentState == GUIStates.Default && defaultStateOnly
                ) || !defaultStateOnly)
            {
                text.color = Color.Lerp(startColour, endColour,
                Easing.EaseInOut(t, EasingType.Linear));
                text.Commit();
                t += Time.deltaTime / time;
            }

            yield return null;
        }
    }

    public void HideButtonPressed()
    {
        Hide();
    }

    public void Hide()
    {
        Debug.Log("Hiding Help Item : " + gameObject.name);
        for (int i = 0; i < slicedSprites.Length; i++)
        {
            // Children that are already inactive get no fade coroutine.
            if (!slicedSprites[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            StartCoroutine(Fade(slicedSprites[i], false, 1.0f, 0.0f, 0.2f));
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name.CompareTo("Hit Box") == 0)
            {
                continue;
            }

            if (!sprites[i].gameObject.activeInHierarchy)
            {
                continue;
            }

            StartCoroutine(Fade(sprites[i], false, 1.0f, 0.0f, 0.2f));
        }

        for (int i = 0; i < textMeshes.Length; i++)
        {
            if (!textMeshes[i].gameObject.activeInHierarchy)
            {
                continue;
            }

            StartCoroutine(FadeText(textMeshes[i], false, 1.0f, 0.0f, 0.25f));
        }
    }

    
}
