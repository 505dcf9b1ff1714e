using UnityEngine;

public class TooltipPopupCtr : MonoBehaviour
{
}
