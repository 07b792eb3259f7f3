/*
 * Places the camera for the player's wheel. It normally trails at an aspect-ratio offset that
 * widens toward a boost offset with speed. It can hand control to an intro CamSequence, then
 * blends back to following over half a second. Shake adds a vertical Perlin wobble to whatever
 * position the state produced.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public enum State
    {
        FOLLOW,
        SEQUENCE,
        TRANSITIONTOFOLLOW,
    }

    /// <summary>
    /// Values index oOffsets, oRotations and oBoostOffsets, so those arrays need at least three
    /// entries in this order.
    /// </summary>
    private enum OffsetType
    {
        SIXTEEN_BY_NINE,
        SIXTEEN_BY_TEN,
        FOUR_BY_THREE,
        COUNT,
    }

    public Player oDoomwheel;
    [Tooltip("The camera offset for different aspect ratios.")]
    public Vector3[] oOffsets;
    [Tooltip("The camera rotation for different aspect ratios.")]
    public Vector3[] oRotations;
    public Vector3[] oBoostOffsets;

    [Tooltip("The camera sequence to play when starting a level.")]
    public CamSequence oSequenceIntro;

    public float BottomEdge = -5f;
    private const float SmoothTime = 0.05f;
    private const float TransitionTime = 0.5f;
    private float _transitionStart;

    private Vector3 _zoomVelocity;
    private Quaternion _rotation;
   
    private float _shakeEndTime;
    private float _shakeStartTime;
    private float _shakeMagnitude;
    /// <summary>
    /// Random point along the noise so each shake wobbles differently.
    /// </summary>
    private float _shakeRandomStart;
    const float _maxShake = 0.15f;

    private OffsetType _offsetType;
    public State _state = State.FOLLOW;

    [Tooltip("The speed at which to rotate the skybox.")]
    public float SkyboxSpeed = 1f;

    public State state
    {
        get { return _state; }
    }

    void Start()
    {
        Reset();
    }

    void OnDestroy()
    {
        DebugLog("CameraController is destroyed!");
    }

    private void Reset()
    {
        _zoomVelocity = Vector3.zero;
        _state = State.FOLLOW;
        // Below 1.5 stays 4:3. From 1.5 up to 1.65 is 16:10 (1.6). At 1.65 and above is 16:9
        // (about 1.78).
        _offsetType = OffsetType.FOUR_BY_THREE;

        // automatic offset type
        if (Device.aspectRatio >= 1.5f)
        {
            _offsetType = OffsetType.SIXTEEN_BY_TEN;
        }
        if (Device.aspectRatio >= 1.65f) //16:9
        {
            _offsetType = OffsetType.SIXTEEN_BY_NINE;
        }

        _rotation = Quaternion.Euler(oRotations[(int)_offsetType]);
    }

    public void SetTarget(Player target)
    {
        oDoomwheel = target;
        Reset();
    }

    void LateUpdate()
    {
        Skybox skybox = GetComponent<Skybox>();

        if (skybox != null)
        {
            if (skybox.material != null)
            {
                if (oDoomwheel != null && !oDoomwheel.IsDead)
                {
                    skybox.material.SetFloat("_Rotation", Time.time * SkyboxSpeed);
                }
            }
        }

        if (oDoomwheel != null)
        {
            if (_state == State.FOLLOW)
            {
                transform.position = GetFollowPos();
                transform.rotation = _rotation;
            }
            else if (_state == State.SEQUENCE)
            {
                // The state leaves SEQUENCE only after the sequence stops itself, and the blend
                // timer starts from that frame.
                if (!oSequenceIntro.IsPlaying)
                {
                    DebugLog("Current sequence is no longer playing, transition to follow!");
                    _state = State.TRANSITIONTOFOLLOW;
                    _transitionStart = Time.time;
                }
                else
                {
                    DebugLog("Current sequence is playing!");
                }
            }
            else if (_state == State.TRANSITIONTOFOLLOW)
            {
                float endTime = oSequenceIntro.MaxTime;
                if (Time.time >= _transitionStart + TransitionTime)
                {
                    DebugLog("Switch to follow!");
                    _state = State.FOLLOW;
                }
                else
                {
                    DebugLog("Transitioning to follow!");

                    // slerp seq end cam and desired cam results                    
                    float t = (Time.time - _transitionStart) / TransitionTime;
                    // Both ends are rebuilt each frame: the sequence's final pose relative to the
                    // wheel, and the live follow position. The blend therefore tracks the moving
                    // wheel; 0.25 seconds in, t is 0.5.
                    Vector3 curPos = oSequenceIntro.GetPosAtTime(endTime) + oDoomwheel.transform.position;
                    Vector3 desPos = GetFollowPos();
                    Quaternion curRot = oSequenceIntro.GetRotAtTime(endTime);

                    transform.position = Vector3.Lerp(curPos, desPos, t);
                    transform.rotation = Quaternion.Slerp(curRot, _rotation, t);
                }
            }

            // shake
            if (Time.timeScale > 0 && Time.time < _shakeEndTime)
            {
                // Runs after the state has placed the camera, so it offsets only this frame's
                // position; paused time skips it.
                ApplyShake();
            }
        }
    }

    Vector3 GetFollowPos()
    {
        Vector3 zoomStart = oOffsets[(int)_offsetType];
        Vector3 zoomEnd = oBoostOffsets[(int)_offsetType];
        // For example, velocity 15 between 10 and 20 gives 0.5. Vector3.Lerp clamps the fraction
        // to 0 to 1.
        float percentage = (oDoomwheel.GetCurrentVelocity() - oDoomwheel.MinVelocity) / (oDoomwheel.MaxVelocity - oDoomwheel.MinVelocity);

        Vector3 zoomOffset = Vector3.Lerp(zoomStart, zoomEnd, percentage);

        Vector3 diff = transform.position - oDoomwheel.gameObject.transform.position;
        // Smooths from the camera's current offset toward the target, carrying speed in
        // _zoomVelocity between frames.
        Vector3 newOffset = Vector3.SmoothDamp(diff, zoomOffset, ref _zoomVelocity, SmoothTime);
        var destination = oDoomwheel.gameObject.transform.position + newOffset;
        // Keeps the camera at least 4 units high.
        destination.y = Mathf.Max(destination.y, 4);

        return destination;
    }

    public void PlayIntroSequence()
    {
        DebugLog("PlayIntroSequence!");
        _state = State.SEQUENCE;
        oSequenceIntro.oTarget = oDoomwheel.oVisuals.transform;
        oSequenceIntro.oCamera = transform;
        oSequenceIntro.PlaySequence();
    }

    public bool IsIntroPlaying()
    {
        return _state == State.SEQUENCE && oSequenceIntro.IsPlaying;
    }

    private void ApplyShake()
    {
        float period = 1f;
        Vector3 basePos = transform.position;
        float currentTime = Time.time - _shakeStartTime;
        float timePercent = currentTime / (_shakeEndTime - _shakeStartTime);
        // Full strength for the first half, then a linear fade to zero; at 75% through, strength
        // is 0.5.
        float shakeMagnitude = 1f - Mathf.Clamp(2 * timePercent - 1f, 0f, 1f); // fade out
        float shakeTimePerlin = _shakeRandomStart + (period * timePercent);
        // Noise in 0 to 1 is remapped to -1 to 1, scaled, then capped at 0.15 units either way.
        float shakePerlin = (Mathf.PerlinNoise(0f, shakeTimePerlin) * 2f) - 1f;
        shakePerlin *= _shakeMagnitude * shakeMagnitude;
        if (Mathf.Abs(shakePerlin) > _maxShake)
        {
            shakePerlin = Mathf.Sign(shakePerlin) * _maxShake;
        }
        float x = 0;
        float z = 0;

        Vector3 offset = new Vector3(x, shakePerlin, z);
        transform.position = basePos + offset;
    }

    public void CameraShake(float duration, float magnitude)
    {
        // A shake during another restarts the timer with the new duration and adds half the new
        // magnitude; 0.2 over an active 0.1 gives 0.2.
        if (Time.time > _shakeEndTime)
        {
            _shakeStartTime = Time.time;
            _shakeEndTime = Time.time + duration;
            _shakeMagnitude = magnitude;
            _shakeRandomStart = Random.Range(-1000f, 1000f);
        }
        else // Merge shakes
        {
            _shakeStartTime = Time.time;
            _shakeMagnitude += magnitude * 0.5f;
            _shakeEndTime = Time.time + duration;
            _shakeRandomStart = Random.Range(-1000f, 1000f);
        }
    }

    // debug
    private void DebugLog(string message)
    {
    }
}
