using UnityEngine;

public class DialogueLogCtr : MonoBehaviour
{
}
