using UnityEngine;

public class GuildSearch : MonoBehaviour
{
}
