using UnityEngine;
using System.Collections;
using System.Linq;
using Model;

/// <summary>
/// The deck panel of the card deck scene: the chosen deck's leader and six slots (CardSlot_0 to
/// CardSlot_6, each holding a card that CardDeckInfoCardCtr drives), and the deck's power. Cards
/// dragged in, moved, swapped, taken out or made leader change the deck held by
/// CardDeckDataManager, which is then saved.
/// </summary>
public class CardDeckInfoManager : MonoBehaviour
{
	private const int SLOT_COUNT = 7;

	/// <summary>
	/// What the next card setting does (a card joining, two swapping, a new leader...).
	/// </summary>
	public State.CARDDECK_IN_SET_TYPE _cardDeckSetState = State.CARDDECK_IN_SET_TYPE.IDLE;

	private GameObject[] goSlotCards = new GameObject[SLOT_COUNT];
	private UILabel labelDeckPower;
	private GameObject[] goDeckButtons = new GameObject[3];
	private GameObject goLeaderButton;

	void Awake()
	{
		for (int i = 0; i < SLOT_COUNT; i++)
		{
			Transform slot = transform.FindChild("CardSlot_" + i);
			Transform card = slot.FindChild("pf_CardMini");
			if (card.GetComponent<CardMiniInfoCtr>() == null)
			{
				card.gameObject.AddComponent<CardMiniInfoCtr>();
			}
			if (i > 0 && card.GetComponent<CardDeckInfoCardCtr>() == null)
			{
				card.gameObject.AddComponent<CardDeckInfoCardCtr>();
			}
			goSlotCards[i] = card.gameObject;
		}

		labelDeckPower = transform.FindChild("DeckPower").FindChild("Label").GetComponent<UILabel>();

		for (int i = 0; i < goDeckButtons.Length; i++)
		{
			goDeckButtons[i] = transform.FindChild("DeckButtons").FindChild("DeckButton" + (i + 1)).gameObject;
			UIEventListener.Get(goDeckButtons[i]).onClick = ClickDeckButton;
		}

		goLeaderButton = transform.FindChild("LeaderButton").gameObject;
		UIEventListener.Get(goLeaderButton).onClick = ClickLeaderButton;
	}

	/// <summary>
	/// The deck shown (the chosen one of the decks in use).
	/// </summary>
	private pl_carddeck CurrentDeck
	{
		get
		{
			return CardDeckDataManager.Ins.cardDeckInfoList.FirstOrDefault(r => r.deck_no == CardDeckDataManager.Ins.selectedCardDeckNo);
		}
	}

	/// <summary>
	/// Shows the chosen deck: its cards in their slots (empty slots hide their card) and its power.
	/// </summary>
	public void UpdateDeck()
	{
		pl_carddeck deck = CurrentDeck;
		for (int i = 0; i < SLOT_COUNT; i++)
		{
			int cardUid = deck != null ? deck.ps_cardUid[i] : 0;
			player_card card = cardUid != 0 ? CardDataManager.Ins.cardInfoList.FirstOrDefault(r => r.card_uid == cardUid) : null;
			ShowSlotCard(i, card);
		}

		labelDeckPower.text = deck != null ? deck.deck_rank.ToString("N0") : "0";
	}

	private void ShowSlotCard(int aSlot, player_card aCard)
	{
		GameObject slotCard = goSlotCards[aSlot];
		slotCard.GetComponent<CardMiniInfoCtr>().UpdateCardInfo(aCard);
		Transform cardMini = slotCard.transform.FindChild("CardMini");
		if (cardMini != null)
		{
			cardMini.gameObject.SetActive(aCard != null);
		}
		if (aCard != null && aSlot > 0)
		{
			aCard.cardDeckInState = State.CARDDECK_LIST.INDECK;
		}
	}

	/// <summary>
	/// Takes aCard out of the deck (TEAMCANCEL), or takes it out of its slot to put it in another
	/// one (TEAMCANCEL_FOR_CARD_SLOT_MOVE, the slot it is dropped on), or waits for the slot of the
	/// new leader (SET_LEADER, SET_NEW_LEADER).
	/// </summary>
	public void CardDeckSetting(State.CARDDECK_IN_SET_TYPE aSetType, player_card aCard)
	{
		_cardDeckSetState = aSetType;
		pl_carddeck deck = CurrentDeck;
		if (deck == null || aCard == null)
		{
			return;
		}

		switch (aSetType)
		{
		case State.CARDDECK_IN_SET_TYPE.TEAMCANCEL:
			RemoveFromDeck(deck, aCard.card_uid);
			aCard.cardDeckInState = State.CARDDECK_LIST.NONE;
			_cardDeckSetState = State.CARDDECK_IN_SET_TYPE.IDLE;
			DeckChanged();
			break;

		case State.CARDDECK_IN_SET_TYPE.TEAMCANCEL_FOR_CARD_SLOT_MOVE:
			// The card is taken out of its slot but stays the leader if it was; the slot it is
			// dropped on receives it (TEAMPARTICIPATION).
			for (int i = 1; i < SLOT_COUNT; i++)
			{
				if (deck.ps_cardUid[i] == aCard.card_uid)
				{
					deck.ps_cardUid[i] = 0;
				}
			}
			UpdateDeck();
			break;
		}
	}

	/// <summary>
	/// Ends a card setting at aSlotPosition with aCard, as _cardDeckSetState says: a card joining
	/// (or moving: the card there takes its old slot), two cards swapping, or a new leader (the
	/// card must be in the deck). False when nothing could be set.
	/// </summary>
	public bool CardDeckSettingDone(player_card aCard, State.CARDDECK_SLOT_POSITION aSlotPosition)
	{
		pl_carddeck deck = CurrentDeck;
		if (deck == null || aCard == null)
		{
			_cardDeckSetState = State.CARDDECK_IN_SET_TYPE.IDLE;
			return false;
		}

		int slot = (int)aSlotPosition;
		bool isDone = false;

		switch (_cardDeckSetState)
		{
		case State.CARDDECK_IN_SET_TYPE.TEAMPARTICIPATION:
		case State.CARDDECK_IN_SET_TYPE.CHANGEORDER:
			if (1 <= slot && slot < SLOT_COUNT)
			{
				int oldSlot = FindSlot(deck, aCard.card_uid);
				int replacedUid = deck.ps_cardUid[slot];
				deck.ps_cardUid[slot] = aCard.card_uid;
				if (oldSlot > 0 && oldSlot != slot)
				{
					deck.ps_cardUid[oldSlot] = replacedUid;
				}
				else if (replacedUid != 0 && replacedUid != aCard.card_uid)
				{
					player_card replaced = CardDataManager.Ins.cardInfoList.FirstOrDefault(r => r.card_uid == replacedUid);
					if (replaced != null)
					{
						replaced.cardDeckInState = State.CARDDECK_LIST.NONE;
					}
					if (deck.ps_cardUid[0] == replacedUid)
					{
						deck.ps_cardUid[0] = aCard.card_uid;
					}
				}
				// A deck without a leader takes its first card as leader.
				if (deck.ps_cardUid[0] == 0)
				{
					deck.ps_cardUid[0] = aCard.card_uid;
				}
				aCard.cardDeckInState = State.CARDDECK_LIST.INDECK;
				isDone = true;
				// A deck chapter of the tutorial goes on once its card has joined.
				TutorialCardDeckCtr tutorialDeck = FindObjectOfType<TutorialCardDeckCtr>();
				if (tutorialDeck != null)
				{
					tutorialDeck.ClickSlot();
				}
			}
			break;

		case State.CARDDECK_IN_SET_TYPE.SET_LEADER:
		case State.CARDDECK_IN_SET_TYPE.SET_NEW_LEADER:
		case State.CARDDECK_IN_SET_TYPE.SET_NEW_LEADER_CARD_SLOT_CHAINGE:
			if (FindSlot(deck, aCard.card_uid) > 0)
			{
				deck.ps_cardUid[0] = aCard.card_uid;
				isDone = true;
			}
			break;
		}

		_cardDeckSetState = State.CARDDECK_IN_SET_TYPE.IDLE;
		if (isDone)
		{
			DeckChanged();
		}
		else
		{
			UpdateDeck();
		}
		return isDone;
	}

	/// <summary>
	/// The card of slot aSlot was enhanced: it shows its new state.
	/// </summary>
	public void UpdateDeckCardAfterEnhance(player_card aCard, int aSlot)
	{
		pl_carddeck deck = CurrentDeck;
		if (deck == null || aCard == null)
		{
			return;
		}

		int slot = FindSlot(deck, aCard.card_uid);
		if (slot < 0 && 0 <= aSlot && aSlot < SLOT_COUNT)
		{
			slot = aSlot;
		}
		if (slot >= 0)
		{
			ShowSlotCard(slot, aCard);
		}
		if (deck.ps_cardUid[0] == aCard.card_uid)
		{
			ShowSlotCard(0, aCard);
		}
	}

	private static int FindSlot(pl_carddeck aDeck, int aCardUid)
	{
		for (int i = 1; i < SLOT_COUNT; i++)
		{
			if (aDeck.ps_cardUid[i] == aCardUid)
			{
				return i;
			}
		}
		return -1;
	}

	private static void RemoveFromDeck(pl_carddeck aDeck, int aCardUid)
	{
		for (int i = 1; i < SLOT_COUNT; i++)
		{
			if (aDeck.ps_cardUid[i] == aCardUid)
			{
				aDeck.ps_cardUid[i] = 0;
			}
		}
		if (aDeck.ps_cardUid[0] == aCardUid)
		{
			// The first card left becomes the leader.
			aDeck.ps_cardUid[0] = aDeck.ps_cardUid.Skip(1).FirstOrDefault(uid => uid != 0);
		}
	}

	/// <summary>
	/// Shows the deck and saves the decks in use; the power shown follows the server's answer.
	/// </summary>
	private void DeckChanged()
	{
		UpdateDeck();
		CardDeckDataManager.Ins.SaveCardDeck(CardDeckDataManager.Ins.isPVPDeck, UpdateDeck);
		CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.UpdateCardList();
	}

	private void ClickDeckButton(GameObject go)
	{
		int index = System.Array.IndexOf(goDeckButtons, go);
		if (index < 0)
		{
			return;
		}

		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		CardDeckDataManager.Ins.selectedCardDeckNo = index + 1;
		_cardDeckSetState = State.CARDDECK_IN_SET_TYPE.IDLE;
		UpdateDeck();
		CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.UpdateCardList();
	}

	/// <summary>
	/// The next deck card tapped becomes the leader.
	/// </summary>
	private void ClickLeaderButton(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		_cardDeckSetState = _cardDeckSetState == State.CARDDECK_IN_SET_TYPE.SET_NEW_LEADER
			? State.CARDDECK_IN_SET_TYPE.IDLE : State.CARDDECK_IN_SET_TYPE.SET_NEW_LEADER;
	}
}
