/*
 * Runs the game's shop: purchases, in-app purchase checks and the shop data the player screens
 * read. Most coroutines here build a form of values AES-encrypted with one UTC timestamp, post it
 * to a page under Define.Ins.serverPath, Base64-decode the reply and read it as a JSON dictionary.
 * Purchase coroutines read a status row from "data1" into returnStatus and branch on rt_type;
 * query coroutines fill the public lists and arrays that popups and
 * Check_GrowUpPackage_ReceiveAble read later. After a successful purchase, several coroutines find
 * scene objects by their clone names and refresh them, so those objects must be present in the
 * loaded scene. The navigation helpers either store mission state for the way back or set
 * whatToBuy before loading ShopScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System;
using System.Linq;
using Model;

/// <summary>
/// A single instance is meant to live across scenes: Ins finds or creates it, and Awake keeps its
/// GameObject alive through scene loads, so the lists and flags below keep their contents when the
/// shop scene is entered or left.
/// </summary>
public class ShopDataManager : MonoBehaviour {

	/// <summary>
	/// Rebuilt by GetBuyFirst, with one entry per buy_id row from the server. An existing list is
	/// cleared rather than replaced, so code that holds a reference to it sees the new contents.
	/// </summary>
	public List<Model.player_buy_first> playerBuyFirst;
	/// <summary>
	/// Rebuilt by GetVIPBuy in the same clear-or-create way, with one entry per row and seven
	/// counters per entry.
	/// </summary>
	public List<Model.player_vip_buy> playerVIPBuy;
	/// <summary>
	/// Set only by Get_PlayerVIPDayReward, from the first row of "data2" in its reply.
	/// </summary>
	public DateTime serverTime;
	/// <summary>
	/// Replaced by Get_PlayerVIPDayReward with a new array of five entries. Only indexes 1 to 4 are
	/// filled, from the reward1 to reward4 keys, so index 0 keeps default values.
	/// </summary>
	public Model.player_vip_day_reward[] player_vipDayReward;
	/// <summary>
	/// Replaced with a new list on each successful Get_refData_GrowUpPacakge_LvReward call, with
	/// one entry per row of "growup".
	/// </summary>
	public List<Model.ref_growup_pack_reward> ref_GrowUpPackReward_List;
	/// <summary>
	/// Both lists are null until Get_PlayerInfo_GrowupPackage has completed once.
	/// Check_GrowUpPackage_ReceiveAble dereferences them, so that call must come first.
	/// </summary>
	public List<int> growUpPack_BuyList;
	public List<int> growUpPack_receiveList;
	public bool view_flatPack = false;
	public bool view_doubledoublePack = false;
	public bool view_blazbluePack = false;
	public bool view_growupPack = false;

    /// <summary>
    /// Each purchase coroutine overwrites this and reads it in the switch right after, before any
    /// further yield. Purchase coroutines that overlap therefore never act on each other's status.
    /// </summary>
    private Model.Return_status returnStatus;
	/// <summary>
	/// This field and nextAreaID are written by MoveShopFromMissionScean and read back by
	/// ReturnToMissionScene. Both stay 0 if the first was never called.
	/// </summary>
	private int lastPlayerStage;
	private int nextAreaID;

	/// <summary>
	/// Set to "lon", "luna" or "item" by the LoadShopFor methods just before they call
	/// LoadScene("ShopScene").
	/// </summary>
	public string whatToBuy = string.Empty;

	private static ShopDataManager instance = null;
	
	/// <summary>
	/// Resolves the instance lazily. It first uses the cached reference, then any ShopDataManager
	/// already in the scene, and only if neither exists does it create a new GameObject named
	/// "_ShopDataManager" with the component added.
	/// </summary>
	public static ShopDataManager Ins 
	{
		get {
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(ShopDataManager)) as ShopDataManager;
			}
			
			if(instance == null)
			{
				GameObject go = new GameObject("_ShopDataManager");
				instance = go.AddComponent(typeof(ShopDataManager)) as ShopDataManager;
			}
			
			return instance;
		}
	}
	

	void OnApplicationQuit() 
	{
		// Dropping the cached reference means a later Ins access searches again rather than
		// returning an object Unity has destroyed.
		instance = null;
	}
	
	void Awake() 
	{
		// Without this, the instance and its downloaded shop data would be destroyed on the next
		// SceneManager.Ins.LoadScene call.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Only records the mission position. No server call is made. ReturnToMissionScene later hands
	/// these values back.
	/// </summary>
	public void MoveShopFromMissionScean(int aLastPlayerStage, int aNextAreaID)
	{
		lastPlayerStage = aLastPlayerStage;
		nextAreaID = aNextAreaID;
	}

	public void ReturnToMissionScene()
	{
		// The stored stage and area go to MissionDataManager before the previous scene is loaded,
		// so that data is already set when the load is requested.
		MissionDataManager.Ins.FromBackKeyFromShop(lastPlayerStage, nextAreaID);
		SceneManager.Ins.LoadScene(SceneManager.Ins.s_beforeScene);
	}
	
	/// <summary>
	/// This wrapper starts the coroutine and returns at once, so the caller cannot wait for the
	/// purchase result.
	/// </summary>
	public void BuyItem(Model.ref_shop ref_shop, int finalMoneyType, bool isBuyFirst)
	{
		StartCoroutine(Co_BuyItem(ref_shop, finalMoneyType, isBuyFirst));
	}
	
	/// <summary>
	/// Picks the server page from the shop type and posts the encrypted player, item and money-type
	/// fields. On a status of 1 it refreshes the shop data and tab that match the bought type. LON
	/// purchases never reach the post: they go to the in-app product request and end there.
	/// </summary>
	private IEnumerator Co_BuyItem(Model.ref_shop ref_shop, int finalMoneyType, bool coIsBuyFirst)
	{
        bool _coIsBuyFirst = coIsBuyFirst;
        returnStatus = new Model.Return_status();

		string send_url = Define.Ins.serverPath;
		WWWForm form = new WWWForm();
		// The numeric shop_type is cast to State.ITEM_TYPE to choose the page name appended to
		// serverPath.
		switch(( State.ITEM_TYPE)ref_shop.shop_type)
		{
		case State.ITEM_TYPE.ITEM:
			send_url += "page/Shop/BuyItem.aspx";
			Debug.Log("!@");
			break;
		case State.ITEM_TYPE.LUNA:
			send_url += "page/Shop/BuyLuna.aspx";
			break;
		case State.ITEM_TYPE.LON:
            // Each known item_id maps to one in-app product ID string. When isBuyFirst is true,
            // the variant with "first" appended is used: for example, 783007 with isBuyFirst true
            // requests "lon33first", and with false requests "lon33".
            switch(ref_shop.item_id)
            {
                case 783007:
                    if (_coIsBuyFirst)
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon33first");
                    }
                    else
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon33");
                    }
                    
                    // The coroutine ends here, so no form is built or posted for these items. The
                    // rest of the purchase belongs to the in-app flow started by the call above.
                    yield break;
                case 783006:
                    if (_coIsBuyFirst)
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon55first");
                    }
                    else
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon55");
                    }
                    yield break;
                case 783005:
                    if (_coIsBuyFirst)
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon99first");
                    }
                    else
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon99");
                    }
                    yield break;
                case 783004:
                    if (_coIsBuyFirst)
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon330first");
                    }
                    else
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon330");
                    }
                    yield break;
                case 783003:
                    if (_coIsBuyFirst)
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon550first");
                    }
                    else
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon550");
                    }
                    yield break;
                case 783002:
                    if (_coIsBuyFirst)
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon990first");
                    }
                    else
                    {
                        GoogleInAppManager.Instance.GetProductDataFromGooglePlay("lon990");
                    }
                    yield break;
            }
			
			break;
		case State.ITEM_TYPE.PACKAGE:
			send_url += "page/Shop/BuyPackage.aspx";
			break;
		case State.ITEM_TYPE.VIP:
			send_url += "page/Shop/BuyVIP.aspx";
			break;
		}
		
		// The time is taken once and passed to every EncryptString_AES call, so the "ts" field and
		// the other encrypted fields are built from the same instant.
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_shop_item_id = Common.EncryptString_AES(ref_shop.item_id.ToString(), sendTime);
		string encrypt_finalMoneyType = Common.EncryptString_AES(finalMoneyType.ToString(), sendTime);
		form.AddField("ts", encryptTime);
		form.AddField("pid", encrypt_player_uid);
		form.AddField("ii", encrypt_shop_item_id);
		form.AddField("mt", encrypt_finalMoneyType);
		
		WWW www = new WWW(send_url, form);
		yield return www;
		// A network error ends the coroutine with no popup and no retry, and returnStatus keeps
		// the empty object created at the start.
		if(www.error != null)
		{
			yield break;
		}
		
		// The reply body is Base64 text of a JSON object. Its "data1" list carries the status row
		// that FromWeb turns into rt_type and rt_desc.
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);

		// -1 shows the server's own message, 0 shows the generic failure text and 1 is success.
		// Any other value shows nothing.
		switch(returnStatus.rt_type)
		{
		case -1:
			PopUpManager.Instance.displayPopUp_OneShot(returnStatus.rt_desc);
			break;
		case 0:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ITEM_BUY_FAIL, null);
			break;
		case 1:
			// The success popup's touch callback then opens the operator notice popup, so the two
			// popups appear in sequence.
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ITEM_BUY_SUCCESS, delegate(GameObject goTouchPanel){ OperatorDataManager.Ins.OperatorNoticePopup(null); });
			// The top info bar is found by its clone name, so this success path expects the shop's
			// top info prefab to be in the scene.
			GameObject.Find("PF_TopInfoShop(Clone)").GetComponent<TopInfoShopCtr>().UpdateTopInfo();
			// The branches are tested in order. ITEM and LUNA purchases re-fetch the buy-first
			// list and then reload shop tabs 1 and 2. Item 784001 refreshes user data and reloads
			// tab 4. VIP purchases re-fetch the VIP buy list and reload tab 5. Because the type
			// checks come first, an ITEM or LUNA entry with id 784001 takes the earlier branch.
			if(ref_shop.shop_type == (int)State.ITEM_TYPE.ITEM)
			{
				yield return StartCoroutine(GetBuyFirst());
				yield return StartCoroutine(GameObject.Find("ShopSceneManager").GetComponent<ShopSceneManager>().LoadShop(1));
			}
			else if(ref_shop.shop_type == (int)State.ITEM_TYPE.LUNA)
			{
				yield return StartCoroutine(GetBuyFirst()); 
				yield return StartCoroutine(GameObject.Find("ShopSceneManager").GetComponent<ShopSceneManager>().LoadShop(2));
			}
			else if(ref_shop.item_id == 784001)
			{
				yield return StartCoroutine(UserDataManager.Ins.UpdateData());
				yield return StartCoroutine(GameObject.Find("ShopSceneManager").GetComponent<ShopSceneManager>().LoadShop(4));
			}
			else if(ref_shop.shop_type == (int)State.ITEM_TYPE.VIP)
			{
				yield return StartCoroutine(GetVIPBuy()); 
				yield return StartCoroutine(GameObject.Find("ShopSceneManager").GetComponent<ShopSceneManager>().LoadShop(5));
			}
			break;
		}
		
	}
	
	/// <summary>
	/// Clears the list before the request, so during the download, and after any failure, the list
	/// is empty. Callers that need the fresh list must yield on this coroutine, as the purchase
	/// coroutines do.
	/// </summary>
	public IEnumerator GetBuyFirst()
	{
		if(playerBuyFirst == null)
		{
			playerBuyFirst = new List<Model.player_buy_first>();
		}
		else
		{
			playerBuyFirst.Clear();
		}
		
		//==========서버측에 보낼 암호화======================
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		//===================================================
		
		string send_url = Define.Ins.serverPath + "page/Shop/getBuyFirst.aspx";
		WWWForm form = new WWWForm();
		form.AddField("ax", encryptTime);
		form.AddField("pi", encrypt_player_uid);
		
		WWW www = new WWW(send_url, form);
		
		yield return www;
		
		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			// Unlike the purchase coroutines, a failure here is handed to
			// SceneManager.FailToLoadData after the URL and error are logged, and the list stays
			// empty.
			SceneManager.Ins.FailToLoadData();
			yield break;
		}
		
		string serializeString = Common.Base64Decode(www.text);
		
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		IList data1 = (IList)reader["data1"];
		// Each row adds one buy_id, so an empty "data1" leaves an empty list rather than null.
		foreach(IDictionary data in data1)
		{
			player_buy_first bf = new player_buy_first();
			
			bf.buy_id = Convert.ToInt32(data["buy_id"].ToString());
			
			playerBuyFirst.Add(bf);
		}
	}
	
	/// <summary>
	/// Uses the same clear, post, decode and fill sequence as GetBuyFirst, but against getVIPBuy
	/// and with seven integer counters per row.
	/// </summary>
	public IEnumerator GetVIPBuy()
	{
		if(playerVIPBuy == null)
		{
			playerVIPBuy = new List<Model.player_vip_buy>();
		}
		else
		{
			playerVIPBuy.Clear();
		}
		
		//==========서버측에 보낼 암호화======================
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		//===================================================
		
		string send_url = Define.Ins.serverPath + "page/Shop/getVIPBuy.aspx";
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
		
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		
		IList data1 = (IList)reader["data1"];
		foreach(IDictionary data in data1)
		{
			player_vip_buy bf = new player_vip_buy();
			
			// Each value goes through its string form before Convert.ToInt32, so numbers parse the
			// same way whatever boxed numeric type the JSON reader produced.
			bf.premium_ticket = Convert.ToInt32(data["premium_ticket"].ToString());
			bf.two_enhance_set = Convert.ToInt32(data["two_enhance_set"].ToString());
			bf.three_enhance_set = Convert.ToInt32(data["three_enhance_set"].ToString());
			bf.four_enhance_set = Convert.ToInt32(data["four_enhance_set"].ToString());
			bf.exp_booster = Convert.ToInt32(data["exp_booster"].ToString());
			bf.secret_memory = Convert.ToInt32(data["secret_memory"].ToString());
			bf.luna_sell = Convert.ToInt32(data["luna_sell"].ToString());
			
			playerVIPBuy.Add(bf);
		}
	}
	
	
	/// <summary>
	/// Reports an in-app currency purchase to the server for refShop's item. On success it
	/// re-fetches the buy-first list and user data, reloads shop tab 3 and, if the VIP level
	/// changed, shows the level-up popup.
	/// </summary>
	public IEnumerator CoBuyLon(Model.ref_shop refShop)
	{
        Model.ref_shop _refShop = refShop;
        returnStatus = new Model.Return_status();
		
		string send_url = Define.Ins.serverPath;
		WWWForm form = new WWWForm();
		
		send_url += "page/Shop/BuyLon.aspx";
		
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_shop_item_id = Common.EncryptString_AES(_refShop.item_id.ToString(), sendTime);
		// Unlike Co_BuyItem, the money-type field here is a fixed value rather than a parameter.
		string encrypt_finalMoneyType = Common.EncryptString_AES("710105", sendTime);
		form.AddField("ts", encryptTime);
		form.AddField("pid", encrypt_player_uid);
		form.AddField("ii", encrypt_shop_item_id);
		form.AddField("mt", encrypt_finalMoneyType);
		
		WWW www = new WWW(send_url, form);
		yield return www;
		if(www.error != null)
		{
			yield break;
		}
		
		string serializeString = Common.Base64Decode(www.text);
		
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
		// Set only in the success case, just before user data is refreshed, so the comparison
		// below measures the change caused by this purchase.
		int previous_vipLevel = 0;
		switch(returnStatus.rt_type)
		{
		// Both failure codes show the server's rt_desc and end the coroutine before the VIP check.
		case -1:
			PopUpManager.Instance.displayPopUp_OneShot(returnStatus.rt_desc);
			yield break;
		case 0:
			PopUpManager.Instance.displayPopUp_OneShot(returnStatus.rt_desc);
			yield break;
		case 1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.LON_BUY_SUCCESS, null);
			
			// 구매 이전 VIPLevel
			previous_vipLevel = UserDataManager.Ins.userData.vip_level;
			
			// GetBuyFirst and UpdateData are awaited in order. LoadShop(3) is started without
			// waiting, so the top info bar is updated in the same frame.
			yield return StartCoroutine(GetBuyFirst());
			yield return StartCoroutine(UserDataManager.Ins.UpdateData());
			StartCoroutine(GameObject.Find("ShopSceneManager").GetComponent<ShopSceneManager>().LoadShop(3));
			GameObject.Find("PF_TopInfoShop(Clone)").GetComponent<TopInfoShopCtr>().UpdateTopInfo();
			break;
		}
		
		// User data is refreshed again after the switch, and the VIP level is read from that
		// second refresh.
		yield return StartCoroutine(UserDataManager.Ins.UpdateData());
		int after_vipLevel = UserDataManager.Ins.userData.vip_level;
		// Example: a level of 2 before the purchase and 3 after creates the popup with
		// previous_vipLevel 2. Equal levels skip it.
		if(previous_vipLevel != after_vipLevel)
		{
			GameObject tmp_pf = Instantiate(PrefabManager.Ins.PF_VIPLevelUPPopup) as GameObject;
			// The popup is parented under the top panel, and its local position and scale are
			// reset so it appears centred at native size. Its depth is set to 70 to draw it above
			// that panel's other content.
			tmp_pf.transform.parent = SceneManager.Ins.topPanel.transform;
			tmp_pf.transform.localPosition = Vector3.zero;
			tmp_pf.transform.localScale = Vector3.one;
			tmp_pf.AddComponent<VIPLevelPopupCrt>().previous_vipLevel = previous_vipLevel;
			tmp_pf.GetComponent<UIPanel>().depth = 70;
		}
	}

	/// <summary>
	/// Maps the store product ID to its ref_shop row, then posts the purchase with up to three
	/// attempts. Single throws unless exactly one row has the item id. The wait sprite is turned on
	/// at the start and off only at the end of the normal path.
	/// </summary>
	public IEnumerator Buy_FlatPackage(string productID)
	{
		SceneManager.Ins.WaitSpr_On_Off(true);

		Model.ref_shop refShop = null;
		// "frugal_flat_30_days" maps to item 784201 and "fat_flat_30_days" maps to 784202.
		if(productID == "frugal_flat_30_days")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784201 ).Single();
		}
		else if(productID == "fat_flat_30_days")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784202 ).Single();
		}
		
		// Defers the request by one frame after the wait indicator is switched on.
		yield return null;
		
		int reconnect_Count = 0;
		
		//==========서버측에 보낼 암호화======================
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_shop_item_id = Common.EncryptString_AES(refShop.item_id.ToString(), sendTime);
		//===================================================
		
		string send_url = Define.Ins.serverPath + "page/Shop/Buy_FlatPackage.aspx";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime);
		wwwForm.AddField("player_uid", encrypt_player_uid);
		wwwForm.AddField("item_id", encrypt_shop_item_id);
		
		WWW www = null;
		// Retry rule: every failed attempt waits 3 seconds and then counts. Example: three
		// failures give counts 1, 2 and 3. The third reaches the limit, shows the connection error
		// and ends, so three requests and about 9 seconds of waiting happen before the popup. The
		// form, and so the encrypted timestamp, is reused on every attempt.
		while(reconnect_Count < 3)
		{
			// A WWW object carries one request, so a new one is built from the same form for each
			// attempt.
			www = new WWW(send_url, wwwForm);
			
			yield return www;
			if(www.error != null)
			{
				yield return new WaitForSeconds(3f);
				
				reconnect_Count++;
				
				if(3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					yield break;
				}
			}
			else
			{
				break;
			}
		}
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
		
		// 0 shows the server's message and ends. 1 and 2 are treated alike: user data is
		// refreshed, then the main scene's top info bar, then the success popup is shown.
		switch(returnStatus.rt_type)
		{
		case 0: // DB작업 도중 에러
			PopUpManager.Instance.displayPopUp_OneShot(returnStatus.rt_desc);
			yield break;
		case 1:
		case 2:
			yield return StartCoroutine(UserDataManager.Ins.UpdateData());
			// Found by clone name, so this path expects the main scene's top info prefab to be
			// present.
			GameObject.Find("PF_TopInfoMainScene(Clone)").GetComponent<TopInfoMainSceneCtr>().UpdateTopInfo();
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.POPUPSHOP_BUY_SUCCESS, null);
			break;
		}
		
		SceneManager.Ins.WaitSpr_On_Off(false);
	}
	
	/// <summary>
	/// Four product IDs map to items 784301 to 784304. The post, retry and decode steps match
	/// Buy_FlatPackage, but the status codes have a different meaning here.
	/// </summary>
	public IEnumerator Buy_GrowUpPackage(string productID)
	{
		SceneManager.Ins.WaitSpr_On_Off(true);
		
		Model.ref_shop refShop = null;
		if(productID == "growup_pack1_intro")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784301 ).Single();
		}
		else if(productID == "growup_pack2_beginner")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784302 ).Single();
		}
		else if(productID == "growup_pack3_middle")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784303 ).Single();
		}
		else if(productID == "growup_pack4_high")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784304 ).Single();
		}
		
		yield return null;
		
		int reconnect_Count = 0;
		
		//==========서버측에 보낼 암호화======================
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_shop_item_id = Common.EncryptString_AES(refShop.item_id.ToString(), sendTime);
		//===================================================

		string send_url = Define.Ins.serverPath + "page/Shop/Buy_GrowUpPackage.aspx";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime);
		wwwForm.AddField("player_uid", encrypt_player_uid);
		wwwForm.AddField("item_id", encrypt_shop_item_id);
		
		WWW www = null;
		while(reconnect_Count < 3)
		{
			www = new WWW(send_url, wwwForm);
			
			yield return www;
			if(www.error != null)
			{
				yield return new WaitForSeconds(3f);
				
				reconnect_Count++;
				print("reconnect_Count : " + reconnect_Count);
				if(3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					yield break;
				}
			}
			else
			{
				break;
			}
		}
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
		
		// Here 0 means purchase complete and 1 means already bought, which ends the coroutine. Any
		// other value falls through to the refresh below, as 0 does.
		switch(returnStatus.rt_type)
		{
		case 0: // 구매 완료
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_PURCHASE_COMPLTE, null);
			break;
		case 1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ALREADY_BUY_ITEM, null);
			yield break;
		}
		
		// The order matters: the buy and receive lists must be re-fetched before the popup
		// re-initialises and before Check_GrowUpPackage_ReceiveAble decides whether the "ExcMark"
		// child of buttonGrowUpPack is shown.
		yield return StartCoroutine(Ins.Get_PlayerInfo_GrowupPackage());
		GameObject.Find("PF_GrowUpPackage_Popup(Clone)").GetComponent<GrowUpPackagePopup_Ctr>().Init_Popup();
		GameObject.Find("buttonGrowUpPack").transform.FindChild("ExcMark").gameObject.SetActive(Ins.Check_GrowUpPackage_ReceiveAble());
		
		SceneManager.Ins.WaitSpr_On_Off(false);
	}
	
	public void LoadShopForLon(GameObject go)
	{
		// Disabling the tapped button's collider makes further taps on it do nothing while the
		// scene changes.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		if(GameObject.Find("pfCommonPopup(Clone)") != null)
		{
			Destroy(GameObject.Find("pfCommonPopup(Clone)").gameObject);
		}
		
		Ins.whatToBuy = "lon";
		// 먼저 씬이동
		SceneManager.Ins.LoadScene("ShopScene");
	}
	
	public void LoadShopForLuna(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		// GetComponentsInChildren includes the top panel itself, and the name test keeps it. Every
		// other object under it, at any depth, is destroyed.
		Transform[] trChild = SceneManager.Ins.topPanel.transform.GetComponentsInChildren<Transform>();
		foreach(Transform _tr in trChild)
		{
			if(_tr.name != "TopPanel")
			{
				Destroy(_tr.gameObject);
			}
		}
		
		if(GameObject.Find("pfCommonPopup(Clone)") != null)
		{
			Destroy(GameObject.Find("pfCommonPopup(Clone)").gameObject);
		}
		
		Ins.whatToBuy = "luna";
		// 먼저 씬이동
		SceneManager.Ins.LoadScene("ShopScene");
		
		// Checked after LoadScene is requested: if the card deck list was showing the enhance
		// view, that view is re-initialised.
		if(CardDeckDataManager.Ins.selectedCardListInfoState == State.CARDDECK_INFO_LIST_TYPE.ENHANCE)
		{
			CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.InitEnhance();
		}
	}
	
	public void LoadShopForPowerCapsule(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		// 전에 띄웠던 팝업들 다 없애주기
		if(GameObject.Find("pfCommonPopup(Clone)") != null)
		{
			Destroy(GameObject.Find("pfCommonPopup(Clone)").gameObject);
		}
		
		Ins.whatToBuy = "item";
		// 먼저 씬이동
		SceneManager.Ins.LoadScene("ShopScene");
	}
	
	/// <summary>
	/// Fetches the player's VIP daily reward state and the server clock. Uses the same
	/// three-attempt retry as the purchase coroutines but shows no wait sprite.
	/// </summary>
	public IEnumerator Get_PlayerVIPDayReward( )
	{
		yield return null;

		int reconnect_Count = 0;
		//==========서버측에 보낼 암호화======================
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		//===================================================
		
		string send_url = Define.Ins.serverPath + "page/Shop/Get_PlayerVIPDayReward.aspx";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime);
		wwwForm.AddField("player_uid", encrypt_player_uid);
		
		WWW www = null;
		while(reconnect_Count < 3)
		{
			www = new WWW(send_url, wwwForm);
			
			yield return www;
			if(www.error != null)
			{
				yield return new WaitForSeconds(3f);
				
				reconnect_Count++;
				print("reconnect_Count : " + reconnect_Count);
				if(3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					yield break;
				}
			}
			else
			{
				break;
			}
		}
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		IList data1 = (IList)reader["data1"];
		// A new five-entry array is made for each row, so with several rows only the last one
		// remains. With no rows, player_vipDayReward keeps its earlier value, which may be null.
		for(int i = 0 ; i < data1.Count ; ++i)
		{
			IDictionary data = data1[i] as IDictionary;
			
			player_vipDayReward = new Model.player_vip_day_reward[5];
			for(int j = 0 ; j < 5 ; ++j)
			{
				player_vipDayReward[j] = new Model.player_vip_day_reward();
			}
			player_vipDayReward[1].reward_receive = Convert.ToInt32(data["reward1_receive"].ToString());
			player_vipDayReward[1].reward_receive_time = Convert.ToDateTime(data["reward1_receive_time"].ToString());
			
			player_vipDayReward[2].reward_receive = Convert.ToInt32(data["reward2_receive"].ToString());
			player_vipDayReward[2].reward_receive_time = Convert.ToDateTime(data["reward2_receive_time"].ToString());

			player_vipDayReward[3].reward_receive = Convert.ToInt32(data["reward3_receive"].ToString());
			player_vipDayReward[3].reward_receive_time = Convert.ToDateTime(data["reward3_receive_time"].ToString());

			player_vipDayReward[4].reward_receive = Convert.ToInt32(data["reward4_receive"].ToString());
			player_vipDayReward[4].reward_receive_time = Convert.ToDateTime(data["reward4_receive_time"].ToString());
		}
		
		// The reply must hold at least one "data2" row. Its server_time becomes serverTime, which
		// is separate from the device clock.
		IList data2 = (IList)reader["data2"];
        IDictionary serverTime_data = data2[0] as IDictionary;
        serverTime = Convert.ToDateTime(serverTime_data["server_time"].ToString());
	}
	
	/// <summary>
	/// Downloads the level reward table for the grow-up packages. No form is passed, so the request
	/// is a plain GET with no player fields. On the final failed attempt the wait sprite is turned
	/// off before the coroutine exits.
	/// </summary>
	public IEnumerator Get_refData_GrowUpPacakge_LvReward()
	{
		SceneManager.Ins.WaitSpr_On_Off(true);
		
		yield return null;
		
		int reconnect_Count = 0;

		string send_url = Define.Ins.serverPath + "page/Shop/Get_refData_GrowUpPacakge_LvReward.aspx";
		
		WWW www = null;
		while(reconnect_Count < 3)
		{
			www = new WWW(send_url);
			
			yield return www;
			if(www.error != null)
			{
				yield return new WaitForSeconds(3f);
				
				reconnect_Count++;
				print("reconnect_Count : " + reconnect_Count);
				if(3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					SceneManager.Ins.WaitSpr_On_Off(false);
					yield break;
				}
			}
			else
			{
				break;
			}
		}
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		IList growup = reader["growup"] as IList;
		
		ref_GrowUpPackReward_List = new List<Model.ref_growup_pack_reward>();
		for(int i = 0 ; i < growup.Count ; ++i)
		{
			IDictionary data = growup[i] as IDictionary;
			
			Model.ref_growup_pack_reward rgr = new Model.ref_growup_pack_reward();
			rgr.need_level = Convert.ToInt32(data["need_level"].ToString());
			rgr.reward_id = Convert.ToInt32(data["reward_id"].ToString());
			rgr.reward_count = Convert.ToInt32(data["reward_count"].ToString());

			ref_GrowUpPackReward_List.Add(rgr);
		}
		
		SceneManager.Ins.WaitSpr_On_Off(false);
	}
	
	/// <summary>
	/// Fills growUpPack_BuyList with the package ids the player has bought and
	/// growUpPack_receiveList with the reward numbers already received. Both lists are replaced,
	/// not cleared, on each successful call.
	/// </summary>
	public IEnumerator Get_PlayerInfo_GrowupPackage()
	{
		yield return null;

		int reconnect_Count = 0;
		//==========서버측에 보낼 암호화======================
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		//===================================================
		
		string send_url = Define.Ins.serverPath + "page/Shop/Get_PlayerInfo_GrowupPackage.aspx";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime);
		wwwForm.AddField("player_uid", encrypt_player_uid);
		
		WWW www = null;
		while(reconnect_Count < 3)
		{
			www = new WWW(send_url, wwwForm);
			
			yield return www;
			if(www.error != null)
			{
				yield return new WaitForSeconds(3f);
				
				reconnect_Count++;
				print("reconnect_Count : " + reconnect_Count);
				if(3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					yield break;
				}
			}
			else
			{
				break;
			}
		}
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        IList whatBuy = (IList)reader["WhatBuy"];
		growUpPack_BuyList = new List<int>();
		for(int i = 0 ; i < whatBuy.Count ; ++i)
		{
			IDictionary data = whatBuy[i] as IDictionary;
			
			// These values are the package ids that Check_GrowUpPackage_ReceiveAble compares with
			// 784301 to 784304.
			growUpPack_BuyList.Add(Convert.ToInt32(data["buy_package"].ToString()));
		}

        IList whatReceive = (IList)reader["WhatReceive"];
		growUpPack_receiveList = new List<int>();
		for(int i = 0 ; i < whatReceive.Count ; ++i)
		{
			IDictionary data = whatReceive[i] as IDictionary;
			
			// These numbers are compared with player levels in Check_GrowUpPackage_ReceiveAble, so
			// each one stands for a level step already received.
			growUpPack_receiveList.Add(Convert.ToInt32(data["item_number"].ToString()));
		}
	}

	/// <summary>
	/// Returns true as soon as a bought package has a reached level with no matching entry in the
	/// receive list. Each package covers a range capped by the player's level: 784301 covers even
	/// levels 2 to 20, 784302 covers 21 to 30, 784303 covers 31 to 40 and 784304 covers 41 to 50.
	/// Both lists must already be filled.
	/// </summary>
	public bool Check_GrowUpPackage_ReceiveAble()
	{
		int checkMaxLv;
		if(growUpPack_BuyList.Exists(r => r == 784301))
		{
			// Example: player level 7 with 784301 bought gives checkMaxLv 7, so levels 2, 4 and 6
			// are checked. If 6 is missing from the receive list, the method returns true. At
			// level 25 the cap is 20.
			if(20 < UserDataManager.Ins.userData.player_level)
				checkMaxLv = 20;
			else
				checkMaxLv = UserDataManager.Ins.userData.player_level;
			
			for(int i = 2 ; i <= checkMaxLv ; i += 2)
			{
				if(!growUpPack_receiveList.Exists(r => r == i))
				{
					return true;
				}
			}
		}
		if(growUpPack_BuyList.Exists(r => r == 784302))
		{
			if(30 < UserDataManager.Ins.userData.player_level)
				checkMaxLv = 30;
			else
				checkMaxLv = UserDataManager.Ins.userData.player_level;
			
			// If the player is below level 21, checkMaxLv is below the start value, the loop does
			// not run and this package adds nothing.
			for(int i = 21 ; i <= checkMaxLv ; ++i)
			{
				if(!growUpPack_receiveList.Exists(r => r == i))
				{
					return true;
				}
			}
		}
		if(growUpPack_BuyList.Exists(r => r == 784303))
		{
			if(40 < UserDataManager.Ins.userData.player_level)
				checkMaxLv = 40;
			else
				checkMaxLv = UserDataManager.Ins.userData.player_level;
			
			for(int i = 31 ; i <= checkMaxLv ; ++i)
			{
				if(!growUpPack_receiveList.Exists(r => r == i))
				{
					return true;
				}
			}
		}
		if(growUpPack_BuyList.Exists(r => r == 784304))
		{
			if(50 < UserDataManager.Ins.userData.player_level)
				checkMaxLv = 50;
			else
				checkMaxLv = UserDataManager.Ins.userData.player_level;
			
			for(int i = 41 ; i <= checkMaxLv ; ++i)
			{
				if(!growUpPack_receiveList.Exists(r => r == i))
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Four product IDs map to items 784401 to 784404, looked up after the one-frame yield. 0 means
	/// complete and 1 means already bought, which ends the coroutine. Other values still refresh
	/// the package popup's player info.
	/// </summary>
	public IEnumerator Buy_DoubleDoublePackage(string productID)
	{
		SceneManager.Ins.WaitSpr_On_Off(true);
		
		yield return null;
		
		Model.ref_shop refShop = null;
		if(productID == "doubledouble_pack1")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784401 ).Single();
		}
		else if(productID == "doubledouble_pack2")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784402 ).Single();
		}
		else if(productID == "doubledouble_pack3")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784403 ).Single();
		}
		else if(productID == "doubledouble_pack4")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784404 ).Single();
		}

		int reconnect_Count = 0;
		
		//==========서버측에 보낼 암호화======================
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_shop_item_id = Common.EncryptString_AES(refShop.item_id.ToString(), sendTime);
		//===================================================
		
		string send_url = Define.Ins.serverPath + "page/Shop/Buy_DoubleDoublePackage.aspx";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime);
		wwwForm.AddField("player_uid", encrypt_player_uid);
		wwwForm.AddField("item_id", encrypt_shop_item_id);
		
		WWW www = null;
		while(reconnect_Count < 3)
		{
			www = new WWW(send_url, wwwForm);
			
			yield return www;
			if(www.error != null)
			{
				yield return new WaitForSeconds(3f);
				
				reconnect_Count++;
				print("reconnect_Count : " + reconnect_Count);
				if(3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					yield break;
				}
			}
			else
			{
				break;
			}
		}
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
		
		switch(returnStatus.rt_type)
		{
		case 0: // 구매 완료
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_PURCHASE_COMPLTE, null);
			break;
		case 1: // 이미 구매했음
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ALREADY_BUY_ITEM, null);
			yield break;
		}
		
		// The popup is found by clone name and its own coroutine reloads the package state, so
		// this purchase expects that popup to be open.
		yield return StartCoroutine(GameObject.Find("PF_DoubleDoublePackage_Popup(Clone)").GetComponent<DoubleDoublePackagePopup_Ctr>().Get_DoubleDoublePackage_PlayerInfo());
		SceneManager.Ins.WaitSpr_On_Off(false);
	}
	
	/// <summary>
	/// Only "blazbluecollabor_pack1" is mapped, to item 784501. Only status 0 shows a popup, and
	/// every status that arrives is followed by the popup's player info refresh.
	/// </summary>
	public IEnumerator Buy_BlazBlueCollaborPackage(string productID)
	{
		SceneManager.Ins.WaitSpr_On_Off(true);
		
		yield return null;
		
		Model.ref_shop refShop = null;
		if(productID == "blazbluecollabor_pack1")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784501 ).Single();
		}
		
		int reconnect_Count = 0;
		
		//==========서버측에 보낼 암호화======================
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_shop_item_id = Common.EncryptString_AES(refShop.item_id.ToString(), sendTime);
		//===================================================
		
		string send_url = Define.Ins.serverPath + "page/Shop/Buy_BlazBlueCollaborPackage1.aspx";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime);
		wwwForm.AddField("player_uid", encrypt_player_uid);
		wwwForm.AddField("item_id", encrypt_shop_item_id);
		
		WWW www = null;
		while(reconnect_Count < 3)
		{
			www = new WWW(send_url, wwwForm);
			
			yield return www;
			if(www.error != null)
			{
				yield return new WaitForSeconds(3f);
				
				reconnect_Count++;
				print("reconnect_Count : " + reconnect_Count);
				if(3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					yield break;
				}
			}
			else
			{
				break;
			}
		}
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
		
		switch(returnStatus.rt_type)
		{
		case 0: // 구매 완료
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_PURCHASE_COMPLTE, null);
			break;
		}
		
		yield return StartCoroutine(GameObject.Find("PF_BlazBlueCollaborPackage_Popup(Clone)").GetComponent<BlazBlueCollaborPackagePopup_Ctr>().Get_BlazBlueCollaborPackage_PlayerInfo());
		
		SceneManager.Ins.WaitSpr_On_Off(false);
	}
	
	/// <summary>
	/// Only "chaoscollabor_pack1" is mapped, to item 784502. Status handling and the final popup
	/// refresh follow the same pattern as the method above.
	/// </summary>
	public IEnumerator Buy_ChaosCollaborPackage(string productID)
	{
		SceneManager.Ins.WaitSpr_On_Off(true);
		
		yield return null;
		
		Model.ref_shop refShop = null;
		if(productID == "chaoscollabor_pack1")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784502 ).Single();
		}
		
		int reconnect_Count = 0;
		
		//==========서버측에 보낼 암호화======================
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_shop_item_id = Common.EncryptString_AES(refShop.item_id.ToString(), sendTime);
		//===================================================
		
		string send_url = Define.Ins.serverPath + "page/Shop/Buy_ChaosCollaborPackage1.aspx";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime);
		wwwForm.AddField("player_uid", encrypt_player_uid);
		wwwForm.AddField("item_id", encrypt_shop_item_id);
		
		WWW www = null;
		while(reconnect_Count < 3)
		{
			www = new WWW(send_url, wwwForm);
			
			yield return www;
			if(www.error != null)
			{
				yield return new WaitForSeconds(3f);
				
				reconnect_Count++;
				print("reconnect_Count : " + reconnect_Count);
				if(3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					yield break;
				}
			}
			else
			{
				break;
			}
		}
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
		
		switch(returnStatus.rt_type)
		{
		case 0: // 구매 완료
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_PURCHASE_COMPLTE, null);
			break;
		}
		
		yield return StartCoroutine(GameObject.Find("PF_ChaosCollaborPackage_Popup(Clone)").GetComponent<ChaosCollaborPackagePopup_Ctr>().Get_ChaosCollaborPackage_PlayerInfo());
		
		SceneManager.Ins.WaitSpr_On_Off(false);
	}
	
	/// <summary>
	/// Sends the store's order ID, SKU, purchase data and signature to the server for verification.
	/// These fields are plain text, not encrypted, and there is no retry loop. On status 1 the SKU
	/// is handed to the IAB_UNITY controller; on -1 the player is told the purchase was not real.
	/// </summary>
	public IEnumerator SetInAppDataAndVerify(string orderID, string sku, string purchaseData, string signature)
	{
		string send_url = Define.Ins.serverPath;
		
		send_url += "page/Shop/SetInAppDataAndVerify.aspx";
		
		// The debug log includes the player uid, order ID and SKU in query-string form, though the
		// request itself sends them as form fields.
		print(send_url + "?player_uid=" + UserDataManager.Ins.player_uid + "&oid=" + orderID + "&sku=" + sku);
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("player_uid", UserDataManager.Ins.player_uid.ToString());
		wwwForm.AddField("oid", orderID);
		wwwForm.AddField("sku", sku);
		wwwForm.AddField("pData", purchaseData);
		wwwForm.AddField("sign", signature);
		
		WWW www = null;
		www = new WWW(send_url, wwwForm);
		
		yield return www;
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
		switch(returnStatus.rt_type)
		{
		case 1: // 이상이 없는 인앱
			// IAB_UNITY is looked up as a child of the object two levels above the top panel, so
			// it must sit under that ancestor for this to succeed.
			SceneManager.Ins.topPanel.transform.parent.parent.FindChild("IAB_UNITY").GetComponent<IabUnityCtr>().GetIDFromIAB(sku);
			break;
		case -1: // 아쉽지만 실제 인앱이 아님
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NOT_REAL_PURCHASE, null);
			break;
		}
	}
	
	/// <summary>
	/// "recommand1_package" maps to item 784601 and "recommand2_package" maps to 784602. The rest
	/// follows Buy_FlatPackage: three attempts, status 0 shows the server message, and 1 or 2
	/// refresh user data and the main top info before the success popup.
	/// </summary>
	public IEnumerator Buy_RecommandPackage(string productID)
	{
		SceneManager.Ins.WaitSpr_On_Off(true);
		
		Model.ref_shop refShop = null;
		if(productID == "recommand1_package")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784601 ).Single();
		}
		else if(productID == "recommand2_package")
		{
			refShop = InitGameManager.Ins.data_ref_shop.Where( r => r.item_id == 784602 ).Single();
		}
		
		yield return null;
		
		int reconnect_Count = 0;
		
		//==========서버측에 보낼 암호화======================
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_shop_item_id = Common.EncryptString_AES(refShop.item_id.ToString(), sendTime);
		//===================================================
		
		string send_url = Define.Ins.serverPath + "page/Shop/Buy_RecommandPackage.aspx";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime);
		wwwForm.AddField("player_uid", encrypt_player_uid);
		wwwForm.AddField("item_id", encrypt_shop_item_id);

        WWW www = null;
		while(reconnect_Count < 3)
		{
            www = new WWW(send_url, wwwForm);
			
			yield return www;
			if(www.error != null)
			{
				yield return new WaitForSeconds(3f);
				
				reconnect_Count++;
                if (3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					yield break;
				}
			}
			else
			{
                break;
			}
		}
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
		
		// 1 and 2 share one path because both are treated as success. Only 0 stops before the
		// refresh.
		switch(returnStatus.rt_type)
		{
		case 0: // DB작업 도중 에러
			PopUpManager.Instance.displayPopUp_OneShot(returnStatus.rt_desc);
			yield break;
		case 1:
		case 2:
			yield return StartCoroutine(UserDataManager.Ins.UpdateData());
			GameObject.Find("PF_TopInfoMainScene(Clone)").GetComponent<TopInfoMainSceneCtr>().UpdateTopInfo();
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.POPUPSHOP_BUY_SUCCESS, null);
			break;
		}
		
		SceneManager.Ins.WaitSpr_On_Off(false);
	}
}
