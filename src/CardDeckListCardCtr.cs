using UnityEngine;

/// <summary>
/// Marks a card of the card deck list. It keeps the card's selection order for enhancement
/// (enhanceSelectIndex, materialCardOrder_CLC) and evolution (evolutionSelectIndex), and how far it
/// has been dragged sideways since the press (valueXforCardDeckInfoCardCtr), which the deck slots
/// read to tell a drag into the deck from a scroll of the list.
/// </summary>
public class CardDeckListCardCtr : MonoBehaviour
{
    public int enhanceSelectIndex;
    public int evolutionSelectIndex;
    public int materialCardOrder_CLC;
    public float valueXforCardDeckInfoCardCtr;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            valueXforCardDeckInfoCardCtr = 0f;
            // The deck slot it is dropped on checks this origin against the deck's cards.
            CardDeckDataManager.Ins.nowDraggedCard = GetComponent<CardMiniInfoCtr>()._cardInfo.origin_id;
        }
    }

    void OnDrag(Vector2 delta)
    {
        valueXforCardDeckInfoCardCtr += Mathf.Abs(delta.x);
    }
}
