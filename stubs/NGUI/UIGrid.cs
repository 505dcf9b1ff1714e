// Stand-in for NGUI's UIGrid: lays its children out in cells of cellWidth x cellHeight, in child
// order (or by name when sorted alphabetically), left to right then down (Horizontal) or top to
// bottom then right (Vertical), maxPerLine to a line (0: one line). Inactive children are skipped
// when hideInactive. Reposition runs at Start, when repositionNow is set, and when called.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
    }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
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

    List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        return list;
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            int col = arrangement == Arrangement.Horizontal ? along : across;
            int row = arrangement == Arrangement.Horizontal ? across : along;
            Transform t = list[i];
            t.localPosition = new Vector3(col * cellWidth, -row * cellHeight, t.localPosition.z);
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}
