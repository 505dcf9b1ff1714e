using UnityEngine;

public class TopInfoMainSceneCtr : MonoBehaviour
{
}
