/*
 * Randomly varies the intensity of this object's Light. Every LerpTime seconds it picks a new
 * random target, and between picks it blends linearly from the previous target to the new one.
 */
using System;
using UnityEngine;

public class LightFlickering : MonoBehaviour {
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// PUBLIC/PRIVATE MEMBER DATA
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
    public float Maxintensity = 0.5f;
    public float MinIntensity;
    public float LerpTime = 0.5f;

    private float _last;
    private float _target;
    private float _nextUpdate;

    // ---------------------------------------------------------------------------
    // ---------------------------------------------------------------------------
    // PUBLIC/PRIVATE MEMBER FUNCTIONS
    // ---------------------------------------------------------------------------
    // ---------------------------------------------------------------------------

    // ---------------------------------------------------------------------------
    // Update
	
    void Update()
    {
        // _nextUpdate starts at 0, so the first frame only picks a target and leaves the intensity
        // as it is.
        if (Time.time > _nextUpdate)
        {
            _nextUpdate = Time.time + LerpTime;
            _last = _target;
            // MinIntensity defaults to 0, so the default range is 0 to 0.5.
            _target = UnityEngine.Random.Range(MinIntensity, Maxintensity);
        }
        else
        {
            // The Light is looked up on every frame that blends. With LerpTime 0.5 and 0.1 s
            // remaining, t is 0.8.
            GetComponent<Light>().intensity = Mathf.Lerp(_last, _target, 1f - (_nextUpdate - Time.time) / LerpTime);
        }
    }
}
