/*
 * Removes this card from the enhancement material slots when it is clicked. It tells the
 * enhancement manager to drop the card, lowers the shared material count, and refreshes the
 * enhancement price and probability. If an object named after this card plus "select" exists, the
 * list card that holds it is reset and the marker destroyed. Otherwise the card's list state is
 * reset by its uid.
 */
using UnityEngine;

public class EnhanceMaterialCardCtr : MonoBehaviour {

	// ## 강화 재료 순서 ## 카드가 강화 재료가 되어 강화창에 올라갈 경우의 순서입니다.
	public int materialCardOrder;

	void Awake()
	{
		this.gameObject.AddComponent<BoxCollider>().size = new Vector3(58.3f, 64.9f, 1.0f);
	}
	
	void OnClick(){
		// The selection marker is found purely by name, so it must be named this object's name
		// followed by "select".
		GameObject selectCard = GameObject.Find(transform.name + "select");
		int emptyOrder = 0;
		
		if(selectCard != null){
			print("마테리얼 카드 오더 = " + materialCardOrder);
			emptyOrder = selectCard.gameObject.transform.parent.GetComponent<CardDeckListCardCtr>().materialCardOrder_CLC;
			if(emptyOrder == 0){
				emptyOrder = materialCardOrder;
			}
			CardDeckDataManager.Ins.cardDeckManager.enhanceManager.DeleteMaterialCard(gameObject.GetComponent<CardMiniInfoCtr>()._cardInfo, materialCardOrder);
			CardDeckDataManager.Ins.materialCardCount -=1;
			
			CardDeckDataManager.Ins.cardDeckManager.enhanceManager.UpdateEnhancePrice();
			CardDeckDataManager.Ins.cardDeckManager.enhanceManager.UpdateEnhanceProbability();
			Destroy(gameObject);
			
			// Unity's Destroy takes effect at the end of the frame, so transform.name and the
			// marker lookup below still work.
			selectCard.transform.parent.GetComponent<CardDeckListCardCtr>().enhanceSelectIndex = 0;
			selectCard.transform.parent.GetComponent<CardMiniInfoCtr>()._cardInfo.cardDeckInState = State.CARDDECK_LIST.NONE;
			Destroy(GameObject.Find(transform.name+"select").gameObject);
		}else{
			emptyOrder = materialCardOrder;
			CardDeckDataManager.Ins.cardDeckManager.enhanceManager.DeleteMaterialCard(gameObject.GetComponent<CardMiniInfoCtr>()._cardInfo, emptyOrder);
			CardDeckDataManager.Ins.materialCardCount -=1;
			
			CardDeckDataManager.Ins.cardDeckManager.enhanceManager.UpdateEnhancePrice();
			CardDeckDataManager.Ins.cardDeckManager.enhanceManager.UpdateEnhanceProbability();
			// The uid lets the deck list manager reset the matching list card when there is no
			// selection marker.
			int cardUid = GetComponent<CardMiniInfoCtr>()._cardInfo.card_uid;
			CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.InitCardState(cardUid);
			
			Destroy(gameObject);
		}

	}
}
