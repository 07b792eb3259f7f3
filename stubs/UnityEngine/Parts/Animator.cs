// Stand-in for UnityEngine.Animator, AnimatorStateInfo, ScriptableObject and StateMachineBehaviour (Unity engine): parameters kept, no clips play.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }

    public class ScriptableObject : Object
    {
    }

    // The Animator here runs no state machine, so these are never called by it.
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;

        readonly HashSet<string> _triggers = new HashSet<string>();
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void SetTrigger(string name) { _triggers.Add(name); }
        public void SetFloat(string name, float value) { _floats[name] = value; }

        // Back to the default state: parameters cleared.
        public void Rebind()
        {
            _triggers.Clear();
            _floats.Clear();
        }
    }
}
