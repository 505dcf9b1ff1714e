// Stand-in for NGUI's UIInput: a text field keeping its value (shown on its label, if it has one,
// and while it is empty the label's text from before the first change, the default text); onChange runs when the value changes, onSubmit when it is submitted. UIInput.Type is the
// stand-in's way of typing into it.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    protected string mValue = "";
    protected string mDefaultText;

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (mValue != v)
            {
                mValue = v;
                UILabel l = label != null ? label : FindLabel();
                if (l != null)
                {
                    if (mDefaultText == null)
                    {
                        mDefaultText = l.text;
                    }
                    l.text = v.Length > 0 ? v : mDefaultText;
                }
                EventDelegate.Execute(onChange);
            }
        }
    }

    UILabel FindLabel()
    {
        List<UILabel> labels = NGUITools.FindInChildren<UILabel>(gameObject, true);
        return labels.Count > 0 ? labels[0] : null;
    }

    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }

    // Stand-in only: types text into the object's input (onChange) and submits it (onSubmit).
    // A placeholder input (missing art) gets its UIInput as GetComponent adds it there.
    public static void Type(GameObject go, string text)
    {
        UIInput input = go != null ? go.GetComponent<UIInput>() : null;
        if (input == null)
        {
            Debug.LogWarning("UIInput.Type: no UIInput on " + (go != null ? go.name : "null"));
            return;
        }
        input.value = text;
        input.Submit();
    }
}
