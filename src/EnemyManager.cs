/*
 * Keeps one scene-wide registry of live enemies as a singleton; enemies add and remove themselves,
 * and a second manager destroys its own GameObject in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {

    protected EnemyManager()
    {
    }

    public static EnemyManager GetInstance()
    {
        return _instance;
    }
    protected void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        _enemies = new HashSet<Enemy>();

        _instance = this;
    }

    public void Register(Enemy e)
    {
        _enemies.Add(e);
    }
    public void Unregister(Enemy e)
    {
        _enemies.Remove(e);
    }

    /// <summary>
    /// Returns a fresh array copy, so callers can loop over it while enemies register or
    /// unregister.
    /// </summary>
    public Enemy[] GetAll()
    {
        Enemy[] ret = new Enemy[_enemies.Count];
        _enemies.CopyTo(ret);
        return ret;
    }

    static EnemyManager _instance = null;
    HashSet<Enemy> _enemies;
}
