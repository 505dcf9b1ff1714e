/*
 * A confirmation dialog for removing a friend, showing a notice supplied by the caller. Confirm
 * hands player_uid, sendGameObject and buttonGameObject to FriendListTab.FriendDelete while the
 * dialog fades out, then hides the shared dialogue panel and destroys itself. Cancel fades,
 * restores buttonGameObject's collider and closes the same way. OnDisable repeats the collider
 * restore and panel hiding when the dialog is removed.
 */
using UnityEngine;
using System.Collections;

public class FriendCancelDlg : MonoBehaviour {
	
	private GameObject cancelButton;
	private GameObject confirmButton;
	
	private UILabel noticeLabel;
	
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
		// A one-frame wait before reading notice, so the value set by the creator is already in
		// place.
		yield return null;
		
		noticeLabel.text = notice;
	}
	
	//===============================================================================
	//
	//COROUTINE FUNC
	//
	//===============================================================================
	
	IEnumerator CoConfirm() {
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0.0f);
		FriendListTab flt = FriendDataManager.Ins.friendManager.goFriendList.GetComponent<FriendListTab>();
		// Unlike the other dialogs, buttonGameObject is passed along here, so FriendDelete
		// receives the opening button too. The dialog waits for that coroutine and then for the
		// 0.15 s fade.
		yield return StartCoroutine(flt.FriendDelete(player_uid, sendGameObject, buttonGameObject));
		while (ta.enabled) { yield return null; }
		
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(gameObject);
	}
	
	IEnumerator CoCancel() {
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0.0f);
		while (ta.enabled) { yield return null; }
		
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(gameObject);
	}
	
	//===============================================================================
	//
	//FUNC
	//
	//===============================================================================
	
	void Confirm(GameObject go) {
		// Disabling the other button and the clicked one keeps a second click from starting
		// CoCancel and CoConfirm together.
		cancelButton.GetComponent<BoxCollider>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		StartCoroutine(CoConfirm());
	}
	
	void Cancel(GameObject go) {
		confirmButton.GetComponent<BoxCollider>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		
		StartCoroutine(CoCancel());
	}
	
	/// <summary>
	/// Called when Destroy runs on the active dialog. The collider is restored only if
	/// buttonGameObject was set, and the panel is hidden in either case.
	/// </summary>
	void OnDisable() {
		if (buttonGameObject != null) {
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		}
		
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
	}
}
