using UnityEngine;

public class EnhanceSuccessCtr : MonoBehaviour
{
}
