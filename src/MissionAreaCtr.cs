using UnityEngine;

public class MissionAreaCtr : MonoBehaviour
{
}
