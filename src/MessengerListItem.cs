using UnityEngine;

public class MessengerListItem : MonoBehaviour
{
}
