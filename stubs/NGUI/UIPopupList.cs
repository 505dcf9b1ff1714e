// Stand-in for NGUI's UIPopupList: a drop-down list keeping its items and selected value;
// onChange runs when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected string mSelectedItem;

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
