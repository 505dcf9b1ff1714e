using UnityEngine;

public class FriendListTab : MonoBehaviour
{
}
