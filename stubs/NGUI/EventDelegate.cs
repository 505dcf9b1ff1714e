// Stand-in for NGUI's EventDelegate: a callback kept in the event lists of buttons, toggles,
// popup lists, inputs, sliders and tweens; either a C# delegate or a method named on a
// MonoBehaviour, called by reflection.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;

    // Removed from its list after it has run once.
    public bool oneShot;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public MonoBehaviour target
    {
        get { return mCallback != null ? mCallback.Target as MonoBehaviour : mTarget; }
    }

    public string methodName
    {
        get { return mCallback != null ? mCallback.Method.Name : mMethodName; }
    }

    public bool isValid
    {
        get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    // Calls the callback; false if there is nothing to call.
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return false;
        }
        MethodInfo method = mTarget.GetType().GetMethod(mMethodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (method == null)
        {
            Debug.LogError("EventDelegate: no method " + mMethodName + "() on " + mTarget.GetType().Name);
            return false;
        }
        method.Invoke(mTarget, null);
        return true;
    }

    bool Matches(Callback call)
    {
        if (mCallback != null)
        {
            return mCallback.Equals(call);
        }
        return call != null && ReferenceEquals(call.Target, mTarget) && call.Method.Name == mMethodName;
    }

    // Runs every delegate of the list in order; one-shot delegates leave the list.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null)
            {
                continue;
            }
            del.Execute();
            if (del.oneShot)
            {
                list.Remove(del);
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

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    // Adds callback unless the list already holds it.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing.Matches(callback))
            {
                return existing;
            }
        }
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (list != null && del != null && !list.Contains(del))
        {
            list.Add(del);
        }
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Matches(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
