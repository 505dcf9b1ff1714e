// Stand-in for NGUI's UIButton: a button with its onClick delegates, which UICamera.Click runs
// while the button component is enabled (its state only changes how it looks).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}
