/*
 * Returns its particle effect to the main object pool once it has finished: every half second
 * after being enabled, it checks whether the system or any of its child systems is still alive.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class AutoPoolVFX : MonoBehaviour {

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        ParticleSystem ps = this.GetComponent<ParticleSystem>();
        while (ps != null)
        {
            yield return new WaitForSeconds(0.5f);
            if(!ps.IsAlive(true))
            {
                MainObjectPool.GetInstance().PoolObject(this.transform.gameObject);
            }
        }
    }
}
