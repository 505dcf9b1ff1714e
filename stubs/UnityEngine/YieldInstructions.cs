// Stand-in for Unity's yield instructions (YieldInstruction, Coroutine, WaitForSeconds,
// WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation): what a coroutine may yield; the engine's
// frame loop resumes the coroutine when the instruction is met.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // A finished load or unload (loads here complete at once).
    public class AsyncOperation : YieldInstruction
    {
    }

    // A running coroutine: one IEnumerator driven by the frame loop (yielding an IEnumerator starts a
    // child coroutine that this one waits for).
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Child
        }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;
        internal bool stopped;
        internal Wait wait;
        internal int yieldFrame;
        internal double resumeAt;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }
    }
}
