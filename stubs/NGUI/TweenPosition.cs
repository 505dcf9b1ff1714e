// Stand-in for NGUI's TweenPosition: tweens the object's local position.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    /// <summary>
    /// Local position only; NGUI's TweenPosition can also tween in world space (worldSpace).
    /// </summary>
    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Vector3.Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        comp.FinishAtOnce();
        return comp;
    }
}
