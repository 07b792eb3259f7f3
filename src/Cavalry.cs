/*
 * Moves a rider forward at a speed fixed at Start, with Speed varied by up to ±SpeedVariance of
 * itself; for example, 10 with 0.1 gives 9 to 11. After Prime, the next update skips the y
 * adjustment. Later, when x falls behind the last position, y is passed through
 * Utils.MoveTowardsTarget.
 */
using UnityEngine;

public class Cavalry : MonoBehaviour
{
    public float Speed = 10;
    [Range(0.0f, 1.0f)]
    public float SpeedVariance = 0.1f;

    private float _speed;
    private bool _primed;
    private Vector3 _lastPos;

    private void Start()
    {
        _speed = Speed + (Speed * Random.Range(-SpeedVariance, SpeedVariance));
    }

    public void Prime()
    {
        _primed = false;
    }

    public void UpdatePosition(ref Vector3 position)
    {
        position.x += _speed * Time.deltaTime;

        if (_primed)
        {
            if (_lastPos.x > position.x)
            {
                position.y = Utils.MoveTowardsTarget(_lastPos.y, position.y, 3.0f, false);
            }
        }
        else
            _primed = true;

        _lastPos = position;
    }
}
