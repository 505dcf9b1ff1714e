using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.SqliteClient;
using Model;

/// <summary>
/// The player's card list of the card deck scene (rows under CardListTable, named by card_uid in three digits).
/// A tap does what the panel shown asks: a card's detail (deck), a material of the enhance, the
/// material card of the awake or of the evolution, or a card chosen for selling (its price from ref_cardSell of the
/// local database). Cards are dragged from it into the deck.
/// </summary>
public class CardDeckListManager : MonoBehaviour
{
	private const int MATERIAL_SLOT_COUNT = 10;
	private const int SELL_SLOT_COUNT = 20;
	private const string DB_NAME = "GAIA5_LocalDB.sqlite";
	private const string SELECT_MARK = "select";
	private const string CARD_SELECT_TAG = "CARD_SELECT";

	/// <summary>
	/// The player's info bar over the list; it slides away while a card's detail is shown.
	/// </summary>
	public GameObject userInfo;

	/// <summary>
	/// The card being enhanced: it is not listed while the enhance panel is shown.
	/// </summary>
	public player_card baseCardFromEnhance;

	private UIScrollView scrollView;
	private UIGrid grid;
	private List<ref_cardSell> cardSellList;

	void Awake()
	{
		userInfo = transform.FindChild("UserInfo").gameObject;
		scrollView = transform.FindChild("CardListPanel").GetComponent<UIScrollView>();
		grid = scrollView.transform.FindChild("CardListTable").GetComponent<UIGrid>();
	}

	/// <summary>
	/// Builds the list again from the player's cards, the newest first; a card's row keeps the
	/// mark of a choice (material, sale) it has.
	/// </summary>
	public void UpdateCardList()
	{
		while (grid.transform.childCount > 0)
		{
			NGUITools.Destroy(grid.transform.GetChild(0).gameObject);
		}

		bool isEnhance = CardDeckDataManager.Ins.selectedCardListInfoState == State.CARDDECK_INFO_LIST_TYPE.ENHANCE;

		IEnumerable<player_card> cards = CardDataManager.Ins.cardInfoList.OrderByDescending(r => r.getTime);
		foreach (player_card card in cards)
		{
			if (isEnhance && baseCardFromEnhance != null && card.card_uid == baseCardFromEnhance.card_uid)
			{
				continue;
			}

			GameObject item = NGUITools.AddChild(grid.gameObject, PrefabManager.Ins.PF_CardListCardMini);
			item.name = card.card_uid.ToString("000");
			item.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(card);
			item.AddComponent<CardDeckListCardCtr>();
			item.AddComponent<UIDragDropItem>();
			if (item.GetComponent<BoxCollider>() == null)
			{
				item.AddComponent<BoxCollider>().size = new Vector3(106f, 118f, 1f);
			}
			UIEventListener.Get(item).onClick = ClickCard;

			bool isMarked = (isEnhance && CardDeckDataManager.Ins.materialCardSlot.Contains(card.card_uid))
				|| CardDeckDataManager.Ins.sellCardUID.Contains(card.card_uid);
			if (isMarked)
			{
				AddSelectMark(item);
			}
		}

		grid.Reposition();
		scrollView.ResetPosition();
	}

	private GameObject AddSelectMark(GameObject aItem)
	{
		GameObject mark = new GameObject(aItem.name + SELECT_MARK);
		mark.transform.parent = aItem.transform;
		mark.transform.localPosition = Vector3.zero;
		mark.transform.localScale = Vector3.one;
		return mark;
	}

	private void RemoveSelectMark(int aCardUid)
	{
		Transform item = grid.transform.FindChild(aCardUid.ToString("000"));
		if (item != null)
		{
			Transform mark = item.FindChild(aCardUid.ToString("000") + SELECT_MARK);
			if (mark != null)
			{
				Destroy(mark.gameObject);
			}
			CardDeckListCardCtr listCard = item.GetComponent<CardDeckListCardCtr>();
			if (listCard != null)
			{
				listCard.enhanceSelectIndex = 0;
				listCard.materialCardOrder_CLC = 0;
			}
		}
	}

	private void ClickCard(GameObject go)
	{
		player_card card = go.GetComponent<CardMiniInfoCtr>()._cardInfo;
		if (card == null)
		{
			return;
		}

		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		switch (CardDeckDataManager.Ins.selectedCardListInfoState)
		{
		case State.CARDDECK_INFO_LIST_TYPE.ENHANCE:
			SelectEnhanceMaterial(go, card);
			break;
		case State.CARDDECK_INFO_LIST_TYPE.AWAKE:
			if (card.cardDeckInState == State.CARDDECK_LIST.NONE)
			{
				CardDeckDataManager.Ins.cardDeckManager.awakeManager.UpdateMaterialCardInfo(card);
			}
			break;
		case State.CARDDECK_INFO_LIST_TYPE.CARD_SELL:
			SelectSellCard(go, card);
			break;
		case State.CARDDECK_INFO_LIST_TYPE.EVOLUTION:
			SelectEvolutionMaterial(go, card);
			break;
		default:
			CardDeckDataManager.Ins.isInDeck = false;
			TweenPosition.Begin(userInfo, 0.2f, userInfo.transform.localPosition + new Vector3(0f, 200f, 0f));
			CardDetailViewManager.Ins.ShowCardDetail(card);
			break;
		}
	}

	/// <summary>
	/// A card not in a deck becomes a material of the enhance (up to ten); a material tapped again
	/// leaves.
	/// </summary>
	private void SelectEnhanceMaterial(GameObject aItem, player_card aCard)
	{
		EnhanceManager enhanceManager = CardDeckDataManager.Ins.cardDeckManager.enhanceManager;
		int[] slots = CardDeckDataManager.Ins.materialCardSlot;

		int chosen = Array.IndexOf(slots, aCard.card_uid);
		if (chosen >= 0)
		{
			enhanceManager.DeleteMaterialCard(aCard, chosen + 1);
			CardDeckDataManager.Ins.materialCardCount -= 1;
			InitCardState(aCard.card_uid);
		}
		else
		{
			if (aCard.cardDeckInState != State.CARDDECK_LIST.NONE)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CARDDECK_EXCEPTION_ENAHNCE_CARD, null);
				return;
			}

			int empty = Array.IndexOf(slots, 0);
			if (empty < 0)
			{
				return;
			}

			aCard.cardDeckInState = State.CARDDECK_LIST.BASECARD_ENHANCE;
			CardDeckDataManager.Ins.materialCardCount += 1;
			aItem.GetComponent<CardDeckListCardCtr>().enhanceSelectIndex = empty + 1;
			aItem.GetComponent<CardDeckListCardCtr>().materialCardOrder_CLC = empty + 1;
			AddSelectMark(aItem);
			enhanceManager.UpdateMaterialCardInfo(aCard, empty + 1);
		}

		enhanceManager.UpdateEnhancePrice();
		enhanceManager.UpdateEnhanceProbability();
	}

	/// <summary>
	/// A card other than the base becomes the material card of the evolution; its row's mark is
	/// tagged CARD_SELECT, which the evolution clears once it has checked the cards.
	/// </summary>
	private void SelectEvolutionMaterial(GameObject aItem, player_card aCard)
	{
		FixedEvolutionManager evolution = GameObject.Find("PF_FixedEvolution").GetComponent<FixedEvolutionManager>();
		if (aCard == evolution._plCard || GameObject.FindGameObjectWithTag(CARD_SELECT_TAG) != null)
		{
			return;
		}
		AddSelectMark(aItem).tag = CARD_SELECT_TAG;
		evolution.UpdateMaterialCardInfo(aCard);
	}

	/// <summary>
	/// A card not in a deck is chosen for selling (up to twenty) or left out again; the Luna and
	/// MC it brings follow its rarity.
	/// </summary>
	private void SelectSellCard(GameObject aItem, player_card aCard)
	{
		int[] sellUids = CardDeckDataManager.Ins.sellCardUID;
		ref_cardSell price = GetCardSell(aCard.rare_type);

		int chosen = Array.IndexOf(sellUids, aCard.card_uid);
		if (chosen >= 0)
		{
			sellUids[chosen] = 0;
			CardDeckDataManager.Ins.sellCardCount -= 1;
			CardDeckDataManager.Ins.amountLuna -= price != null ? price.luna : 0;
			CardDeckDataManager.Ins.amountMC -= price != null ? price.mc : 0;
			RemoveSelectMark(aCard.card_uid);
		}
		else
		{
			if (aCard.cardDeckInState != State.CARDDECK_LIST.NONE)
			{
				bool isNomalDeck = CardDeckDataManager.Ins.nomalCardDeckList.Exists(r => r.ps_cardUid.Contains(aCard.card_uid));
				PopUpManager.Instance.displayerPopup_ReadyToTouch(isNomalDeck ? Message.Ins.NOMAL_DECK_USE : Message.Ins.PVP_DECK_USE, null);
				return;
			}

			int empty = Array.IndexOf(sellUids, 0);
			if (empty < 0)
			{
				return;
			}

			sellUids[empty] = aCard.card_uid;
			CardDeckDataManager.Ins.sellCardCount += 1;
			CardDeckDataManager.Ins.amountLuna += price != null ? price.luna : 0;
			CardDeckDataManager.Ins.amountMC += price != null ? price.mc : 0;
			AddSelectMark(aItem);
		}

		CardDeckDataManager.Ins.cardDeckManager.cardSellManager.UpdateSellInfo();
	}

	private ref_cardSell GetCardSell(int aRareType)
	{
		if (cardSellList == null)
		{
			cardSellList = LoadCardSell();
		}
		return cardSellList.FirstOrDefault(r => r.rare_type == aRareType);
	}

	/// <summary>
	/// Reads ref_cardSell from the local database (none when it is not there).
	/// </summary>
	private List<ref_cardSell> LoadCardSell()
	{
		List<ref_cardSell> sellList = new List<ref_cardSell>();
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		if (!System.IO.File.Exists(filePath))
		{
			return sellList;
		}

		try
		{
			using (SqliteConnection dbCon = new SqliteConnection("URI=file:" + filePath))
			{
				dbCon.Open();
				using (System.Data.IDbCommand dbCmd = dbCon.CreateCommand())
				{
					dbCmd.CommandText = "SELECT * FROM ref_cardSell";
					using (System.Data.IDataReader reader = dbCmd.ExecuteReader())
					{
						while (reader.Read())
						{
							ref_cardSell rcs = new ref_cardSell();
							rcs.rare_type = Convert.ToInt32(reader["rare_type"].ToString());
							rcs.luna = Convert.ToInt32(reader["luna"].ToString());
							rcs.mc = Convert.ToInt32(reader["mc"].ToString());
							sellList.Add(rcs);
						}
					}
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("ref_cardSell : " + e.Message);
		}
		return sellList;
	}

	/// <summary>
	/// A card's choice (as material or for sale) is undone: its row loses its mark and the card is
	/// free again.
	/// </summary>
	public void InitCardState(int aCardUid)
	{
		player_card card = CardDataManager.Ins.cardInfoList.FirstOrDefault(r => r.card_uid == aCardUid);
		if (card != null && card.cardDeckInState != State.CARDDECK_LIST.INDECK)
		{
			card.cardDeckInState = State.CARDDECK_LIST.NONE;
		}
		RemoveSelectMark(aCardUid);
	}

	/// <summary>
	/// Every card chosen for sale is left out again.
	/// </summary>
	public void InitCardStateForSell()
	{
		int[] sellUids = CardDeckDataManager.Ins.sellCardUID;
		for (int i = 0; i < sellUids.Length; i++)
		{
			if (sellUids[i] != 0)
			{
				RemoveSelectMark(sellUids[i]);
				sellUids[i] = 0;
			}
		}
		CardDeckDataManager.Ins.sellCardCount = 0;
		CardDeckDataManager.Ins.amountLuna = 0;
		CardDeckDataManager.Ins.amountMC = 0;
	}

	/// <summary>
	/// The enhance starts again with no material.
	/// </summary>
	public void InitEnhance()
	{
		int[] slots = CardDeckDataManager.Ins.materialCardSlot;
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i] != 0)
			{
				InitCardState(slots[i]);
			}
		}
		CardDeckDataManager.Ins.cardDeckManager.enhanceManager.UpdateMaterialCardInfo(null, 0);
	}
}
