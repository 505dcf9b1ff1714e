// Stand-in for NGUI's TweenColor: tweens the colour of the object's widget.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;
    Color mOwnColor = Color.white;

    UIWidget widget
    {
        get
        {
            if (mWidget == null)
            {
                mWidget = NGUITools.FindOn<UIWidget>(gameObject);
            }
            return mWidget;
        }
    }

    /// <summary>
    /// Only a widget's colour is tweened; NGUI's TweenColor also tweens a Light, SpriteRenderer or
    /// material colour.
    /// </summary>
    public Color value
    {
        get { return widget != null ? widget.color : mOwnColor; }
        set
        {
            if (widget != null)
            {
                widget.color = value;
            }
            else
            {
                mOwnColor = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        comp.FinishAtOnce();
        return comp;
    }
}
