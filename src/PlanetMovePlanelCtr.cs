using UnityEngine;

public class PlanetMovePlanelCtr : MonoBehaviour
{
}
