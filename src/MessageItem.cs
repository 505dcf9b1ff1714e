/*
 * Shows one received friend message as a list row and routes its two buttons to dialogs. Awake
 * looks up the child widgets and wires the buttons; Start, which Unity runs only after the
 * creating code has set messageInfo and messageTab, fills the widgets from messageInfo. Reading
 * marks the message read through messageTab at once, and both buttons open a dialog under the top
 * panel that receives this row and the pressed button.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// One message of the message tab: the sender's leader card, name, rank, send date and the start
/// of the text, with buttons to read (and answer) it and to delete it. MessageTab sets
/// messageInfo and messageTab right after AddComponent.
/// </summary>
public class MessageItem : MonoBehaviour {

	public Model.Data_friendMessage messageInfo { get; set; }
	public MessageTab messageTab { get; set; }

	private GameObject identificationCard;
	private UILabel nickNameLabel;
	private UILabel levelLabel;
	private UILabel sendDateLabel;
	private UILabel contentsLabel;
	private GameObject newIcon;
	private GameObject readButton;
	private GameObject deleteButton;

	void Awake()
	{
		identificationCard = transform.FindChild("IdentificationCard").FindChild("pf_CardMini").gameObject;
		nickNameLabel = transform.FindChild("RankAndNickName").FindChild("NickNameLabel").GetComponent<UILabel>();
		levelLabel = transform.FindChild("RankAndNickName").FindChild("RankLabel").FindChild("Count").GetComponent<UILabel>();
		sendDateLabel = transform.FindChild("SendDateLabel").GetComponent<UILabel>();
		contentsLabel = transform.FindChild("ContentsLabel").GetComponent<UILabel>();
		newIcon = transform.FindChild("NewIcon").gameObject;
		readButton = transform.FindChild("ReadButton").gameObject;
		deleteButton = transform.FindChild("DeleteButton").gameObject;
		UIEventListener.Get(readButton).onClick = ReadButton;
		UIEventListener.Get(deleteButton).onClick = DeleteButton;
	}

	void Start()
	{
		// SingleOrDefault gives null when no reference card has the sender's delegatecard id, and
		// throws when more than one has it.
		Model.ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == messageInfo.delegatecard).SingleOrDefault();
		identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCard, messageInfo.card_level);
		nickNameLabel.text = messageInfo.nick_name;
		levelLabel.text = messageInfo.player_level.ToString();
		sendDateLabel.text = messageInfo.send_date;
		// Previews at most 20 characters: a 25-character text shows its first 20 followed by
		// "...", while a 20-character one shows whole.
		contentsLabel.text = messageInfo.contents.Length > 20 ? messageInfo.contents.Substring(0, 20) + "..." : messageInfo.contents;
		// The new mark shows only while the message is unread.
		newIcon.SetActive(!messageInfo.read_check);
	}

	void ReadButton(GameObject go)
	{
		// The collider goes off so further taps do nothing while the dialog is open; the button is
		// handed to the dialog as buttonGameObject.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		// The message is marked read before the dialog opens, so the unread count and badge drop
		// even if the dialog is closed without answering.
		messageTab.MarkRead(messageInfo);
		newIcon.SetActive(false);

		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(true);
		GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_Dialogue_Common2) as GameObject;
		tmpObj.transform.parent = SceneManager.Ins.topPanel.transform;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.transform.localPosition = Vector3.zero;

		// The dialog receives this row and the pressed button, the same pair the delete dialog
		// gets.
		ReadMessageDlg dlg = tmpObj.AddComponent<ReadMessageDlg>();
		dlg.writeBackPlayer_uid = messageInfo.player_uid;
		dlg.nickName = messageInfo.nick_name;
		dlg.contents = messageInfo.contents;
		dlg.sendGameObject = gameObject;
		dlg.buttonGameObject = go;
	}

	void DeleteButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(true);
		GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_Dialogue_Common2) as GameObject;
		tmpObj.transform.parent = SceneManager.Ins.topPanel.transform;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.transform.localPosition = Vector3.zero;

		DeleteMessageDlg dlg = tmpObj.AddComponent<DeleteMessageDlg>();
		// false makes this a single-message delete identified by message_id;
		// MessageTab.ClickAllDelete passes true instead.
		dlg.isAllMessageDelete = false;
		dlg.message_id = messageInfo.message_id;
		dlg.player_uid = messageInfo.player_uid;
		// The nickname is tinted with NGUI color tags: [FFFF00] before it and [FFFFFF] after it.
		dlg.notice = "[FFFF00]" + messageInfo.nick_name + "[FFFFFF] 님의 메세지를 삭제하시겠습니까?";
		dlg.sendGameObject = gameObject;
		dlg.buttonGameObject = go;
	}
}
