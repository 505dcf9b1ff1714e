// Stand-in for NGUI's UICenterOnChild: moves the scroll view above it so that the child of this
// object nearest the centre of the visible area sits at that centre (at once, without a spring).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    void OnEnable()
    {
        Recenter();
    }

    public void Recenter()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null)
        {
            return;
        }
        Transform svt = sv.transform;
        Vector4 r = sv.panel.finalClipRegion;
        Vector3 center = new Vector3(r.x, r.y, 0f);
        Transform closest = null;
        float best = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy)
            {
                continue;
            }
            Vector3 p = svt.InverseTransformPoint(t.position);
            p.z = 0f;
            float d = (p - center).sqrMagnitude;
            if (d < best)
            {
                best = d;
                closest = t;
            }
        }
        if (closest == null)
        {
            return;
        }
        Vector3 cp = svt.InverseTransformPoint(closest.position);
        sv.MoveRelative(new Vector3(center.x - cp.x, center.y - cp.y, 0f));
    }
}
