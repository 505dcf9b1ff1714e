// Stand-in for NGUI's UIDragDropItem: marks an object as draggable. No dragging happens here.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
}
