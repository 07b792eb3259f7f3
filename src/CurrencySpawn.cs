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
                bool
                    isValid = true;

                Vector3
                    pos = transform.GetChild(i).position,
                    localPos = transform.GetChild(i).localPosition;

                Vector3
                    hitPoint = Warpstone.RaycastToGround(pos, 0.0f);

                isValid = FollowGround || pos.y >= hitPoint.y + CurrencySize;

                if (isValid)
                {
                    GameObject
                        ps = pool.GetObjectForType(type, false);

                    if (ps != null)
                    {
                        ps.transform.position = pos;
                        ps.transform.rotation = transform.GetChild(i).rotation;

                        DespawnDistance
                            despawn = ps.GetComponent<DespawnDistance>();

                        if (despawn != null)
                        {
                            despawn.Pool = pool;
                        }
                        else
                        {
                            Debug.LogError("Unable to find the DespawnDistance script on " + ps.name);
                        }

                        Warpstone
                            wp = ps.GetComponent<Warpstone>();

                        if (wp != null)
                        {
                            wp.SetDistanceFromGround(FollowGround, localPos.y);
                        }
                        else
                        {
                            Debug.LogError("Unable to find the Warpstone script on " + ps.name);
                        }
                    }
                }
            }
        }
    }

    public int GetNumSpawns()
    {
        return transform.childCount;
    }

	// ================================== MAIN ===================================

	// ================================ PROTECTED ================================

	// ================================= PRIVATE =================================
}
