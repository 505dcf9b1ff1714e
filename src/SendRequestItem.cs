/*
 * Fills one sent-request row and turns its two buttons into dialogs. Awake caches the child
 * widgets and wires the buttons; Start then fills them from friendInfo. Each button checks a flag
 * on the shared sendRequestTab so that only one cancel or message runs across all rows, then opens
 * its dialog on the top panel and hands it the row and the pressed button.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// One row of the sent friend requests tab: the player's leader card, name, rank and when the
/// request was sent, with buttons to cancel the request or send a message. SendRequestTab sets
/// friendInfo and sendRequestTab right after AddComponent.
/// </summary>
public class SendRequestItem : MonoBehaviour {

	public Model.Data_FriendRequest_me friendInfo { get; set; }
	public SendRequestTab sendRequestTab { get; set; }

	private GameObject identificationCard;
	private UILabel nickNameLabel;
	private UILabel levelLabel;
	private UILabel requestTimeLabel;
	private GameObject cancelButton;
	private GameObject messageButton;

	void Awake()
	{
		identificationCard = transform.FindChild("IdentificationCard").FindChild("pf_CardMini").gameObject;
		nickNameLabel = transform.FindChild("RankAndNickName").FindChild("NickNameLabel").GetComponent<UILabel>();
		levelLabel = transform.FindChild("RankAndNickName").FindChild("RankLabel").FindChild("Count").GetComponent<UILabel>();
		requestTimeLabel = transform.FindChild("RequestTimeLabel").GetComponent<UILabel>();
		cancelButton = transform.FindChild("CancelButton").gameObject;
		messageButton = transform.FindChild("MessageButton").gameObject;
		UIEventListener.Get(cancelButton).onClick = CancelButton;
		UIEventListener.Get(messageButton).onClick = MessageButton;
	}

	/// <summary>
	/// Start runs after the caller has set friendInfo right after AddComponent, so the row can be
	/// filled here rather than in Awake.
	/// </summary>
	void Start()
	{
		// SingleOrDefault gives null when no reference card has this id, and throws when more than
		// one has it.
		Model.ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == friendInfo.delegatecard).SingleOrDefault();
		identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCard, friendInfo.card_level);
		nickNameLabel.text = friendInfo.nick_name;
		levelLabel.text = friendInfo.player_level.ToString();
		requestTimeLabel.text = friendInfo.request_time;
	}

	void CancelButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		// Another row's cancel is still running, so the collider is turned back on and nothing
		// opens.
		if (sendRequestTab.isNowSendRequestCancel)
		{
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		// The dialogue panel is switched on before the dialog is built on the top panel.
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(true);
		GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_Dialogue_Common2) as GameObject;
		tmpObj.transform.parent = SceneManager.Ins.topPanel.transform;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.transform.localPosition = Vector3.zero;

		// The cancel button's collider stays off after this point; the dialog is given the button
		// and the row instead.
		SendRequestCancelDlg dlg = tmpObj.AddComponent<SendRequestCancelDlg>();
		dlg.player_uid = friendInfo.player_uid;
		dlg.nickName = friendInfo.nick_name;
		dlg.sendGameObject = gameObject;
		dlg.buttonGameObject = go;
	}

	void MessageButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		if (sendRequestTab.isNowSendMessage)
		{
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(true);
		GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_Dialogue_MessageSendToFriend) as GameObject;
		tmpObj.transform.parent = SceneManager.Ins.topPanel.transform;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.transform.localPosition = Vector3.zero;

		SendMessageDlgForSendRequestTab dlg = tmpObj.AddComponent<SendMessageDlgForSendRequestTab>();
		dlg.player_uid = friendInfo.player_uid;
		dlg.nickName = friendInfo.nick_name;
		dlg.sendGameObject = gameObject;
		dlg.buttonGameObject = go;
	}
}
