/*
 * Runs a dialog for writing a message to one player and sending it through the SendRequestTab of
 * the row that opened it. The opener sets player_uid, nickName, sendGameObject and
 * buttonGameObject after adding the component, and Start waits for nickName before showing the
 * title. Sending is blocked if the text contains a listed banned word or is empty once spaces are
 * removed. Otherwise the dialog fades out, waits for the send, hides the shared dialogue panel and
 * destroys itself. Cancel fades out and closes the same way without sending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;
using JsonFx.Json;

public class SendMessageDlgForSendRequestTab : MonoBehaviour {

	private GameObject messageSendButton;
	private GameObject cancelButton;

	private UILabel dialogueLabel;
	private UILabel messageText;

	/// <summary>
	/// Target player id passed to SendMessageToFriend.
	/// </summary>
	public int player_uid;

	public string nickName;

	/// <summary>
	/// Row that opened the dialog; it must carry a SendRequestItem, whose tab does the sending.
	/// </summary>
	public GameObject sendGameObject;
	/// <summary>
	/// Button pressed to open the dialog; it is re-enabled when the dialog closes.
	/// </summary>
	public GameObject buttonGameObject;

    void Awake() {
		messageSendButton = transform.FindChild("Button").FindChild("SendButton").gameObject;
		cancelButton = transform.FindChild("Button").FindChild("CancelButton").gameObject;

		dialogueLabel = transform.FindChild("NameLabel").FindChild("SimpleLabel").GetComponent<UILabel>();
		messageText = transform.FindChild("InputText").FindChild("InputTextField").GetComponent<UILabel>();

		UIEventListener.Get(messageSendButton).onClick = MessageSend;
		UIEventListener.Get(cancelButton).onClick = MessageSendCancel;

        
	}
    /// <summary>
    /// Shows at most six characters of the name in yellow: "abcdefgh" shows as "abcdef", and "abc"
    /// stays "abc".
    /// </summary>
    IEnumerator Start() {
		while(nickName == null) {
			yield return null;
		}
		dialogueLabel.text = "[FFFF00]"+nickName.Substring(0,Mathf.Clamp(nickName.Length,0,6))+"[FFFFFF] 에게";
    }

	//보내기시
	IEnumerator CoMessageSend() {
		// The 0.15 second fade starts before the send, so both run together; the dialog closes
		// only after both are done.
		TweenAlpha ta = TweenAlpha.Begin(this.gameObject,0.15f,0f);
		 SendRequestTab sr = sendGameObject.GetComponent<SendRequestItem>().sendRequestTab;
		 yield return StartCoroutine(sr.SendMessageToFriend(player_uid,messageText.text));
		while(ta.enabled) {
			yield return null;
		}
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		Destroy(this.gameObject);
    }
	//보내기 눌럿을때
	void MessageSend(GameObject go) {
		go.GetComponent<BoxCollider>().enabled = false;
		cancelButton.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		string sendMessageText = messageText.text;
		// Spaces are stripped only for the checks, so a banned word split by spaces still matches;
		// the text sent is the label text as typed.
		sendMessageText = sendMessageText.Replace(" ", string.Empty);
		// Any banned word found as a substring blocks the send; the popup names the first match in
		// red, and both buttons are re-enabled.
		if (InitGameManager.Ins.data_ref_no_good_word.Any(x => sendMessageText.Contains(x.ng_word))) {
			string rt = InitGameManager.Ins.data_ref_no_good_word.Where(x => sendMessageText.Contains(x.ng_word)).ToList().First().ng_word;
			StringBuilder contentsValue = new StringBuilder();
			contentsValue.Append(Message.Ins.FRIEND_BAD_WORD_INPUT);
			contentsValue.Append("\n" + "비속어 : ");
			contentsValue.Append("[FF0000]");
			contentsValue.Append(rt);
			contentsValue.Append("[-]");
			PopUpManager.Instance.displayerPopup_ReadyToTouch(contentsValue.ToString());

			go.GetComponent<BoxCollider>().enabled = true;
			cancelButton.GetComponent<BoxCollider>().enabled = true;
		} else {
			// Text made only of spaces counts as empty and brings up a prompt popup.
			if (sendMessageText.Length > 0) {
				StartCoroutine(CoMessageSend());
			} else {
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_SEND_MESSAGE);
				go.GetComponent<BoxCollider>().enabled = true;
				cancelButton.GetComponent<BoxCollider>().enabled = true;
			}
		}
    }
	//취소시
	IEnumerator CoMessageSendCancel() {
		TweenAlpha ta = TweenAlpha.Begin(this.gameObject,0.15f,0f);
		while(ta.enabled) {
			yield return null;
		}
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(this.gameObject);
		yield return null;
    }
	//취소 눌럿을때
	void MessageSendCancel(GameObject go) {
		// Both buttons are disabled, so send and cancel cannot run together.
		go.GetComponent<BoxCollider>().enabled = false;
		messageSendButton.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		StartCoroutine(CoMessageSendCancel());
    }

	/// <summary>
	/// Also runs when the dialog is destroyed, so the opener's button and the dialogue panel are
	/// restored however the dialog closes.
	/// </summary>
	void OnDisable(){
		if( buttonGameObject != null ) 
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;

		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
	}

}
