/*
 * Confirms a card sale. It shows the pending Luna total, and on confirm posts the encrypted player
 * id, totals and all 20 sale slots to the server. On success it clears the sale state kept in
 * CardDeckDataManager and refreshes the deck screen. After any parsed reply it saves deck info and
 * then destroys itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;

public class CardSellConfirmCtr : MonoBehaviour {
	
	private GameObject buttonConfirm;
	private GameObject buttonCancel;

	private UILabel labelLuna;
	
	public Model.player_card selectCard;

	void Awake()
	{
		buttonConfirm = transform.FindChild("buttonConfirm").gameObject;
		buttonCancel = transform.FindChild("buttonCancel").gameObject;

		labelLuna = transform.FindChild("spriteInfoBG").FindChild("labelLuna").GetComponent<UILabel>();
	}
	
	/// <summary>
	/// N0 formats with group separators and no decimals, for example 12345 becomes "12,345" in an
	/// English culture.
	/// </summary>
	void Start ()
	{
		UIEventListener.Get(buttonConfirm).onClick = ClickConfirm;
		UIEventListener.Get(buttonCancel).onClick = ClickCancel;
		labelLuna.text = CardDeckDataManager.Ins.amountLuna.ToString("N0");
	}
	
	/// <summary>
	/// The collider is left off because CoSellCard destroys this popup on its normal path; the wait
	/// sprite turned on here is turned off by CoSellCard on both its exit paths.
	/// </summary>
	void ClickConfirm(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		SceneManager.Ins.WaitSpr_On_Off(true);
		StartCoroutine(CoSellCard());
	}
	
	/// <summary>
	/// Cancel destroys the popup without a server call and leaves the sale selection as it was.
	/// </summary>
	void ClickCancel(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		Destroy(gameObject);
	}
	
	//카드 판매
	private IEnumerator CoSellCard()
	{
		// One timestamp is taken per request: "mk" carries its encrypted string, and each other
		// field is encrypted with the same sendTime passed in.
		DateTime sendTime = new DateTime();
		sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		
		int uid = UserDataManager.Ins.player_uid;
		string encrypt_player_uid = Common.EncryptString_AES(uid.ToString(), sendTime);
		
		string encrypt_amount_luna = Common.EncryptString_AES(CardDeckDataManager.Ins.amountLuna.ToString(), sendTime);
		string encrypt_amount_mc = Common.EncryptString_AES(CardDeckDataManager.Ins.amountMC.ToString(), sendTime);
		
        string send_url = Define.Ins.serverPath + "page/CardDeck/sellCard.aspx";
		WWWForm form = new WWWForm();
		form.AddField("mk", encryptTime);
		form.AddField("player_uid", encrypt_player_uid);
		form.AddField("luna", encrypt_amount_luna);
		form.AddField("mc", encrypt_amount_mc);
		// All 20 slots are sent, including empty ones whose id is 0, so sellCardUID must hold at
		// least 20 entries.
		for(int i = 0; i < 20; i++)
		{
			string encrypt_sell_card_id = Common.EncryptString_AES(CardDeckDataManager.Ins.sellCardUID[i].ToString(), sendTime);
			form.AddField("card_uid" + i, encrypt_sell_card_id);
		}
		
		WWW www = new WWW(send_url, form);
		yield return www;
		
		// On a network error the coroutine returns before the deck save and before destroying the
		// popup, so the popup stays open with its confirm button disabled.
		if(www.error != null)
		{
			SceneManager.Ins.WaitSpr_On_Off(false);
			SceneManager.Ins.FailToLoadData();
			yield break;
		}
		
		// The reply is Base64 text of JSON whose "data1" is a list of objects with rt_type and
		// rt_desc.
		string serializeString = Common.Base64Decode(www.text);
		
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		
		Return_status rtn = new Return_status();
		var data1 = (IList)reader["data1"];
		// With several entries the last one wins; with none, rtn keeps whatever new
		// Return_status() gave it.
		foreach(IDictionary gameObj in data1)
        {
			rtn.rt_type = Convert.ToInt32(gameObj["rt_type"].ToString());
			rtn.rt_desc = gameObj["rt_desc"].ToString();
		}
		print(rtn.rt_desc);
		
		// 1 is success, -1 shows the server's text in a popup, and any other value does nothing
		// here; the deck save below runs for all of them.
		switch(rtn.rt_type)
		{
		case 0:break;
		case 1:
        {
                print(rtn.rt_desc);

                // Each non-zero slot is removed from the owned cards and zeroed, so the slots read
                // as empty afterwards.
                for(int i = 0; i < 20; i++)
                {
                    if(CardDeckDataManager.Ins.sellCardUID[i] != 0)
                    {
                        CardDataManager.Ins.RemoveCardInfo(CardDeckDataManager.Ins.sellCardUID[i]);

                        CardDeckDataManager.Ins.sellCardUID[i] = 0;
                    }
                }

                CardDeckDataManager.Ins.sellCardCount = 0;

                CardDeckDataManager.Ins.amountLuna = 0;
                CardDeckDataManager.Ins.amountMC = 0;

                CardDeckDataManager.Ins.cardDeckManager.cardSellManager.labelGetLuna.text = "0";
                CardDeckDataManager.Ins.cardDeckManager.cardSellManager.labelGetMC.text = "0";

                // Waiting for the top info refresh before reading userData.luna lets the
                // current-Luna label show the value after the sale.
                yield return StartCoroutine(CardDeckDataManager.Ins.cardDeckManager.topInfoCtr.CrUpdateTopinfo());

                CardDeckDataManager.Ins.cardDeckManager.cardSellManager.labelCurrentLuna.text = UserDataManager.Ins.userData.luna.ToString("N0");

                CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.InitCardStateForSell();

                CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.UpdateCardList();
                // With no cards left selected, the sell button loses its collider and turns grey
                // (85,85,85).
                CardDeckDataManager.Ins.cardDeckManager.cardSellManager.buttonCardSell.GetComponent<BoxCollider>().enabled = false;
                CardDeckDataManager.Ins.cardDeckManager.cardSellManager.buttonCardSell.transform.FindChild("Background").GetComponent<UISprite>().color = new Color32(85,85,85,255);
                CardDeckDataManager.Ins.cardDeckManager.cardSellManager.buttonCardSell.transform.FindChild("Label").GetComponent<UILabel>().color = new Color32(85,85,85,255);

                OperatorDataManager.Ins.OperatorNoticePopup(null);
		}
			break;
		case -1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(rtn.rt_desc, null);
			break;
		default:break;
		}
		
		if(CardDeckDataManager.Ins.isPVPDeck == 1)
		{
			// 먼저 디비에 저장 (덱 상관없이 하는게 좋을듯)
			yield return StartCoroutine(CardDeckDataManager.Ins.SaveCardDeckInfo(1, null));
		}
		else
		{
			// 먼저 디비에 저장 (덱 상관없이 하는게 좋을듯)
			yield return StartCoroutine(CardDeckDataManager.Ins.SaveCardDeckInfo(0, null));
		}
		
		// Unity objects compare equal to null once destroyed, so this skips Destroy if the popup
		// is already gone.
		if(gameObject != null)
		{
			Destroy(gameObject);
		}
		
		SceneManager.Ins.WaitSpr_On_Off(false);
	}
}
