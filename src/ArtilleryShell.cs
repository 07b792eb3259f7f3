/*
 * Drops a shell once the player comes within a random horizontal range and shows a target reticule
 * until impact. On impact it plays effects, sound, a camera shake and a ground decal. Reset
 * re-randomizes the trigger distance and restores the reticule. OnImpact is reached through a
 * child's animation event.
 */
using UnityEngine;

public class ArtilleryShell : Obstacle
{
    public Animator oAnimator;
    public GameObject oReticule;
    public GameObject oVisuals;
    public GameObject oDecal;
    public TrailRenderer oTrail;
    public AudioPool oImpactPool;

    public float minDist = 60.0f;
    public float maxDist = 80.0f;

    public string ImpactVfx;

    private bool _shot;
    private float _triggerDist;

    void Update()
    {
        if (!_shot)
        {
            // Positive while the shell is still ahead of the player; the shell fires once this
            // shrinks to the trigger distance.
            float distance = (transform.position.x - Player.GetInstance().X);

            if (distance <= _triggerDist)
            {
                _shot = true;
                oAnimator.SetTrigger("DropShell");
            }
        }
    }

    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);

        if (!string.IsNullOrEmpty(vfx))
        {
            // The pooled effect is offset one unit on z and parented to the object that was hit,
            // so it moves with that object.
            GameObject impactVfx = MainObjectPool.GetInstance().GetObjectForType(vfx, false);
            Vector3 pos = this.transform.position;
            pos.z -= 1;
            impactVfx.transform.position = pos;
            impactVfx.transform.parent = other.transform;
            VFXUtils.PlayVFX(impactVfx);
        }
    }

    protected override void Reset()
    {
        // A fresh distance between minDist and maxDist is drawn on every reset, so shells do not
        // all fire at the same range.
        _triggerDist = Random.Range(minDist, maxDist);

        _shot = false;
        oAnimator.SetTrigger("Reset");
        oReticule.SetActive(true);
        if (oDecal != null)
            oDecal.SetActive(false);

        base.Reset();
    }

    public void OnImpact()
    {
        if (!string.IsNullOrEmpty(ImpactVfx))
        {
            GameObject impactVfx = MainObjectPool.GetInstance().GetObjectForType(ImpactVfx, false);
            Vector3 pos = this.transform.position;
            impactVfx.transform.position = pos;
            BoulderExplodeVFX explodeVFX = impactVfx.GetComponent<BoulderExplodeVFX>();
            if (explodeVFX != null)
            {
                explodeVFX.RefreshRockColors();
            }

            VFXUtils.PlayVFX(impactVfx);
        }

        oReticule.SetActive(false);
        GameLogic.GetInstance().GameCamera.CameraShake(0.3f, 0.2f);

        if (oImpactPool != null)
            oImpactPool.PlayRandomClip(1.0f);

        if (oDecal != null)
            oDecal.SetActive(true);
    }
}
