using UnityEngine;

public class DialogueCtr : MonoBehaviour
{
}
