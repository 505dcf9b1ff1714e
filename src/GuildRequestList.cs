using UnityEngine;

public class GuildRequestList : MonoBehaviour
{
}
