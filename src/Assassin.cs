/*
 * Waits until the player is within TriggerDistance on x, then applies the Jump force once to the
 * parent's Rigidbody. The distance goes negative once the player passes, which also triggers the
 * jump.
 */
using UnityEngine;

public class Assassin : Enemy
{
    public float TriggerDistance = 5.0f;
    public Vector3 Jump = Vector3.up;

    private bool _waiting;

    protected override void Start()
    {
        base.Start();

        _waiting = true;
    }

    protected override void Update()
    {
        base.Update();
        if (_waiting)
        {
            float distance = (transform.position.x - Player.GetInstance().transform.position.x);

            if (distance < TriggerDistance)
            {
                Debug.Log("Launch Assassin");
                _waiting = false;
                Rigidbody body = transform.parent.GetComponent<Rigidbody>();
                body.AddForce(Jump);
            }
        }
    }
}
