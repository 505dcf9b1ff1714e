/*
 * Shows a yes/no prompt for sending friend points to one player, and closes itself after either
 * choice. Callers fill in player_uid, nickName, sendGameObject and buttonGameObject. Each button
 * disables both colliders, plays its click effect and runs a coroutine that fades the dialog out,
 * hides the shared dialog panel and destroys the object. Only the confirm path calls
 * FriendListTab.SendFriendPoint, which it reaches through the FriendListItem on sendGameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 친구 포인트 전송을 위한 다이얼로그 박스 스크립트
public class SendFriendPointDlg : MonoBehaviour {
	private GameObject cancelButton;
	private GameObject confirmButton;
	private UILabel noticeLabel;

	public int	   player_uid;
	public string  nickName;
	public GameObject sendGameObject;
	public GameObject buttonGameObject;

	// 게임오브젝트 찾기
	void Awake() { 
		cancelButton = (transform.FindChild("Button").FindChild("CancelButton")).gameObject;
		confirmButton = (transform.FindChild("Button").FindChild("ConfirmButton")).gameObject;
		noticeLabel = transform.FindChild("NoticeLabel").FindChild("NoticeText").GetComponent<UILabel>();

		UIEventListener.Get(cancelButton).onClick 	= Cancel;
		UIEventListener.Get(confirmButton).onClick 	= Confirm;
	}
	
	IEnumerator Start ()
	{
		// 글씨 표시
		yield return null;
		// Start sets the label one frame after it begins, so nickName is read late; the nickname
		// appears in yellow and the rest in white.
		noticeLabel.text = "[FFFF00]" + nickName + "[FFFFFF] 님에게 친구 포인트를 보내시겠습니까?";
	}

	IEnumerator CoCancel ()
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0);
		
		// TweenAlpha turns itself off when the 0.15 second fade ends, so this loop waits until the
		// dialog is invisible.
		while (ta.enabled)
		{
			yield return null;		
		}
		
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(gameObject);
	}
	
	// 취소 버튼을 눌렀을 때 
	void Cancel(GameObject go)
	{
		// Both colliders go off so that no second tap can start another close path.
		confirmButton.GetComponent<BoxCollider>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		StartCoroutine(CoCancel());
	}
	
	IEnumerator CoConfirm ()
	{	
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0);

		FriendListItem fli 	= sendGameObject.GetComponent<FriendListItem>();
		FriendListTab flt 	= fli.friendListTab;
		
		// The fade and the request run at the same time, and the dialog closes only after both
		// finish. buttonGameObject is handed to SendFriendPoint instead of being re-enabled here.
		yield return StartCoroutine(flt.SendFriendPoint(player_uid, buttonGameObject, sendGameObject));
		
		while (ta.enabled)
		{
			yield return null;			
		}

		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(gameObject);
	}
	
	// 확인 버튼을 눌렀을 때
	void Confirm(GameObject go)
	{
		cancelButton.GetComponent<BoxCollider>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(CoConfirm());		
	}
}
