/*
 * Drives one PVP store item cell. Awake caches the child widgets and hooks up the buy button.
 * Init_Data fills the labels and sets the button state from the item's stock and the player's buy
 * count against the limit. Clicking buy first checks station capacity, then opens the confirmation
 * dialog with Buy_Item as its OK handler. Co_BuyItem rechecks PVP status and season, posts the
 * purchase with up to three attempts, decodes the response, reloads store data, reinitialises this
 * cell and the top info bar, then shows a result popup.
 */
using UnityEngine;
using System.Collections;
using System;
using JsonFx.Json;
using System.Collections.Generic;
using System.Linq;
using Model;

public class PVPStoreItem_CellCtr : MonoBehaviour
{
	UILabel title_Label;
	UILabel limitBuy_Label;
	UISprite item_Spr;
	
	GameObject buy_Button;
	GameObject ppointSpr;
	GameObject pricelabel;
	GameObject allBuyLabel;
	GameObject remainDaysLabel;

	UILabel itemExplain_Label;
	GameObject pf_CardMini;

    /// <summary>
    /// Set by Init_Data, then read by the purchase request and by the refresh that follows a
    /// purchase.
    /// </summary>
    public ref_pvpStoreItem thisCell_Item;
    /// <summary>
    /// Must be assigned by whoever creates the cell; Co_BuyItem reads TopInfoPVPStoreCtr from it.
    /// </summary>
    public GameObject topInfoPVPStore;
	
	void Awake()
	{
		title_Label = this.transform.FindChild("Title_Label").GetComponent<UILabel>();
		limitBuy_Label = this.transform.FindChild("LimitBuy_Label").GetComponent<UILabel>();
		item_Spr = transform.FindChild("Item_Spr").GetComponent<UISprite>();
		
		pf_CardMini = transform.FindChild("pf_CardMini").gameObject;
		pf_CardMini.AddComponent<CardMiniInfoCtr>();
		
		buy_Button = transform.FindChild("Buy_Button").gameObject;
		UIEventListener.Get( buy_Button ).onClick = Click_BuyItem;

        ppointSpr = buy_Button.transform.FindChild("Ppoint_Spr").gameObject;
		pricelabel = buy_Button.transform.FindChild("Price_Label").gameObject;
		allBuyLabel = buy_Button.transform.FindChild("AllBuy_Label").gameObject;
		remainDaysLabel = transform.FindChild("RemainDays").gameObject;
	
		itemExplain_Label = transform.FindChild("ItemExplain_Label").GetComponent<UILabel>();
	}

	/// <summary>
	/// Also called again by Co_BuyItem with refreshed buy info, so it starts by re-enabling the buy
	/// button.
	/// </summary>
	public void Init_Data(ref_pvpStoreItem _item, pvpStoreBuyInfo myBuyInfo)
	{
		//구매시 데이터 갱신필요.
		thisCell_Item = _item;
		buy_Button.collider.enabled = true;
		title_Label.text = thisCell_Item.item_name;
		itemExplain_Label.text = thisCell_Item.item_explain;
		limitBuy_Label.text = "7일 "+thisCell_Item.limit_buy+"개 제한";
		pf_CardMini.SetActive(false);
		// The sprite name is the item id as a string.
		item_Spr.spriteName = thisCell_Item.item_id.ToString();
		
		if(thisCell_Item.item_no == 794023)
			item_Spr.atlas.name = string.Empty;

		item_Spr.MakePixelPerfect();
		// Set after MakePixelPerfect so that this scale is the final one.
		item_Spr.transform.localScale = new Vector3(0.8f,0.8f);

		
		// "N0" adds group separators and drops decimals, e.g. 12000 becomes "12,000" in cultures
		// that use commas.
		pricelabel.GetComponent<UILabel>().text = thisCell_Item.price.ToString("N0");
            
		// Zero or negative stock disables the button and shows a message. The early return skips
		// every buy-count check.
		if(thisCell_Item.item_amount<=0)
		{
			remainDaysLabel.GetComponent<UILabel>().fontSize = 19;
			remainDaysLabel.GetComponent<UILabel>().text = "판매 준비 중\n입니다.";
			buy_Button.collider.enabled = false;
			allBuyLabel.SetActive(false);
            return;
		}

		// A null record means no purchase yet, so both labels are hidden and the button stays
		// enabled.
		if(myBuyInfo == null)
		{
			remainDaysLabel.SetActive(false);
			allBuyLabel.SetActive(false);
		}
		else if(myBuyInfo.buy_count < thisCell_Item.limit_buy)
		{
			remainDaysLabel.SetActive(false);
			allBuyLabel.SetActive(false);
		}
		else if(thisCell_Item.limit_buy <= myBuyInfo.buy_count)
		{
			// Time left until the weekly reward time; a negative value means that time has already
			// passed.
			TimeSpan time = PVPDataManager.Ins.weeklyReward_Time - DateTime.Now;
			
			remainDaysLabel.SetActive(true);
			allBuyLabel.SetActive(true);
			
			if(time.TotalMinutes<0)
			{
				remainDaysLabel.GetComponent<UILabel>().text = "다음 판매를 기다려 주세요.";
			}
			else if(24 < time.TotalHours)
			{
				remainDaysLabel.GetComponent<UILabel>().text = "재구매 까지\n"+time.Days+"일 남음.";
			}
			else if(time.TotalHours < 24)
			{
				remainDaysLabel.GetComponent<UILabel>().text = "재구매 까지\n"+time.Hours+"시간 남음.";
			}
			
			ppointSpr.SetActive(false);
			pricelabel.SetActive(false);
			
			buy_Button.collider.enabled = false;
		}
      
	}
	
	void Click_BuyItem(GameObject go)
	{
		// Disabled while the click is handled to block double clicks, and re-enabled on both exit
		// paths.
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		// When the two station counts add up to 200 or more, the player is offered a move to
		// MainScene instead of the purchase.
		if(StationDataManager.Ins.stationRewardCount + StationDataManager.Ins.stationPointCount >= 200)
		{
			PopUpManager.Instance.PopUp_YesORNo( Message.Ins.PVP_STORE_STATION_FULL, this.Click_Yes_StationFull_Popup );
			go.collider.enabled = true;
            return;
		}
		
		GameObject go_Confirm;
		go_Confirm = Instantiate(PrefabManager.Ins.PF_PVPShopConfirm) as GameObject;
		go_Confirm.transform.parent = SceneManager.Ins.topPanel.transform;
		go_Confirm.transform.localScale = Vector3.one;
		go_Confirm.transform.localPosition = Vector3.zero;
		
		// AddComponent runs Awake at once, so the dialog's buttons and labels are already cached
		// when Init_Confirm is called.
		go_Confirm.AddComponent<PVPShopConfirmCtr>().Init_Confirm(thisCell_Item, Buy_Item);
		
		go.collider.enabled = true;
	}
	
	void Click_Yes_StationFull_Popup(GameObject go)
	{
		SceneManager.Ins.LoadScene("MainScene");
		// go is the popup's button, so destroying its parent closes the popup.
		Destroy(go.transform.parent.gameObject);
	}
	
	void Buy_Item(GameObject go)
	{
		StartCoroutine(Co_BuyItem(go));
	}
	
	IEnumerator Co_BuyItem(GameObject go)
	{
		// Waits one frame before any work starts.
		yield return null;
		
		SceneManager.Ins.WaitSpr_On_Off(true);
			
		// go is the confirm dialog's OK button, so its parent, the dialog, is removed while the
		// request runs.
		Destroy(go.transform.parent.gameObject);
		yield return StartCoroutine( PVPDataManager.Ins.Check_PVPOpen(true) );

		// A season mismatch takes priority over the pvpOpen message. Any other pvpOpen value shows
		// no popup but still returns to MainScene.
		if(PVPDataManager.Ins.pvpOpen != 1 || PVPDataManager.Ins.pvpClientSeasonNum != PVPDataManager.Ins.pvpServerSeasonNum)
		{
			if(PVPDataManager.Ins.pvpClientSeasonNum != PVPDataManager.Ins.pvpServerSeasonNum)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch((string) Message.Ins.PVP_SEASEON_CHANGE, null);
			}
			else
			{
				if(PVPDataManager.Ins.pvpOpen == 0)
					PopUpManager.Instance.displayerPopup_ReadyToTouch((string) Message.Ins.PVP_SCENE_CLOSE, null);
				else if(PVPDataManager.Ins.pvpOpen == -1)
					PopUpManager.Instance.displayerPopup_ReadyToTouch((string) Message.Ins.PVP_SCENE_CLOSE_FOR_CHECK, null);
			}
			
			//PVP 상태값이 이상할껑 로비로 보냅니다.
			SceneManager.Ins.CompleteToLoadScene();
			SceneManager.Ins.LoadScene("MainScene");
			yield break;
		}
		
		int reconnect_Count = 0;
		string send_url = Define.Ins.serverPath +  "page/PVP/Buy_PVPStoreItem.aspx";
		
		WWWForm form = new WWWForm();
		
		form.AddField("player_uid",UserDataManager.Ins.player_uid);
		form.AddField("item_id",thisCell_Item.item_id);
		
		WWW www = null;
		// Makes up to three attempts with a 3-second wait after each failure. The third failure
		// shows an error, hides the wait sprite and stops. On success the loop breaks with www
		// holding the response.
		while(reconnect_Count<3)
		{	
			www = new WWW(send_url,form);
			
			yield return www;
			
			if(www.error != null)
			{
				yield return new WaitForSeconds(3.0f);
				reconnect_Count++;
				print("reconnect_Count : " + reconnect_Count);
				if(3<= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch((string) Message.Ins.PVP_CONNECTION_ERROR, null);
					SceneManager.Ins.WaitSpr_On_Off(false);
					yield break;
				}
			}
			else
				break;
		}
		
		// The response body is Base64-encoded JSON.
		string serializeString = Common.Base64Decode(www.text);
		
		Dictionary<string, object> reader =  JsonReader.Deserialize<Dictionary<string,object>>(serializeString);
		
		// Only the last entry's rt_type is kept. An empty list leaves rt_type at Return_status's
		// initial value.
		var errorSv = reader["error"] as System.Collections.IList;
		Return_status errorStatus = new Return_status();

		for(int i=0;i<errorSv.Count;i++)
		{
			System.Collections.IDictionary data = errorSv[i] as  System.Collections.IDictionary;
			
			errorStatus.rt_type = int.Parse(data["rt_type"].ToString());
		}
		
		//데이터 갱신
		yield return StartCoroutine( PVPDataManager.Ins.Load_PVPStore_Info(0));
	
		// SingleOrDefault yields null when there is no record, which Init_Data handles, and throws
		// if there is more than one match.
		var tmpinfo = (from r in PVPDataManager.Ins.myBuyInfo
			           where r.item_id == thisCell_Item.item_id
			           select r).SingleOrDefault();
		
		//갱신된 데이터 셋팅.
		Init_Data(thisCell_Item, tmpinfo);
	
		//상단 정보창 갱신.
		yield return StartCoroutine(topInfoPVPStore.GetComponent<TopInfoPVPStoreCtr>().CrUpdateTopinfo());
		
		// Codes 0, 1 and 2 each show a popup; any other code shows nothing.
		switch(errorStatus.rt_type)
		{
			case 0:
				PopUpManager.Instance.displayerPopup_ReadyToTouch((string) Message.Ins.PVP_PURCHASE_COMPLTE, null);
				break;
			case 1:
				PopUpManager.Instance.displayerPopup_ReadyToTouch((string) Message.Ins.PVP_PPOINT_SHORTAGE, null);
				break;
			case 2:
				PopUpManager.Instance.displayerPopup_ReadyToTouch((string) Message.Ins.PVP_MAX_BUYCOUNT, null);
				break;
		}

		// The wait sprite is turned off only after the refreshes and the result popup.
		SceneManager.Ins.WaitSpr_On_Off(false);
	}
}
