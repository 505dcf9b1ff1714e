/*
 * A confirmation dialog for answering a received friend request, either accepting or refusing it
 * according to state. Confirm disables both buttons and runs the ReceiveRequestTab call that
 * matches state while the dialog animates away. Cancel only fades and restores buttonGameObject's
 * collider. Each finishing coroutine hides the shared dialogue panel and destroys the dialog, and
 * OnDisable repeats both restorations when the dialog is removed.
 */
using UnityEngine;
using System.Collections;

public class ReceiveRequestDlg : MonoBehaviour {
	
	private GameObject cancelButton;
	private GameObject confirmButton;
	
	private UILabel noticeLabel;
	
	/// <summary>
	/// Must be set by the creator before confirm is clicked. It is read only in Confirm, to choose
	/// between the accept and refusal coroutines.
	/// </summary>
	public RECEIVE_REQUEST_DLG_STATE state;
	
	public int player_uid;
	public string notice;
	
	public GameObject sendGameObject;
	public GameObject buttonGameObject;
    /// <summary>
    /// Data about the requesting player. Only the accept path uses it, passing it whole to
    /// AcceptFriendRequest, while refusal uses player_uid.
    /// </summary>
    public Model.Data_FriendRequest_there friendInfo { get; set; }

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
		// Unlike the other dialogs, notice is read before the one-frame wait. It must therefore be
		// set before Start first runs, e.g. right after AddComponent in the same frame.
		noticeLabel.text = notice;
		
		yield return null;
	}
	
	//===============================================================================
	//
	//COROUTINE FUNC
	//
	//===============================================================================
	
	IEnumerator ConfirmRefusalFriend() {
		// Refusal closes by shrinking the dialog to zero scale over 0.3 s instead of fading. The
		// wait below checks the scale tween, which disables itself when done.
		TweenScale ts = TweenScale.Begin(gameObject, 0.3f, Vector3.zero);
		ReceiveRequestTab rrt = FriendDataManager.Ins.friendManager.goReceiveRequest.GetComponent<ReceiveRequestTab>();
		yield return StartCoroutine(rrt.RequestRefusal(player_uid, sendGameObject));
		
		while (ts.enabled) { yield return null; }
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(gameObject);
	}
	
	IEnumerator ConfirmAcceptFriend() {
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0.0f);
		ReceiveRequestTab rrt = FriendDataManager.Ins.friendManager.goReceiveRequest.GetComponent<ReceiveRequestTab>();
        // Accept passes friendInfo and both object references on. The dialog waits for that
        // coroutine and then for the 0.15 s fade.
        yield return StartCoroutine(rrt.AcceptFriendRequest(friendInfo, sendGameObject, buttonGameObject));
		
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
		cancelButton.GetComponent<BoxCollider>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		// The switch runs after both colliders are disabled, so the chosen coroutine is the only
		// closing path a click can start.
		switch (state) {
		case RECEIVE_REQUEST_DLG_STATE.ACCEPT_FRIEND:
			StartCoroutine(ConfirmAcceptFriend());
			break;
		case RECEIVE_REQUEST_DLG_STATE.REFUSAL_FRIEND:
			StartCoroutine(ConfirmRefusalFriend());
			break;
		}
	}
	
	void Cancel(GameObject go) {
		confirmButton.GetComponent<BoxCollider>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		
		StartCoroutine(CoCancel());
	}
	
	/// <summary>
	/// Restores the opening button's collider when it was set, and hides the dialogue panel
	/// whenever the dialog is disabled or destroyed.
	/// </summary>
	void OnDisable() {
		if (buttonGameObject != null) {
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		}
		
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
	}
}
