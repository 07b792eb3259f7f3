/*
 * Jump zeroes the velocity and fires the animation trigger. ApplyVelocity then sets the launch
 * impulse, and UpdatePosition integrates it each frame.
 */
using UnityEngine;

public class Jumper : MonoBehaviour
{
    [Tooltip("The distance at which to trigger the jump (including anticipation).")]
    public float TriggerDistance = 10.0f;
    public Vector2 Impulse = new Vector2(-20.0f, 16.0f);
    public float Gravity = 32.0f;

    protected Animator _animator;
    private Vector2 _velocity;

    private void Start()
    {
        _animator = GetComponentInChildren<Animator>();
    }

    public void UpdatePosition(ref Vector3 position)
    {
        position.x += _velocity.x * Time.deltaTime;
        position.y += _velocity.y * Time.deltaTime;

        // Gravity acts only while there is horizontal motion; with Impulse (-20, 16) and Gravity
        // 32, the rise stops after 0.5 s.
        if (_velocity.x != 0)
            _velocity.y -= Gravity * Time.deltaTime;
    }

    public void Jump()
    {
        _velocity = Vector2.zero;
        if (_animator != null)
        {
            _animator.SetTrigger("Jump");
        }
    }

    public void ApplyVelocity()
    {
        _velocity = Impulse;
    }
}
