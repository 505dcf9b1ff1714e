/*
 * Drives one story entry of the card collection screen: it shows up to eight mini cards, a
 * collected/total count and a reward button, and claims the reward from the server. Awake must run
 * before Init_StoryBox, because it looks up the child objects and wires the click handlers.
 * Init_StoryBox fills the box from a story record and decides whether the reward can be claimed. A
 * reward click runs a coroutine that posts the claim with retries. On success it records the quest
 * as cleared and calls Init_StoryBox again. Card clicks open a detail popup for that card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;
using JsonFx.Json;

public class CardCollectionStoryBox_Ctr : MonoBehaviour {
	Model.ref_cardCollection_Story collection_Story;

	UILabel storyName_Label;
	UILabel collect_Label;

	GameObject  reward_Button;
	UILabel     r_rewardNum_Label;
	GameObject  r_completeSpr;

	GameObject  rewardCard_Button;
	GameObject  rc_CompleteSpr;

	/// <summary>
	/// Both arrays are sized 9 but only slots 1 to 8 are filled in Awake, so index 0 stays null and
	/// every loop here runs from 1 to 8.
	/// </summary>
	GameObject[] pf_CardMini = new GameObject[9];
	CardMiniInfoCtr[] pf_CardMini_Ctr = new CardMiniInfoCtr[9];

	void Awake ()
	{		
		storyName_Label = transform.FindChild ("StoryName_Label").GetComponent<UILabel> ();
		collect_Label = transform.FindChild ("Collect_Label").GetComponent<UILabel> ();	

		// Each mini card slot must exist as a child named pf_CardMini1 to pf_CardMini8, or
		// FindChild returns null and the .gameObject access throws.
		for (int i = 1; i <= 8; i ++)
		{
			pf_CardMini[i] = transform.FindChild("pf_CardMini"+i).gameObject;
			pf_CardMini_Ctr[i] = pf_CardMini[i].AddComponent<CardMiniInfoCtr>();	

			UIEventListener.Get(pf_CardMini[i]).onClick = Click_pfCard;
		}

		reward_Button = transform.FindChild ("Reward_Button").gameObject;
		UIEventListener.Get (reward_Button).onClick = Click_RewardButton;
		r_rewardNum_Label = reward_Button.transform.FindChild ("RewardNum_Label").GetComponent<UILabel> ();
		r_completeSpr = reward_Button.transform.FindChild ("Complete_Spr").gameObject;

		rewardCard_Button = transform.FindChild ("RewardCard_Button").gameObject;
		// Both reward buttons share one handler, which uses the story's reward value to tell a
		// card reward from another reward.
		UIEventListener.Get (rewardCard_Button).onClick = Click_RewardButton;
		// The card reward button gets its own CardMiniInfoCtr here so Init_StoryBox can later
		// fetch it with GetComponent and fill it with the reward card.
		rewardCard_Button.AddComponent<CardMiniInfoCtr> ();
		rc_CompleteSpr = rewardCard_Button.transform.FindChild ("Complete_Spr").gameObject;
	}

	public void Init_StoryBox(Model.ref_cardCollection_Story _collection_Story)
	{
		collection_Story = _collection_Story;


		// 01. 미니 카드 관련
		int totalCard_Num = 0;
		int colleCard_Num = 0;
		// origin_card is read at indexes 1 to 8, so the story record must hold at least nine
		// entries.
		for (int i = 1; i <= 8; i ++ )
		{
			// An origin_id of 0 marks an empty slot: it is hidden and not added to the total.
			if (collection_Story.origin_card[i].origin_id == 0)
			{
				pf_CardMini[i].SetActive(false);
			}
			else 
			{
				pf_CardMini[i].SetActive(true);
				// Single throws if the card list has no entry, or more than one entry, with this
				// card_id.
				pf_CardMini_Ctr[i].UpdateCardInfoforRefCard(InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == collection_Story.origin_card[i].origin_id).Single());
				totalCard_Num ++;
			}

			// The dark overlay and the collected count depend only on get_card, apart from the
			// origin_id check above.
			if (collection_Story.origin_card[i].get_card == false)
			{
				pf_CardMini[i].transform.FindChild("Black_Spr").gameObject.SetActive(true);
			}
			else if (collection_Story.origin_card[i].get_card == true)
			{
				pf_CardMini[i].transform.FindChild("Black_Spr").gameObject.SetActive(false);
				colleCard_Num ++;
			}
		}

		// 02. 레이어 제목
		storyName_Label.text = collection_Story.story_name;
		// The bracketed hex codes are NGUI color tags, so with 3 of 5 cards the label reads the
		// prefix, then 3 in green, then /5 in white.
		collect_Label.text = "달성 " + "[06FF00]" + colleCard_Num + "[FFFFFF]/" + totalCard_Num;

		// 03. 보상 버튼 
		if (129999 < collection_Story.reward)
		{
			// Reward values above 129999 are looked up as card ids in the ref card list. Smaller
			// values are used as a sprite name in the other branch.
			rewardCard_Button.SetActive(true);
			reward_Button.SetActive(false);
			rewardCard_Button.GetComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == collection_Story.reward).Single ());
			// The reward can be claimed only when every shown card is collected and the quest id
			// is not yet in StoryClear_List. Otherwise the collider stays off so clicks are
			// ignored.
			if (totalCard_Num == colleCard_Num)
			{
				rewardCard_Button.transform.FindChild("Black_Spr").gameObject.SetActive(false);

				// 보상 수령 여부
				if (CardCollectionDataManager.Ins.StoryClear_List.Exists (r => r == collection_Story.quest_id))
				{
					rewardCard_Button.collider.enabled = false;
					rc_CompleteSpr.SetActive(true);
				}
				else
				{
					rewardCard_Button.collider.enabled = true;
					rc_CompleteSpr.SetActive(false);
				}
			}
			else 
			{
				rewardCard_Button.collider.enabled = false;
				rewardCard_Button.transform.FindChild("Black_Spr").gameObject.SetActive(true);
				rc_CompleteSpr.SetActive(false);
			}
		}
		else 
		{
			rewardCard_Button.SetActive(false);
			reward_Button.SetActive(true);

			reward_Button.GetComponent<UISprite>().spriteName = collection_Story.reward.ToString();
			r_rewardNum_Label.text = "x" + collection_Story.reward_count;
			if (totalCard_Num == colleCard_Num)
			{
				reward_Button.GetComponent<UISprite>().color = new Color32 (255, 255, 255, 255);
				// 보상 수령 여부
				if (CardCollectionDataManager.Ins.StoryClear_List.Exists (r => r == collection_Story.quest_id))
				{
					reward_Button.collider.enabled = false;
					r_completeSpr.SetActive(true);
				}
				else
				{
					reward_Button.collider.enabled = true;
					r_completeSpr.SetActive(false);
				}
			}
			else 
			{
				reward_Button.collider.enabled = false;
				reward_Button.GetComponent<UISprite>().color = new Color32 (100, 100, 100, 255);
				r_completeSpr.SetActive(false);
			}
		}
	}

	void Click_RewardButton(GameObject go)
	{
		// The collider is turned off first so repeated taps cannot start a second claim while the
		// request is running. Each failure path below turns it back on.
		go.collider.enabled = false;
		SceneManager.Ins.WaitSpr_On_Off (true);
		StartCoroutine (SoundManager.Instance.PlaySFX (SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		if (129999 < collection_Story.reward)
		{
			StartCoroutine(EffectManager.Ins.ClickButton (go));
		}

		StartCoroutine (Co_Click_RewardButton (go));
	}

	IEnumerator Co_Click_RewardButton(GameObject go)
	{
		// The network check finishes before any request is built.
		yield return StartCoroutine (SceneManager.Ins.VerifyNetworkState ());

		int reconnect_Count = 0;
		// The same UTC send time is encrypted as a field and also passed into the encryption of
		// the player uid and quest id.
		System.DateTime sendTime = System.DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES (sendTime.ToString ());
		string encrypt_player_uid = Common.EncryptString_AES (UserDataManager.Ins.player_uid.ToString (), sendTime);
		string encrypt_quest_id = Common.EncryptString_AES (collection_Story.quest_id.ToString (), sendTime);

		string send_url = Define.Ins.serverPath + "page/CardCollection/Set_CardCollection_StoryClear.aspx";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField ("send_time", encryptTime);
		wwwForm.AddField ("player_uid", encrypt_player_uid);
		wwwForm.AddField ("quest_id", encrypt_quest_id);
		
		WWW www = null;
		// Up to three attempts are made, with a 3 second wait after each error. For example,
		// failures at counts 0, 1 and 2 raise the count to 3, and the next pass gives up, hides
		// the wait sprite, re-enables the button and shows a connection error.
		while (true)
		{
			if (reconnect_Count >= 3) {	
				SceneManager.Ins.WaitSpr_On_Off (false);
				go.collider.enabled = true;
				PopUpManager.Instance.displayerPopup_ReadyToTouch (Message.Ins.PVP_CONNECTION_ERROR, null);
				yield break;
			}
			
			www = new WWW (send_url, wwwForm);
			yield return www;
			if (www.error != null) {	
				yield return new WaitForSeconds(3.0f);
				reconnect_Count ++;
				print ("reconnect_Count : " +  reconnect_Count);
			} else {	
				break;
			}
		}
		// The response body is Base64 text wrapping JSON, and the result code is read from
		// data1[0]["rt"].
		string serializeString = Common.Base64Decode (www.text);
		Dictionary<string,object> reader = JsonReader.Deserialize<Dictionary<string,object>> (serializeString);
		
		IList data1 = (IList)reader ["data1"];
		IDictionary data = data1 [0] as IDictionary;
		int error_type = System.Convert.ToInt32 (data ["rt"].ToString ());
		// Codes 1, 2 and 3 end the coroutine with a message popup. Any other code goes on to the
		// reward popup, but only 0 adds the quest id to StoryClear_List.
		switch (error_type)
		{
		case 0:
			CardCollectionDataManager.Ins.StoryClear_List.Add (collection_Story.quest_id);
			Debug.Log (collection_Story.quest_id);
			break;
		case 1:
			// Error results turn off the wait sprite and re-enable the button before ending the
			// coroutine.
			SceneManager.Ins.WaitSpr_On_Off (false);
			go.collider.enabled = true;
			PopUpManager.Instance.displayerPopupForChatting_ReadyToTouch (Message.Ins.NO_COLLECT_CARD, null);
			yield break;
		case 2 :
			SceneManager.Ins.WaitSpr_On_Off (false);
			go.collider.enabled = true;
			PopUpManager.Instance.displayerPopupForChatting_ReadyToTouch (Message.Ins.NO_RESIST_CARD_IN_COLLECTION, null);
			yield break;
		case 3:
			SceneManager.Ins.WaitSpr_On_Off (false);
			go.collider.enabled = true;
			PopUpManager.Instance.displayerPopupForChatting_ReadyToTouch (Message.Ins.ALREADY_RECEIVE_REWARD, null);
			yield break;
		}
		
		SceneManager.Ins.WaitSpr_On_Off (false);

		GameObject PF_RewardGet = Instantiate( PrefabManager.Ins.PF_RewardGet) as GameObject;
		PF_RewardGet.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_RewardGet.transform.localPosition = Vector3.zero;
		PF_RewardGet.transform.localScale = Vector3.one;
		PF_RewardGet.AddComponent<RewardGetCtr> ().refcollection_Story = collection_Story;
		PF_RewardGet.GetComponent<RewardGetCtr> ().getType = "cardCollection_Story";

		// Redrawing after the quest id is added makes Init_StoryBox find it in StoryClear_List, so
		// the button shows as complete with its collider off.
		Init_StoryBox (collection_Story);
		CardCollectionDataManager.Ins.CollectionRewardReceiveAble_Check ();
		// This assumes the box sits three levels below the object holding CardCollectionPopup_Ctr.
		// Otherwise GetComponent returns null and this call throws.
		transform.parent.parent.parent.GetComponent<CardCollectionPopup_Ctr>().Init_CompleteCollectionButton_Label();
	}

	void Click_pfCard(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine (SoundManager.Instance.PlaySFX (SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		GameObject PF_CardCollectionCardInfo_Popup = Instantiate(PrefabManager.Ins.PF_CardCollectionCardInfo_Popup) as GameObject;
		PF_CardCollectionCardInfo_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_CardCollectionCardInfo_Popup.transform.localPosition = new Vector3(0, 0, 0);
		PF_CardCollectionCardInfo_Popup.transform.localScale = Vector3.one;
		PF_CardCollectionCardInfo_Popup.AddComponent<CardCollectionCardInfoPopup_Ctr>();

		// The card is found by the id stored in the clicked slot's CardMiniInfoCtr. As in
		// Init_StoryBox, Single needs exactly one match.
		ref_card _refCard = InitGameManager.Ins.data_ref_card_list.Where (r => r.card_id == go.GetComponent<CardMiniInfoCtr> ()._refCardInfo.card_id).Single ();
		PF_CardCollectionCardInfo_Popup.GetComponent<CardCollectionCardInfoPopup_Ctr>().Init_CardInfoPopup(_refCard);

		go.collider.enabled = true;
	}
}
