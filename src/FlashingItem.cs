/*
 * Plays a glint animation at random intervals of 0.75 to 1.25 seconds, and shows its renderer only
 * while a flash plays. Update counts the timer down and starts the Flash coroutine, which hides
 * the renderer again once the animation stops playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlashingItem : MonoBehaviour {

    public tk2dAnimatedSprite glintAnimation;
    private float _flashDelayTimer;
    private float _flashDelayTimeMin = 0.75f;
    private float _flashDelayTimeMax = 1.25f;


	void Start () 
    {
        _flashDelayTimer = Random.Range(_flashDelayTimeMin, _flashDelayTimeMax);
        glintAnimation.renderer.enabled = false;
	}

	void Update () 
    {
	    _flashDelayTimer -= Time.deltaTime;
        if (_flashDelayTimer <= 0) 
        {
            StartCoroutine("Flash");
            _flashDelayTimer = Random.Range(_flashDelayTimeMin, _flashDelayTimeMax);
	    }
	}

    IEnumerator Flash()
    {
        glintAnimation.renderer.enabled = true;
        glintAnimation.Play();
        do
        {
            // The do-while yields once before the first Playing check.
            yield return null;
        } while (glintAnimation.Playing);
        glintAnimation.renderer.enabled = false;

    }
}
