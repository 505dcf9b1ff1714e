// Stand-in for NGUI's UICamera: the event source of the UI. Nothing is ray-cast here; the
// stand-in's UICamera.Click delivers a click to a given object in NGUI's order.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // The last hit of the UI ray; nothing is ray-cast here, so it stays empty but for Drag.
    public static RaycastHit lastHit;

    // Stand-in only: a click on go, as NGUI's camera delivers it. Ignored if go is inactive or its
    // collider is disabled (the camera's ray would miss it). Order: the UIEventListener's onClick,
    // the UIButton's onClick delegates (if the button is enabled), the UIToggle, then
    // SendMessage("OnClick").
    public static void Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        Collider col = NGUITools.FindOn<Collider>(go);
        if (col != null && !col.enabled)
        {
            return;
        }
        UIEventListener listener = NGUITools.FindOn<UIEventListener>(go);
        if (listener != null && listener.enabled && listener.onClick != null)
        {
            listener.onClick(go);
        }
        UIButton button = NGUITools.FindOn<UIButton>(go);
        if (button != null && button.enabled)
        {
            EventDelegate.Execute(button.onClick);
        }
        UIToggle toggle = NGUITools.FindOn<UIToggle>(go);
        if (toggle != null && toggle.enabled)
        {
            toggle.Click();
        }
        if (go != null)
        {
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    // Stand-in only: a drag of from that is released over to, as NGUI's camera delivers it:
    // OnPress(true), OnDragStart and OnDrag (a sideways move) to from; then, with to's collider as
    // the last hit, OnPress(false) to from and OnDrop(from) to to. Ignored if either is inactive.
    public static void Drag(GameObject from, GameObject to)
    {
        if (from == null || to == null || !from.activeInHierarchy || !to.activeInHierarchy)
        {
            return;
        }
        from.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        from.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
        from.SendMessage("OnDrag", new Vector2(100f, 0f), SendMessageOptions.DontRequireReceiver);
        lastHit = new RaycastHit { collider = to.GetComponent<Collider>() };
        from.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        to.SendMessage("OnDrop", from, SendMessageOptions.DontRequireReceiver);
        lastHit = new RaycastHit();
    }
}
