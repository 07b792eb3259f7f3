/*
 * Collectible that spins about y and can hug the ground at a set height. When it touches an object
 * tagged Player, it plays an escalating pickup sound and spawns a pooled pickup effect. It then
 * adds one currency to both GameLogic and GameState and returns itself to its despawn pool.
 */
using UnityEngine;

public class Warpstone : MonoBehaviour
{
    public AudioClip[] Pickup;
    public string ImpactVFX = "Pickup-warpstone";

    const float AngularVelocity = 360;

    private ObjectPool _pool = null;
    /// <summary>
    /// Shared by every warpstone so a quick run of pickups climbs through the Pickup clips.
    /// </summary>
    private static int _collectionExcitement = 0;
    private static float _lastPickupTime = 0;
    private const float _excitementDuration = 1.0f; // seconds    

    private bool _followGround = false;
    private float _distanceToGround = 0.0f;

    void Start()
    {
        DespawnDistance despawnDist = GetComponent<DespawnDistance>();
        if (despawnDist != null)
        {
            _pool = despawnDist.Pool;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // A gap over one second restarts the run. For example, with three clips, pickups 0.4
            // seconds apart play clips 0, 1, 2, then 0 again.
            if (Time.time > _lastPickupTime + _excitementDuration)
            {
                _collectionExcitement = 0;
            }
            if (_collectionExcitement < Pickup.Length)
            {
                SoundManager.PlaySfx(Pickup[_collectionExcitement], 0.2f);
            }
            _collectionExcitement++;
            if (_collectionExcitement >= Pickup.Length)
            {
                _collectionExcitement = 0;
            }
            _lastPickupTime = Time.time;

            if (!string.IsNullOrEmpty(ImpactVFX))
            {
                GameObject effect = MainObjectPool.GetInstance().GetObjectForType(ImpactVFX,false);
                Vector3 pos = transform.position;
                pos.z -= 0.5f; // move in front of Wheel
                effect.transform.position = pos;
                // Parenting to the player keeps the effect on the wheel as it moves.
                effect.transform.parent = other.transform;
                VFXUtils.PlayVFX(effect);
            }

            GameLogic.GetInstance().AddCurrency(1);
            GameState.GetInstance().AddCurrency(1);
            // Without a DespawnDistance component the stone is not pooled and stays active after
            // pickup.
            if (_pool != null)
            {
                _pool.PoolObject(gameObject);
            }
        }
    }

    protected void Update()
    {
        Vector3 rot = transform.localRotation.eulerAngles;
        rot.y += Time.deltaTime * AngularVelocity;
        transform.localRotation = Quaternion.Euler(rot);

        if (_followGround)
        {
            Vector3 pos = transform.position;
            pos = RaycastToGround(pos, _distanceToGround);
            transform.position = pos;
        }
    }

    /// <summary>
    /// Probes from 30 units above over 60 units on the Ground layer. A hit returns the ground point
    /// raised by distanceToGround. A miss returns the input with y set to 0, ignoring the offset.
    /// </summary>
    public static Vector3 RaycastToGround(Vector3 inPos, float distanceToGround)
    {
        RaycastHit hit;
        int mask = LayerMask.GetMask("Ground");
        Vector3 pos = inPos;
        if (Physics.Raycast(pos + (Vector3.up * 30), -Vector3.up, out hit, 60, mask)) // Our raycast has succeeded
        {
            pos = hit.point;
            pos.y += distanceToGround;

        }
        else // fall back
        {
            pos.y = 0;
        }
        return pos;
    }

    /// <summary>
    /// Ground following stays off until this is called; the distance is used by every later Update.
    /// </summary>
    public void SetDistanceFromGround(bool follow, float distance)
    {
        _followGround = follow;
        _distanceToGround = distance;
    }
}
