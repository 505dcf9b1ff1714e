/*
 * Builds and runs a card-mixing screen. Awake caches the child objects and sends close,
 * result-card and material-slot clicks to their handlers. Start fills the target table with one
 * mini card per entry in data_ref_card_mix, each carrying a CardMixTargetCardCtr, and preselects
 * the first. UpdateCard is the shared entry point for a selection: it shows the recipe's result on
 * the acquired card and its five materials in the material slots. It then adds the player's
 * matching owned cards to the card list table. The public selectBox is moved under whichever
 * target card is selected, here and by CardMixTargetCardCtr.
 */
using UnityEngine;
using System.Linq;
using System.Data;
using System;
using Mono.Data.SqliteClient;
using JsonFx.Json;
using Model;

public class CardMixCtr : MonoBehaviour 
{
	private GameObject buttonClose;
	private GameObject buttonMix;

	private GameObject targetList;
	private GameObject cardList;

	private GameObject materialList;
	/// <summary>
	/// Five material slots, filled in Awake; index i holds the card for recipe field
	/// material(i+1)_card_id in UpdateCard.
	/// </summary>
	private GameObject[] materialCard = new GameObject[5];
	
	private GameObject acquiredCard;

	private UILabel labelPrice;

	private UITable tableCardList;
	private UITable tableTargetList;

	/// <summary>
	/// Public so CardMixTargetCardCtr can reparent it; its current parent is the highlighted recipe
	/// card.
	/// </summary>
	public GameObject selectBox;
	
	/// <summary>
	/// Front-side controller of acquiredCard, set in Awake; UpdateCard writes to it, so Awake must
	/// have run before any call to UpdateCard.
	/// </summary>
	private CardFrontInfoCtr acquiredCardFront
	{
		get;
		set;
	}

	/// <summary>
	/// The acquired card and all five material slots share ClickDetailCard, which tells them apart
	/// by object name.
	/// </summary>
	void Awake()
	{
		buttonClose = gameObject.transform.FindChild("buttonClose").gameObject;
		buttonMix = gameObject.transform.FindChild("buttonMix").gameObject;

		UIEventListener.Get(buttonClose).onClick = ClickClose;

		targetList = gameObject.transform.FindChild("TargetList").gameObject;
		cardList = gameObject.transform.FindChild("CardList").gameObject;
		materialList = gameObject.transform.FindChild("MaterialList").gameObject;

		tableTargetList = gameObject.transform.FindChild("TargetListTable").FindChild("Table").GetComponent<UITable>();
		tableCardList = gameObject.transform.FindChild("CardListTable").FindChild("Table").GetComponent<UITable>();

		selectBox = transform.FindChild("SpriteSelectBox").gameObject;

		acquiredCard = gameObject.transform.FindChild("AcquiredCard").FindChild("pf_Card").gameObject;
		UIEventListener.Get(acquiredCard).onClick = ClickDetailCard;
		acquiredCardFront = (CardFrontInfoCtr)acquiredCard.GetComponent<CardFrontInfoCtr>() ;

		for(int i=0; i<5; i++)
		{
			// Slot names come from the index, for example i=0 gives "M_001" and i=4 gives "M_005".
			materialCard[i] = materialList.transform.FindChild("M_00" + (i+1)).gameObject;
			UIEventListener.Get(materialCard[i]).onClick = ClickDetailCard;
		}
	}

	void Start() 
	{
		#region 합성 가능 카드 리스트 테이블 구성
		SceneManager.Ins.WaitSpr_On_Off(true);
		// One mini card per recipe, so the order of data_ref_card_mix sets the order in the table.
		for(int i=0;i<InitGameManager.Ins.data_ref_card_mix.Count;i++)
		{
			GameObject card = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;

			// The parent is set before CardMixTargetCardCtr is added further down, because that
			// component's Awake runs on AddComponent and walks three parents up to find this
			// CardMixCtr.
			card.transform.parent = tableTargetList.gameObject.transform;
			card.transform.localPosition = Vector3.zero;
			card.transform.localScale = new Vector3(0.85f,0.85f,1f);

			// The collider makes the mini card receive clicks; its size is in local units, before
			// the 0.85 scale applies.
			card.AddComponent<BoxCollider>().size = (new Vector2(105,110));

			// Single() throws unless exactly one ref card has this recipe's card_id, so every
			// recipe must match one entry in data_ref_card_list.
			Model.ref_card reCa = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == InitGameManager.Ins.data_ref_card_mix[i].card_id).Single();
			card.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(reCa);
			
			card.AddComponent<CardMixTargetCardCtr>().refCard = reCa;
			card.GetComponent<CardMixTargetCardCtr>().refCardMix = InitGameManager.Ins.data_ref_card_mix[i];
			
			// The first recipe is preselected; with an empty recipe list nothing is shown and
			// selectBox stays where it was.
			if(i==0)
			{
				UpdateCard(reCa, InitGameManager.Ins.data_ref_card_mix[i]);
				selectBox.transform.parent = card.transform; selectBox.transform.localPosition = Vector3.zero; selectBox.transform.localScale = Vector3.one;
			}
		}
		tableTargetList.repositionNow = true;
		// The table's parent must carry a UIScrollView, since its ResetPosition runs after the
		// table repositions.
		tableTargetList.onReposition = tableTargetList.gameObject.transform.parent.GetComponent<UIScrollView>().ResetPosition;
		SceneManager.Ins.WaitSpr_On_Off(false);
			#endregion
	}
	
	void ClickMix(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		go.collider.enabled = true;
	}

	/// <summary>
	/// Opens the card info popup under the top panel; the collider is off while this synchronous
	/// work runs and is turned back on at the end.
	/// </summary>
	void ClickDetailCard(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		GameObject popup = Instantiate(PrefabManager.Ins.PF_CardCollectionCardInfo_Popup) as GameObject;
		popup.transform.parent = SceneManager.Ins.topPanel.transform;
		popup.transform.localPosition = new Vector3(0, 0, 0);
		popup.transform.localScale = Vector3.one;
		popup.AddComponent<CardCollectionCardInfoPopup_Ctr>();

		Model.ref_card reCa = new Model.ref_card();
		// "pf_Card" is the acquired card found in Awake and has a CardFrontInfoCtr; every other
		// caller is a material slot with a CardMiniInfoCtr.
		if(go.name == "pf_Card")
		{
			reCa = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == go.GetComponent<CardFrontInfoCtr>()._refCard.card_id).Single();
		}
		else
		{
			reCa = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == go.GetComponent<CardMiniInfoCtr>()._refCardInfo.card_id).Single();
		}
		popup.GetComponent<CardCollectionCardInfoPopup_Ctr>().Init_CardInfoPopup(reCa);
		// Depth 100 lets the popup draw above this screen's panels.
		popup.GetComponent<UIPanel>().depth = 100;

		go.collider.enabled = true;
	}

	/// <summary>
	/// Each material id must match exactly one ref card, or Single() throws before the owned-card
	/// scan.
	/// </summary>
	public void UpdateCard(Model.ref_card refCard, Model.ref_card_mix refCardMix)
	{
		acquiredCardFront.UpdateCardForCardMix(refCard);

		for(int i = 0; i<5; i++)
		{
			// The switch maps slot index to the matching recipe field, for example i=2 reads
			// material3_card_id.
			switch(i)
			{
			case 0:
				materialCard[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard	(InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == refCardMix.material1_card_id).Single());
				break;
			case 1:
				materialCard[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard	(InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == refCardMix.material2_card_id).Single());
				break;
			case 2:
				materialCard[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard	(InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == refCardMix.material3_card_id).Single());
				break;
			case 3:
				materialCard[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard	(InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == refCardMix.material4_card_id).Single());
				break;
			case 4:
				materialCard[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard	(InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == refCardMix.material5_card_id).Single());
				break;
			}
		}

		// Each owned card whose id equals any of the five material ids adds one mini card, so
		// owning two copies of one material adds two entries.
		for(int i=0;i< CardDataManager.Ins.cardInfoList.Count; i++)
		{
			if(CardDataManager.Ins.cardInfoList[i].card_id == refCardMix.material1_card_id || CardDataManager.Ins.cardInfoList[i].card_id == refCardMix.material2_card_id
			   || CardDataManager.Ins.cardInfoList[i].card_id == refCardMix.material3_card_id || CardDataManager.Ins.cardInfoList[i].card_id == refCardMix.material4_card_id
			   || CardDataManager.Ins.cardInfoList[i].card_id == refCardMix.material5_card_id)
			{
				GameObject card = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
				card.transform.parent = tableCardList.gameObject.transform;
				card.transform.localPosition = Vector3.zero;
				card.transform.localScale = new Vector3(0.85f,0.85f,1f);

				card.AddComponent<BoxCollider>().size = (new Vector2(105,110));
				
				Model.ref_card reCa = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == CardDataManager.Ins.cardInfoList[i].card_id).Single();
				card.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(reCa);
			}
		}
	}

	/// <summary>
	/// Closing destroys the whole mix screen; the collider is turned off first so a second click
	/// cannot run this again.
	/// </summary>
	void ClickClose(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy(this.gameObject);
	}
}
