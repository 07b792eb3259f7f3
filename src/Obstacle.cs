/*
 * Breakable hazard: a player or Enemy-tagged object entering its trigger swaps the intact model
 * for the broken one and flings the pieces, with optional pooled VFX and sound; a player also
 * takes Damage and gets a camera shake. Awake snapshots the pieces' poses so Reset, which also
 * runs on each enable, can rebuild the obstacle for reuse.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

    public int Damage;
    public GameObject Intact, Destroyed;
    public Transform oVfxOrigin;
    public string vfx;
    public AudioClip sfx;

    protected bool isDestroyed;
    public bool Explode = true;

    public Vector3 DestructionDirection = Vector3.right;

    /// <summary>
    /// Local poses of the child rigidbodies, in the order GetComponentsInChildren returned them in
    /// Awake.
    /// </summary>
    private Vector3[] savedPositions;
    private Quaternion[] savedRotations;

	private void Awake(){

        // Includes inactive children so the pieces under a hidden Destroyed object are captured
        // too.
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>(true);
        savedPositions = new Vector3[bodies.Length];
        savedRotations = new Quaternion[bodies.Length];

        for (int i = 0; i < bodies.Length; i++){
            savedPositions[i] = bodies[i].transform.localPosition;
            savedRotations[i] = bodies[i].transform.localRotation;
        }

        Reset();
    }

    protected virtual void OnTriggerEnter(Collider other){
        if (isDestroyed) { return; }
        if (other.tag == "Player") {
            Player.GetInstance().AddDamage(Damage);
            // Damage is clamped to 50..250 and divided by 200, and Lerp clamps its factor to 0..1,
            // so Damage 100 gives 0.5, a 0.2 s shake of 0.125, while anything from 200 up gives
            // the maximum.
            float damageFactor = Mathf.Clamp((float)Damage, 50, 250) / 200;
            float duration = Mathf.Lerp(0.1f, 0.3f, damageFactor);
            float amount = Mathf.Lerp(0.05f, 0.2f, damageFactor);
            GameLogic.GetInstance().GameCamera.CameraShake(duration, amount);
            Destroy();
        } else if (other.tag.StartsWith("Enemy")) {
            Destroy();
        }
    }

    protected virtual void Destroy(){

        if (Intact != null) { Intact.SetActive(false); }
        if (Destroyed != null) { Destroyed.SetActive(true); }

        // Runs after Destroyed is activated, so its pieces are found even though inactive children
        // are skipped here.
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
        foreach(Rigidbody r in bodies){
            r.isKinematic = false;
            r.velocity = DestructionDirection * Random.Range(15f, 50);
            if (Explode) {
                r.velocity += Vector3.up * Random.Range(10f, 35);
            }
            r.AddTorque(new Vector3(0, 0, -100));
        }

        if (!string.IsNullOrEmpty(vfx)){
            GameObject vfxObj = MainObjectPool.GetInstance().GetObjectForType(vfx, false);
            if (oVfxOrigin != null) {
                vfxObj.transform.position = oVfxOrigin.position;
            } else {
                vfxObj.transform.position = transform.position;
            }
            VFXUtils.PlayVFX(vfxObj);
        }
        if (sfx != null) {
            SoundManager.PlaySfx(sfx, 1f);
        }

        // Makes later trigger entries return early until Reset clears it.
        isDestroyed = true;
    }

    protected virtual void Reset(){

        // Pairs bodies with saved poses by index, so the same children must come back in the same
        // order as in Awake.
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < bodies.Length; i++){
            bodies[i].isKinematic = true;
            bodies[i].transform.localPosition = savedPositions[i];
            bodies[i].transform.localRotation = savedRotations[i];
        }

        if (Intact != null) { Intact.SetActive(true); }
        if (Destroyed != null) { Destroyed.SetActive(false); }

        isDestroyed = false;
    }

	private void OnEnable(){
        Reset();
    }

}
