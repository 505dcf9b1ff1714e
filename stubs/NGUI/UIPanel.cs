// Stand-in for NGUI's UIPanel: the parent of widgets; keeps its alpha, depth and clip region
// (base region plus clip offset, which scroll views move).
using UnityEngine;

public class UIPanel : UIRect
{
    protected float mAlpha = 1f;
    protected int mDepth = 0;
    protected Vector2 mClipOffset = Vector2.zero;

    // Centre (x, y) and size (z, w) of the visible area in the panel's space; a size of 0 means
    // the whole screen.
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 0f, 0f);

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    // The visible area in the panel's space: centre (x, y) and size (z, w).
    internal Vector4 finalClipRegion
    {
        get
        {
            float w = baseClipRegion.z > 0f ? baseClipRegion.z : Screen.width;
            float h = baseClipRegion.w > 0f ? baseClipRegion.w : Screen.height;
            return new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, w, h);
        }
    }

    // How far content spanning min..max (panel space) must move to sit within the visible area:
    // content smaller than the area is kept inside it, larger content leaves no gap at an edge.
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 r = finalClipRegion;
        float x = ConstrainAxis(min.x, max.x, r.x - r.z * 0.5f, r.x + r.z * 0.5f);
        float y = ConstrainAxis(min.y, max.y, r.y - r.w * 0.5f, r.y + r.w * 0.5f);
        return new Vector3(x, y, 0f);
    }

    static float ConstrainAxis(float contentMin, float contentMax, float viewMin, float viewMax)
    {
        if (contentMax - contentMin <= viewMax - viewMin)
        {
            if (contentMin < viewMin)
            {
                return viewMin - contentMin;
            }
            if (contentMax > viewMax)
            {
                return viewMax - contentMax;
            }
            return 0f;
        }
        if (contentMin > viewMin)
        {
            return viewMin - contentMin;
        }
        if (contentMax < viewMax)
        {
            return viewMax - contentMax;
        }
        return 0f;
    }
}
