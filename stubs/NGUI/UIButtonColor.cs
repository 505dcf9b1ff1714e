// Stand-in for NGUI's UIButtonColor: the state of a button (normal, hover, pressed, disabled).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    protected State mState = State.Normal;

    public State state
    {
        get { return mState; }
        set { mState = value; }
    }
}
