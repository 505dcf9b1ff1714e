using UnityEngine;

public class CardCollectionCardInfoPopup_Ctr : MonoBehaviour
{
}
