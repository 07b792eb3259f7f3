// Stand-in for UnityEngine.YieldInstruction, WaitForSeconds, Coroutine and AsyncOperation (Unity engine): coroutines stepped once a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Scaled game time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Finished at once: nothing loads in the background here.
    public class AsyncOperation : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        readonly MonoBehaviour _owner;
        readonly IEnumerator _routine;
        bool _done;
        int _frame;
        float _resumeAt;

        Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _routine = routine; }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started" + (routine == null ? ": routine is null" : " because the game object '" + owner.name + "' is inactive!"));
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            if (c.Step()) running.Add(c);
            return c;
        }

        bool Step()
        {
            _frame = Time.frameCount;
            try { _done = !_routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); _done = true; }
            // Only a WaitForSeconds delays the next step; any other yielded value, a nested
            // Coroutine included, resumes on the next frame, unlike Unity, which waits for a
            // yielded coroutine to finish.
            WaitForSeconds wait = _done ? null : _routine.Current as WaitForSeconds;
            if (wait != null) _resumeAt = Time.time + wait.seconds;
            return !_done;
        }

        // Once a frame, after Update: each waiting coroutine whose wait is over (null: the next frame) goes on.
        internal static void RunAll()
        {
            foreach (Coroutine c in running.ToArray())
                if (!c._done && c._frame != Time.frameCount && !(c._routine.Current is WaitForSeconds && Time.time < c._resumeAt)) c.Step();
            running.RemoveAll(c => c._done);
        }

        internal static void StopAll(Component owner)
        {
            foreach (Coroutine c in running) if (ReferenceEquals(c._owner, owner)) c._done = true;
        }
    }
}
