/*
 * Makes the material's alpha and the object's x/y scale wander randomly within set ranges. Alpha
 * and scale each keep their own timer and their own pair of previous and target values. Each
 * frame, Update reads both values, passes them through ProcessAxis and writes them back.
 * ProcessAxis picks a new random target once per window and, between picks, blends from the old
 * target to the new one. Start must have cached the material before Update does anything.
 */
using System;
using UnityEngine;

public class HaloFlickering : MonoBehaviour {
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// PUBLIC/PRIVATE MEMBER DATA
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
    public float MaxAlpha = 0.5f;
    public float MinAlpha;
    public float MaxScale = 0.5f;
    public float MinScale;
    public float LerpTimeAlpha = 0.5f;
    public float LerpTimeScale = 0.5f;

    private float _lastAlpha;
    private float _targetAlpha;
    private float _nextAlphaUpdate;
    private float _lastScale;
    private float _targetScale;
    private float _nextScaleUpdate;

    private Material _material;

    // ---------------------------------------------------------------------------
    // ---------------------------------------------------------------------------
    // PUBLIC/PRIVATE MEMBER FUNCTIONS
    // ---------------------------------------------------------------------------
    // ---------------------------------------------------------------------------

    // ---------------------------------------------------------------------------
    // Start
	
    void Start()
    {
        // Unity's Renderer.material gives this renderer its own material instance, so color
        // changes here affect only this object.
        _material = GetComponent<Renderer>().material;
    }

    // ---------------------------------------------------------------------------
    // Update
	
    void Update()
    {
        // Skips the frame if no material has been cached.
        if (_material == null)
        {
            return;
        }

        Color c = _material.color;
        float a = c.a;
        // The value read from the material matters only on a frame that picks a new target, since
        // ProcessAxis leaves it unchanged there.
        ProcessAxis(ref a, ref _targetAlpha, ref _lastAlpha, ref _nextAlphaUpdate, MinAlpha, MaxAlpha, LerpTimeAlpha);
        c.a = a;
        _material.color = c;

        a = transform.localScale.x;
        ProcessAxis(ref a, ref _targetScale, ref _lastScale, ref _nextScaleUpdate, MinScale, MaxScale, LerpTimeScale);
        // (right + up) is (1,1,0), so a = 0.3 gives a scale of (0.3, 0.3, 0) and z is always set
        // to 0.
        transform.localScale = (Vector3.right + Vector3.up) * a;
    }

    // ---------------------------------------------------------------------------
    // ProcessAxis
	
    void ProcessAxis(ref float current, ref float target, ref float previous, ref float updateTime, float min, float max, float duration)
    {
        // The timer starts at 0, so the first call picks a target and uses the initial target of 0
        // as the previous value.
        if (Time.time > updateTime)
        {
            updateTime = Time.time + duration;
            previous = target;
            target = UnityEngine.Random.Range(min, max);
        }
        else
        {
            // Mathf.Lerp clamps t to 0–1. Example: duration 0.5 with 0.2 s left gives t = 1 −
            // 0.2/0.5 = 0.6.
            current = Mathf.Lerp(previous, target, 1f - (updateTime - Time.time) / duration);
        }
    }
}
