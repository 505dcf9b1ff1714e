/*
 * Confirmation dialog for sending a friend request to one user from the invite list. The caller
 * sets player_uid, nickName, sendGameObject and buttonGameObject; the label shows the nickname,
 * and both Cancel and Confirm fade the dialog out and destroy it. Confirm posts the request and
 * shows a popup chosen by the server's result code, while a flag on the parent InviteListControl
 * is raised for the length of the request.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using System.Collections.Generic;

public class InviteUserDlg : MonoBehaviour 
{
	GameObject cancelButton;
	GameObject confirmButton;

	UILabel nameLabel;

	public int player_uid;
	public string nickName;

	public GameObject sendGameObject;
	public GameObject buttonGameObject;

	InviteListControl inviteListControl;

	void Awake () 
	{
		cancelButton 					= transform.FindChild("Button").FindChild("CancelButton").gameObject;
		confirmButton 					= transform.FindChild("Button").FindChild("ConfirmButton").gameObject;

		nameLabel 							= 	transform.FindChild("NoticeLabel").FindChild("NickName").GetComponent<UILabel>();
		UIEventListener.Get(cancelButton).onClick 	= RequestFriendCancel;
		UIEventListener.Get(confirmButton).onClick 	= RequestFriendConfirm;

		// Read once from the parent at Awake time; if no InviteListControl is found it stays null,
		// and RequestFriend checks for that.
		inviteListControl = transform.parent.GetComponent<InviteListControl>();
	}
	IEnumerator Start()
	{
		// Waiting one frame lets the creator assign nickName after instantiation, before the label
		// is built.
		yield return null;
		nameLabel.text = "[FFFE00]" + nickName + "[FFFFFF]에게\n 친구요청을 하시겠습니까?";
	}

	IEnumerator CoRequestFriendCancel()
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0f);
		while(ta.enabled)
		{
			yield return null;

		}
		// Re-enables buttonGameObject's collider so the list button that opened the dialog can be
		// tapped again.
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		Destroy(gameObject);
	}

	void RequestFriendCancel(GameObject go)
	{
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickCancelButton(go));

		// Confirm is disabled too, so a tap during the 0.15 s fade cannot start a request.
		confirmButton.GetComponent<BoxCollider>().enabled = false;

		StartCoroutine(CoRequestFriendCancel());
	}

	void RequestFriendConfirm(GameObject go)
	{
		SceneManager.Ins.WaitSpr_On_Off (true);
		cancelButton.GetComponent<BoxCollider>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(CoRequestFriendConfirm());
	}

	IEnumerator CoRequestFriendConfirm()
	{
		// The fade starts at once, but the dialog is destroyed only after both the request and the
		// fade have finished.
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0f);
		yield return StartCoroutine(RequestFriend(player_uid,sendGameObject));
		while(ta.enabled)
		{
			yield return null;
			
		}

		cancelButton.GetComponent<BoxCollider>().enabled = true;
		SceneManager.Ins.WaitSpr_On_Off (false);
		Destroy(gameObject);
	}

	public IEnumerator RequestFriend(int friend_uid, GameObject sendGameObject)
	{
		if(inviteListControl != null)
		{
			inviteListControl.isNowRequestFriend = true;
		}
		string encrypt_player_uid = UserDataManager.Ins.player_uid.ToString();
		string encrypt_friend_uid = friend_uid.ToString();

		string send_url = Define.Ins.serverPath + "page/Friend/requestFriend.aspx";
		WWWForm requestFriendForm = new WWWForm();

		requestFriendForm.AddField("player_uid" , encrypt_player_uid);
		requestFriendForm.AddField("friend_uid" , encrypt_friend_uid);

		WWW www = new WWW(send_url, requestFriendForm);
		yield return www;
		
		if(www.error != null)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
			if(inviteListControl != null)
			{
				inviteListControl.isNowRequestFriend = false;
			}
			yield break;
		}
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );
		
		IList requestReturn = (IList)reader["Result"];
		
		// Only the first row's "rt" value is read.
		int rt = System.Convert.ToInt32(((IDictionary)requestReturn[0])["rt"]);
		
		// rt selects one of four popups; any other value shows none and falls through to the
		// cleanup below.
		switch(rt)
		{
		case -1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.INVITE_REQUEST_FRIEND_FAIL, null);
			print("친구신청 실패!!! 친구수가 가득찼던지 이런 이유로");
			break;
		case 1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.INVITE_REQUEST_SUCCESS, null);
			print("정상적으로 친구신청 되었다.");
			break;
		// Code 2 reloads the friend list, then hides the friend-ask button on the profile popup,
		// which is found by its clone name.
		case 2:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.INVITE_REQUEST_ALREADY_FRIEND, null);
			SceneManager.Ins.WaitSpr_On_Off (true);
			yield return StartCoroutine(FriendDataManager.Ins.Get_FriendList());

			GameObject.Find("PF_Profile_Popup(Clone)").GetComponent<ProfilePopup_Ctr>().friendAsk_Button.gameObject.SetActive(false);
			SceneManager.Ins.WaitSpr_On_Off (false);
			print("이미 친구인 상태");
			break;
		case 3:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.INVITE_REQUEST_ALREADY_REQUEST, null);
			print("이미 친구 신청했다");
			break;
		}
		// Reached after every rt value; the network-error branch above clears the flag itself and
		// returns earlier.
		SceneManager.Ins.WaitSpr_On_Off (false);
		if(inviteListControl != null)
		{
			inviteListControl.isNowRequestFriend = false;
		}
		
	}



}
