/*
 * Maps the chosen entry of a popup list to a sort order and asks the SelectReinforce component to
 * reorder its scroll view items.
 */
using UnityEngine;

public class SortPopupListCtr : MonoBehaviour {
    public UIPopupList popupList;

    public SelectReinforce selectReinforce { get; set; }

    public void OnPopupValueChange() {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        // The button sound still plays when no target has been assigned.
        if(selectReinforce == null) return;
        // Entries are matched by their text against items 0 to 2. A value that matches none of
        // them changes nothing.
        if(popupList.value == popupList.items[0]) {
            selectReinforce.AllScrollViewItemNameSet(ORDER_TYPE.PLAYER_LEVEL);
        } else if(popupList.value == popupList.items[1]) {
            selectReinforce.AllScrollViewItemNameSet(ORDER_TYPE.CLOSENESS);
        } else if(popupList.value == popupList.items[2]) {
            selectReinforce.AllScrollViewItemNameSet(ORDER_TYPE.CONNECT_TIME);
        }
    }
}
