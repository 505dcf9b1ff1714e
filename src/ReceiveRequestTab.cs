using UnityEngine;

public class ReceiveRequestTab : MonoBehaviour
{
}
