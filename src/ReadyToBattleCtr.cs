using UnityEngine;

public class ReadyToBattleCtr : MonoBehaviour
{
}
