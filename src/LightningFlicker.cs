/*
 * Flashes a sprite found on this object or its children at random intervals, mirroring it at
 * random each time. Start caches the sprite and fires the first flash. After that, Update hides
 * the sprite once LightningDuration has passed and re-flashes after a random delay between
 * LightningDelayMin and LightningDelayMax.
 */
using System;
using UnityEngine;

public class LightningFlicker : MonoBehaviour
{
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// PUBLIC/PRIVATE MEMBER DATA
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
    private float TriggerTime;
    private float KillTime;
    private UISprite _sprite;
    private float LightningDelayMin = 0.1f;
    private float LightningDelayMax = 0.5f;
    private float LightningDuration = 0.1f;

    public bool RandomizeY;

    // ---------------------------------------------------------------------------
    // ---------------------------------------------------------------------------
    // PUBLIC/PRIVATE MEMBER FUNCTIONS
    // ---------------------------------------------------------------------------
    // ---------------------------------------------------------------------------

    // ---------------------------------------------------------------------------
    // Start
	
    private void Start()
    {
        // Unity's GetComponentInChildren also searches this object itself before its children.
        this._sprite = base.GetComponentInChildren<UISprite>();
        this.RandomizeLightning();
    }

    // ---------------------------------------------------------------------------
    // Update
	
    private void Update()
    {
        // The hide check runs before the trigger check, so when both times pass in one frame the
        // sprite is hidden and then shown again by the new flash.
        if (Time.time > this.KillTime)
        {
            this._sprite.enabled = false;
        }
        if (Time.time > this.TriggerTime)
        {
            this.RandomizeLightning();
        }
    }

    // ---------------------------------------------------------------------------
    // RandomizeLightning
	
    private void RandomizeLightning()
    {
        // Scale is reset to one on every flash, so y stays 1 unless RandomizeY is set.
        Vector3 localScale = Vector3.one;
        // Mathf.Sign returns 1 for zero or above and −1 below it, so x is always ±1 and the sprite
        // is mirrored horizontally about half the time.
        localScale.x = Mathf.Sign(UnityEngine.Random.value - 0.5f);
        if (this.RandomizeY)
        {
            localScale.y = Mathf.Sign(UnityEngine.Random.value - 0.5f);
        }
        base.transform.localScale = localScale;
        this.KillTime = Time.time + this.LightningDuration;
        // The minimum delay equals the duration (0.1 s), so the next flash never comes before the
        // current one ends.
        this.TriggerTime = Time.time + UnityEngine.Random.Range(this.LightningDelayMin, this.LightningDelayMax);
        this._sprite.enabled = true;
    }
}
