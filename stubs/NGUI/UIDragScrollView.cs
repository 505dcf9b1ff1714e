// Stand-in for NGUI's UIDragScrollView: lets drags on an object scroll its scroll view. No dragging
// happens here.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
