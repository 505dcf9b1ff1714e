/*
 * Shows one received message, with the sender's nickName and contents, and offers confirm or
 * reply. Confirm fades the dialog, restores buttonGameObject's collider, hides the shared dialogue
 * panel and destroys the dialog. Reply fades, spawns a SendMessageDlgForMessageTab under that same
 * panel addressed to writeBackPlayer_uid, passes its own object references on, and then destroys
 * itself. The isJustWriteBack flag tells OnDisable which of these two ways the dialog closed.
 */
using UnityEngine;
using System.Collections;

public class ReadMessageDlg : MonoBehaviour {
	
	private GameObject writeBackButton;
	private GameObject confirmButton;
	
	private UILabel nameOfMessageSender;
	private UILabel textContents;
	
	public int writeBackPlayer_uid;
	public string nickName;
	public string contents;
	
	public GameObject sendGameObject;
	public GameObject buttonGameObject;
	
	/// <summary>
	/// Set just before Destroy on the reply path, so OnDisable leaves the dialogue panel active.
	/// Hiding the panel would also hide the reply dialog that was just parented to it.
	/// </summary>
	private bool isJustWriteBack;
	
	//===============================================================================
	//
	//EVENT FUNC
	//
	//===============================================================================
	
	void Awake() {
		writeBackButton = transform.FindChild("Button").FindChild("ReplyButton").gameObject;
		confirmButton = transform.FindChild("Button").FindChild("ConfirmButton").gameObject;
		
		nameOfMessageSender = transform.FindChild("NameLabel").FindChild("NickName").GetComponent<UILabel>();
		textContents = transform.FindChild("ShowText").FindChild("ShowTextField").GetComponent<UILabel>();
		
		UIEventListener.Get(confirmButton).onClick = Confirm;
		UIEventListener.Get(writeBackButton).onClick = WriteBack;
	}
	
	IEnumerator Start () {
		yield return null;
		
		nameOfMessageSender.text = nickName;
		textContents.text = contents;
	}
	
	//===============================================================================
	//
	//COROUTINE FUNC
	//
	//===============================================================================
	
	IEnumerator CoWriteBack() {
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0.0f);
		while (ta.enabled) { yield return null; }
		
		// The reply dialog is created only after the 0.15 s fade has finished, so the two dialogs
		// are not fully visible at the same time.
		GameObject dlg = Instantiate(PrefabManager.Ins.PF_Dialogue_MessageSendToFriend) as GameObject;
		dlg.transform.parent = FriendDataManager.Ins.friendManager.goDialoguePanel.transform;
		dlg.transform.localScale = Vector3.one;
		dlg.transform.localPosition = Vector3.zero;
		
		// Passes on the sender's nickname and uid and both object references, so the reply dialog
		// is set up with what this one was given.
		SendMessageDlgForMessageTab smd = dlg.AddComponent<SendMessageDlgForMessageTab>();
		smd.nickName = nickName;
		smd.player_uid = writeBackPlayer_uid;
		smd.sendGameObject = sendGameObject;
		smd.buttonGameObject = buttonGameObject;
		
		isJustWriteBack = true;
		
		Destroy(gameObject);
	}
	
	IEnumerator CoConfirm() {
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
	
	void WriteBack(GameObject go) {
		go.GetComponent<BoxCollider>().enabled = false;
		confirmButton.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		StartCoroutine(CoWriteBack());
		// Runs right after the coroutine starts, before the fade ends, so the opening button's
		// collider is enabled again while the reply flow continues.
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
	}
	
	void Confirm(GameObject go) {
		// The clicked collider and the reply collider are disabled, so neither can start a second
		// closing coroutine.
		go.GetComponent<BoxCollider>().enabled = false;
		writeBackButton.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		
		StartCoroutine(CoConfirm());
	}
	
	void OnDisable() {
		if (buttonGameObject != null) {
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		}
		
		// On the confirm path, CoConfirm has already hidden the panel. Here it is hidden again
		// unless the dialog closed for a reply.
		if (!isJustWriteBack) {
			FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		}
	}
}
