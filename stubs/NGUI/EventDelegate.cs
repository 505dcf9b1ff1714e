// Stand-in for NGUI's EventDelegate: a callback kept in the event lists of buttons, toggles,
// popup lists, inputs, sliders and tweens; a C# delegate.
using System.Collections.Generic;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    // Calls the callback; false if there is nothing to call.
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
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
