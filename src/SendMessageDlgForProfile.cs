/*
 * Lets the player message one friend from the profile view and posts the message to the server
 * itself instead of going through a tab. MessageSend checks only for empty or unchanged text, then
 * shows the scene's wait sprite and starts CoMessageSend. CoMessageSend runs SendMessageToFriend,
 * hides the sprite, re-enables buttonGameObject's collider and destroys the dialog. No listed-word
 * check runs on the client; a server reply code of 0 brings up the bad-word popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// 프로필 탭에서 친구에게 메시지를 보내기 위한 다이얼로그 박스 스크립트
public class SendMessageDlgForProfile : MonoBehaviour {
	private GameObject messageSendButton;
	private GameObject cancelButton;
	private UILabel dialogueLabel;
	private UILabel messageText;

	public int 	  player_uid;
	public string nickName;	
	public GameObject sendGameObject;
	public GameObject buttonGameObject;	
	
	private string defaultString;
	
	// 게임오브젝트 찾기
	void Awake() { 
		messageSendButton = (transform.FindChild("Button").FindChild("SendButton")).gameObject;
		cancelButton = (transform.FindChild("Button").FindChild("CancelButton")).gameObject;
		dialogueLabel = transform.FindChild("NameLabel").FindChild("SimpleLabel").GetComponent<UILabel>();
		messageText = transform.FindChild("InputText").FindChild("InputTextField").GetComponent<UILabel>();

		defaultString = messageText.text;
		
		UIEventListener.Get(messageSendButton).onClick 	= MessageSend; 
		UIEventListener.Get(cancelButton).onClick 		= MessageSendCancel;		
	}
	
	IEnumerator Start ()
	{
		// 닉네임이 있을 때까지 기다림
		while (nickName == null)
			yield return null;

		// The name is cut to at most 8 characters with no "..." marker, so a 12-character name
		// shows its first 8.
		dialogueLabel.text = "[FFFF00]" + nickName.Substring(0, Mathf.Clamp(nickName.Length, 0, 8)) + "[FFFFFF] 에게";
    }
	
	IEnumerator CoMessageSendCancel ()
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0);
		
		while (ta.enabled)
		{
			yield return null;		
		}
		
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		Destroy(gameObject);
		yield return null;
	}
	
	// 메시지 전송 취소 버튼을 눌렀을 때 
	void MessageSendCancel(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		
		messageSendButton.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(CoMessageSendCancel());
	}
	
	// 전송 버튼을 눌렀을 때 
	void MessageSend(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		cancelButton.GetComponent<BoxCollider>().enabled = false;
		
		string sendMessageText = messageText.text;
		sendMessageText = sendMessageText.Replace(" ", string.Empty);
		
		// Input of only spaces, or the placeholder left unchanged, fails this test and makes both
		// buttons usable again.
		if (sendMessageText.Length > 0 && defaultString.Replace(" ", string.Empty) != sendMessageText) 
		{
			SceneManager.Ins.WaitSpr_On_Off(true);
			
			StartCoroutine(CoMessageSend());							
		}
		else
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_SEND_MESSAGE, null);				
			
			go.GetComponent<BoxCollider>().enabled = true;
			cancelButton.GetComponent<BoxCollider>().enabled = true;				
		}
	}
	
	IEnumerator CoMessageSend ()
	{
		yield return StartCoroutine(SendMessageToFriend(player_uid, messageText.text));
		
		// The yield break in SendMessageToFriend ends that coroutine normally, so this still runs
		// after a network error. In that case the sprite goes off and the dialog closes with no
		// popup.
		SceneManager.Ins.WaitSpr_On_Off(false);
		
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		Destroy(gameObject);
	}	
	
	public IEnumerator SendMessageToFriend (int friend_uid, string sendText)
	{
		yield return null;
		
		// A single UTC timestamp serves the whole request. It is encrypted on its own for the st
		// field and also passed to each of the other encryption calls.
		DateTime sendTime 		= DateTime.UtcNow;		
		string encryptTime 		= Common.EncryptString_AES(sendTime.ToString());		
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_friend_uid = Common.EncryptString_AES(friend_uid.ToString(), sendTime);	
		string encrypt_send_text = Common.EncryptString_AES(sendText, sendTime);
		
		string send_url 		= Define.Ins.serverPath + "page/Friend/sendFriendMessage.aspx";
		
		WWWForm wwwForm = new WWWForm();
		
		wwwForm.AddField("pu", encrypt_player_uid);
		wwwForm.AddField("ru", encrypt_friend_uid);	
		wwwForm.AddField("cont", encrypt_send_text);	
		wwwForm.AddField("st", encryptTime);	
		
		WWW www = new WWW(send_url, wwwForm);		
		
		yield return www;
		
		// On a failed request nothing is parsed and no popup is shown.
		if (www.error != null)
		{ yield break; }

		// The reply body is Base64 text holding a JSON object, and its rt field is read as an
		// integer.
		string serializeString = Common.Base64Decode(www.text);
		
		var reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>> (serializeString);		
		
		int rt = System.Convert.ToInt32(reader["rt"].ToString());
		
		if (rt == 0)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_BAD_WORD_INPUT, null);			
		}
	}
}
