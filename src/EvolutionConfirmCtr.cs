using UnityEngine;

public class EvolutionConfirmCtr : MonoBehaviour
{
}
