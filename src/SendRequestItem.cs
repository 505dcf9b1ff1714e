using UnityEngine;

public class SendRequestItem : MonoBehaviour
{
}
