/*
 * An Enemy that spins its rotor models every frame and plays a smoke effect once it is hit. The
 * rotors turn before Enemy.Update runs, in every state. The smoke is stopped after Enemy.Start,
 * started after Enemy.OnWheelSmash puts the enemy into its stick state, and stopped again when the
 * enemy is disabled.
 */
using UnityEngine;

public class Gyrocopter : Enemy
{
    public GameObject
        oBigRotor,          // blades to spin while flying
        oSmallRotor,
        oTailRotor;

    public ParticleSystem
        oDeathSmoke;        // debris falling

	// ================================= PUBLIC ==================================

    public Gyrocopter()
    {
    }

	// ================================== MAIN ===================================

    protected override void Update()
    {
        // spin the rotor
        if (oBigRotor != null)
        {
            Vector3
                euler = oBigRotor.transform.localRotation.eulerAngles;

            // Four turns a second, which is 1440 degrees per second about local Y; the small rotor
            // turns twice a second.
            euler.y += 360.0f * 4.0f * Time.deltaTime;

            oBigRotor.transform.localRotation = Quaternion.Euler(euler);
        }
        if (oSmallRotor != null)
        {
            Vector3
                euler = oSmallRotor.transform.localRotation.eulerAngles;

            euler.y += 360.0f * 2.0f * Time.deltaTime;

            oSmallRotor.transform.localRotation = Quaternion.Euler(euler);
        }
        if (oTailRotor != null)
        {
            Vector3
                euler = oTailRotor.transform.localRotation.eulerAngles;

            // Minus eight turns a second, which is -2880 degrees per second about local X, so the
            // tail rotor spins the other way and fastest of all.
            euler.x += 360.0f * -2.0f * 4.0f * Time.deltaTime;

            oTailRotor.transform.localRotation = Quaternion.Euler(euler);
        }

        base.Update();
    }

	// ================================ PROTECTED ================================

    protected override void Start()
    {
        base.Start();

        oDeathSmoke.Stop();
    }

    public override void OnWheelSmash(Transform smasher, bool player)
    {
        base.OnWheelSmash(smasher, player);

        oDeathSmoke.Play();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        oDeathSmoke.Stop();
    }

	// ================================= PRIVATE =================================
}
