/*
 * Builds the messages tab from the server and keeps FriendDataManager's unread count in step with
 * it. Start loads the list once, creating a MessageItem row under the grid for each message and
 * counting the unread ones. Rows and dialogs then call MarkRead, DeleteMessage, DeleteAllMessage
 * and SendMessageToFriend; the first three refresh the notice icons after changing the count.
 * messageItemList holds every row created, so a delete-all can destroy them all. A request that
 * returns an error changes neither the rows nor the count.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;

/// <summary>
/// Messages tab of the friend scene: one MessageItem per received message, and the requests its
/// items and dialogs ask for: answer a message, delete one message, delete all.
/// </summary>
public class MessageTab : MonoBehaviour {

	/// <summary>
	/// Loaded from Resources once per list load and instantiated for each message.
	/// </summary>
	private const string ITEM_PREFAB_PATH = "Prefabs/Friend/PF_Item_Message";

	UIScrollView messageScrollView;
	GameObject grid;
	/// <summary>
	/// Holds every row GameObject created by the load; rows leave it one at a time in DeleteMessage
	/// or all together in DeleteAllMessage.
	/// </summary>
	List<GameObject> messageItemList = new List<GameObject>();

	void Awake()
	{
		messageScrollView = transform.FindChild("MainPanel").FindChild("ScrollView").GetComponent<UIScrollView>();
		grid = messageScrollView.transform.FindChild("Grid").gameObject;
		UIEventListener.Get(transform.FindChild("AllDeleteButton").gameObject).onClick = ClickAllDelete;
	}

	/// <summary>
	/// Asks before deleting every message (DeleteMessageDlg with isAllMessageDelete).
	/// </summary>
	void ClickAllDelete(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(true);
		GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_Dialogue_Common2) as GameObject;
		tmpObj.transform.parent = SceneManager.Ins.topPanel.transform;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.transform.localPosition = Vector3.zero;

		DeleteMessageDlg dlg = tmpObj.AddComponent<DeleteMessageDlg>();
		dlg.isAllMessageDelete = true;
		dlg.sendGameObject = gameObject;
		dlg.buttonGameObject = go;
	}

	IEnumerator Start()
	{
		// Unity runs an IEnumerator Start as a coroutine, so the list loads once without blocking
		// the frame.
		yield return StartCoroutine(MessageDataLoadFromWeb());
	}

	/// <summary>
	/// The answer's MessageList holds message_id, player_uid, nick_name (Base64), contents
	/// (Base64), send_date, player_level, delegatecard, card_level and read_check (0 or 1).
	/// </summary>
	IEnumerator MessageDataLoadFromWeb()
	{
		string send_url = Define.Ins.serverPath + "page/Friend/getFriendMessageList.aspx";
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid.ToString());

		WWW www = new WWW(send_url, form);
		yield return www;
		if (www.error != null)
			yield break;

		// The whole answer body is Base64 and decodes to a JSON object; nick_name and contents are
		// Base64 again inside it.
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		GameObject itemPrefab = Resources.Load(ITEM_PREFAB_PATH) as GameObject;
		int unread = 0;
		// Each entry becomes a row in list order; with an empty MessageList the count is set to 0
		// and the grid stays empty.
		foreach (IDictionary data in (IList)reader["MessageList"])
		{
			Data_friendMessage message = new Data_friendMessage();
			message.message_id = Convert.ToInt32(data["message_id"].ToString());
			message.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			message.nick_name = Common.Base64Decode(data["nick_name"].ToString());
			message.contents = Common.Base64Decode(data["contents"].ToString());
			message.send_date = data["send_date"].ToString();
			message.player_level = Convert.ToInt32(data["player_level"].ToString());
			message.delegatecard = Convert.ToInt32(data["delegatecard"].ToString());
			message.card_level = Convert.ToInt32(data["card_level"].ToString());
			// Only 1 counts as read; any other number leaves the message unread and counts it.
			message.read_check = Convert.ToInt32(data["read_check"].ToString()) == 1;
			if (!message.read_check) unread++;

			GameObject go = Instantiate(itemPrefab) as GameObject;
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			// AddComponent runs the item's Awake at once but its Start only later, so setting
			// messageInfo and messageTab right after is in time for Start to read them.
			MessageItem mi = go.AddComponent<MessageItem>();
			mi.messageInfo = message;
			mi.messageTab = this;
			messageItemList.Add(go);
		}
		// The count is replaced rather than added to, so it always equals the number of unread
		// rows just built.
		FriendDataManager.Ins.unreadMessageCnt = unread;
		FriendDataManager.Ins.friendManager.UpdateNoticeIcons();

		// Reposition lays the new rows out at once, before ResetPosition moves the scroll view
		// back to its start over the filled grid.
		grid.GetComponent<UIGrid>().Reposition();
		messageScrollView.ResetPosition();
	}

	/// <summary>
	/// Same request as the other tabs' message send; rt 0 means the text was refused.
	/// </summary>
	public IEnumerator SendMessageToFriend(int friend_uid, string sendText)
	{
		// One timestamp serves all fields: each value is encrypted with it, and the timestamp
		// itself goes out as st through the one-argument overload.
		DateTime sendTime = DateTime.UtcNow;
		WWWForm form = new WWWForm();
		form.AddField("pu", Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime));
		form.AddField("ru", Common.EncryptString_AES(friend_uid.ToString(), sendTime));
		form.AddField("cont", Common.EncryptString_AES(sendText, sendTime));
		form.AddField("st", Common.EncryptString_AES(sendTime.ToString()));

		WWW www = new WWW(Define.Ins.serverPath + "page/Friend/sendFriendMessage.aspx", form);
		yield return www;
		if (www.error != null)
			yield break;

		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		// Only rt 0 shows the refused-text popup; any other rt, like a network error, passes
		// without a message.
		if (Convert.ToInt32(reader["rt"].ToString()) == 0)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_BAD_WORD_INPUT, null);
		}
	}

	public IEnumerator DeleteMessage(int message_id, GameObject sendGameObject)
	{
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid.ToString());
		form.AddField("message_id", message_id.ToString());

		WWW www = new WWW(Define.Ins.serverPath + "page/Friend/deleteFriendMessage.aspx", form);
		yield return www;
		if (www.error != null)
			yield break;

		// MarkRead comes first, so deleting an unread message still lowers the unread count by
		// one, and the row's messageInfo is read while the object still exists.
		MarkRead(sendGameObject.GetComponent<MessageItem>().messageInfo);
		messageItemList.Remove(sendGameObject);
		Destroy(sendGameObject);
		// Destroy takes effect at the end of the frame, so instead of Reposition now,
		// repositionNow asks UIGrid to lay the rows out again on a later update.
		grid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// A message read or deleted is no longer unread; the tab's badge follows the unread left.
	/// </summary>
	public void MarkRead(Data_friendMessage message)
	{
		// The flag lets each message lower the count once: with 3 unread, reading one leaves 2,
		// and deleting that same one afterwards still leaves 2.
		if (!message.read_check)
		{
			message.read_check = true;
			FriendDataManager.Ins.unreadMessageCnt--;
		}
		// Runs even when nothing changed, so the badge is refreshed on every call.
		FriendDataManager.Ins.friendManager.UpdateNoticeIcons();
	}

	public IEnumerator DeleteAllMessage()
	{
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid.ToString());

		WWW www = new WWW(Define.Ins.serverPath + "page/Friend/deleteAllFriendMessage.aspx", form);
		yield return www;
		if (www.error != null)
			yield break;

		// Destroy is deferred, so the list can be walked while its rows are destroyed; Clear then
		// drops the references.
		foreach (GameObject go in messageItemList)
		{
			Destroy(go);
		}
		messageItemList.Clear();
		// Set to 0 directly instead of going through MarkRead for each row.
		FriendDataManager.Ins.unreadMessageCnt = 0;
		FriendDataManager.Ins.friendManager.UpdateNoticeIcons();
		messageScrollView.ResetPosition();
	}
}
