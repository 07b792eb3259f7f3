/*
 * Turns the incoming position into a flying height: Altitude plus an optional sine bob, measured
 * from the incoming y when KeepDistanceFromGround is set. After Prime, or while x stays the same,
 * y snaps to the target; otherwise it goes through Utils.MoveTowardsTarget from the last y.
 */
using UnityEngine;

public class Flyer : MonoBehaviour
{
    [Tooltip("The altitude of the flyer above the ground.")]
    public float Altitude;

    [Tooltip("If true the flyer will always be at y=Altitude from the ground regardless of the profile of the ground.")]
    public bool KeepDistanceFromGround = true;

    [Tooltip("If true the flyer will adjust its altitude to never hit the ground.")]
    public bool AlwaysAboveGround = true;

    [Tooltip("The amplitude of the vertical motion (if any) above and below the desired altitude.")]
    public float Amplitude;

    [Tooltip("The time it takes the vertical motion (if any) to loop around (in seconds).")]
    public float LoopTime;

    private bool _primed;
    private Vector3 _lastPos;

    public void Prime()
    {
        _primed = false;
    }

    public void UpdatePosition(ref Vector3 position)
    {
        float newAltitude = Altitude;
        // apply vertical change over time if applicable
        if (Amplitude != 0 && LoopTime > 0.0f)
        {
            // One full bob cycle takes LoopTime seconds. With Altitude 3, Amplitude 1 and LoopTime
            // 4, the target is 4 at t = 1 s, and an incoming y of 2 raises it to 6.
            float altChange = Mathf.Sin(Mathf.PI * 2.0f * Time.time / LoopTime);
            newAltitude += altChange * Amplitude;
        }

        if (KeepDistanceFromGround)
        {
            newAltitude += position.y;
        }

        // The incoming y is treated as the floor, so a downward bob never sinks below it.
        if (AlwaysAboveGround && newAltitude < position.y)
        {
            newAltitude = position.y;
        }

        if (_primed && _lastPos.x != position.x)
            position.y = Utils.MoveTowardsTarget(_lastPos.y, newAltitude, 0.5f, false);
        else
        {
            position.y = newAltitude;
            _primed = true;
        }

        _lastPos = position;
    }
}
