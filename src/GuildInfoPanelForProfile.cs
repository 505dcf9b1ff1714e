using UnityEngine;

public class GuildInfoPanelForProfile : MonoBehaviour
{
}
