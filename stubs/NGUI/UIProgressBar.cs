// Stand-in for NGUI's UIProgressBar: keeps a value from 0 to 1 (onChange runs when it changes)
// and an alpha given to the bar's widgets.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected float mValue = 1f;
    protected float mAlpha = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v != mValue)
            {
                mValue = v;
                EventDelegate.Execute(onChange);
            }
        }
    }

    public float alpha
    {
        get { return mAlpha; }
        set
        {
            mAlpha = Mathf.Clamp01(value);
            foreach (UIWidget w in NGUITools.FindInChildren<UIWidget>(gameObject, true))
            {
                w.alpha = mAlpha;
            }
        }
    }
}
