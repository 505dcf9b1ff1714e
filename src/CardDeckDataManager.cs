using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// Card deck state shared by the scenes: the player's decks (normal, or the PVP decks while those
/// are edited), the deck chosen, which scene the deck screen returns to, and the choices of the
/// card deck screen's enhance, sell, awake and evolution panels. Saves the decks to the server.
/// </summary>
public class CardDeckDataManager : MonoBehaviour
{
	/// <summary>
	/// Enhance count from which a card's support slot is open (the highest, +5).
	/// </summary>
	private const int SUPPORT_SLOT_OPEN_ENHANCE_CNT = 5;

	private const int MATERIAL_SLOT_COUNT = 10;
	private const int SELL_SLOT_COUNT = 20;

	private static CardDeckDataManager instance = null;

	public static CardDeckDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(CardDeckDataManager)) as CardDeckDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_CardDeckDataManager");
				instance = go.AddComponent(typeof(CardDeckDataManager)) as CardDeckDataManager;
			}

			return instance;
		}
	}

	void OnApplicationQuit()
	{
		instance = null;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The card deck scene's manager, set by it.
	/// </summary>
	public CardDeckManager cardDeckManager { get; set; }

	/// <summary>
	/// Where the player is, so that the deck screen and other scenes know where to go back to.
	/// </summary>
	public State.MAIN_SCENE_TYPE mainSceneType;

	/// <summary>
	/// The decks being used: the normal decks, or the PVP decks (isPVPDeck 1).
	/// </summary>
	public List<pl_carddeck> cardDeckInfoList = new List<pl_carddeck>();
	public List<pl_carddeck> nomalCardDeckList = new List<pl_carddeck>();
	public int selectedCardDeckNo = 1;
	public int isPVPDeck = (int)State.isPVP.FALSE;
	public State.CARDDECK_TYPE cardDeckType;
	public bool cardDeckRefresh;

	// Card deck screen
	public State.CARDDECK_INFO_LIST_TYPE selectedCardListInfoState;
	public int numberOfSlot;
	public bool isInDeck;
	public int nowDraggedCard;
	public player_card droppedCard;

	// Enhance
	public int materialCardCount;
	public int[] materialCardSlot = new int[MATERIAL_SLOT_COUNT];

	// Sell
	public int[] sellCardUID = new int[SELL_SLOT_COUNT];
	public int sellCardCount;
	public int amountLuna;
	public int amountMC;

	// Awake, evolution
	public State.AWAKE_TYPE awakeType;
	public State.EVOLUTION_TYPE EvolutionType;

	/// <summary>
	/// Highest level of a card: ten a star, plus one per enhance count.
	/// </summary>
	public int GetCardMaxLevel(int aRareType, int aEnhanceCnt)
	{
		return aRareType * 10 + aEnhanceCnt;
	}

	/// <summary>
	/// A card's support slot opens once the card is fully enhanced.
	/// </summary>
	public bool isLockSupportSlot(player_card aCard)
	{
		if (aCard == null)
		{
			return true;
		}
		return aCard.enhance_cnt < SUPPORT_SLOT_OPEN_ENHANCE_CNT;
	}

	/// <summary>
	/// Loads the player's normal decks: nomalCardDeckList, and the decks in use with the active one
	/// chosen. The cards in a deck are marked as in a normal deck.
	/// </summary>
	public IEnumerator GetNormalCardDeck()
	{
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/CardDeck/getNormalCardDeck.aspx";
		WWWForm form = new WWWForm();
		form.AddField("ax", encryptTime);
		form.AddField("pi", encrypt_player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			SceneManager.Ins.FailToLoadData();
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		nomalCardDeckList = ReadCardDeckList((IList)reader["data2"]);

		cardDeckInfoList = nomalCardDeckList;
		isPVPDeck = (int)State.isPVP.FALSE;
		cardDeckType = State.CARDDECK_TYPE.NORMAL;

		pl_carddeck activeDeck = nomalCardDeckList.LastOrDefault(r => r.active_deck == 1);
		if (activeDeck != null)
		{
			selectedCardDeckNo = activeDeck.deck_no;
		}

		MarkCardsInDeck();
	}

	/// <summary>
	/// Deck rows (deck_no, ps0_cardUid to ps6_cardUid, deck_rank, active_deck) of an answer.
	/// </summary>
	private static List<pl_carddeck> ReadCardDeckList(IList aList)
	{
		List<pl_carddeck> deckList = new List<pl_carddeck>();
		foreach (IDictionary data in aList)
		{
			pl_carddeck pcd = new pl_carddeck();
			pcd.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			pcd.deck_no = Convert.ToInt32(data["deck_no"].ToString());
			for (int i = 0; i < 7; i++)
			{
				pcd.ps_cardUid[i] = Convert.ToInt32(data["ps" + i + "_cardUid"].ToString());
			}
			pcd.deck_rank = Convert.ToInt32(data["deck_rank"].ToString());
			pcd.active_deck = Convert.ToInt32(data["active_deck"].ToString());
			deckList.Add(pcd);
		}
		return deckList.OrderBy(r => r.deck_no).ToList();
	}

	/// <summary>
	/// Marks the player's cards that sit in a normal or PVP deck as in a deck, and those marked so
	/// that no longer sit in one as free. Cards in another state (chosen as a base card) keep it.
	/// </summary>
	private void MarkCardsInDeck()
	{
		IEnumerable<pl_carddeck> allDecks = nomalCardDeckList ?? new List<pl_carddeck>();
		if (PVPDataManager.Ins.pvpCardDeck_List != null)
		{
			allDecks = allDecks.Concat(PVPDataManager.Ins.pvpCardDeck_List);
		}
		HashSet<int> deckCardUids = new HashSet<int>(allDecks.SelectMany(r => r.ps_cardUid).Where(uid => uid != 0));

		foreach (player_card card in CardDataManager.Ins.cardInfoList)
		{
			if (deckCardUids.Contains(card.card_uid))
			{
				if (card.cardDeckInState == State.CARDDECK_LIST.NONE)
				{
					card.cardDeckInState = State.CARDDECK_LIST.INDECK;
				}
			}
			else if (card.cardDeckInState == State.CARDDECK_LIST.INDECK)
			{
				card.cardDeckInState = State.CARDDECK_LIST.NONE;
			}
		}
	}

	/// <summary>
	/// Saves the decks in use without waiting (aDeckType 0: normal decks, 1: PVP decks); aOnFinish
	/// (may be null) runs once they are saved.
	/// </summary>
	public void SaveCardDeck(int aDeckType, Action aOnFinish = null)
	{
		StartCoroutine(SaveCardDeckInfo(aDeckType, aOnFinish));
	}

	/// <summary>
	/// Saves the decks in use (aDeckType 0: normal decks, 1: PVP decks) with the deck chosen as the
	/// active one. The server answers the saved decks with their power (deck_rank), which replace
	/// the held ones. aOnFinish (may be null) runs once they are saved.
	/// </summary>
	public IEnumerator SaveCardDeckInfo(int aDeckType, Action aOnFinish)
	{
		List<pl_carddeck> deckList = cardDeckInfoList ?? new List<pl_carddeck>();
		foreach (pl_carddeck deck in deckList)
		{
			deck.active_deck = deck.deck_no == selectedCardDeckNo ? 1 : 0;
		}

		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/CardDeck/saveCardDeck.aspx";
		WWWForm form = new WWWForm();
		form.AddField("ax", encryptTime);
		form.AddField("pi", encrypt_player_uid);
		form.AddField("deck_type", Common.EncryptString_AES(aDeckType.ToString(), sendTime));
		form.AddField("deck_count", Common.EncryptString_AES(deckList.Count.ToString(), sendTime));
		for (int d = 0; d < deckList.Count; d++)
		{
			pl_carddeck deck = deckList[d];
			form.AddField("deck_no" + d, Common.EncryptString_AES(deck.deck_no.ToString(), sendTime));
			form.AddField("active_deck" + d, Common.EncryptString_AES(deck.active_deck.ToString(), sendTime));
			for (int i = 0; i < 7; i++)
			{
				form.AddField("deck" + d + "_ps" + i + "_cardUid", Common.EncryptString_AES(deck.ps_cardUid[i].ToString(), sendTime));
			}
		}

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		Return_status returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);

		if (returnStatus.rt_type != 1)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(returnStatus.rt_desc, null);
			yield break;
		}

		List<pl_carddeck> savedList = ReadCardDeckList((IList)reader["data2"]);
		foreach (pl_carddeck saved in savedList)
		{
			pl_carddeck held = deckList.FirstOrDefault(r => r.deck_no == saved.deck_no);
			if (held != null)
			{
				held.deck_rank = saved.deck_rank;
				held.active_deck = saved.active_deck;
			}
		}

		if (aDeckType != (int)State.isPVP.TRUE)
		{
			nomalCardDeckList = deckList;
		}
		MarkCardsInDeck();

		if (aOnFinish != null)
		{
			aOnFinish();
		}
	}
}
