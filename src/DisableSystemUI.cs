using UnityEngine;

public class DisableSystemUI : MonoBehaviour
{
}
