/*
 * Drives a one-shot flame attack with an arched and a straight variant, each made of a GameObject
 * and a ParticleSystem. Initialize records which variants have both parts and hides them. The
 * owning Enemy then calls CheckFire each frame while idle; it fires once when the player comes
 * within range and returns the animator trigger to set. StopFire halts the particles, and Disable
 * hides everything and re-arms the attack.
 */
using UnityEngine;

public class FlameThrower : MonoBehaviour
{
    public GameObject
        ArchedFire;

    public ParticleSystem
        ArchedVfx;

    public GameObject
        StraightFire;

    public ParticleSystem
        StraightVfx;

    public float 
        TriggerDistance = 10;

    // ================================= PUBLIC ==================================

    public FlameThrower()
    {
    }

    public void Initialize()
    {
        DebugLog("Initialize");

        // A variant counts as available only when both its object and its particle system are
        // assigned; StopFire and Disable touch only available variants.
        _archedFire = ArchedVfx != null && ArchedFire != null;
        _straightFire = StraightVfx != null && StraightFire != null;
        if (_archedFire)
        {
            ArchedVfx.Stop();
            ArchedFire.SetActive(false);
        }
        if (_straightFire)
        {
            StraightVfx.Stop();
            StraightFire.SetActive(false);
        }

        _waiting = true;
    }

    public string CheckFire()
    {
        DebugLog("CheckFire");

        // returns trigger name if there is a fire
        string
            result = null;

        if (_waiting)
        {
            // test frame for fire trigger
            float
                distance = transform.position.x - Player.GetInstance().transform.position.x;

            // Distance is signed along X, so it is also below the range once the player has passed
            // this object; with TriggerDistance 10, a gap of 8 or of -3 both fire.
            if (distance < TriggerDistance)
            {
                _waiting = false;

                bool
                    curved = _archedFire;

                // With only the arched variant available, curved stays true; with both, the choice
                // is random; otherwise the straight fire is used.
                if (_archedFire && _straightFire)
                {
                    // random choice
                    curved = Random.value > 0.5f;
                }

                if (curved)
                {
                    DebugLog("Trigger flamethrower (curved)");

                    result = "CurvedFire";

                    ArchedFire.SetActive(true);
                    ArchedVfx.Play();
                }
                else
                {
                    DebugLog("Trigger flamethrower (straight)");

                    result = "Fire";

                    StraightFire.SetActive(true);
                    StraightVfx.Play();
                }
            }
        }

        return result;
    }

    public void StopFire()
    {
        DebugLog("StopFire FlameThrower");

        // Leaves _waiting false and the fire objects active, so no new fire starts until Disable
        // or Initialize re-arms it.
        if (!_waiting)
        {
            if (_archedFire)
            {
                ArchedVfx.Stop();
            }

            if (_straightFire)
            {
                StraightVfx.Stop();
            }
        }
    }

    public void Disable()
    {
        DebugLog("Disable FlameThrower");

        if (_archedFire)
        {
            ArchedVfx.Stop();
            ArchedFire.SetActive(false);
        }

        if (_straightFire)
        {
            StraightVfx.Stop();
            StraightFire.SetActive(false);
        }

        _waiting = true;
    }

	// ================================ PROTECTED ================================

	// ================================= PRIVATE =================================

    private void DebugLog(string message)
    {
    }

    private bool
        _waiting,
        _archedFire,
        _straightFire;
}
