/*
 * Opens the support-equip confirmation pop-up when its card is clicked. The pop-up is parented to
 * the scene's top panel and filled from the CardMiniInfoCtr on this same object, so that component
 * must be present here.
 */
using UnityEngine;

public class CardSupportListCardCtr : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
    void OnClick()
    {



        GameObject pf_supportEquip = Instantiate(PrefabManager.Ins.PF_SupportEquip) as GameObject;
        pf_supportEquip.transform.parent = SceneManager.Ins.topPanel.transform;
        pf_supportEquip.transform.localPosition = Vector3.zero;
        pf_supportEquip.transform.localScale = new Vector3(1f, 1f, 1f);
        CardSupportEquipConfirmPopUpCtr CardSupportEquipCtr = pf_supportEquip.AddComponent<CardSupportEquipConfirmPopUpCtr>();
        CardSupportEquipCtr.UpdateCardSupportEquip(gameObject.GetComponent<CardMiniInfoCtr>()._cardInfo);
    }

}
