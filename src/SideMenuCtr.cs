using UnityEngine;

public class SideMenuCtr : MonoBehaviour
{
}
