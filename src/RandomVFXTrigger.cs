/*
 * Plays the assigned particle system repeatedly, waiting a random time between minDelay and
 * maxDelay seconds after each play.
 */
using System;
using UnityEngine;

public class RandomVFXTrigger : MonoBehaviour {
    
    public ParticleSystem oVFX;
    public float           minDelay;
    public float           maxDelay;

    private float           _nextTrigger;


    // ---------------------------------------------------------
    private void Awake () 
    {
        // Schedules the first play so that it does not fire on the first frame.
        _nextTrigger = Time.time + UnityEngine.Random.Range(minDelay, maxDelay);
    }


    // ---------------------------------------------------------
    private void Update () 
    {
        if( Time.time >= _nextTrigger )
        {
            // The next time is counted from now, so a late frame delays the later plays instead of
            // bunching them up.
            _nextTrigger = Time.time + UnityEngine.Random.Range(minDelay, maxDelay);
            oVFX.Play();
        }
    }
}
