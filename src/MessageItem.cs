using UnityEngine;

public class MessageItem : MonoBehaviour
{
}
