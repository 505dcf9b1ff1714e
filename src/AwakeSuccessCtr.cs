using UnityEngine;

public class AwakeSuccessCtr : MonoBehaviour
{
}
