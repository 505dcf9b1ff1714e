using UnityEngine;

public class GuildReciveRequest : MonoBehaviour
{
}
