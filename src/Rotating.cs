/*
 * Turns the object once per Duration seconds, replacing only the x Euler angle and keeping the y
 * and z it started with.
 */
using UnityEngine;

// Simple class that applies a continuous rotation around the local x-axis

public class Rotating : MonoBehaviour
{
    [Tooltip("The duration of the rotation (in seconds)")]
    public float Duration = 1f;

    [Tooltip("The direction of the rotation (clockwise or counter-clockwise)")]
    public bool Clockwise = true;

    private Vector3 _original;
    private float _angle;

    // Use this for initialization
    void Start()
    {
        _original = transform.localRotation.eulerAngles;
        _angle = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Clockwise gives a negative step; for example, Duration 2 turns 180 degrees per second.
        float direction = Clockwise ? -1 : 1;

        Vector3 rot = _original;
        _angle += Time.deltaTime * direction * (360f / Duration);
        // Keeps the accumulated angle within 0 to 360 so it does not grow without bound.
        if (_angle > 360)
        {
            _angle -= 360;
        }
        else if (_angle < 0)
        {
            _angle += 360;
        }

        rot.x = _angle;

        transform.localRotation = Quaternion.Euler(rot);
    }
}
