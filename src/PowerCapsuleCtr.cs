using UnityEngine;

public class PowerCapsuleCtr : MonoBehaviour
{
}
