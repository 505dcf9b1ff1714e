using UnityEngine;

public class MessageTab : MonoBehaviour
{
}
