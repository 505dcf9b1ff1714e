/*
 * A yes/no dialog for deleting either one message or every message. Whoever spawns it sets the
 * public fields, Awake wires the two buttons, and Start fills the notice a frame later. Either
 * button disables both colliders, plays a click effect and starts a coroutine that fades the
 * dialog out. Confirm also runs the matching MessageTab deletion while the fade plays. OnDisable
 * runs when Destroy removes the active dialog, so it restores buttonGameObject's collider and
 * hides the shared dialogue panel on the confirm path too.
 */
using UnityEngine;
using System.Collections;

public class DeleteMessageDlg : MonoBehaviour {

	private GameObject cancelButton;
	private GameObject confirmButton;
	
	private UILabel noticeLabel;
	
	/// <summary>
	/// Chooses between the fixed delete-all text and the caller's notice in Start, and makes
	/// CoConfirm call DeleteAllMessage instead of DeleteMessage.
	/// </summary>
	public bool isAllMessageDelete;
	public int message_id;
	public int player_uid;
	public string notice;
	
	public GameObject sendGameObject;
	public GameObject buttonGameObject;
	
	
	//===============================================================================
	//
	//EVENT FUNC
	//
	//===============================================================================
	
	void Awake() {
		cancelButton = transform.FindChild("Button").FindChild("CancelButton").gameObject;
		confirmButton = transform.FindChild("Button").FindChild("ConfirmButton").gameObject;
		
		noticeLabel = transform.FindChild("NoticeLabel").FindChild("NoticeText").GetComponent<UILabel>();
		
		UIEventListener.Get(cancelButton).onClick = Cancel;
		UIEventListener.Get(confirmButton).onClick = Confirm;
		
	}
	
	IEnumerator Start () {
		// Waits one frame before reading the public fields, giving the creator time to assign them
		// after spawning the dialog.
		yield return null;
		
		if (isAllMessageDelete) {
			noticeLabel.text = "모든 메세지를 삭제하시겠습니까?";
		}
		else {
			noticeLabel.text = notice;
		}
		
	}
	
	//===============================================================================
	//
	//COROUTINE FUNC
	//
	//===============================================================================
	
	IEnumerator CoCancel() {
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0.0f);
		// TweenAlpha disables itself when the 0.15 s fade to zero ends, so this loop waits out the
		// fade before anything is restored.
		while (ta.enabled) { yield return null; }
		
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(gameObject);
	}
	
	IEnumerator CoConfirm() {
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0.0f);
		MessageTab mt = FriendDataManager.Ins.friendManager.goMessage.GetComponent<MessageTab>();
		
		if (isAllMessageDelete) {
			// The deletion coroutine runs while the fade started above keeps playing. The dialog
			// is destroyed only after both have finished.
			yield return StartCoroutine(mt.DeleteAllMessage());
		}
		else {
			yield return StartCoroutine(mt.DeleteMessage(message_id, sendGameObject));
		}
		
		while (ta.enabled) { yield return null; }
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(gameObject);
	}
	
	//===============================================================================
	//
	//FUNC
	//
	//===============================================================================
	
	void Cancel(GameObject go) {
		// Disabling both colliders stops a second click, or a click on the other button, from
		// starting another closing coroutine.
		confirmButton.GetComponent<BoxCollider>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		
		StartCoroutine(CoCancel());
	}
	
	void Confirm(GameObject go) {
		cancelButton.GetComponent<BoxCollider>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		StartCoroutine(CoConfirm());
	}
	
	void OnDisable() {
		if (buttonGameObject != null) {
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		}
		
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
	}
}
