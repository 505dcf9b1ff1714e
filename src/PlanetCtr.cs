using UnityEngine;

public class PlanetCtr : MonoBehaviour
{
}
