using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// The panel of a lost battle where the player picks a friend whose deck comes to reinforce: the
/// friends listed (sorted by connection, closeness or level), the chosen friend's deck loaded,
/// then the Lon cost asked (AskUseLoanDialogue). Once paid, the friend's equipment is loaded and
/// the reinforcement arrives in the battle.
/// </summary>
public class SelectReinforce : MonoBehaviour
{
	/// <summary>
	/// The prefabs of a friend's row and of the cost dialog, under Resources.
	/// </summary>
	private const string FRIEND_ITEM_PATH = "Prefab/Battle/PF_ReinforceFriendItem";
	private const string ASK_USE_LOAN_PATH = "Prefab/Battle/PF_AskUseLoanDialogue";

	/// <summary>
	/// The lose dialog this panel was opened from; it closes with the panel once the reinforcement
	/// is paid.
	/// </summary>
	public BattleLoseDialogue battleLoseDialogue;

	private UIScrollView scrollView;
	private UIGrid grid;
	private GameObject goConfirmButton;
	private GameObject goCloseButton;

	private Dictionary<GameObject, Data_friendList> friendItems = new Dictionary<GameObject, Data_friendList>();
	private Data_friendList selectedFriend;
	private ORDER_TYPE orderType = ORDER_TYPE.CONNECT_TIME;

	void Awake()
	{
		scrollView = transform.FindChild("ScrollView").GetComponent<UIScrollView>();
		grid = scrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
		goConfirmButton = transform.FindChild("Buttons").FindChild("ConfirmButton").gameObject;
		goCloseButton = transform.FindChild("Buttons").FindChild("CloseButton").gameObject;

		UIEventListener.Get(goConfirmButton).onClick = ClickConfirmButton;
		UIEventListener.Get(goCloseButton).onClick = ClickCloseButton;

		Transform sort = transform.FindChild("SortPopupList");
		if (sort != null)
		{
			SortPopupListCtr sortCtr = sort.GetComponent<SortPopupListCtr>();
			if (sortCtr != null)
			{
				sortCtr.selectReinforce = this;
			}
		}

		goConfirmButton.GetComponent<BoxCollider>().enabled = false;
	}

	IEnumerator Start()
	{
		SceneManager.Ins.WaitSpr_On_Off(true);
		yield return StartCoroutine(FriendDataManager.Ins.Get_FriendList());
		SceneManager.Ins.WaitSpr_On_Off(false);

		List<Data_friendList> friendList = FriendDataManager.Ins.userFriend_List ?? new List<Data_friendList>();
		foreach (Data_friendList friend in friendList)
		{
			GameObject item = Instantiate(Resources.Load(FRIEND_ITEM_PATH) as GameObject) as GameObject;
			item.transform.parent = grid.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;

			item.transform.FindChild("NickNameLabel").GetComponent<UILabel>().text = friend.nick_name;
			item.transform.FindChild("RankLabel").GetComponent<UILabel>().text = "Rank." + friend.player_level;
			item.transform.FindChild("ClosenessLabel").GetComponent<UILabel>().text = friend.closeness.ToString();
			item.transform.FindChild("Highlight").gameObject.SetActive(false);

			ref_card leaderCard = InitGameManager.Ins.data_ref_card_list.SingleOrDefault(r => r.card_id == friend.delegatecard);
			if (leaderCard != null)
			{
				item.transform.FindChild("pf_CardMini").gameObject.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(leaderCard, friend.card_level);
			}

			UIEventListener.Get(item).onClick = ClickFriendItem;
			friendItems.Add(item, friend);
		}

		AllScrollViewItemNameSet(orderType);
	}

	/// <summary>
	/// Orders the friends' rows (named by their rank in the order): most recent connection,
	/// highest closeness or highest level first.
	/// </summary>
	public void AllScrollViewItemNameSet(ORDER_TYPE aOrderType)
	{
		orderType = aOrderType;

		IEnumerable<KeyValuePair<GameObject, Data_friendList>> ordered;
		switch (aOrderType)
		{
		case ORDER_TYPE.CLOSENESS:
			ordered = friendItems.OrderByDescending(r => r.Value.closeness);
			break;
		case ORDER_TYPE.PLAYER_LEVEL:
			ordered = friendItems.OrderByDescending(r => r.Value.player_level);
			break;
		default:
			ordered = friendItems.OrderByDescending(r => r.Value.login_time);
			break;
		}

		int rank = 0;
		foreach (KeyValuePair<GameObject, Data_friendList> item in ordered.ToList())
		{
			if (item.Key == null)
			{
				continue;
			}
			item.Key.name = rank.ToString("D4");
			// Put back under the grid in the order, so that it follows whatever order the grid
			// lays out by.
			item.Key.transform.parent = null;
			item.Key.transform.parent = grid.transform;
			item.Key.transform.localScale = Vector3.one;
			rank++;
		}

		grid.Reposition();
		scrollView.ResetPosition();
	}

	private void ClickFriendItem(GameObject go)
	{
		Data_friendList friend;
		if (!friendItems.TryGetValue(go, out friend))
		{
			return;
		}

		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		foreach (GameObject item in friendItems.Keys)
		{
			if (item != null)
			{
				item.transform.FindChild("Highlight").gameObject.SetActive(item == go);
			}
		}

		selectedFriend = friend;
		goConfirmButton.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Lets the confirm button be pressed again (the cost dialog was closed or failed).
	/// </summary>
	public void ReactiveConfirmButton()
	{
		goConfirmButton.GetComponent<BoxCollider>().enabled = selectedFriend != null;
	}

	private void ClickConfirmButton(GameObject go)
	{
		if (selectedFriend == null)
		{
			return;
		}

		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(CoConfirm());
	}

	/// <summary>
	/// Loads the chosen friend's deck and cards, then asks the Lon cost; this panel steps aside
	/// meanwhile.
	/// </summary>
	private IEnumerator CoConfirm()
	{
		bool isLoaded = false;

		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid);
		form.AddField("friend_uid", selectedFriend.player_uid);

		yield return StartCoroutine(SendFriendPage("page/Friend/getReinforcementList.aspx", form, delegate(Dictionary<string, object> aReader)
		{
			IList deckList = (IList)aReader["FriendDeck"];
			if (deckList.Count == 0)
			{
				return;
			}

			IDictionary data = (IDictionary)deckList[0];
			pl_carddeck deck = new pl_carddeck();
			deck.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			deck.deck_no = 1;
			deck.active_deck = 1;
			for (int i = 0; i < 7; i++)
			{
				deck.ps_cardUid[i] = Convert.ToInt32(data["ps" + i + "_cardUid"].ToString());
			}

			BattleDataManager.Ins.reinforceCarddeck = deck;
			BattleDataManager.Ins.reinforceCardList = FromWeb.GetPlCardInfoFromIlist((IList)aReader["FriendCard"]);

			player_card leader = BattleDataManager.Ins.reinforceCardList.FirstOrDefault(r => r.card_uid == deck.ps_cardUid[0]);
			BattleDataManager.Ins.reinforceLeaderCard = leader != null
				? InitGameManager.Ins.data_ref_card_list.SingleOrDefault(r => r.card_id == leader.card_id) : null;
			isLoaded = true;
		}));

		if (!isLoaded)
		{
			ReactiveConfirmButton();
			yield break;
		}

		GameObject askDialog = Instantiate(Resources.Load(ASK_USE_LOAN_PATH) as GameObject) as GameObject;
		askDialog.transform.parent = transform.parent;
		askDialog.transform.localPosition = Vector3.zero;
		askDialog.transform.localScale = Vector3.one;
		AskUseLoanDialogue ask = askDialog.AddComponent<AskUseLoanDialogue>();
		ask.selectReinforce = this;
		ask.battleLoseDialogue = battleLoseDialogue;
		ask.friendData = selectedFriend;

		// Out of sight while the cost is asked; the dialog brings it back on a cancel.
		transform.localPosition = new Vector3(3000f, 0f, 0f);
	}

	/// <summary>
	/// Pays the reinforcement's Lon; the friend aFriendUid gets friend points for it.
	/// </summary>
	public IEnumerator UseLonAndGiveFrinedPoint(int aFriendUid)
	{
		DateTime sendTime = DateTime.UtcNow;
		WWWForm form = new WWWForm();
		form.AddField("st", Common.EncryptString_AES(sendTime.ToString()));
		form.AddField("pi", Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime));
		form.AddField("fi", Common.EncryptString_AES(aFriendUid.ToString(), sendTime));

		bool isPaid = false;
		yield return StartCoroutine(SendFriendPage("page/Friend/useLonForReinforcement.aspx", form, delegate(Dictionary<string, object> aReader)
		{
			Return_status returnStatus = FromWeb.GetReturnTypeIlist((IList)aReader["data1"]);
			if (returnStatus.rt_type == 1)
			{
				isPaid = true;
			}
			else
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(returnStatus.rt_desc, null);
			}
		}));

		if (isPaid)
		{
			yield return StartCoroutine(UserDataManager.Ins.UpdateData());
		}
	}

	/// <summary>
	/// Loads the equipment of friend aFriendUid's cards; the reinforcement then arrives in the
	/// battle.
	/// </summary>
	public IEnumerator LoadFriendEquipmentDataFromWeb(int aFriendUid)
	{
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid);
		form.AddField("friend_uid", aFriendUid);

		yield return StartCoroutine(SendFriendPage("page/Friend/getFriendEquipment.aspx", form, delegate(Dictionary<string, object> aReader)
		{
			BattleDataManager.Ins.reinforceEquipment = EquipmentDataManager.GetPlayerEquipmentNeoFromIList((IList)aReader["player_equipmentNeo"]);
			BattleDataManager.Ins.isReinforceArrive = BattleDataManager.Ins.reinforceCarddeck != null;
		}));
	}

	private IEnumerator SendFriendPage(string aPage, WWWForm aForm, Action<Dictionary<string, object>> aOnAnswer)
	{
		string send_url = Define.Ins.serverPath + aPage;
		WWW www = new WWW(send_url, aForm);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		aOnAnswer(JsonReader.Deserialize<Dictionary<string, object>>(serializeString));
	}

	private void ClickCloseButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy(gameObject);
	}
}
