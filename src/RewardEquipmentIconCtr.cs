using UnityEngine;

public class RewardEquipmentIconCtr : MonoBehaviour
{
}
