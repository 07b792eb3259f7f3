/*
 * Hands its GameObject back to a pool once it falls too far left of or below the player, checked
 * every frame against Player.GetInstance().
 */
using UnityEngine;

public class DespawnDistance : MonoBehaviour {

    const float DespawnDistanceX = 5;
    const float DespawnDistanceY = 20;

    private ObjectPool _pool;

    public ObjectPool Pool
    {
        get { return _pool; }
        set { _pool = value; }
    }

    // If the object is wider than normal we can delay our despawn, determined by how long the enemy is
    [Tooltip("Objects despawn based on the position of their origin (usually the left edge)\nFor very long objects this can cause the object to despawn too early.\nUse this optional parameter to delay despawning (usually this is the length of the object).")]
    public float AdditionalDistance;

    /// <summary>
    /// Falls back to the main pool only when nothing was assigned before Awake; assigning Pool
    /// later replaces it.
    /// </summary>
    void Awake()
    {
        if (_pool == null)
        {
            _pool = MainObjectPool.GetInstance();
        }
    }

    void Update()
    {
        if (Player.GetInstance() != null)
        {
            // Example: with the player at x 10 and AdditionalDistance 3, this despawns once its x
            // drops below 2; vertically, it despawns once it is more than 20 below the player.
            if (this.transform.position.x < Player.GetInstance().transform.position.x - DespawnDistanceX - AdditionalDistance ||
                this.transform.position.y < Player.GetInstance().transform.position.y - DespawnDistanceY)
            {
                if (_pool != null)
                {
                    _pool.PoolObject(this.gameObject);
                }
            }
        }
    }
}
