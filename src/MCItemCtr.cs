/*
 * Shows one shop item entry, with its icon, price and title taken from the public refMC row, and
 * opens a purchase confirmation popup from its buy button. Awake caches the widgets and hooks the
 * button. Start chooses how to draw the item from the first two digits of refMC.sell_id, so refMC
 * must be set before Start runs.
 */
using UnityEngine;
using System.Linq;
using Model;

public class MCItemCtr : MonoBehaviour 
{
	public ref_mc refMC;

	GameObject buttonBuy;
	UISprite spriteItem;
	UILabel labelAmount;
	UILabel labelTitle;

	void Awake () 
	{
		buttonBuy = transform.FindChild("buttonBuy").gameObject;
		UIEventListener.Get(buttonBuy).onClick = ClickButtonBuy;

		spriteItem = transform.FindChild("spriteItem").GetComponent<UISprite>();
		labelAmount = transform.FindChild("buttonBuy").FindChild("labelMCAmount").GetComponent<UILabel>();
		labelTitle = transform.FindChild("labelTitle").GetComponent<UILabel>();
	}
	
	void Start () {
        // The category comes from the leading two characters; for example, sell_id 110005 gives
        // "11" and is drawn as a mini card. The id needs at least two characters, or Substring
        // throws.
        switch (refMC.sell_id.ToString().Substring(0, 2))
        {
            case "11":
            case "12":
            case "18":

                // The mini card is parented under the item sprite at its origin with unit scale,
                // and it is filled from the single card row whose card_id equals sell_id.
                GameObject go = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
                go.transform.parent = spriteItem.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == refMC.sell_id).Single();

                CardMiniInfoCtr miniCtr = go.AddComponent<CardMiniInfoCtr>();
                miniCtr.UpdateCardInfoforRefCard(refCard);

                break;

            // This case leaves the item sprite as it is in the prefab.
            case "75": // 매직메달
                break;

            default:
                // Every other item uses the sprite whose name is the sell_id itself.
                spriteItem.spriteName = refMC.sell_id.ToString();
                break;
        }

        labelAmount.text = refMC.sell_amount.ToString("N0");
        labelTitle.text = refMC.mc_name;
	}

	void ClickButtonBuy (GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;

		StartCoroutine(EffectManager.Ins.ClickButton(go));

		// 상점목록과 구매확인창 및 수량 선택창이 함께 나타나는 현상이 발생하여
		// 클릭시에 기존 창들이 있는 경우 이미 창이 있는것이 우선시 되도록 수정을 함.
		if (GameObject.Find("PF_GachaConfirm(Clone)") != null)
		{
            // Find matches by the clone's name, so only the first active popup with that name is
            // removed before the new one is created.
            Destroy(GameObject.Find("PF_GachaConfirm(Clone)").gameObject);
		}

		// 구매 확인창 바로 출력
		GameObject goPopup = Instantiate(PrefabManager.Ins.PF_GachaConfirm) as GameObject;
		goPopup.transform.parent = SceneManager.Ins.topPanel.transform;
		goPopup.transform.localPosition = Vector3.zero;
		goPopup.transform.localScale = Vector3.one;
		GachaConfirmCtr gcc = goPopup.AddComponent<GachaConfirmCtr>();	// 구매 확인 후 확인버튼을 누르면 수량 선택창 바로 나옴
		gcc.UpdateMCConfirm(refMC);	// 컨펌 한 후 수량선택창이 불린 후 컨펌 창의 새로고침
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
}
