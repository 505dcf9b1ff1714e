// Stand-in for NGUI's NGUITools: adding children and sprites, destroying objects; plus the small
// lookups the other NGUI stand-ins share.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUITools
{
    // A new empty child of parent, on the parent's layer, with its local transform reset.
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    // A clone of prefab made a child of parent, on the parent's layer, with its local transform
    // reset. The clone keeps Unity's "(Clone)" name.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (go == null || parent == null)
        {
            return;
        }
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    // A new child object holding a sprite of the atlas, drawn above the widgets already there.
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        int depth = -1;
        foreach (UIWidget w in FindInChildren<UIWidget>(go, true))
        {
            depth = Mathf.Max(depth, w.depth);
        }
        GameObject child = AddChild(go);
        child.name = "Sprite";
        UISprite sprite = child.AddComponent<UISprite>();
        sprite.depth = depth + 1;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    // Destroys at the end of the frame; a GameObject leaves its parent at once, so the parent's
    // child count drops immediately.
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        Object.Destroy(obj);
    }

    // The first T on go or one of its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        Transform t = go.transform;
        while (t != null)
        {
            T comp = FindOn<T>(t.gameObject);
            if (comp != null)
            {
                return comp;
            }
            t = t.parent;
        }
        return null;
    }

    // GetComponent without the placeholder rule that adds missing components.
    internal static T FindOn<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        T[] all = go.GetComponents<T>();
        return all.Length > 0 ? all[0] : null;
    }

    // Every T on go and below it, skipping inactive objects unless includeInactive.
    internal static List<T> FindInChildren<T>(GameObject go, bool includeInactive) where T : Component
    {
        List<T> list = new List<T>();
        if (go != null)
        {
            Collect(go.transform, includeInactive, list);
        }
        return list;
    }

    static void Collect<T>(Transform t, bool includeInactive, List<T> list) where T : Component
    {
        if (!includeInactive && !t.gameObject.activeSelf)
        {
            return;
        }
        list.AddRange(t.gameObject.GetComponents<T>());
        for (int i = 0; i < t.childCount; i++)
        {
            Collect(t.GetChild(i), includeInactive, list);
        }
    }

    // The area (min and max corners) covered by the enabled widgets of content and its active
    // children, in the space of relativeTo. Without widgets: an empty area at content's position.
    internal static void CalculateRelativeWidgetArea(Transform relativeTo, Transform content, out Vector3 min, out Vector3 max)
    {
        bool any = false;
        min = max = relativeTo.InverseTransformPoint(content.position);
        foreach (UIWidget w in FindInChildren<UIWidget>(content.gameObject, false))
        {
            if (!w.enabled)
            {
                continue;
            }
            foreach (Vector3 corner in w.localCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (!any)
                {
                    min = max = p;
                    any = true;
                }
                else
                {
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
            }
        }
    }

    // Text without NGUI's colour markup ([RRGGBB], [-] and the like).
    internal static string StripColorTags(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return "";
        }
        StringBuilder sb = new StringBuilder();
        int i = 0;
        while (i < text.Length)
        {
            int len = ColorTagLength(text, i);
            if (len > 0)
            {
                i += len;
            }
            else
            {
                sb.Append(text[i]);
                i++;
            }
        }
        return sb.ToString();
    }

    // Length of the colour tag starting at index, or 0 if none starts there.
    internal static int ColorTagLength(string text, int index)
    {
        if (text[index] != '[')
        {
            return 0;
        }
        int close = text.IndexOf(']', index);
        if (close < 0)
        {
            return 0;
        }
        string inner = text.Substring(index + 1, close - index - 1);
        if (inner == "-" || inner == "b" || inner == "/b" || inner == "i" || inner == "/i"
            || inner == "u" || inner == "/u" || inner == "s" || inner == "/s")
        {
            return close - index + 1;
        }
        if (inner.Length == 6 || inner.Length == 8)
        {
            foreach (char c in inner)
            {
                if (!System.Uri.IsHexDigit(c))
                {
                    return 0;
                }
            }
            return close - index + 1;
        }
        return 0;
    }
}
