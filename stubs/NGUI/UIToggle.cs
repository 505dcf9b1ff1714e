// Stand-in for NGUI's UIToggle: a check box or radio button keeping its value; toggles of the same
// non-zero group are exclusive (turning one on turns the others off). onChange runs on changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> all = new List<UIToggle>();

    public int group = 0;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected bool mValue = false;

    public bool value
    {
        get { return mValue; }
        set { Set(value); }
    }

    void OnEnable()
    {
        if (!all.Contains(this))
        {
            all.Add(this);
        }
    }

    void OnDisable()
    {
        all.Remove(this);
    }

    void Set(bool state)
    {
        if (mValue == state)
        {
            return;
        }
        mValue = state;
        if (state && group != 0)
        {
            foreach (UIToggle other in all.ToArray())
            {
                if (other == null)
                {
                    all.Remove(other);
                }
                else if (other != this && other.group == group && other.mValue)
                {
                    other.Set(false);
                }
            }
        }
        EventDelegate.Execute(onChange);
    }

    // What a click does: flips the value; a grouped toggle that is on stays on unless the group may
    // have none on.
    internal void Click()
    {
        if (mValue && group != 0 && !optionCanBeNone)
        {
            return;
        }
        Set(!mValue);
    }
}
