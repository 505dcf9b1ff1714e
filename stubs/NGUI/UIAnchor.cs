// Stand-in for NGUI's UIAnchor: pins an object to a side of the screen; keeps its offset only.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset = Vector2.zero;
}
