using UnityEngine;

public class ClosenessUpPopupCtr : MonoBehaviour
{
}
