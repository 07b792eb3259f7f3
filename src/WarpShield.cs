/*
 * Turns scored points into a fever charge from 0 to 1. At exactly 1 the shield becomes CHARGED: it
 * shows its model, plays its loop, raises the fever level and zeroes all damage. While charged,
 * the charge drains over the fever duration and scoring adds nothing. Reaching 0 hides the model.
 * Each reset rereads upgrade counts from GameState to set the fever duration and the points
 * needed.
 */
using UnityEngine;

public class WarpShield : DoomwheelUpgrade
{
    public enum ChargeState
    {
        EMPTY,
        CHARGING,
        CHARGED,
    }

    public GameObject oRenderModel;
    public GameObject oDischargeVFX;
    public AudioSource oChargeLoop;
    
    [Range(0f, 1f)]
    private float _charge = 0f;

    private const float FeverDurationBase = 5f;
    private const float FeverCapacityBase = 1000f;

    private ChargeState _chargeState = ChargeState.EMPTY;

    /// <summary>
    /// Fever level reported through OnUpdate; it restarts at 1 on reset and rises on each move into
    /// full charge.
    /// </summary>
    private int _level = 1;
    private float _feverDuration = FeverDurationBase;
    private float _feverCapacity = FeverCapacityBase;

    public ChargeState state
    {
        get { return _chargeState; }
    }

    void Awake()
    {        
    }

    public override void OnReset()
    {
        _level = 1;
        SetCharge(0);

        int healthUpgrades = 0;
        int chargeUpgrades = 0;
        int durationUpgrades = 0;

        if (GameState.GetInstance() != null)
            GameState.GetInstance().GetUpgradeLevels(ref healthUpgrades, ref chargeUpgrades, ref durationUpgrades);

        // Increase fever duration
        float durationIncrement = 0.25f; // +0.25 sec per upgrade
        // For example, durationUpgrades 4 gives 5 + 0.25 * 4 = 6 seconds of fever.
        _feverDuration = FeverDurationBase + durationIncrement * durationUpgrades;

        // Decrease the required score for the fever
        float capacityDecrement = 20; // -20 points per upgrade
        // For example, chargeUpgrades 10 gives 1000 - 20 * 10 = 800 points to fill. OnScore divides
        // by this value.
        _feverCapacity = FeverCapacityBase - capacityDecrement * chargeUpgrades;
    }

    public override void OnDamage(ref int damage)
    {
        if (_chargeState == ChargeState.CHARGED)
        {
            damage = 0;
        }
    }

    public override void OnScore(ref int score, ref float fever)
    {
        if (_chargeState != ChargeState.CHARGED)
        {
            // For example, 50 points against 1000 adds 0.05. Clamp01 lets the total land on
            // exactly 1, which SetCharge needs before it treats the charge as full.
            float charge = Mathf.Clamp01(_charge + score / _feverCapacity);
            fever = charge;
            SetCharge(charge);
        }
    }

    public override void OnUpdate(ref float fever, ref int feverLevel, ref bool isFever)
    {
        if (_chargeState == ChargeState.CHARGED)
        {
            // The drain is the inverse of the duration, so a 5 second fever removes 0.2 per
            // second. Usually the charge overshoots below zero, which makes SetCharge play the
            // discharge effect.
            _charge -= (1.0f / _feverDuration) * Time.deltaTime;
            if (_charge <= 0)
            {
                SetCharge(0f);
            }
        }

        fever = _charge;
        isFever = _chargeState == ChargeState.CHARGED;
        feverLevel = _level;
    }

    public override void OnOverrideFever(float fever)
    {
        SetCharge(fever);
    }

    /// <summary>
    /// Picks the state purely from the new value: exactly 1 is full, exactly 0 empty, anything else
    /// charging. The old _charge is read before the new value is stored. So the level rises only
    /// when coming from below 1, and the discharge effect plays only when draining past zero.
    /// </summary>
    private void SetCharge(float charge)
    {
        if (charge == 1)
        { // Full Charge
            if (_charge < 1)
            {
                _level++;
            }
            _chargeState = ChargeState.CHARGED;
            GameLogic.GetInstance().RecordFever();
            if (oChargeLoop != null)
            {
                oChargeLoop.Play();
            }
            oRenderModel.SetActive(true);
        }
        else if (charge == 0)
        { // Empty       
            _chargeState = ChargeState.EMPTY;
            oRenderModel.SetActive(false);
            if (oChargeLoop != null)
            {
                oChargeLoop.Stop();
            }
            if (_charge < 0)
            {
                VFXUtils.PlayVFX(oDischargeVFX);
            }
        }
        else
        {
            _chargeState = ChargeState.CHARGING;
            oRenderModel.SetActive(false);
        }
        _charge = charge;
    }

    public override void OnPlayerDeath()
    {
        VFXUtils.PlayVFX(oDischargeVFX);
        oRenderModel.SetActive(false);
    }
}
