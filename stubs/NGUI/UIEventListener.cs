// Stand-in for NGUI's UIEventListener: per-object delegates for NGUI's events. UICamera.Click
// calls onClick; onPress is kept for the game to set.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    // The object's listener, added if it has none.
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = NGUITools.FindOn<UIEventListener>(go);
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
