/*
 * Fades an item's sprite to match the MissingItem on the same object, and plays a glint every one
 * to three seconds while shining is allowed. With a MissingItem and a sprite, the sprite starts
 * transparent, fades in while the item is visible and uncollected, and fades out otherwise. Once a
 * collected item has fully faded, the object deactivates. Without a MissingItem, only the Flash
 * coroutine toggles _canShine, so glints never overlap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlintingItem : MonoBehaviour {

    
    public tk2dAnimatedSprite glintAnimation;
    public tk2dSprite sprite;
    private float _flashDelayTimer;
    private float _flashDelayTimeMin = 1.0f;
    private float _flashDelayTimeMax = 3.0f;

    private MissingItem missingItem;

    /// <summary>
    /// Update also writes this every frame when a MissingItem is present, so the delay timer only
    /// runs while no glint is playing.
    /// </summary>
    private bool _canShine = true;


    void Start()
    {
        missingItem = GetComponent<MissingItem>();
        if (missingItem != null && sprite != null)
        {
            Color colour = sprite.color;
            colour.a = 0.0f;
            sprite.color = colour;
        }
        
        _flashDelayTimer = Random.Range(_flashDelayTimeMin, _flashDelayTimeMax);
    }

    void Update()
    {
        if (missingItem != null && sprite != null)
        {
            if (missingItem.collected || missingItem.GetIsVisible() == false)
            {
                _canShine = false;
                Color colour = sprite.color;
                if (colour.a > 0)
                {
                    // Alpha changes by 1 per second, so a full fade from 1 to 0 takes about one
                    // second.
                    colour.a -= 1.0f * Time.deltaTime;
                    sprite.color = colour;
                }
                else if (missingItem.collected)
                {
                    gameObject.SetActive(false);
                }
            } 
            else 
            {
                _canShine = !glintAnimation.Playing;
                Color colour = sprite.color;
                if (colour.a < 1)
                {
                    colour.a += 1.0f * Time.deltaTime;
                    sprite.color = colour;
                }
            }
        }

        if (_canShine)
        {
            _flashDelayTimer -= Time.deltaTime;
            if (_flashDelayTimer <= 0)
            {
                StartCoroutine("Flash");
                _flashDelayTimer = Random.Range(_flashDelayTimeMin, _flashDelayTimeMax);
            }
        }
    }

    IEnumerator Flash()
    {
        _canShine = false;
        glintAnimation.gameObject.SetActive(true);
        glintAnimation.Play();
        do
        {
            yield return null;
        } while (glintAnimation.Playing);
        glintAnimation.gameObject.SetActive(false);
        _canShine = true;
    }

}
