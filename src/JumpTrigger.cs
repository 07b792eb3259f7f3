/*
 * Animator state behaviour that, when its state ends, calls ApplyVelocity on the Jumper found on
 * the animator's parent transform.
 */
using UnityEngine;

public class JumpTrigger : StateMachineBehaviour
{
    // ================================= PUBLIC ==================================

    public JumpTrigger()
    {
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // find the Jumper script--it should be on the PARENT of the animator
        Jumper
            jumper = animator.transform.parent.GetComponent<Jumper>();

        // A missing Jumper is only logged, and then nothing is applied when the state is left.
        if (jumper != null)
        {
            jumper.ApplyVelocity();
        }
        else
        {
            Debug.LogError("JumpTrigger requires a parent object with the Jumper script attached!");
        }
    }

	// ================================ PROTECTED ================================

	// ================================= PRIVATE =================================
}
