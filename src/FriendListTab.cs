using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;

/// <summary>
/// Friends tab of the friend scene: one FriendListItem per friend, and the requests its items and
/// dialogs ask for: delete a friend, send a friend point gift, send a message to one friend or to
/// all. Each request raises its isNow flag while it runs, so items ignore a second tap.
/// </summary>
public class FriendListTab : MonoBehaviour {

	private const string ITEM_PREFAB_PATH = "Prefabs/Friend/PF_Item_FriendList";

	UIScrollView friendListScrollView;
	GameObject grid;
	UILabel friendCountLabel;
	GameObject allMessageButton;

	List<GameObject> friendItemList = new List<GameObject>();
	List<Data_friendList> acceptedFriends = new List<Data_friendList>();

	public bool isNowFriendDelete = false;
	public bool isNowSendFriendPoint = false;
	public bool isNowSendMessage = false;

	void Awake()
	{
		friendListScrollView = transform.FindChild("MainPanel").FindChild("ScrollView").GetComponent<UIScrollView>();
		grid = friendListScrollView.transform.FindChild("Grid").gameObject;
		friendCountLabel = transform.FindChild("FriendCount").FindChild("Label").GetComponent<UILabel>();
		allMessageButton = transform.FindChild("AllMessageButton").gameObject;
		UIEventListener.Get(allMessageButton).onClick = ClickAllMessage;
	}

	IEnumerator Start()
	{
		yield return StartCoroutine(RefreshFriendList());
	}

	IEnumerator RefreshFriendList()
	{
		yield return StartCoroutine(FriendDataManager.Ins.Get_FriendList());

		foreach (GameObject go in friendItemList)
		{
			Destroy(go);
		}
		friendItemList.Clear();

		List<Data_friendList> friends = FriendDataManager.Ins.userFriend_List ?? new List<Data_friendList>();
		GameObject itemPrefab = Resources.Load(ITEM_PREFAB_PATH) as GameObject;
		foreach (Data_friendList friend in friends)
		{
			AddItem(itemPrefab, friend);
		}

		friendCountLabel.text = friends.Count.ToString();
		grid.GetComponent<UIGrid>().Reposition();
		friendListScrollView.ResetPosition();
	}

	void AddItem(GameObject itemPrefab, Data_friendList friend)
	{
		GameObject go = Instantiate(itemPrefab) as GameObject;
		go.transform.parent = grid.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		FriendListItem fli = go.AddComponent<FriendListItem>();
		fli.friendListTab = this;
		fli.friendInfo = friend;
		friendItemList.Add(go);
	}

	/// <summary>
	/// The player of an accepted request joins the list and its count (closeness 0, no friend
	/// points given yet). The tab is hidden then, so the row is made when it shows: a row's
	/// FriendListItem wakes only once shown, and its Awake clears what was set before.
	/// </summary>
	public void AddFriend(Data_FriendRequest_there request)
	{
		Data_friendList friend = new Data_friendList();
		friend.player_uid = request.player_uid;
		friend.nick_name = request.nick_name;
		friend.player_level = request.player_level;
		friend.delegatecard = request.delegatecard;
		friend.card_level = request.card_level;
		friend.login_time = request.login_time;
		FriendDataManager.Ins.userFriend_List.Add(friend);
		acceptedFriends.Add(friend);
		friendCountLabel.text = FriendDataManager.Ins.userFriend_List.Count.ToString();
	}

	void OnEnable()
	{
		if (acceptedFriends.Count == 0)
		{
			return;
		}
		GameObject itemPrefab = Resources.Load(ITEM_PREFAB_PATH) as GameObject;
		foreach (Data_friendList friend in acceptedFriends)
		{
			AddItem(itemPrefab, friend);
		}
		acceptedFriends.Clear();
		grid.GetComponent<UIGrid>().Reposition();
		friendListScrollView.ResetPosition();
	}

	void ClickAllMessage(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		if (isNowSendMessage)
		{
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(true);
		GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_Dialogue_MessageSendToFriend) as GameObject;
		tmpObj.transform.parent = SceneManager.Ins.topPanel.transform;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.transform.localPosition = Vector3.zero;

		SendMessageDlgForAllFriend dlg = tmpObj.AddComponent<SendMessageDlgForAllFriend>();
		dlg.sendGameObject = gameObject;
		dlg.buttonGameObject = go;
	}

	/// <summary>
	/// The answer's result[0].rt: 0 deleted, 1 daily delete limit reached, 2 no such friend.
	/// </summary>
	public IEnumerator FriendDelete(int friend_uid, GameObject sendGameObject, GameObject buttonGameObject)
	{
		isNowFriendDelete = true;

		string send_url = Define.Ins.serverPath + "page/Friend/deleteFriend.aspx";
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid.ToString());
		form.AddField("friend_uid", friend_uid.ToString());

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			isNowFriendDelete = false;
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		int rt = Convert.ToInt32(((IDictionary)((IList)reader["result"])[0])["rt"].ToString());

		switch (rt)
		{
			case 0:
				friendItemList.Remove(sendGameObject);
				Destroy(sendGameObject);
				if (FriendDataManager.Ins.userFriend_List != null)
				{
					FriendDataManager.Ins.userFriend_List.RemoveAll(r => r.player_uid == friend_uid);
					friendCountLabel.text = FriendDataManager.Ins.userFriend_List.Count.ToString();
				}
				yield return null;
				grid.GetComponent<UIGrid>().Reposition();
				friendListScrollView.ResetPosition();
				break;
			case 1:
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRINED_DELETE_LIMITE_OVER, null);
				break;
			default:
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRINED_NOT_EXISTS, null);
				break;
		}

		if (buttonGameObject != null)
		{
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		}
		isNowFriendDelete = false;
	}

	/// <summary>
	/// The answer's result[0].rt is 0 when the gift was sent; the item then starts its cool time,
	/// shows the gift effect and raises closeness by one.
	/// </summary>
	public IEnumerator SendFriendPoint(int friend_uid, GameObject buttonGameObject, GameObject sendGameObject)
	{
		isNowSendFriendPoint = true;

		string send_url = Define.Ins.serverPath + "page/Friend/sendFriendPoint.aspx";
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid.ToString());
		form.AddField("friend_uid", friend_uid.ToString());

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;
			isNowSendFriendPoint = false;
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		int rt = Convert.ToInt32(((IDictionary)((IList)reader["result"])[0])["rt"].ToString());

		if (rt == 0)
		{
			FriendListItem fli = sendGameObject.GetComponent<FriendListItem>();
			fli.SetCoolTimeGiftButton();
			fli.ClosenessPoint1Up();
			StartCoroutine(fli.ShowFPGetEffect());
		}
		else
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRINED_NOT_EXISTS, null);
		}

		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		isNowSendFriendPoint = false;
	}

	/// <summary>
	/// Same request as the other tabs' message send; rt 0 means the text was refused.
	/// </summary>
	public IEnumerator SendMessageToFriend(int friend_uid, string sendText)
	{
		isNowSendMessage = true;

		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_friend_uid = Common.EncryptString_AES(friend_uid.ToString(), sendTime);
		string encrypt_send_text = Common.EncryptString_AES(sendText, sendTime);
		string send_url = Define.Ins.serverPath + "page/Friend/sendFriendMessage.aspx";

		WWWForm form = new WWWForm();
		form.AddField("pu", encrypt_player_uid);
		form.AddField("ru", encrypt_friend_uid);
		form.AddField("cont", encrypt_send_text);
		form.AddField("st", encryptTime);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error == null)
		{
			string serializeString = Common.Base64Decode(www.text);
			var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
			int rt = Convert.ToInt32(reader["rt"].ToString());
			if (rt == 0)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_BAD_WORD_INPUT, null);
			}
		}

		isNowSendMessage = false;
	}

	/// <summary>
	/// Sends the text to every friend in the list, one after another.
	/// </summary>
	public IEnumerator SendMessageToAllFriend(string sendText)
	{
		if (FriendDataManager.Ins.userFriend_List == null)
		{
			yield break;
		}
		foreach (Data_friendList friend in new List<Data_friendList>(FriendDataManager.Ins.userFriend_List))
		{
			yield return StartCoroutine(SendMessageToFriend(friend.player_uid, sendText));
			isNowSendMessage = true;
		}
		isNowSendMessage = false;
	}
}
