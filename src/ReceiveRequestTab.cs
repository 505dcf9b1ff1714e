/*
 * Loads the player's received friend requests from the server and builds one row per request under
 * a grid. It keeps FriendDataManager's request count and notice icons equal to the number of rows
 * shown. Each row's accept or refuse button disables itself and opens a dialogue that carries the
 * request, its row and the button. AcceptFriendRequest and RequestRefusal post the player's uid
 * and the sender's uid to the server. Depending on the answer, they either remove the row through
 * RemoveItem or enable the button again so it can be pressed once more.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// Received friend requests tab: one row per request with the sender's leader card, name and rank
/// and accept / refuse buttons that open ReceiveRequestDlg, which then calls AcceptFriendRequest or
/// RequestRefusal here.
/// </summary>
public class ReceiveRequestTab : MonoBehaviour {

	/// <summary>
	/// SetItem looks up the prefab's children by name (IdentificationCard, RankAndNickName,
	/// FriendCountLabel, AcceptButton, RefusalButton), so those names must stay as they are in the
	/// prefab.
	/// </summary>
	private const string ITEM_PREFAB_PATH = "Prefabs/Friend/PF_Item_ReceiveRequest";

	UIScrollView receiveRequestScrollView;
	GameObject grid;
	/// <summary>
	/// Only the rows on screen; its Count becomes friendRequestCnt, so every row added or removed
	/// has to go through this list.
	/// </summary>
	List<GameObject> itemList = new List<GameObject>();

	void Awake()
	{
		receiveRequestScrollView = transform.FindChild("MainPanel").FindChild("ScrollView").GetComponent<UIScrollView>();
		grid = receiveRequestScrollView.transform.FindChild("Grid").gameObject;
	}

	/// <summary>
	/// Start runs once per component, so the list is loaded once for the tab's life; rows are later
	/// only removed, never reloaded here.
	/// </summary>
	IEnumerator Start()
	{
		yield return StartCoroutine(ReceiveRequestDataLoadFromWeb());
	}

	/// <summary>
	/// The answer's ReceiveRequestFriendList holds player_uid, nick_name (Base64), player_level,
	/// delegatecard, card_level, login_time, curFriend and maxFriend.
	/// </summary>
	IEnumerator ReceiveRequestDataLoadFromWeb()
	{
		string send_url = Define.Ins.serverPath + "page/Friend/getReceiveFriendRequestList.aspx";
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid.ToString());

		WWW www = new WWW(send_url, form);
		yield return www;
		// On a network error the tab stays empty and the request count and notice icons are not
		// touched.
		if (www.error != null)
			yield break;

		// The whole answer is Base64 text wrapping JSON; each nick name is Base64 again and is
		// decoded on its own below.
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		GameObject itemPrefab = Resources.Load(ITEM_PREFAB_PATH) as GameObject;
		// Every field is read by key and parsed from its string form; a missing key or an
		// unparsable value throws and ends the coroutine before the count and the grid are
		// updated.
		foreach (IDictionary data in (IList)reader["ReceiveRequestFriendList"])
		{
			Data_FriendRequest_there friend = new Data_FriendRequest_there();
			friend.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			friend.nick_name = Common.Base64Decode(data["nick_name"].ToString());
			friend.player_level = Convert.ToInt32(data["player_level"].ToString());
			friend.delegatecard = Convert.ToInt32(data["delegatecard"].ToString());
			friend.card_level = Convert.ToInt32(data["card_level"].ToString());
			friend.login_time = Convert.ToDateTime(data["login_time"].ToString());
			friend.curFriend = Convert.ToInt32(data["curFriend"].ToString());
			friend.maxFriend = Convert.ToInt32(data["maxFriend"].ToString());

			GameObject go = Instantiate(itemPrefab) as GameObject;
			// The row is parented first and then given unit scale and zero position, so it takes
			// the grid's space; Reposition below lays all rows out.
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			SetItem(go, friend);
			itemList.Add(go);
		}

		// Set once after every row is built: for example, three entries in the answer give a count
		// of 3.
		FriendDataManager.Ins.friendRequestCnt = itemList.Count;
		FriendDataManager.Ins.friendManager.UpdateNoticeIcons();

		grid.GetComponent<UIGrid>().Reposition();
		receiveRequestScrollView.ResetPosition();
	}

	void SetItem(GameObject go, Data_FriendRequest_there friend)
	{
		// SingleOrDefault gives null when no reference card has the sender's leader card id.
		Model.ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == friend.delegatecard).SingleOrDefault();
		go.transform.FindChild("IdentificationCard").FindChild("pf_CardMini").gameObject.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCard, friend.card_level);
		go.transform.FindChild("RankAndNickName").FindChild("NickNameLabel").GetComponent<UILabel>().text = friend.nick_name;
		go.transform.FindChild("RankAndNickName").FindChild("RankLabel").FindChild("Count").GetComponent<UILabel>().text = friend.player_level.ToString();
		go.transform.FindChild("FriendCountLabel").GetComponent<UILabel>().text = friend.curFriend + "/" + friend.maxFriend;

		// Each lambda captures its own friend and go, so a button always acts on the request and
		// row it was built for.
		UIEventListener.Get(go.transform.FindChild("AcceptButton").gameObject).onClick = (button) => OpenDialogue(RECEIVE_REQUEST_DLG_STATE.ACCEPT_FRIEND, friend, go, button);
		UIEventListener.Get(go.transform.FindChild("RefusalButton").gameObject).onClick = (button) => OpenDialogue(RECEIVE_REQUEST_DLG_STATE.REFUSAL_FRIEND, friend, go, button);
	}

	void OpenDialogue(RECEIVE_REQUEST_DLG_STATE state, Data_FriendRequest_there friend, GameObject item, GameObject button)
	{
		// The collider is turned off so repeated taps can't open a second dialogue for the same
		// button.
		button.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(button));

		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(true);
		GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_Dialogue_Common2) as GameObject;
		tmpObj.transform.parent = SceneManager.Ins.topPanel.transform;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.transform.localPosition = Vector3.zero;

		ReceiveRequestDlg dlg = tmpObj.AddComponent<ReceiveRequestDlg>();
		dlg.state = state;
		dlg.player_uid = friend.player_uid;
		dlg.friendInfo = friend;
		dlg.sendGameObject = item;
		dlg.buttonGameObject = button;
		// The name shows in yellow and the question in white through the label's color tags; the
		// question differs between accept and refuse.
		dlg.notice = state == RECEIVE_REQUEST_DLG_STATE.ACCEPT_FRIEND
			? "[FFFF00]" + friend.nick_name + "[FFFFFF] 님의 친구요청을 수락하시겠습니까?"
			: "[FFFF00]" + friend.nick_name + "[FFFFFF] 님의 친구요청을 거절하시겠습니까?";
	}

	/// <summary>
	/// The answer's result[0].rt: 0 friends now, 1 the player's list is full, 2 the other's list
	/// is full, else failed.
	/// </summary>
	public IEnumerator AcceptFriendRequest(Data_FriendRequest_there friendInfo, GameObject sendGameObject, GameObject buttonGameObject)
	{
		string send_url = Define.Ins.serverPath + "page/Friend/acceptFriendRequest.aspx";
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid.ToString());
		form.AddField("friend_uid", friendInfo.player_uid.ToString());

		WWW www = new WWW(send_url, form);
		yield return www;
		if (www.error != null)
		{
			// The row stays and its button works again, so the player can retry.
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		// Only rt of the first entry in result is read.
		int rt = Convert.ToInt32(((IDictionary)((IList)reader["result"])[0])["rt"].ToString());

		switch (rt)
		{
			// Only this case makes the sender a friend: the row goes and the sender is added to
			// the friend list tab.
			case 0:
				PopUpManager.Instance.displayerPopup_ReadyToTouch("[FFFF00]" + friendInfo.nick_name + "[FFFFFF]" + Message.Ins.FRIEND_SUCCESS, null);
				RemoveItem(sendGameObject);
				FriendDataManager.Ins.friendManager.goFriendList.GetComponent<FriendListTab>().AddFriend(friendInfo);
				break;
			case 1:
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_MAX_NOTICES, null);
				buttonGameObject.GetComponent<BoxCollider>().enabled = true;
				break;
			case 2:
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_TARGET_MAX, null);
				buttonGameObject.GetComponent<BoxCollider>().enabled = true;
				break;
			// Any other code also removes the row, the same as a success.
			default:
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_FAIL, null);
				RemoveItem(sendGameObject);
				break;
		}
	}

	/// <summary>
	/// Refuses the request; the row goes away whatever the answer says.
	/// </summary>
	public IEnumerator RequestRefusal(int friend_uid, GameObject sendGameObject)
	{
		string send_url = Define.Ins.serverPath + "page/Friend/refuseFriendRequest.aspx";
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid.ToString());
		form.AddField("friend_uid", friend_uid.ToString());

		WWW www = new WWW(send_url, form);
		yield return www;
		if (www.error != null)
			yield break;

		RemoveItem(sendGameObject);
	}

	/// <summary>
	/// A handled request's row goes away, and the tab's badge follows the requests left.
	/// </summary>
	void RemoveItem(GameObject item)
	{
		itemList.Remove(item);
		Destroy(item);
		// Destroy takes effect at the end of the frame, so the grid is asked to re-lay its rows on
		// its next update instead of now.
		grid.GetComponent<UIGrid>().repositionNow = true;
		FriendDataManager.Ins.friendRequestCnt = itemList.Count;
		FriendDataManager.Ins.friendManager.UpdateNoticeIcons();
	}
}
