using UnityEngine;

public class TopInfoCtr : MonoBehaviour
{
}
