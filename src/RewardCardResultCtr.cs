/*
 * Presents a gacha draw one card at a time. Awake wires the OK button and a click on the popup
 * itself. It also builds the shared card prefab, which Start sets bobbing. InitGachaResult stores
 * the drawn list and shows index 0. Each OK click shows the next card until the list runs out,
 * then closes the popup and can raise a quest message. ShowGachaCard flashes a white background
 * and updates the card. It marks cards missing from the player's card history with a "new" badge
 * and comment, then records them in that history. Under auto replay it closes the popup on its
 * own.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Model;

public class RewardCardResultCtr : MonoBehaviour {

	List<player_card>	_gachaCardList;
	ref_gacha			_ref_gacha;

	private	GameObject	go_Button_Ok;
	private	GameObject	PF_RewardCard;
	private	GameObject	PF_CardNew;
	private	GameObject	PF_CardNewComment;
	private GameObject	go_WhiteBackGround;
	
	private int			_curCardIdx;

	/// <summary>
	/// Set afresh for each card shown; it reaches 1 only when the card has no history entry.
	/// </summary>
	private int				existedCardCheck;
	private	ref_card		refCardForQuest = new ref_card();

	void Awake()
	{
		go_Button_Ok =  transform.FindChild("Gacha").FindChild("Button_Ok").gameObject;
		UIEventListener.Get(go_Button_Ok).onClick = ClickButtonOk;
		// A click anywhere on the popup's own collider closes it at once, skipping the remaining
		// cards.
		UIEventListener.Get(this.gameObject).onClick = ClickClose;
		
		//init
		PF_RewardCard = Instantiate(PrefabManager.Ins.PF_Card) as GameObject;
		PF_RewardCard.transform.parent = transform.FindChild("Gacha").FindChild("GachaCard");
		PF_RewardCard.transform.localPosition = new Vector3(0f, 0f, 0f);
		PF_RewardCard.transform.localScale = new Vector3(.75f, .75f, 1f);
		PF_RewardCard.AddComponent<CardFrontInfoCtr>();
		go_WhiteBackGround = transform.FindChild("WhiteBackGround").gameObject;
	}

	// Use this for initialization
	void Start () {
		// 카드 움직임 위아래로 튀겨주려고 PingPong쓴다.
		TweenPosition.Begin(PF_RewardCard, 1f, new Vector3(0, 5, 0)).style = UITweener.Style.PingPong;
	}

	public void	InitGachaResult(ref_gacha ref_gacha, List<player_card> gachaCardList)
	{
		_ref_gacha = ref_gacha;
		_gachaCardList = gachaCardList;

		// On null input the method returns before the index is reset or any card is shown.
		if (_ref_gacha == null || _gachaCardList == null)
				return;

		_curCardIdx = 0;

		StartCoroutine(ShowGachaCard(_gachaCardList.ElementAtOrDefault(_curCardIdx)));
	}

	IEnumerator	ShowGachaCard(player_card cardInfo)
	{
		if (cardInfo == null)
				yield break;

		// Alpha is forced back to full before the half-second fade to 0, so every card change
		// replays the white flash.
		go_WhiteBackGround.GetComponent<UIPanel>().alpha = 1f;

		PF_RewardCard.GetComponent<CardFrontInfoCtr>().UpdateCardInfo(cardInfo);
		TweenAlpha.Begin(go_WhiteBackGround, .5f, 0f);
		// The quest lookup runs alongside this coroutine and is not waited on.
		StartCoroutine(QuestDataManager.Ins.FindQuestForPlayerCard(cardInfo));
		// Badges from the previous card are removed before deciding whether this card gets new
		// ones.
		if (PF_CardNew != null)
				Destroy(PF_CardNew);
		if (PF_CardNewComment != null)
				Destroy(PF_CardNewComment);
		// The counter is reset for each card, so every card missing from playerCardHistory
		// reaches the count of 1 that shows the new badge.
		existedCardCheck = 0;
		if(UserDataManager.Ins.playerCardHistory.Exists(r=> cardInfo.card_id == r.card_id && cardInfo.origin_id == r.origin_id) == false)
		{
			existedCardCheck++;
		}
		if(existedCardCheck == 1)
		{
			// The badge and then the comment each appear after a half-second delay.
			yield return new WaitForSeconds(.5f);

			PF_CardNew = Instantiate(PrefabManager.Ins.PF_CardNew) as GameObject;
			PF_CardNew.transform.parent = PF_RewardCard.transform;
			PF_CardNew.transform.localPosition = new Vector3(138f, 223f, 0);
			PF_CardNew.transform.localScale = new Vector3(1, 1, 1);

			yield return new WaitForSeconds(.5f);

			PF_CardNewComment = Instantiate(PrefabManager.Ins.PF_CardNewComment) as GameObject;
			PF_CardNewComment.transform.parent = transform;
			PF_CardNewComment.transform.localPosition = new Vector3(0, 0, 0);
			PF_CardNewComment.transform.localScale = new Vector3(1, 1, 1);
			
			Data_player_card_history targetInfo = new Data_player_card_history();
			targetInfo.card_id = cardInfo.card_id;
			targetInfo.origin_id = cardInfo.origin_id;
			targetInfo.player_uid = UserDataManager.Ins.player_uid;
			// Recording the card here means a second copy later in the same draw finds a history
			// match and gets no badge.
			UserDataManager.Ins.playerCardHistory.Add(targetInfo);
		}

		// With auto replay on, the popup closes half a second after the card is handled, through
		// the same path as a click.
		if (BattleDataManager.Ins.isAutoReplay > 0) {
			yield return new WaitForSeconds(.5f);
			ClickClose(gameObject);
		}
	}

	void	ClickClose(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		Destroy(gameObject);
	}

	
	IEnumerator	questVerify(player_card cardInfo)
	{
		yield return StartCoroutine(QuestDataManager.Ins.getQuestData());
		List<ref_card> refCardList = InitGameManager.Ins.data_ref_card_list;
		// Single throws unless exactly one ref_card has this card_id.
		refCardForQuest = refCardList.Where(r=>r.card_id == cardInfo.card_id).Single();
		
		// A quest id of 0 means no quest in that slot; the nonzero ids are loaded in order, each
		// awaited before the next.
		if(refCardForQuest.quest1_id != 0)
		{	
			yield return StartCoroutine(QuestDataManager.Ins.getQuestFromRefQuest(refCardForQuest.quest1_id));
		}
		if(refCardForQuest.quest2_id != 0)
		{	
			yield return StartCoroutine(QuestDataManager.Ins.getQuestFromRefQuest(refCardForQuest.quest2_id));
		}
		if(refCardForQuest.quest3_id != 0)
		{	
			yield return StartCoroutine(QuestDataManager.Ins.getQuestFromRefQuest(refCardForQuest.quest3_id));
		}
	}

	void		ClickButtonOk(GameObject go)
	{
		// The index is advanced before lookup; with three cards, clicks move from 0 to 1 and then
		// to 2, and the next click asks for 3, gets null and closes.
		player_card cardinfo = _gachaCardList.ElementAtOrDefault(++_curCardIdx);
		if (cardinfo != null)
		{
			StartCoroutine(ShowGachaCard(cardinfo));
		}
		else
		{
			// Unity's Destroy takes effect at the end of the frame, so turning off the collider
			// stops further clicks meanwhile and the quest check below still runs.
			go.GetComponent<BoxCollider>().enabled = false;
			if (gameObject != null)
					Destroy(gameObject);
			// 카드팝업 닫을때 퀘스트 달성했으면 배경없이 팝업을 띄워준다.
			if (QuestDataManager.Ins.isQuest )
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.QUEST_GET, null);
				QuestDataManager.Ins.isQuest = false;
			}
		}
	}

}
