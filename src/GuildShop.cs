using UnityEngine;

public class GuildShop : MonoBehaviour
{
}
