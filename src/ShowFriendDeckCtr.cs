/*
 * Shows a friend's deck. Start puts an empty mini card in each of six slots, starts the server
 * load, and waits for isLoadWebData before rendering the first deck returned. UpdateCarddeck
 * writes the leader card's shortened name, attribute sprite and rarity bonus text to the leader
 * panel, and fills the six slots from deck positions 1 to 6. The close button destroys the whole
 * popup.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;
using JsonFx.Json;

public class ShowFriendDeckCtr : MonoBehaviour {
	
	Transform 	_trans;
	UILabel 	friendNameLabel;
	UISprite	effectSprite;
	UILabel 	effectLabel;
	
	Transform	trnsSlot;
	/// <summary>
	/// Slot i shows deck position i+1, because position 0 belongs to the leader, who is shown in
	/// the labels.
	/// </summary>
	Transform[]	trnsCardSlot		=	new Transform[6];
	GameObject[]goPartyCard			=	new GameObject[6];

	List<pl_carddeck>		dataFriendCardDeck	=	new List<pl_carddeck>();
	List<player_card>		dataFriendCard		=	new List<player_card>();
	


	/// <summary>
	/// Set only after both lists are parsed; Start polls it each frame.
	/// </summary>
	bool isLoadWebData	=	false;
	int	 _aFriendUid	=	0;
	int  _afriendPointValue = 0;

	Model.pl_carddeck selectedCarddeck = new Model.pl_carddeck(); // 하나뿐
	List<Model.player_card> selectedFriendCard = new List<Model.player_card>(); // 6개
	Model.Data_friendList selectedFrined = new Model.Data_friendList(); // 극초반 임시

	GameObject buttonClose;

	void Awake()
	{
		_trans	=	transform;
		friendNameLabel	=	_trans.FindChild("LeaderPanel").FindChild("TextLabel").FindChild("FriendNameLabel").GetComponent<UILabel>();
		effectSprite	=	_trans.FindChild("LeaderPanel").FindChild("TextLabel").FindChild("EffectSprite").GetComponent<UISprite>();
		effectLabel		=	_trans.FindChild("LeaderPanel").FindChild("TextLabel").FindChild("EffectLabel").GetComponent<UILabel>();
		
		buttonClose 	= transform.FindChild("buttonClose").gameObject;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
		
		trnsSlot	=	_trans.FindChild("Carddeck").FindChild("CardSlot");
		trnsCardSlot[0]	=	trnsSlot.FindChild("Slot_1");		// 서포터
		trnsCardSlot[1]	=	trnsSlot.FindChild("Slot_2");
		trnsCardSlot[2]	=	trnsSlot.FindChild("Slot_3");
		trnsCardSlot[3]	=	trnsSlot.FindChild("Slot_4");
		trnsCardSlot[4]	=	trnsSlot.FindChild("Slot_5");
		trnsCardSlot[5]	=	trnsSlot.FindChild("Slot_6");

		friendNameLabel.text = string.Empty;
		effectLabel.text = string.Empty;
		
		effectSprite.alpha = 0.0f;

		// Both stay null until UpdateCarddeck stores the deck and card list it displayed.
		selectedCarddeck		=	null;
		selectedFriendCard	=	null;
	}

	// Use this for initialization
	IEnumerator Start ()
	{
		for(int i=0; i<6; i++)
		{
			//Instantiate PF_CardMini to Each Trans
			GameObject card		=	Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
			card.transform.parent 			=	trnsCardSlot[i];
			card.layer			=	LayerMask.NameToLayer("EFFECT");
			card.transform.localScale 		=	Vector3.one;
			card.transform.localPosition 	=	Vector3.zero; 

			
			// A UIPanel per card with depth 350 + i gives each slot its own draw order; for
			// example, the fourth slot gets 353.
			card.AddComponent<UIPanel>().depth = 350 + i;
			// 추가된 카드에 정보제공 기능 추가
			card.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(null);
			
			goPartyCard[i] = card;
		}

		StartCoroutine(LoadToFriendListAndFriendCard());

		while(!isLoadWebData)
		{
			yield return null;
		}
		
		// Only the first deck is shown; if there is none, the slots keep their empty cards.
		if(dataFriendCardDeck.Count > 0)
			UpdateCarddeck(dataFriendCardDeck[0], dataFriendCard);
	}

	/// <summary>
	/// Posts the player uid and reads two lists. FriendDeck rows each hold seven card uids, ps0 to
	/// ps6, and get fixed deck fields (active deck 1, deck number 1, rank 0). FriendCard rows carry
	/// the full card stats. Numbers go through Convert.ToInt32 and dates through
	/// Convert.ToDateTime, so a malformed field throws.
	/// </summary>
	IEnumerator LoadToFriendListAndFriendCard()
	{
		int player_uid = UserDataManager.Ins.player_uid;
		string	encrypt_player_uid		= 	player_uid.ToString();
		string send_url					=	Define.Ins.serverPath + "page/Friend/getReinforcementList.aspx";
		
		WWWForm form	=	new WWWForm();
		form.AddField("player_uid", encrypt_player_uid);
		
		WWW	www	=	new WWW(send_url, form);
		yield return www;
		Debug.Log(send_url);
		if(www.error != null)
			yield break;
		
		string serializeString = Common.Base64Decode(www.text);
		
		var reader  = JsonFx.Json.JsonReader.Deserialize<Dictionary<string,object>>(serializeString);
		IList friendCarddeck = (IList)reader["FriendDeck"];
		// 덱 load
		foreach (IDictionary data in friendCarddeck) 
		{
			pl_carddeck cardDeck = new pl_carddeck();

			cardDeck.player_uid			=  Convert.ToInt32(data["player_uid"].ToString());
			cardDeck.ps_cardUid[0]		=  Convert.ToInt32(data["ps0_cardUid"].ToString()); // 리더
			cardDeck.ps_cardUid[1]		=  Convert.ToInt32(data["ps1_cardUid"].ToString()); // 서포터
			cardDeck.ps_cardUid[2]		=  Convert.ToInt32(data["ps2_cardUid"].ToString());
			cardDeck.ps_cardUid[3]		=  Convert.ToInt32(data["ps3_cardUid"].ToString());
			cardDeck.ps_cardUid[4]		=  Convert.ToInt32(data["ps4_cardUid"].ToString());
			cardDeck.ps_cardUid[5]		=  Convert.ToInt32(data["ps5_cardUid"].ToString());
			// This writes index 6, so ps_cardUid must have at least seven entries.
			cardDeck.ps_cardUid[6]		=  Convert.ToInt32(data["ps6_cardUid"].ToString());
			cardDeck.active_deck		=  1;
			cardDeck.deck_no			=  1;
			cardDeck.deck_rank			=  0;
			
			dataFriendCardDeck.Add(cardDeck);
		}
		
		IList friendCard = (IList)reader["FriendCard"];
		// 카드 load
		foreach (IDictionary data in friendCard) 
		{
			player_card 	card	=		new player_card();
			card.card_uid			=  Convert.ToInt32(data["card_uid"].ToString());
			card.player_uid			=  Convert.ToInt32(data["player_uid"].ToString());
			card.card_id			=  Convert.ToInt32(data["card_id"].ToString());
			card.origin_id			=  Convert.ToInt32(data["origin_id"].ToString());
			card.rare_type			=  Convert.ToInt32(data["rare_type"].ToString());
			card.attribute			=  Convert.ToInt32(data["attribute"].ToString());
			card.card_level			=  Convert.ToInt32(data["card_level"].ToString());
			card.state_type			=  Convert.ToInt32(data["state_type"].ToString());
			card.enhance_cnt		=  Convert.ToInt32(data["enhance_cnt"].ToString());
			card.enhance_bpoint		=  Convert.ToInt32(data["enhance_bpoint"].ToString());
			card.cur_exp			=  Convert.ToInt32(data["cur_exp"].ToString());
			
			card.atk				=  Convert.ToInt32(data["atk"].ToString());
			card.def				=  Convert.ToInt32(data["def"].ToString());
			card.hp					=  Convert.ToInt32(data["hp"].ToString());
			card.speed				=  Convert.ToInt32(data["speed"].ToString());
			card.cri				=  Convert.ToInt32(data["cri"].ToString());
			
			card.awake_point_date	=  Convert.ToDateTime(data["awake_point_date"].ToString());
			card.awake_point		=  Convert.ToInt32(data["awake_point"].ToString());
			
			card.skill1_id			=  Convert.ToInt32(data["skill1_id"].ToString());
			card.skill1_level		=  Convert.ToInt32(data["skill1_level"].ToString());
			card.skill2_id			=  Convert.ToInt32(data["skill2_id"].ToString());
			card.skill2_level		=  Convert.ToInt32(data["skill2_level"].ToString());
			
			card.support_card		=  Convert.ToInt32(data["support_card"].ToString());
			
			card.passive_skill_id	=  Convert.ToInt32(data["passive_skill_id"].ToString());
			
			card.equipment_weapon	    =  Convert.ToInt32(data["equipment_weapon"].ToString());
			card.equipment_defense		=  Convert.ToInt32(data["equipment_defense"].ToString());
			card.equipment_accessory1	=  Convert.ToInt32(data["equipment_accessory1"].ToString());
			card.equipment_accessory2	=  Convert.ToInt32(data["equipment_accessory2"].ToString());
			
			card.getTime			=  Convert.ToDateTime(data["getTime"].ToString());
			card.checkCard			=  Convert.ToInt32(data["checkCard"].ToString());
			
			dataFriendCard.Add(card);
		}
		isLoadWebData = true;
	}

	void ClickClose(GameObject go)
	{
		// Disabling the collider first stops a second click from reaching the handler, since
		// Destroy takes effect only at the end of the frame.
		go.collider.enabled = false;
		Destroy(gameObject);
	}

	/// <summary>
	/// Walks the deck uids in order and, for each, scans aCardList for the card with that uid.
	/// leaderIndex counts matches rather than positions, so the first uid that matches any card
	/// becomes the leader. Each later match is collected into partyCardInfo, and a uid with no
	/// matching card is skipped.
	/// </summary>
	void UpdateCarddeck(Model.pl_carddeck aDeck, List<Model.player_card> aCardList)
	{
		// 기본파티의 정보를 업데이트 한다. 
		// 리더카드 정보를 보여준다.
		int leaderIndex = 0;
		List<Model.player_card> partyCardInfo	=	new List<Model.player_card>();
		
		foreach(int cardUid in aDeck.ps_cardUid)
		{
			Model.player_card cardInfo = new Model.player_card();
			foreach(Model.player_card card in aCardList)
			{
				cardInfo = card;

				// 카드 정보 검색
				if(cardInfo.card_uid == cardUid)
				{
					// 리더 카드
					if(leaderIndex == 0)
					{
						// Single throws unless exactly one reference card has this card_id.
						Model.ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == cardInfo.card_id).Single();

						string cardName = string.Empty;
						// Names over five characters are cut to five plus an ellipsis; for
						// example, a seven-character name shows its first five characters followed
						// by "...".
						if(refCard.name.Length > 5)
						{
							cardName = refCard.name.Substring(0,5) + "...";
						}
						else
						{
							cardName = refCard.name;
						}
						// The bracketed hex codes are NGUI color tags: the name is yellow and the
						// text after it is white.
						friendNameLabel.text = "[FFFF00]"+cardName+"[FFFFFF]";
						// An attribute outside these three keeps the sprite's previous name, yet
						// the sprite is still made visible.
						switch((State.ATTRIBUTE_TYPE)cardInfo.attribute)
						{
						case State.ATTRIBUTE_TYPE.CANNON:
							effectSprite.spriteName = "card_cannon";
							break;
						case State.ATTRIBUTE_TYPE.GUN:
							effectSprite.spriteName = "card_gun";
							break;
						case State.ATTRIBUTE_TYPE.SWORD:
							effectSprite.spriteName = "card_knife";
							break;
						}
						effectSprite.alpha = 1.0f;
						// Rare types 1 to 5 map to the bonus text; any other value leaves the
						// label as it was, which is empty after Awake.
						switch(cardInfo.rare_type)
						{
						case 1:
							effectLabel.text = "속성 공격력 1% 증가";
							break;
						case 2:
							effectLabel.text = "속성 공격력 3% 증가";
							break;
						case 3:
							effectLabel.text = "속성 공격력 6% 증가";
							break;
						case 4:
							effectLabel.text = "속성 공격력 10% 증가";
							break;
						case 5:
							effectLabel.text = "속성 공격력 15% 증가";
							break;
						}
						leaderIndex++;
					}
					// 파티 카드
					else
					{
						partyCardInfo.Add(cardInfo);
						leaderIndex++;
						break;
					}
				}
			}
		}

		// This second pass matches each slot against deck position i+1 among the collected party
		// cards. A slot with no match keeps a fresh player_card, and a card_id of 0 shows the slot
		// as empty.
		for(int i=0; i<goPartyCard.Length; i++)
		{
			Model.player_card cardInfo = new Model.player_card();
			foreach(Model.player_card card in partyCardInfo)
			{
				if(card.card_uid == aDeck.ps_cardUid[i+1])
				{
					cardInfo = card;
					break;
				}
			}

			if(cardInfo.card_id == 0)
			{
				goPartyCard[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfo(null);
			}
			else
			{
				goPartyCard[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfo(cardInfo);	
			}
			
		}

		selectedCarddeck = aDeck;
		selectedFriendCard = aCardList;
	}
  
}
