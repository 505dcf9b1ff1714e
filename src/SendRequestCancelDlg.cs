/*
 * Confirms or dismisses a request-cancel action for one player. Confirm fades the dialog out while
 * SendRequestTab.RequestCancel runs for player_uid and sendGameObject, then hides the shared
 * dialogue panel and destroys the dialog. Cancel does the same without calling the server.
 * OnDisable re-enables the opening button and hides the panel however the dialog closes.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using JsonFx.Json;

public class SendRequestCancelDlg : MonoBehaviour {

	private GameObject cancelButton;
	private GameObject confirmButton;

	private UILabel nameLabel;

	public int player_uid;

	public string nickName;

	public GameObject sendGameObject;
	public GameObject buttonGameObject;

    void Awake() {
		cancelButton = transform.FindChild("Button").FindChild("CancelButton").gameObject;
		confirmButton = transform.FindChild("Button").FindChild("ConfirmButton").gameObject;
		nameLabel = transform.FindChild("NoticeLabel").FindChild("NickName").GetComponent<UILabel>();

		UIEventListener.Get(cancelButton).onClick = Cancel;
		UIEventListener.Get(confirmButton).onClick = Confirm;

    }
    /// <summary>
    /// Waits a frame before copying nickName, which the opener sets after adding the component.
    /// </summary>
    IEnumerator Start() {
		yield return null;
		nameLabel.text = nickName;
    }

	//취소시
	IEnumerator CoCancel() {
		TweenAlpha ta = TweenAlpha.Begin(this.gameObject,0.15f,0f);
		while(ta.enabled) {
			yield return null;
		}
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(this.gameObject);
    }
	//취소 눌럿을때
	void Cancel(GameObject go) {
		go.GetComponent<BoxCollider>().enabled = false;
		confirmButton.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		StartCoroutine(CoCancel());
    }

	/// <summary>
	/// The fade and the server call run together, and the dialog closes after both finish; the
	/// opener's button is re-enabled by OnDisable.
	/// </summary>
	IEnumerator CoConfirm() {
		TweenAlpha ta = TweenAlpha.Begin(this.gameObject,0.15f,0f);

		SendRequestTab srt = FriendDataManager.Ins.friendManager.goSendRequest.GetComponent<SendRequestTab>();

		yield return StartCoroutine(srt.RequestCancel(player_uid,sendGameObject));

		while(ta.enabled) {
			yield return null;
		}

		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(this.gameObject);
    }

	/// <summary>
	/// Both buttons are disabled at once, so only one action runs.
	/// </summary>
	void Confirm(GameObject go) {
		cancelButton.GetComponent<BoxCollider>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(CoConfirm());
    }

	void OnDisable(){
		if( buttonGameObject != null ) 
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
	}
}
