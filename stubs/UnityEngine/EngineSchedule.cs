// Stand-in machinery (not part of Unity's API): the engine's coroutine scheduler and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        private sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public bool cancelled;
        }

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invocations = new List<Invocation>();

        private static void ClearSchedules()
        {
            foreach (Coroutine c in coroutines)
            {
                c.stopped = true;
            }
            coroutines.Clear();
            foreach (Invocation i in invocations)
            {
                i.cancelled = true;
            }
            invocations.Clear();
            pendingDestroys.Clear();
        }

        // ----- coroutines -----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            GameObject g = owner.go;
            if (g == null || owner.destroyed || !g.inScene || !g.activeInHierarchy || g.beingDestroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (g != null ? g.name : "") + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static Coroutine StartCoroutineByName(MonoBehaviour owner, string methodName, object value, bool hasValue)
        {
            MethodInfo m = hasValue ? FindMethod(owner.GetType(), methodName, 1) : null;
            if (m == null)
            {
                m = FindMethod(owner.GetType(), methodName, 0);
            }
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(owner, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
            return StartCoroutine(owner, routine, methodName);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner) && !c.done && !c.stopped && which(c))
                {
                    c.stopped = true;
                }
            }
            if (coroutines.Count > 0)
            {
                coroutines.RemoveAll(c => c.stopped);
            }
        }

        // Runs the coroutine to its next yield and records what it waits for.
        private static void Advance(Coroutine c)
        {
            if (c.stopped || c.done)
            {
                return;
            }
            GameObject g = c.owner.go;
            if (c.owner.destroyed || g == null || g.destroyed || !g.activeInHierarchy)
            {
                c.stopped = true;
                return;
            }
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.stopped = true;
                return;
            }
            if (c.stopped)
            {
                return;
            }
            if (!more)
            {
                Finish(c);
                return;
            }
            c.yieldFrame = Time.frameCount;
            object y = c.routine.Current;
            switch (y)
            {
                case WaitForSeconds w:
                    c.wait = Coroutine.Wait.Seconds;
                    c.resumeAt = Time.exactTime + w.seconds - 1e-6;
                    break;
                case WaitForEndOfFrame _:
                    c.wait = Coroutine.Wait.EndOfFrame;
                    break;
                case WaitForFixedUpdate _:
                    c.wait = Coroutine.Wait.FixedUpdate;
                    break;
                case Coroutine child:
                    WaitFor(c, child);
                    break;
                case IEnumerator nested:
                    Coroutine started = StartCoroutine(c.owner, nested, null);
                    if (started == null)
                    {
                        c.wait = Coroutine.Wait.NextFrame;
                    }
                    else
                    {
                        WaitFor(c, started);
                    }
                    break;
                // Any other yielded value resumes on the next frame in this stub; Unity instead
                // holds the coroutine on a yielded AsyncOperation until that operation completes.
                default:
                    c.wait = Coroutine.Wait.NextFrame;
                    break;
            }
        }

        private static void WaitFor(Coroutine c, Coroutine child)
        {
            if (child.done)
            {
                c.wait = Coroutine.Wait.NextFrame;
            }
            else
            {
                c.wait = Coroutine.Wait.Child;
                child.waiters.Add(c);
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (Coroutine w in c.waiters.ToArray())
            {
                if (!w.stopped && !w.done && w.wait == Coroutine.Wait.Child)
                {
                    Advance(w);
                }
            }
            c.waiters.Clear();
        }

        // Resumes the coroutines whose wait (of the given phase) is over.
        private static void RunCoroutines(Coroutine.Wait phase)
        {
            if (coroutines.Count == 0)
            {
                return;
            }
            int frame = Time.frameCount;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped || c.done)
                {
                    continue;
                }
                bool ready;
                switch (phase)
                {
                    case Coroutine.Wait.NextFrame:
                        ready = (c.wait == Coroutine.Wait.NextFrame && c.yieldFrame < frame)
                            || (c.wait == Coroutine.Wait.Seconds && c.yieldFrame < frame && Time.exactTime >= c.resumeAt);
                        break;
                    case Coroutine.Wait.EndOfFrame:
                        ready = c.wait == Coroutine.Wait.EndOfFrame;
                        break;
                    case Coroutine.Wait.FixedUpdate:
                        ready = c.wait == Coroutine.Wait.FixedUpdate && c.yieldFrame < frame;
                        break;
                    default:
                        ready = false;
                        break;
                }
                if (ready)
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.stopped || c.done);
        }

        // ----- Invoke -----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.exactTime + Math.Max(0f, delay) - 1e-6 });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in invocations)
            {
                if (ReferenceEquals(i.owner, owner) && (method == null || i.method == method))
                {
                    i.cancelled = true;
                }
            }
            invocations.RemoveAll(i => i.cancelled);
        }

        private static void RunInvokes()
        {
            if (invocations.Count == 0)
            {
                return;
            }
            foreach (Invocation i in invocations.ToArray())
            {
                if (i.cancelled || Time.exactTime < i.due)
                {
                    continue;
                }
                if (i.owner.destroyed)
                {
                    i.cancelled = true;
                    continue;
                }
                i.cancelled = true;
                MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                    i.cancelled = true;
                    continue;
                }
                Invoke(i.owner, m, null);
            }
            invocations.RemoveAll(i => i.cancelled);
        }
    }
}
