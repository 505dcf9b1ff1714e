// Stand-in for NGUI's EventDelegate: a callback kept in the event lists of buttons, toggles,
// popup lists, inputs, sliders and tweens; a C# delegate, or (as a prefab keeps it) a script and
// the name of its method, which a clone calls on its own copy of the script.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;
    MonoBehaviour mTarget;
    string mMethodName;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    // Calls the callback; false if there is nothing to call. A method by name gets the default of
    // each parameter, and one that returns IEnumerator runs as a coroutine of its script.
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget != null && mMethodName != null)
        {
            MethodInfo method = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object result = method.Invoke(mTarget, new object[method.GetParameters().Length]);
            if (result is IEnumerator routine)
            {
                mTarget.StartCoroutine(routine);
            }
            return true;
        }
        return false;
    }

    // Runs every delegate of the list in order.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    // Makes callback the only delegate of the list.
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        list.Clear();
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}
