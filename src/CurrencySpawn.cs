/*
 * Places pooled currency objects at the positions of this object's children, each child acting as
 * one spawn point. For each point it checks the ground below with Warpstone.RaycastToGround and
 * takes an object of the current currency type from the given pool. It copies the child's position
 * and rotation onto that object, then hands it the pool and the ground-following settings.
 */
using UnityEngine;

public class CurrencySpawn : MonoBehaviour, IObjectSpawner
{
    public float 
        CurrencySize;           // actual size of the currency object, used to set minimum height if FollowGround is FALSE
    public bool
        FollowGround = true;    // if FALSE, minimum height is CurrencySize

    // ================================= PUBLIC ==================================

    public CurrencySpawn()
    {
    }

    public void SpawnObjects(ObjectPool pool, bool asChildren)
    {
        string
            type = GameLogic.GetInstance().CurrencyType;

        for (int i = 0; i < transform.childCount; i++)
        {
            if (pool.IsObjectTypePooled(type))
            {
                Vector3
                    pos = transform.GetChild(i).position,
                    localPos = transform.GetChild(i).localPosition;

                Vector3
                    hitPoint = Warpstone.RaycastToGround(pos, 0.0f);

                // A point is kept when FollowGround is on, or when it sits at least CurrencySize
                // above the ground hit; with CurrencySize 0.5 and ground at y 2, a point at y 2.3
                // is skipped and one at y 2.6 is kept.
                bool
                    isValid = FollowGround || pos.y >= hitPoint.y + CurrencySize;

                if (isValid)
                {
                    GameObject
                        currency = pool.GetObjectForType(type, false);

                    // When the pool returns null, that point is skipped without a log.
                    if (currency != null)
                    {
                        currency.transform.position = pos;
                        currency.transform.rotation = transform.GetChild(i).rotation;

                        DespawnDistance
                            despawn = currency.GetComponent<DespawnDistance>();

                        if (despawn != null)
                        {
                            despawn.Pool = pool;
                        }
                        else
                        {
                            Debug.LogError("Unable to find the DespawnDistance script on " + currency.name);
                        }

                        Warpstone
                            wp = currency.GetComponent<Warpstone>();

                        if (wp != null)
                        {
                            // Passes the child's local height, so with FollowGround on the object
                            // keeps the same offset the spawn point had.
                            wp.SetDistanceFromGround(FollowGround, localPos.y);
                        }
                        else
                        {
                            Debug.LogError("Unable to find the Warpstone script on " + currency.name);
                        }
                    }
                }
            }
        }
    }

    public int GetNumSpawns()
    {
        // Counts every child, including points that SpawnObjects skips for sitting too close to
        // the ground or for getting nothing from the pool.
        return transform.childCount;
    }

	// ================================== MAIN ===================================

	// ================================ PROTECTED ================================

	// ================================= PRIVATE =================================
}
