/*
 * Drives a confirmation panel for awakening a base card, either by using up a material card or by
 * spending awake points, and then talks to the server. Awake caches child widgets, wires the two
 * buttons and creates an empty base-card mini view. UpdateConfirmCtr must then be called to fill
 * that view and lay out the panel for the current CardDeckDataManager awake type. Confirming goes
 * through ClickConfirm, an optional warning popup, a network check and one of two request
 * coroutines. Each request posts a form, decodes a Base64 JSON reply, updates local card data,
 * shows a success effect through CreateSuccess, saves the deck, refreshes the top info and
 * destroys this panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using JsonFx.Json;

public class AwakeConfirmCtr : MonoBehaviour
{	
	/// <summary>
	/// Current awake points, shown as the numerator of the point label. This value and the next
	/// three are read by UpdateConfirmCtr, so they need to be assigned before it runs.
	/// </summary>
	public int point;
	public int lon;
	public int luna;
	/// <summary>
	/// Points required, shown as the denominator. For example, point 30 and refAwakePoint 100 give
	/// "30/100" for POINT and "30 / 100" for POINT_WITH_LON.
	/// </summary>
	public int refAwakePoint;
	
	GameObject go_ConfirmButton;
	GameObject go_CancelButton;
	GameObject go_BaseCard;
	/// <summary>
	/// Mini card view of the material card. It is created only in the CARD branch of
	/// UpdateConfirmCtr, so it stays null for point awakening, and ClickConfirm checks for that.
	/// </summary>
	GameObject	    material;
	
	/// <summary>
	/// Material card passed in for CARD awakening; RequestAwakeCard removes its uid from
	/// CardDataManager.
	/// </summary>
	Model.player_card	_materialCardInfo;
	
	UILabel	labelAwakeNote;
	UILabel	labelPoint;
	UILabel	labelLon;
	UILabel	labelLuna;
	
	UISprite	spriteAwakeType;
	UISprite	spriteAwakePoint;
	UISprite	spriteAwakeRon;
	UISprite	spritePlus;
	UISprite	spritePlus2;
	UISprite	spriteAwakeType2;
	
	private void Awake()
	{		
		// These lookups follow the prefab's child hierarchy; a missing child name makes FindChild
		// return null, and the following access then throws.
		go_ConfirmButton = transform.FindChild("Bottom").FindChild("ConfirmButton").gameObject;
		go_CancelButton = transform.FindChild("Bottom").FindChild("CancelButton").gameObject;
		
		UIEventListener.Get(go_ConfirmButton).onClick = ClickConfirm;
		UIEventListener.Get(go_CancelButton).onClick = ClickCancel;
		
		labelAwakeNote = transform.FindChild("Bottom").FindChild("labelAwakeNote").GetComponent<UILabel>();
        
        spriteAwakeType = transform.FindChild("spriteAwakeType").GetComponent<UISprite>();
		spritePlus= transform.FindChild("spritePlus").GetComponent<UISprite>();
		
		spriteAwakePoint = transform.FindChild("AdditionalInfo").FindChild("spriteAwakePoint").GetComponent<UISprite>();
		spriteAwakeRon = transform.FindChild("AdditionalInfo").FindChild("spriteAwakeRon").GetComponent<UISprite>();
		spriteAwakeType2 = transform.FindChild("AdditionalInfo").FindChild("spriteAwakeType2").GetComponent<UISprite>();
		spritePlus2= transform.FindChild("AdditionalInfo").FindChild("spritePlus2").GetComponent<UISprite>();
		
		labelPoint = transform.FindChild("AdditionalInfo").FindChild("labelPoint").GetComponent<UILabel>();
		labelLon = transform.FindChild("AdditionalInfo").FindChild("labelRon").GetComponent<UILabel>();
		
		labelLuna= transform.FindChild("spriteLunaBG").FindChild("Label").GetComponent<UILabel>();
		
		// The base card view starts with null info and is filled later by UpdateConfirmCtr; it
		// sits under the _BaseCard holder at a fixed offset.
		go_BaseCard = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
		go_BaseCard.transform.parent = transform.FindChild("_BaseCard");
		go_BaseCard.transform.localPosition = new Vector3(-30f, 50f, 0);
		go_BaseCard.transform.localScale = Vector3.one;
		go_BaseCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(null);
		
	}
	
	public void UpdateConfirmCtr(Model.player_card baseCardInfo, Model.player_card materialCardInfo)
	{
		go_BaseCard.GetComponent<CardMiniInfoCtr>().UpdateCardInfo(baseCardInfo);
		// "N0" formats with group separators and no decimals, e.g. 12345 becomes "12,345" under a
		// culture that groups with commas.
		labelLuna.text = luna.ToString("N0");
		
		// Each awake type repositions the shared sprites and labels itself; a type not listed here
		// keeps the prefab's layout.
		switch(CardDeckDataManager.Ins.awakeType)
		{
		case State.AWAKE_TYPE.CARD:
			
			_materialCardInfo = materialCardInfo;
			
			material = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
			material.transform.parent = transform.FindChild("_Material");
			material.transform.localPosition = new Vector3(0f, 50f, 0);
			material.transform.localScale = Vector3.one;
			// The card view is cleared first and then filled, the same way the base card is set up
			// across Awake and this method.
			material.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(null);
			material.GetComponent<CardMiniInfoCtr>().UpdateCardInfo(_materialCardInfo);
						
			labelAwakeNote.text = Message.Ins.AWAKENOTE_CARD;

			spritePlus.transform.localPosition =new Vector3(-10, 50f, 0);
			break;
		case State.AWAKE_TYPE.POINT:

			labelAwakeNote.text = Message.Ins.AWAKENOTE_POINT;
			
			spriteAwakePoint.transform.localPosition =new Vector3(160f, 50f, 0);

			spriteAwakeType.spriteName = "awake_point";
			spriteAwakeType.SetDimensions(108, 26);
			
			labelPoint.text = point+"/"+refAwakePoint;
			labelPoint.transform.localPosition = new Vector3(160f, -20f, 0);
			spritePlus.transform.localPosition = new Vector3(-10, 50f, 0);

			break;
		// Combines points and lon: points appear on the left, with spriteAwakePoint made active,
		// and lon appears on the right after a second plus sign.
		case State.AWAKE_TYPE.POINT_WITH_LON:
			
			labelAwakeNote.text = Message.Ins.AWAKENOTE_RON;
			
			spriteAwakeType.spriteName = "awake_point";
			spriteAwakeType.transform.localPosition = new Vector3(10.0f , 130.0f  , 0);
			spriteAwakeType.SetDimensions(108, 26);
			
			spritePlus.transform.localPosition =new Vector3(-90.0f, 50.0f , 0);
			
			//왼쪽꺼 이동
			spriteAwakePoint.transform.localPosition = new Vector3(10f, 50f, 0);
			spriteAwakePoint.gameObject.SetActive(true);
			
			labelPoint.text = point+" / "+refAwakePoint;
			labelPoint.transform.localPosition = new Vector3(10.0f, -20.0f, 0);
			
			//오른꺼 이동
			spriteAwakeType2.transform.localPosition = new Vector3(200f, 130f ,0 );
			spritePlus2.transform.localPosition = new Vector3(105f, 50f, 0);
			spriteAwakeRon.transform.localPosition = new Vector3(200f, 50f, 0);
			labelLon.text = lon.ToString();
			labelLon.transform.localPosition = new Vector3(200f, -20f, 0);

			break;
		}

	}

	void ClickConfirm(GameObject go)
	{ 		
		// Disabling the collider stops repeat clicks while the request is pending.
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		// Reads the material info from the view rather than from _materialCardInfo; for point
		// awakening material is null, so no skill check is made.
		Model.player_card mCardInfo = material != null ? material.GetComponent<CardMiniInfoCtr>()._cardInfo : null;
		
		// A warning is shown when either material skill is not at level 1, e.g. skill1_level 1
		// with skill2_level 3 triggers it; the request then starts only if Yes is chosen.
		if(mCardInfo != null && (mCardInfo.skill1_level != 1 || mCardInfo.skill2_level != 1))
		{
			PopUpManager.Instance.PopUp_YesORNo
				(
				Message.Ins.AWAKE_MATERIAL_CARD_AWAKE_NOTICE,
				(GameObject goYesButton)=>
				{
					StartCoroutine(CoClickConfirm(go));
				}
			 );
			
			// The button is re-enabled right after the popup opens, so it can be pressed again if
			// the player does not choose Yes.
			go.collider.enabled = true;
		}
		else
		{
			StartCoroutine(CoClickConfirm(go));
		}
	}
	
	IEnumerator CoClickConfirm(GameObject go)
	{
		// The request waits for the network check coroutine to finish; only the CARD and POINT
		// types lead to a request here.
		yield return StartCoroutine(SceneManager.Ins.VerifyNetworkState());
		
		switch(CardDeckDataManager.Ins.awakeType)
		{
		case State.AWAKE_TYPE.CARD:
			yield return StartCoroutine(RequestAwakeCard());
			break;
		case State.AWAKE_TYPE.POINT:
			yield return StartCoroutine(RequestAwakePoint());
			break;
		}

	}
	
	/// <summary>
	/// Cancel sends nothing; it plays the cancel effect and destroys this panel.
	/// </summary>
	void ClickCancel(GameObject go)
	{		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		
		if(gameObject != null)
			Destroy(gameObject);
	}

    /// <summary>
    /// Before posting, it shows the awake background, locks the awake button, clears the material
    /// slot and removes the material card from local data, so these happen whatever the server
    /// later replies.
    /// </summary>
    IEnumerator RequestAwakeCard()
    {		        
		CardDeckDataManager.Ins.cardDeckManager.awakeManager.awakeCardBackground.SetActive(true);
		CardDeckDataManager.Ins.cardDeckManager.awakeManager.awakeCardButton.GetComponent<BoxCollider>().enabled = false;
    	CardDeckDataManager.Ins.cardDeckManager.awakeManager.UpdateMaterialCardInfo(null);   	
		CardDataManager.Ins.RemoveCardInfo(_materialCardInfo.card_uid);
		
        string send_url;
		send_url = Define.Ins.serverPath + "page/Awake/GetAwakeInfo.aspx";

        WWWForm form = new WWWForm();        
        form.AddField("puid", UserDataManager.Ins.player_uid);
        // Sends the player uid plus the base and material card uids; material must already exist
        // from the CARD branch of UpdateConfirmCtr.
        form.AddField("bcuid", go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.card_uid);
        form.AddField("mcuid", material.GetComponent<CardMiniInfoCtr>()._cardInfo.card_uid);
        
        WWW www = new WWW(send_url, form);

        yield return www;

        if (www.error != null)
        {
			SceneManager.Ins.FailToLoadData();
            yield break;
        }
		

        // The reply body is Base64 text that decodes to JSON holding data1, the status rows, and
        // data2, the updated card rows.
        string serializeString = Common.Base64Decode(www.text);
		
        Dictionary<string, object> result = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        Model.Return_status mReturnStatuse = new Model.Return_status();
        IList data1 = (IList)result["data1"];
        // If data1 has several rows, the last one sets the status; if it has none, the fields keep
        // whatever a new Return_status holds.
        foreach (IDictionary dataset in data1)
        {
            mReturnStatuse.rt_type = Convert.ToInt32(dataset["rt_type"].ToString());
            mReturnStatuse.rt_desc = dataset["rt_desc"].ToString();
        }

        IList data2 = (IList)result["data2"];
        // SingleOrDefault yields null when there are no rows and throws when there is more than
        // one.
        Model.player_card afterCardInfo = FromWeb.GetPlCardInfoFromIlist(data2).SingleOrDefault();

        // Statuses 1 and 2 store the new card data and pass that number to CreateSuccess as
        // skillNumber; -1 shows rt_desc in a popup; 0 and other values do nothing here.
        switch (mReturnStatuse.rt_type)
        {
            case 0:
                break;
            case 1:
                CardDataManager.Ins.UpdateCardInfoData(afterCardInfo);

                yield return StartCoroutine(CreateSuccess(afterCardInfo, 1));
                break;
            case 2:
                CardDataManager.Ins.UpdateCardInfoData(afterCardInfo);
                yield return StartCoroutine(CreateSuccess(afterCardInfo, 2));
                break;
            case -1:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(mReturnStatuse.rt_desc, null);
                break;
        }
		
        // The deck save, top info refresh and destroy run for every status, but not after a
        // network error, which exits early.
        CardDeckDataManager.Ins.SaveCardDeck(0);
		
	   	//다시 정보 갱신		
		CardDeckDataManager.Ins.cardDeckManager.topInfoCtr.UpdateTopInfo();
		
		if(gameObject != null)
			Destroy(gameObject);
    }
	
	IEnumerator RequestAwakePoint()
	{		
		
		//각성력 변경 및 배경 보이게
		CardDeckDataManager.Ins.cardDeckManager.awakeManager.currentAwakePoint.text = "0";
		// The point path sends only the player uid and the base card uid; the reply is parsed and
		// handled the same way as in RequestAwakeCard.
		CardDeckDataManager.Ins.cardDeckManager.awakeManager.awakePointBackground.SetActive(true);
		CardDeckDataManager.Ins.cardDeckManager.awakeManager.awakePointButton.GetComponent<BoxCollider>().enabled = false;
		
        string send_url;
		send_url = Define.Ins.serverPath + "page/Awake/GetAwakePoint.aspx";
        WWWForm form = new WWWForm();        
        form.AddField("puid", UserDataManager.Ins.player_uid);
        form.AddField("bcuid", go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.card_uid);
        
        WWW www = new WWW(send_url, form);

        yield return www;

        if (www.error != null)
        {
            // On a network error the same failure call as in RequestAwakeCard is made before
            // returning.
			SceneManager.Ins.FailToLoadData();
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
		
        Dictionary<string, object> result = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        Model.Return_status mReturnStatuse = new Model.Return_status();
        IList data1 = (IList)result["data1"];
        foreach (IDictionary dataset in data1)
        {
            mReturnStatuse.rt_type = Convert.ToInt32(dataset["rt_type"].ToString());
            mReturnStatuse.rt_desc = dataset["rt_desc"].ToString();
        }

        IList data2 = (IList)result["data2"];
        Model.player_card afterCardInfo = FromWeb.GetPlCardInfoFromIlist(data2).SingleOrDefault();

        switch (mReturnStatuse.rt_type)
        {
            case 0:
                break;
            case 1:
                CardDataManager.Ins.UpdateCardInfoData(afterCardInfo);
				yield return StartCoroutine(CreateSuccess(afterCardInfo, 1));
				
                break;
            case 2:
                CardDataManager.Ins.UpdateCardInfoData(afterCardInfo);
				yield return StartCoroutine(CreateSuccess(afterCardInfo, 2));
				
                break;
            case -1:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(mReturnStatuse.rt_desc, null);
                break;
        }

        // After the status is handled, the deck is saved and the top bar is refreshed. Here it is
        // found by its instance name in the scene rather than through cardDeckManager, and then
        // the panel is destroyed.
        CardDeckDataManager.Ins.SaveCardDeck(0);
		
	   	//다시 정보 갱신
		GameObject.Find("PF_TopInfoMain(Clone)").GetComponent<TopInfoCtr>().UpdateTopInfo();
		
		if(gameObject != null)
			Destroy(gameObject);
    }
	
	/// <summary>
	/// Waits one frame, then creates the success effect at the origin of the scene's top panel and
	/// hands it the updated card and the status number as skillNumber.
	/// </summary>
	IEnumerator CreateSuccess( Model.player_card afterCardInfo, int skillNumber)
	{
		yield return null;
		
        GameObject go = Instantiate(PrefabManager.Ins.PF_AwakeSuccess) as GameObject;

        go.transform.parent = SceneManager.Ins.topPanel.transform;
        go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3(1f, 1f, 1f);
		
		AwakeSuccessCtr awakeSuccessCtr = go.AddComponent<AwakeSuccessCtr>();
		awakeSuccessCtr.UpdateCardInfo(afterCardInfo, skillNumber);
	}
}
