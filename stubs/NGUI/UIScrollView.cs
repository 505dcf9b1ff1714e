// Stand-in for NGUI's UIScrollView: a panel whose content can be scrolled. Scrolling moves the
// object and shifts its panel's clip offset the other way, so the visible area stays put while the
// content moves. Nobody drags here; ResetPosition puts the content's contentPivot corner on the
// same corner of the visible area.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public delegate void OnDragFinished();

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public float momentumAmount = 35f;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public OnDragFinished onDragFinished;

    UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = NGUITools.FindOn<UIPanel>(gameObject);
                if (mPanel == null)
                {
                    mPanel = gameObject.AddComponent<UIPanel>();
                }
            }
            return mPanel;
        }
    }

    public bool isDragging
    {
        get { return false; }
    }

    // The area of the content (the widgets below this object) in this object's space.
    public Bounds bounds
    {
        get
        {
            Vector3 min;
            Vector3 max;
            NGUITools.CalculateRelativeWidgetArea(transform, transform, out min, out max);
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    // Moves the content by relative, keeping the visible area in place.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
    }

    public void ResetPosition()
    {
        Vector3 min;
        Vector3 max;
        NGUITools.CalculateRelativeWidgetArea(transform, transform, out min, out max);
        Vector4 r = panel.finalClipRegion;
        Vector2 pv = UIWidget.GetPivotOffset(contentPivot);
        float contentX = min.x + (max.x - min.x) * pv.x;
        float contentY = min.y + (max.y - min.y) * pv.y;
        float viewX = r.x - r.z * 0.5f + r.z * pv.x;
        float viewY = r.y - r.w * 0.5f + r.w * pv.y;
        MoveRelative(new Vector3(viewX - contentX, viewY - contentY, 0f));
    }
}
