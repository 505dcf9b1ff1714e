/*
 * Drives an invite panel. On start it fetches from the server the list of users this player
 * invited plus an invite count, shows the count on a button and marks whichever of the 3-, 5- and
 * 10-invite reward checks are reached, with a wait indicator covering the load. The player can
 * also type another user's nickname to register that user as their inviter; this path checks the
 * input locally, posts the name, and maps the server's error number to a popup. Button handlers
 * disable their own collider to block repeat taps and re-enable it when the flow ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;
using System;

public class InviteManager : MonoBehaviour {
	GameObject buttonClose;
	GameObject inviteCount_Button;
	GameObject nick_Enter_Button;

	UILabel writeNickName_Label;
	UILabel inviteCountButton_Label;
	UISprite achieveCheck3_Sprite;
	UISprite achieveCheck5_Sprite;
	UISprite achieveCheck10_Sprite;

	public csLoadMainPage csloadmainPage;

	GameObject inviteList_Panel;

	bool isWebLoadFinish = false;

	/// <summary>
	/// Filled from the first "data2" row of the list response; stays 0 if that request fails.
	/// </summary>
	int invite_count=0;
	int reward3_get=0;
	int reward5_get=0;
	int reward10_get=0;
	/// <summary>
	/// Rebuilt on each load from the "UserList" array and cleared first, so repeated loads do not
	/// append duplicates.
	/// </summary>
	public List<Data_invite_userList> dataInviteUserList = new List<Data_invite_userList>(); 

	/// <summary>
	/// All child lookups use fixed hierarchy names, so renaming a child in the prefab makes
	/// FindChild return null and the following .gameObject or GetComponent call fail.
	/// </summary>
	void Awake()
	{
		buttonClose = transform.FindChild("buttonClose").gameObject;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
		
		inviteCount_Button = transform.FindChild("RightPanel").FindChild("InviteCount_Button").gameObject;
		UIEventListener.Get(inviteCount_Button).onClick = ClickInviteListPanel;
		nick_Enter_Button = transform.FindChild ("LeftPanel").FindChild ("Enter_Button").gameObject;
		UIEventListener.Get (nick_Enter_Button).onClick = ClickNickEnter;
		writeNickName_Label = transform.FindChild("LeftPanel").FindChild("WriteNickName").FindChild("Label").GetComponent<UILabel>();
		
		inviteCountButton_Label = inviteCount_Button.transform.FindChild("Label").GetComponent<UILabel>();
		
		achieveCheck3_Sprite = transform.FindChild("RightPanel").FindChild("3_InviteReward").FindChild("AchieveCheck_Sprite").GetComponent<UISprite>();
		achieveCheck5_Sprite = transform.FindChild("RightPanel").FindChild("5_InviteReward").FindChild("AchieveCheck_Sprite").GetComponent<UISprite>();
		achieveCheck10_Sprite = transform.FindChild("RightPanel").FindChild("10_InviteReward").FindChild("AchieveCheck_Sprite").GetComponent<UISprite>();
		
	}

	/// <summary>
	/// Start runs as a coroutine so the labels are set only after the web load finishes, and the
	/// wait indicator stays on for the whole fetch.
	/// </summary>
	IEnumerator Start()
	{
		SceneManager.Ins.WaitSpr_On_Off (true);
		yield return StartCoroutine (InviteUserListDataLoadFromWeb());
		
		inviteCountButton_Label.text = "현재 " + invite_count + "명 초대";
		
		// Thresholds are checked independently, so a count of 6 marks both the 3 and 5 checks but
		// not the 10 check.
		if(invite_count>=3)
		{
			achieveCheck3_Sprite.spriteName = "reward_completion_1";
		}
		if(invite_count>=5)
		{
			achieveCheck5_Sprite.spriteName = "reward_completion_1";
		}
		if(invite_count>=10)
		{
			achieveCheck10_Sprite.spriteName = "reward_completion_1";
		}
		
		SceneManager.Ins.WaitSpr_On_Off (false);
	}

	/// <summary>
	/// The first yield defers the request by one frame. The response body is Base64 text that
	/// decodes to JSON holding a "UserList" array of user rows and a "data2" array whose first row
	/// carries the invite count and reward fields.
	/// </summary>
	IEnumerator InviteUserListDataLoadFromWeb()
	{
		yield return null;

		dataInviteUserList.Clear();
	
		string send_url = Define.Ins.serverPath + "page/Invite/GetInviteUserList.aspx"; 
		WWWForm form = new WWWForm();
		form.AddField("puid", UserDataManager.Ins.player_uid);
		WWW www = new WWW(send_url,form);
		yield return www;
		// On a network error the coroutine just ends, leaving the list empty and the count at its
		// previous value, which Start then displays.
		if( www.error != null )
		{	                
			yield break;
		}      
		string serializeString = Common.Base64Decode(www.text);
		
		var reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );
		IList usersInventory = (IList)reader["UserList"];
		foreach (IDictionary data in usersInventory)
		{
			// Nicknames are Base64 encoded again inside the JSON, so each one is decoded
			// separately; every field goes through ToString before conversion.
			dataInviteUserList.Add(
				new Data_invite_userList {
					player_uid    = System.Convert.ToInt32(data["player_uid"].ToString()),
					nick_name    = Common.Base64Decode(data["nick_name"].ToString()),
					player_level     = System.Convert.ToInt32(data["player_level"].ToString()),
					delegatecard = System.Convert.ToInt32(data["delegatecard"].ToString()),
					card_level = System.Convert.ToInt32(data["card_level"].ToString()),
					login_time = DateTime.Parse(data["login_time"].ToString())
				});
			
		}
		
		
		
		IList data_inviteCount = (IList)reader["data2"];
		IDictionary e2 = data_inviteCount [0] as IDictionary;
		
		invite_count = System.Convert.ToInt32(e2["invite_count"].ToString());
		reward3_get = System.Convert.ToInt32(e2["reward_3"].ToString());
		reward5_get = System.Convert.ToInt32(e2["reward_5"].ToString());
		reward10_get = System.Convert.ToInt32(e2["reward_10"].ToString());
		
	}



	/// <summary>
	/// Destroying the panel's own GameObject also stops any coroutines running on it.
	/// </summary>
	void ClickClose(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy(gameObject);
	}

#region >>>>>>>>>>>>>>>>>>>>>>>>>InviteListPanel<<<<<<<<<<<<<<<<<<<<<<<<<
	/// <summary>
	/// Creates a new list panel under the scene's top panel on each tap. The collider is disabled
	/// and re-enabled within the same call, so it does not stop a second tap from creating another
	/// instance.
	/// </summary>
	void ClickInviteListPanel(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;

		inviteList_Panel = Instantiate(PrefabManager.Ins.PF_InviteList) as GameObject;
		inviteList_Panel.transform.parent = SceneManager.Ins.topPanel.transform;
		inviteList_Panel.transform.localPosition = new Vector3(0f, 0f, 0f);
		inviteList_Panel.transform.localScale = Vector3.one;
		inviteList_Panel.AddComponent<InviteListControl>();
		inviteList_Panel.SetActive(true);
		
		go.GetComponent<BoxCollider>().enabled = true;
	}




	#endregion


	void ClickNickEnter(GameObject go)
	{
		
		go.GetComponent<BoxCollider>().enabled = false;
		// Spaces are stripped from the label itself, so the cleaned name is what both the
		// self-check and the request use.
		writeNickName_Label.text = writeNickName_Label.text.Replace(" ", string.Empty);
		
		// Only players at level 5 or below may register an inviter; higher levels get a popup and
		// the button is re-enabled at once.
		if(UserDataManager.Ins.userData.player_level > 5)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.INVITE_RANK_OVER, null);	
			go.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			if(UserDataManager.Ins.userData.player_nickName == writeNickName_Label.text)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.INVITE_SELF, null);	
				go.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				// The button stays disabled here, and EnterInviteUser re-enables it once the
				// response is handled.
				StartCoroutine(EnterInviteUser(go));
			}
		}
		
	}
	
	IEnumerator EnterInviteUser(GameObject go)
	{
		yield return null;

		string send_url = Define.Ins.serverPath + "page/Invite/enterInviteUser.aspx"; 
		WWWForm form = new WWWForm();
		form.AddField("puid", UserDataManager.Ins.player_uid);
		form.AddField("writtenuser", writeNickName_Label.text);
		WWW www = new WWW(send_url,form);
		yield return www;
		// On a network error the whole panel is destroyed instead of the button being re-enabled.
		if( www.error != null )
		{
			Destroy(gameObject);
			yield break;
		}      
		string serializeString = Common.Base64Decode(www.text);
		
		var reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );
		
		
		Invite_user_result ep = new Invite_user_result();
		IList data1 = (IList)reader["data1"];
		// If data1 holds several rows, the last row's errornum is the one used.
		foreach (IDictionary data in data1)
		{
			ep.state	    = System.Convert.ToInt32(data["errornum"].ToString());

		}
		// -1 means success: after the popup, station rewards are reloaded and the main page's
		// count is refreshed before the button is re-enabled. Codes 1, 2 and 3 show the
		// INVITE_NO_NAME, INVITE_ALREADY_RECOMMAND and INVITE_MAX_NUM popups, and any other code
		// shows none.
		if(ep.state == -1)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.INVITE_SUCCESS, null);	
			yield return StartCoroutine (StationDataManager.Ins.GetStationReward());
			csloadmainPage.ShowCount();
		}
		else if (ep.state == 1)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.INVITE_NO_NAME, null);	
		}
		else if (ep.state == 2)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.INVITE_ALREADY_RECOMMAND, null);	
		}
		else if (ep.state == 3)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.INVITE_MAX_NUM, null);	
		}
		
		
		
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	
}
