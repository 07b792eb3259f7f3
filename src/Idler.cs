/*
 * Animator state behaviour that, after a random idle delay, fires one trigger that picks a random
 * alternate idle clip.
 */
using UnityEngine;

public class Idler : StateMachineBehaviour
{
    public int
        numClips;

    private float
        IdleDelayMin = 1,
        IdleDelayMax = 10; // how long before a new idle clip plays?

    private float
        _idleSwitchTime;        // wait until next idle switch
    private bool
        _switchPending;

    // ================================= PUBLIC ==================================

    public Idler()
    {
    }

    /// <summary>
    /// Each entry picks a new switch time 1 to 10 seconds ahead and re-arms the trigger.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // reset curtime
        _idleSwitchTime = (Time.time + UnityEngine.Random.Range(IdleDelayMin, IdleDelayMax));
        _switchPending = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (numClips > 0 && !_switchPending && Time.time >= _idleSwitchTime)
        {
            // trigger animation
            int
                rnd = UnityEngine.Random.Range(0, numClips);

            // The integer Range excludes its upper bound, so numClips 3 gives switchIdle0 to
            // switchIdle2; _switchPending then blocks further triggers until the state is entered
            // again.
            animator.SetTrigger("switchIdle" + rnd);
            _switchPending = true;
        }
    }

	// ================================ PROTECTED ================================

	// ================================= PRIVATE =================================
}
