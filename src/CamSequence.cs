/*
 * Plays a camera move from six animation curves. Each frame it places the camera at the curve
 * position plus the target's position, with the curve rotation. Time advances by frame time scaled
 * by TimeScale until the position curves end. CameraController starts it, polls IsPlaying and
 * samples its final pose to blend back.
 */
using UnityEngine;

public class CamSequence : MonoBehaviour
{
    private float _time;
    private bool _playing;
    private float _maxTime;

    public float TimeScale = 1.0f;

    public AnimationCurve xPos;
    public AnimationCurve yPos;
    public AnimationCurve zPos;
    public AnimationCurve xRot;
    public AnimationCurve yRot;
    public AnimationCurve zRot;

    public Transform oTarget;
    public Transform oCamera;

    public float MaxTime
    {
        get { return _maxTime; }
    }

    public bool IsPlaying
    {
        get { return _playing; }
    }

    void Awake()
    {
        DebugLog("Awaken cam sequence");

        _playing = false;
        _time = 0;
        _maxTime = 0f;

        // The length comes from the last key of the position curves only, since keys are kept
        // sorted by time. Rotation keys past that point are never played.
        if (xPos.keys.Length > 0)
        {
            _maxTime = Mathf.Max(xPos.keys[xPos.keys.Length - 1].time, _maxTime);
        }
        if (yPos.keys.Length > 0)
        {
            _maxTime = Mathf.Max(yPos.keys[yPos.keys.Length - 1].time, _maxTime);
        }
        if (zPos.keys.Length > 0)
        {
            _maxTime = Mathf.Max(zPos.keys[zPos.keys.Length - 1].time, _maxTime);
        }
    }

    void OnDestroy()
    {
        DebugLog("CamSequence is destroyed!");
    }

    void Update()
    {
        if (_playing)
        {
            Vector3 wheelPos = oTarget == null ? Vector3.zero : oTarget.transform.position;
            // The pose is applied before time advances, so the first frame shows time 0. Once time
            // passes the end, playback stops without applying the final pose. TimeScale 2 plays
            // twice as fast.
            Vector3 camPos = GetPosAtTime(_time) + wheelPos;
            oCamera.transform.position = camPos;
            oCamera.transform.rotation = GetRotAtTime(_time);
            _time += Time.deltaTime * TimeScale;

            if (_time >= _maxTime)
            {
                _playing = false;
                DebugLog("End the sequence!");
            }
        }
        else
        {
            DebugLog("Sequence is not playing");
        }
    }

    public void PlaySequence()
    {
        DebugLog("Play camera sequence");
        _time = 0f;
        _playing = true;
    }

    public Vector3 GetPosAtTime(float t)
    {
        return new Vector3(xPos.Evaluate(t), yPos.Evaluate(t), zPos.Evaluate(t));
    }

    public Quaternion GetRotAtTime(float t)
    {
        return Quaternion.Euler(xRot.Evaluate(t), yRot.Evaluate(t), zRot.Evaluate(t));
    }

    // debug
    private void DebugLog(string message)
    {
    }
}
