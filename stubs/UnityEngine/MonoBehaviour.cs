// Stand-in for Unity's UnityEngine.MonoBehaviour: a script component. The engine's frame loop calls
// its Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy by name (any visibility); it runs
// coroutines and Invoke calls.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Lifecycle bookkeeping of the engine stand-in.
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool live;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool registered;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutineByName(this, methodName, null, false);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, c => ReferenceEquals(c, routine));
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
