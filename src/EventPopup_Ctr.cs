using UnityEngine;

public class EventPopup_Ctr : MonoBehaviour
{
}
