using UnityEngine;

public class InviteListControl : MonoBehaviour
{
}
