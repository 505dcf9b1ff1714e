using UnityEngine;

public class CardSlotNotEnough : MonoBehaviour
{
}
