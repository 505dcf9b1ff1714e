// Stand-in only (not part of NGUI): what a person would see of an NGUI component, for the
// Player's screen dump.
using System.Globalization;
using UnityEngine;

public static class NGUIDump
{
    // One short text for a widget or control; null for other components and disabled ones.
    // A widget nobody can see (alpha 0 here or on a panel above) is marked "(transparent)".
    public static string Describe(Component c)
    {
        if (c == null)
        {
            return null;
        }
        Behaviour b = c as Behaviour;
        if (b != null && !b.enabled)
        {
            return null;
        }
        UIWidget w = c as UIWidget;
        if (w != null)
        {
            string text = null;
            UILabel label = w as UILabel;
            UISprite sprite = w as UISprite;
            if (label != null)
            {
                text = label.text;
            }
            else if (sprite != null)
            {
                text = "sprite:" + sprite.spriteName;
            }
            if (text == null)
            {
                return null;
            }
            return w.finalAlpha <= 0.001f ? text + " (transparent)" : text;
        }
        UIButton button = c as UIButton;
        if (button != null)
        {
            return button.state == UIButtonColor.State.Disabled ? "button (disabled)" : "button";
        }
        UIToggle toggle = c as UIToggle;
        if (toggle != null)
        {
            return toggle.value ? "toggle:on" : "toggle:off";
        }
        UIProgressBar bar = c as UIProgressBar;
        if (bar != null)
        {
            return (bar is UISlider ? "slider:" : "progress:") + bar.value.ToString("0.00", CultureInfo.InvariantCulture);
        }
        UIPopupList popup = c as UIPopupList;
        if (popup != null)
        {
            return "popup:" + popup.value;
        }
        UIInput input = c as UIInput;
        if (input != null)
        {
            return "input:" + input.value;
        }
        return null;
    }
}
