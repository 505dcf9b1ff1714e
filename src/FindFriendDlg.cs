/*
 * A confirmation dialog for sending a friend request to the player in player_uid. Start shows
 * nickName highlighted in yellow, followed by the shared request text from Message.Ins. Confirm
 * asks FindfriendTab.RequestFriend to send the request while the dialog fades. Cancel only fades.
 * Both then hide the shared dialogue panel and destroy the dialog. Both handlers disable the
 * button colliders first, and OnDisable re-enables buttonGameObject's collider when the dialog
 * goes away.
 */
using UnityEngine;
using System.Collections;

public class FindFriendDlg : MonoBehaviour {
	
	private GameObject cancelButton;
	private GameObject confirmButton;
	
	private UILabel noticeLabel;
	
	public int player_uid;
	public string nickName;
	
	public GameObject sendGameObject;
	public GameObject buttonGameObject;
	
	//===============================================================================
	//
	//EVENT FUNC
	//
	//===============================================================================
	
	void Awake() {
		noticeLabel = transform.FindChild("NoticeLabel").FindChild("NoticeText").GetComponent<UILabel>();
		
		cancelButton = transform.FindChild("Button").FindChild("CancelButton").gameObject;
		confirmButton = transform.FindChild("Button").FindChild("ConfirmButton").gameObject;
		
		UIEventListener.Get(cancelButton).onClick = RequestFriendCancel;
		UIEventListener.Get(confirmButton).onClick = RequestFriendConfirm;
	}
	
	IEnumerator Start () {		
		yield return null;
		
		System.Text.StringBuilder targetText = new System.Text.StringBuilder();
		// NGUI colour markup: [FFFF00] turns the nickname yellow and [-] restores the previous
		// colour. The request text is appended directly after it, with no separator.
		targetText.Append("[FFFF00]");
		targetText.Append(nickName);
		targetText.Append("[-]");
		targetText.Append(Message.Ins.FRIEND_REQUEST);
		
		noticeLabel.text = targetText.ToString();;
	}
	
	//===============================================================================
	//
	//COROUTINE FUNC
	//
	//===============================================================================
	
	IEnumerator CoRequestFriendCancel() {
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0.0f);
		while (ta.enabled) { yield return null; }
		
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(gameObject);
	}
	
	IEnumerator CoRequestFriendConfirm() {
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0.0f);
		FindfriendTab fft = FriendDataManager.Ins.friendManager.goFindFriend.GetComponent<FindfriendTab>();
		// sendGameObject is handed on to RequestFriend. The close waits first for the request
		// coroutine to finish and then for the fade.
		yield return StartCoroutine(fft.RequestFriend(player_uid, sendGameObject));
		
		while (ta.enabled) { yield return null; }
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(gameObject);
	}
	
	//===============================================================================
	//
	//FUNC
	//
	//===============================================================================
	
	void RequestFriendCancel(GameObject go) {
		// The clicked collider is disabled before the click effect starts and the confirm collider
		// right after, so neither button can fire again while the fade runs.
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		
		confirmButton.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(CoRequestFriendCancel());
	}
	
	void RequestFriendConfirm(GameObject go) {
		cancelButton.GetComponent<BoxCollider>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		StartCoroutine(CoRequestFriendConfirm());
	}
	
	/// <summary>
	/// Runs when Destroy removes the dialog. Re-enabling here also covers the confirm path, which
	/// never touches buttonGameObject itself. The null check allows a creator that never set it.
	/// </summary>
	void OnDisable() {
		if (buttonGameObject != null) {
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		}
		
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
	}
}
