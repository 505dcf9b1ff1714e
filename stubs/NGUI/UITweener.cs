// Stand-in for NGUI's UITweener: the base of the tweens. A tween plays while it is enabled, on the
// engine's frame loop: after the delay its factor runs from 0 to 1 over the duration (or back,
// when playing in reverse), Once, Loop or PingPong. A Once tween disables itself at the end, then
// runs onFinished and sends callWhenFinished to eventReceiver.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public float delay = 0f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted;
    float mStartTime;
    float mFactor;
    float mDirection = 1f;

    float amountPerDelta
    {
        get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; }
    }

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float now = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = now + delay;
        }
        if (now < mStartTime)
        {
            return;
        }
        mFactor += amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
            else if (mFactor < 0f)
            {
                mFactor += 1f - Mathf.Ceil(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mDirection = -mDirection;
            }
        }

        if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    // Applies the value at factor (0 = from, 1 = to).
    internal void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    // Back to the start of the current direction (and the delay counts again).
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    // The object's tween of kind T (added if missing), restarted forward from factor 0 over
    // duration, Once, with no finish callbacks.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = NGUITools.FindOn<T>(go);
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.delay = 0f;
        comp.style = Style.Once;
        comp.onFinished.Clear();
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }

    // Finishes a tween of no length at once (used by the Begin helpers).
    internal void FinishAtOnce()
    {
        if (duration <= 0f)
        {
            Sample(1f, true);
            enabled = false;
        }
    }
}
