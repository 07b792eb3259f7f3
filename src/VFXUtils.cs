/*
 * Restarts a particle effect by toggling its GameObject off and on before Play, or stops it; both
 * need a ParticleSystem on that object.
 */
using UnityEngine;

public class VFXUtils
{
    public static void PlayVFX(GameObject vfx)
    {
        vfx.SetActive(false);
        vfx.SetActive(true);

        vfx.GetComponent<ParticleSystem>().Play();
    }

    public static void StopVFX(GameObject vfx)
    {
        vfx.GetComponent<ParticleSystem>().Stop();
    }
}
