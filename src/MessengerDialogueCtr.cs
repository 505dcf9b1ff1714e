using UnityEngine;

public class MessengerDialogueCtr : MonoBehaviour
{
}
