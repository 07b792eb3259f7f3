/*
 * Holds inspector settings for single or interval screenshots at a chosen size multiplier, plus a
 * private next-shot time, a shot index and a fixed key string.
 */
using UnityEngine;


public class ScreenCap : MonoBehaviour
{
    [Tooltip("Check to capture the next frame.")]
    public bool TakeShotThisFrame;
    [Tooltip("Check to capture screenshots automatically at regular intervals.")]
    public bool TakeShotsContinuously;

    [Tooltip("The size multiplier for the screenshots.")]
    public int SuperSize = 2;
    [Tooltip("How much time in seconds between automatic screenshots.")]
    public float ScreenshotInterval = 0.5f;

    private float _nextShot;

    private int _shotIndex;
    private const string _keyString = "ScreenshotIndex";
}
