/*
 * Fetches friend data from the game server and keeps the parsed results on one shared component
 * that other scripts reach through Ins. Each request posts a form (or a plain GET) to a page under
 * Define.Ins.serverPath, waits for the WWW reply, then mostly Base64-decodes the body and parses
 * it as JSON. The parsed values end up as counters, friend lists and a profile. Coroutines that
 * return IEnumerator are run by the caller; the others are started here by their void wrappers. On
 * a transport error each coroutine stops early, but Get_FriendList has already cleared its list by
 * then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;
using System;

public class FriendDataManager : MonoBehaviour
{
	/// <summary>
	/// Filled by Get_FriendList; each successful reply replaces it with a new list object.
	/// </summary>
	public List<Data_friendList> userFriend_List;

	/// <summary>
	/// Nicknames built by FriendListDataLoadFromWebForChatting in the order the server lists
	/// friends.
	/// </summary>
	public string[] friendListForChatting;
	List<Data_friendList> dataFriendList = new List<Data_friendList>();

	/// <summary>
	/// Holds the profile from the most recent successful GetFriendProfile call.
	/// </summary>
	public profile_data friendProfile;


	static FriendDataManager instance = null;
	/// <summary>
	/// Returns the cached instance, else one already in the scene, else a new GameObject carrying
	/// this component, so callers never get null.
	/// </summary>
	public static FriendDataManager Ins { // 프로퍼터
		get {
			if ( instance == null ) {
				instance = FindObjectOfType(typeof(FriendDataManager)) as FriendDataManager;

				if (instance == null) {
					GameObject container = new GameObject("FriendDataManager");
					instance = container.AddComponent<FriendDataManager>();
				}
			}

			return instance;
		}
	}

	/// <summary>
	/// Set from outside; FriendListItem reads its goDialoguePanel before opening dialogs.
	/// </summary>
	public FriendManager friendManager { get; set; }

	/// <summary>
	/// Written only by CountNotice; keeps its previous value when that request fails.
	/// </summary>
	public int unreadMessageCnt { get; set; }
	public int friendRequestCnt { get; set; }

	public void RepositionScrollView(GameObject aGrid, UIScrollView aScrollView)
	{
		StartCoroutine(CoRepositionScrollView(aGrid, aScrollView));
	}

	/// <summary>
	/// The grid is repositioned after 0.3 s, and the scroll view is reset 0.1 s later, so the reset
	/// works from the new layout.
	/// </summary>
	IEnumerator CoRepositionScrollView(GameObject aGrid, UIScrollView aScrollView)
	{
		yield return new WaitForSeconds(0.3f);
		aGrid.GetComponent<UIGrid>().Reposition();

		yield return new WaitForSeconds(0.1f);
		aScrollView.ResetPosition();
	}

	public IEnumerator CountNotice() {
		string encrypt_player_uid = UserDataManager.Ins.player_uid.ToString(); 

		string send_url = Define.Ins.serverPath + "page/Friend/CountNotice.aspx";
		
		WWWForm form = new WWWForm();
		form.AddField("player_uid", encrypt_player_uid); 
		WWW www = new WWW(send_url,form);
		 
		yield return www;
		
		if( www.error != null )  { 
			yield break;
		} 

		// Any open common popup, found by its instantiated clone name, is destroyed once a reply
		// arrives and before it is parsed.
		if(GameObject.Find("pfCommonPopup(Clone)") != null) {
			Destroy(GameObject.Find("pfCommonPopup(Clone)").gameObject);
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );

		// Values go through ToString before conversion, so numeric or string JSON both work; a
		// missing key throws KeyNotFoundException.
		unreadMessageCnt = Convert.ToInt32(reader["unreadCnt"].ToString());
		friendRequestCnt = Convert.ToInt32(reader["friendRequestCnt"].ToString());
	}

	public void RequestFriend(int friend_uid, GameObject sendGameObject, Action aOnFinish = null) {
		StartCoroutine(CoRequestFriend(friend_uid, sendGameObject, aOnFinish));
	}

	/// <summary>
	/// Waits one frame before sending. aOnFinish runs only after a successful reply; on a transport
	/// error it is never called.
	/// </summary>
	public IEnumerator CoRequestFriend(int friend_uid, GameObject sendGameObject, Action aOnFinish = null) {
		yield return null;

		string send_url = Define.Ins.serverPath + "page/Friend/requestFriend.aspx";

		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid);  
		form.AddField("friend_uid", friend_uid);

		WWW www = new WWW(send_url,form); 

		yield return www;

		if( www.error != null )  { 
			yield break;
		} 
		string serializeString = Common.Base64Decode(www.text);

		
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString );

		IList requestReturn= (IList)reader ["Result"];
		// The reply is expected as a Result list whose first dictionary carries rt.
		int rt = Convert.ToInt32(  ((IDictionary)requestReturn[0]) ["rt"] );

		if(aOnFinish != null) {
			aOnFinish();
		}
	}


	/// <summary>
	/// Rebuilds dataFriendList from each successful reply, so repeated calls do not duplicate names in
	/// friendListForChatting.
	/// </summary>
	public IEnumerator FriendListDataLoadFromWebForChatting()
	{
		int uu = UserDataManager.Ins.player_uid;
		string encrypt_player_uid = uu.ToString();

		string send_url = Define.Ins.serverPath + "page/Friend/getFriendList.aspx";
		WWWForm form = new WWWForm();

		form.AddField("player_uid", encrypt_player_uid); 
		WWW www = new WWW(send_url,form);  
		yield return www;

		if( www.error != null )  { 
			yield break;
		} 

		string serializeString = Common.Base64Decode(www.text);
		
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		// Cleared only after a reply has arrived and been parsed, so a failed request leaves the
		// previous names in place.
		dataFriendList.Clear();

		IList friendList = (IList)reader["FriendList"]; 
		foreach(IDictionary data in friendList)
		{
			Data_friendList friend = new Data_friendList();	

			friend.player_uid = Convert.ToInt32( data["player_uid"].ToString() );
			friend.nick_name = Common.Base64Decode(data["nick_name"].ToString());
			friend.player_level = Convert.ToInt32( data["player_level"].ToString() );
			
			friend.delegatecard = Convert.ToInt32(data["delegatecard"].ToString());
			friend.card_level = Convert.ToInt32(data["card_level"].ToString());
			friend.closeness = Convert.ToInt32(data["closeness"].ToString());
			// DateTime.Parse and Convert.ToDateTime both read the text with the current culture's
			// date format.
			friend.fp_give_date = DateTime.Parse(data["fp_give_date"].ToString());
			friend.login_time = Convert.ToDateTime(data["login_time"].ToString());

			dataFriendList.Add(friend);    
		}    

		// An empty friend list still produces two entries, "dummy0" and "dummy1", so the array is
		// never empty after a successful call.
		if(dataFriendList.Count == 0) {
			friendListForChatting = new string[2];
			for(int i=0; i<2; i++) {
				friendListForChatting [i] = "dummy"+i;
			}
		} else {
			friendListForChatting = new string[dataFriendList.Count];
			for(int i = 0; i < dataFriendList.Count; i++) {
				friendListForChatting[i] = dataFriendList[i].nick_name;
			}
		}
	}


	public IEnumerator Get_FriendList()
	{
		// The old list is emptied before the request is sent, so after a transport error
		// userFriend_List is empty rather than stale.
		if(userFriend_List != null) {
			userFriend_List.Clear();
		}

		int uu = UserDataManager.Ins.player_uid;
		string encrypt_player_uid = uu.ToString();

		string send_url = Define.Ins.serverPath + "page/Friend/getFriendList.aspx";
		WWWForm form = new WWWForm();

		form.AddField("player_uid", encrypt_player_uid); 
		WWW www = new WWW(send_url,form);  
		yield return www;

		if( www.error != null )  { 
			yield break;
		} 

		string serializeString = Common.Base64Decode(www.text);
		
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString );

		IList friendList = (IList)reader["FriendList"];
		// A new list replaces the field, so anyone holding the old reference keeps the cleared
		// list.
		userFriend_List = new List<Data_friendList>();
		foreach(IDictionary data in friendList)
		{
			Data_friendList friend = new Data_friendList();	

			friend.player_uid = Convert.ToInt32( data["player_uid"].ToString() );
			friend.nick_name = Common.Base64Decode(data["nick_name"].ToString());
			friend.player_level = Convert.ToInt32( data["player_level"].ToString() );
			
			friend.delegatecard = Convert.ToInt32( data["delegatecard"].ToString() );
			friend.card_level = Convert.ToInt32(data["card_level"].ToString());
			friend.closeness = Convert.ToInt32( data["closeness"].ToString() );
			friend.fp_give_date = System.DateTime.Parse(data["fp_give_date"].ToString());
			friend.login_time = Convert.ToDateTime(data["login_time"].ToString());

			userFriend_List.Add(friend);    
		}    

	}

	public void SetDemoCardUesInfo(int card_id) {
		StartCoroutine(CoSetDemoCardUesInfo(card_id));
	}
	
	/// <summary>
	/// The current UTC time is encrypted alone as st, and the same sendTime is also passed when
	/// encrypting the uid and card id. The reply body is not read.
	/// </summary>
	IEnumerator CoSetDemoCardUesInfo(int card_id) {
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_card_id = Common.EncryptString_AES(card_id.ToString(), sendTime);

		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);
		form.AddField("ci", encrypt_card_id);

		string send_url = Define.Ins.serverPath + "page/Friend/setDemoCardUesInfo.aspx";
		WWW www = new WWW(send_url, form);

		yield return www;
		if (www.error != null) {
			yield break;
		}
	}

	public void GetDemocardActiveInfo(GameObject goTarget) {
		StartCoroutine(CoGetDemocardActiveInfo(goTarget));
	}

	/// <summary>
	/// A plain GET with no form; the body is parsed as JSON directly, without the Base64 step the
	/// other requests use.
	/// </summary>
	IEnumerator CoGetDemocardActiveInfo(GameObject goTarget) {
		string send_url = Define.Ins.serverPath + "page/Friend/getDemocardActiveInfo.aspx";
		WWW www = new WWW(send_url);

		yield return www;
		if (www.error != null) {
			yield break;
		}

		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(www.text);
		int rt = Convert.ToInt32(reader["rt"].ToString());

		// A positive rt shows goTarget; zero or a negative value hides it.
		if (rt > 0) {
			goTarget.SetActive (true);
		} else {
			goTarget.SetActive (false);
		}
	}

	public IEnumerator GetFriendProfile(int user_uid, UILabel totalPower) {
		
		string send_url = Define.Ins.serverPath + "page/Profile/GetProfile.aspx";
		
		WWWForm form = new WWWForm();
		form.AddField("player_uid", user_uid); 
		WWW www = new WWW(send_url,form);  
		
		yield return www;
		
		if( www.error != null )  { 
			yield break;
		}
		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );
		
		IList data1 = (IList)reader["data1"];
		// Only the first row of data1 is used.
		IDictionary data = data1[0] as IDictionary;
		
		friendProfile = new profile_data();
		
		//데이터를 긁어서 파싱해줌
		friendProfile.player_uid = Convert.ToInt32(data["player_uid"].ToString());
		friendProfile.card_id = Convert.ToInt32(data["card_id"].ToString());
		friendProfile.user_rank = Convert.ToInt32(data["user_rank"].ToString());
		// The nickname is taken as sent, without the Base64 decoding that the friend-list parsers
		// apply.
		friendProfile.user_nick = data["user_nick"].ToString();
		friendProfile.ment = data["ment"].ToString();
		friendProfile.user_guild_uid = Convert.ToInt32(data["user_guild_uid"].ToString());
		friendProfile.user_guild_name  = data["user_guild_name"].ToString();
		friendProfile.user_guild_emblem_id = Convert.ToInt32(data["user_guild_emblem_id"].ToString());
		friendProfile.user_pvprank = Convert.ToInt32(data["user_pvprank"].ToString());
		friendProfile.total_pvpuser = Convert.ToInt32(data["total_pvpuser"].ToString());
		friendProfile.user_pvpscore = Convert.ToInt32(data["user_pvpscore"].ToString());
		friendProfile.user_wincount = Convert.ToInt32(data["user_wincount"].ToString());
		friendProfile.user_losecount = Convert.ToInt32(data["user_losecount"].ToString());
		friendProfile.deck_rank = Convert.ToInt32(data["deck_rank"].ToString());
		friendProfile.pvp_deck_rank = Convert.ToInt32(data["pvp_deck_rank"].ToString());

		// N0 adds group separators and no decimals, e.g. 1234567 shows as "1,234,567" under an
		// English culture.
		totalPower.text = friendProfile.deck_rank.ToString("N0");
	}
}
