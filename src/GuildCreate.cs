using UnityEngine;

public class GuildCreate : MonoBehaviour
{
}
