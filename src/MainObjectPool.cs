/*
 * Makes one ObjectPool globally reachable through GetInstance and keeps its containerObject across
 * scene loads; a later duplicate destroys its own GameObject.
 */
using UnityEngine;

public class MainObjectPool : ObjectPool {

    // Instance

    private static ObjectPool _instance = null;

    protected MainObjectPool()
    {
    }

    public static ObjectPool GetInstance()
    {
        return _instance;
    }

    protected override void Awake()
    {
        base.Awake();
        GameObject.DontDestroyOnLoad(containerObject);

        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
    }
}
