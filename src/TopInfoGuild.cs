using UnityEngine;

public class TopInfoGuild : MonoBehaviour
{
}
