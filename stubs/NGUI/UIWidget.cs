// Stand-in for NGUI's UIWidget: a rectangle on screen that keeps its colour, alpha, size, depth and
// pivot. Nothing is drawn; the state is read back by the game, the layouts and the screen dump.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    protected Color mColor = Color.white;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = Mathf.Max(0, value); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(0, value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    // Width divided by height; setting it keeps the width and fits the height to the ratio.
    public float aspectRatio
    {
        get { return mHeight > 0 ? (float)mWidth / mHeight : 0f; }
        set
        {
            if (value > 0f)
            {
                height = Mathf.RoundToInt(mWidth / value);
            }
        }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }

    // Where the pivot sits inside the rectangle: (0,0) bottom left, (1,1) top right.
    internal Vector2 pivotOffset
    {
        get { return GetPivotOffset(mPivot); }
    }

    internal static Vector2 GetPivotOffset(Pivot pivot)
    {
        float x = 0.5f;
        float y = 0.5f;
        if (pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft)
        {
            x = 0f;
        }
        else if (pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight)
        {
            x = 1f;
        }
        if (pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight)
        {
            y = 1f;
        }
        else if (pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight)
        {
            y = 0f;
        }
        return new Vector2(x, y);
    }

    // The four corners in the widget's own space (bottom left, top left, top right, bottom right).
    internal Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth;
            float y0 = -po.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new Vector3[]
            {
                new Vector3(x0, y0, 0f),
                new Vector3(x0, y1, 0f),
                new Vector3(x1, y1, 0f),
                new Vector3(x1, y0, 0f),
            };
        }
    }

    // The alpha a person sees: the widget's own alpha times the alpha of every panel above it.
    internal float finalAlpha
    {
        get
        {
            float a = alpha;
            Transform t = transform;
            while (t != null)
            {
                UIPanel p = NGUITools.FindOn<UIPanel>(t.gameObject);
                if (p != null)
                {
                    a *= p.alpha;
                }
                t = t.parent;
            }
            return a;
        }
    }
}
