/*
 * Hides part of the giant once it is down to its last hit point, and shows all its listed parts
 * again whenever it is enabled. Update lets Enemy.Update run first and then reads the state that
 * call left behind. OnEnable lets Enemy.OnEnable reset hit points and state before re-showing the
 * renderers, so a reused giant comes back whole.
 */
using UnityEngine;

public class BoneGiant : Enemy
{
    public Renderer[] 
        oLegParts;          // left leg parts to disable
    public Renderer
        oLeftSword,         // left sword
        oRightSword,        // right sword
        oLeftArm,           // left arm with shield
        oRightArm,          // right arm
        oHead;              // main body without left leg

	// ================================= PUBLIC ==================================

    public BoneGiant()
    {
    }

    public override void OnStickEnd()
    {
        base.OnStickEnd();
    }

	// ================================== MAIN ===================================

    protected override void Update()
    {
        base.Update();

        if (_state == State.LAND || _state == State.SKID)
        {
            // Enemy.OnStickEnd lowers _curHP by one per hit, so with HP 2 the first hit leaves 1
            // and the leg parts and left sword hide once it lands; this runs again each frame
            // while skidding.
            if (_curHP == 1)
            {
                // put in degraded mode
                for (int i = 0; i < oLegParts.Length; i++ )
                {
                    oLegParts[i].gameObject.SetActive(false);
                }
                oLeftSword.gameObject.SetActive(false);
            }
        }
    }

	// ================================ PROTECTED ================================

    protected override void OnEnable()
    {
        base.OnEnable();

        for (int i = 0; i < oLegParts.Length; i++)
        {
            oLegParts[i].gameObject.SetActive(true);
        }
        oLeftArm.gameObject.SetActive(true);
        oLeftSword.gameObject.SetActive(true);
        oRightArm.gameObject.SetActive(true);
        oRightSword.gameObject.SetActive(true);
        oHead.gameObject.SetActive(true);
    }

	// ================================= PRIVATE =================================

}
