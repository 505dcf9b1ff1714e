// Stand-in for NGUI's UIPopupList: a drop-down list keeping its items and selected value;
// onChange runs when the value changes, and at Start, which chooses the first item (or the value
// already set) as NGUI's does.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected string mSelectedItem;

    void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem))
        {
            if (items.Count > 0)
            {
                value = items[0];
            }
        }
        else
        {
            string selected = mSelectedItem;
            mSelectedItem = null;
            value = selected;
        }
    }

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem != value)
            {
                mSelectedItem = value;
                EventDelegate.Execute(onChange);
            }
        }
    }
}
