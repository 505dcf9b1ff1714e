// Stand-in for NGUI's UITable: lays its children out in a table whose cells fit each child's
// widgets: columns to a row (0: one row), rows going down, padding around every cell, in child
// order. Inactive children are skipped when hideInactive. Reposition runs at Start, when
// repositionNow is set, and when called.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public delegate void OnReposition();

    public int columns = 0;
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;
    public bool repositionNow = false;
    public OnReposition onReposition;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }

        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rows = (list.Count + cols - 1) / cols;
        Vector3[] mins = new Vector3[list.Count];
        Vector3[] maxs = new Vector3[list.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[Mathf.Max(1, rows)];
        for (int i = 0; i < list.Count; i++)
        {
            NGUITools.CalculateRelativeWidgetArea(list[i], list[i], out mins[i], out maxs[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], maxs[i].x - mins[i].x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], maxs[i].y - mins[i].y);
        }

        for (int i = 0; i < list.Count; i++)
        {
            int col = i % cols;
            int row = i / cols;
            float x = padding.x;
            for (int c = 0; c < col; c++)
            {
                x += colWidth[c] + padding.x * 2f;
            }
            float y = padding.y;
            for (int r = 0; r < row; r++)
            {
                y += rowHeight[r] + padding.y * 2f;
            }
            Transform t = list[i];
            t.localPosition = new Vector3(x - mins[i].x, -y - maxs[i].y, t.localPosition.z);
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}
