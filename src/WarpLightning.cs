/*
 * Charges a lightning strike on a timer and spends it on the first nearby falling enemy it finds.
 * The state cycles EMPTY, CHARGING, CHARGED, then returns to EMPTY on a strike, reset, death, or
 * every frame the frontend shows. An empty charge waits emptyTime before a standardChargeTime
 * charge. While the linked WarpShield is charged, it instead restarts at once with
 * feverChargeTime.
 */
using UnityEngine;
using DigitalRuby.ThunderAndLightning;

public class WarpLightning : DoomwheelUpgrade
{
    /// <summary>
    /// Seconds from the start of a charge until it is ready: the normal time, and the short one
    /// used while the shield is charged.
    /// </summary>
    private static float standardChargeTime = 2f;
    private static float feverChargeTime = 0.25f;

    public LightningBoltPrefabScript oLightning;
    public ParticleSystem oChargeSpark;
    public ParticleSystem oChargeArc;
    public WarpShield oWarpShield;
    public AudioPool oSfxLightning;

    public float emptyTime = 10f;
    public float minDist = 1;
    public float maxDist = 10f;
    public float maxAngle = 45f;

    /// <summary>
    /// Time.time at which the current phase ends: the cooldown end while EMPTY, the ready time
    /// while CHARGING.
    /// </summary>
    private float _nextCharge;

    private ChargeState _chargeState;

    /// <summary>
    /// Starting empty means the first standard charge begins emptyTime seconds after start.
    /// </summary>
    private void Start()
    {
        Discharge();
    }

    public override void OnReset()
    {
        Discharge();
    }

    void Update()
    {
        // ignore Update during frontend
        if (UIController.GetInstance() != null && UIController.GetInstance().InFrontend())
        {
            Discharge();
            return;
        }

        // Checked before the cooldown test so a charged shield wins. Once this sets CHARGING, the
        // cooldown branch below cannot also fire this frame.
        if ((oWarpShield != null) && (oWarpShield.state == WarpShield.ChargeState.CHARGED) && (_chargeState == ChargeState.EMPTY))
        {
            BeginCharge(feverChargeTime);
        }

        if (_chargeState == ChargeState.EMPTY && Time.time >= _nextCharge)
        {
            BeginCharge(standardChargeTime);
        }

        if (_chargeState == ChargeState.CHARGING && Time.time >= _nextCharge)
        {
            FullyCharge();
        }

        // While charged, enemies are scanned in list order each frame and only the first match is
        // struck.
        if (_chargeState == ChargeState.CHARGED)
        {
            Enemy[] allEnemies = EnemyManager.GetInstance().GetAll();
            for (int i = 0; i < allEnemies.Length; i++)
            {
                // Only enemies that are alive are considered as targets.
                if (!allEnemies[i].IsAlive())
                {
                    continue;
                }

                float dist = Vector3.Distance(allEnemies[i].transform.position, transform.position);
                if (dist >= minDist && dist <= maxDist)
                {
                    Vector3 enemyDir = allEnemies[i].transform.position - transform.position;

                    Vector3 enemyVec = (allEnemies[i].transform.position - transform.position);
                    Vector3 enemyVelo = allEnemies[i].velocity;
                    float angle = Vector3.Angle(enemyVec, transform.right);
                    // With defaults, an enemy 3 units to the right and 2.5 up is 3.9 away and 39.8
                    // degrees off the right axis. It qualifies if its velocity y is below -0.25.
                    if (Mathf.Abs(angle) <= maxAngle && enemyVelo.y < -0.25f && enemyDir.y >= 2f) // only fire if the enemy is falling. 
                    {
                        oLightning.Destination = allEnemies[i].gameObject;
                        oLightning.Trigger();
                        allEnemies[i].OnLightning();
                        // Sparks
                        GameObject sparkObject = MainObjectPool.GetInstance().GetObjectForType("Sparks",false);
                        sparkObject.transform.position = allEnemies[i].transform.position;
                        sparkObject.transform.parent = allEnemies[i].transform.parent;
                        VFXUtils.PlayVFX(sparkObject);
                        oChargeSpark.Play();
                        oSfxLightning.PlayRandomClip(1.0f);
                        if (allEnemies[i].oDeadPool != null)
                        {
                            allEnemies[i].oDeadPool.PlayRandomClip(1.0f);
                        }
                        // This restarts the emptyTime cooldown, so with defaults the next strike
                        // is at least 12 seconds away. If the shield is charged, the next strike
                        // is only a 0.25 second charge away.
                        Discharge();
                        break;
                    }
                }
            }
        }
    }

    private void Discharge()
    {
        _chargeState = ChargeState.EMPTY;
        _nextCharge = Time.time + emptyTime;

        if (oChargeArc != null)
            oChargeArc.Stop();
    }

    private void FullyCharge()
    {
        _chargeState = ChargeState.CHARGED;

        if (oChargeSpark != null)
            oChargeSpark.Play();

        if (oChargeArc != null)
            oChargeArc.Play();
    }    

    private void BeginCharge(float time)
    {
        _chargeState = ChargeState.CHARGING;
        _nextCharge = Time.time + time;

        if (oChargeSpark != null)
            oChargeSpark.Play();

        if (oChargeArc != null)
            oChargeArc.Play();
    }

    public override void OnPlayerDeath()
    {
        Discharge();
    }

    private enum ChargeState
    {
        EMPTY,
        CHARGING,
        CHARGED,
    }
}
