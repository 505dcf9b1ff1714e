using UnityEngine;

public class CardCollectionCompleteCell_Ctr : MonoBehaviour
{
}
