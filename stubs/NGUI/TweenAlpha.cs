// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's widget or panel (or, without
// one, of the first widget or panel below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;
    bool mCached;
    float mOwnAlpha = 1f;

    UIRect target
    {
        get
        {
            if (!mCached || mRect == null)
            {
                mCached = true;
                mRect = NGUITools.FindOn<UIRect>(gameObject);
                if (mRect == null)
                {
                    var below = NGUITools.FindInChildren<UIRect>(gameObject, true);
                    mRect = below.Count > 0 ? below[0] : null;
                }
            }
            return mRect;
        }
    }

    /// <summary>
    /// Without a UIRect the alpha is only stored in this component; NGUI's TweenAlpha also tweens a
    /// SpriteRenderer's or material's alpha.
    /// </summary>
    public float value
    {
        get { return target != null ? target.alpha : mOwnAlpha; }
        set
        {
            if (target != null)
            {
                target.alpha = value;
            }
            else
            {
                mOwnAlpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.FinishAtOnce();
        return comp;
    }
}
