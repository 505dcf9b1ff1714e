using UnityEngine;

public class CardDeckListCardCtr : MonoBehaviour
{
}
