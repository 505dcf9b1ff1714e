/*
 * Message-compose dialog aimed at one invited user. It titles itself with the target's nickname.
 * On Send it checks that the text is not blank, fades out, posts the message with AES-encrypted
 * fields and destroys itself; Cancel fades and destroys without sending. Both paths re-enable the
 * list button held in buttonGameObject, and isNowSendMessage on the parent InviteListControl is
 * set while the request runs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using JsonFx.Json;
using System.Collections.Generic;
public class SendMessageDlgForInviteUser : MonoBehaviour {
	GameObject messageSendButton;
	GameObject cancelButton;
	
	UILabel dialogueLabel;
	UILabel messageText;
	
	InviteListControl inviteListControl;
	
	public int player_uid;
	public string nickName;

	public GameObject sendGameObject;
	public GameObject buttonGameObject;

	void Awake () 
	{
		messageSendButton 									=	transform.FindChild("Button").FindChild("SendButton").gameObject;
		cancelButton 										=	transform.FindChild("Button").FindChild("CancelButton").gameObject;
		dialogueLabel 										=	transform.FindChild("NameLabel").FindChild("SimpleLabel").GetComponent<UILabel>();
		messageText											=	transform.FindChild("InputText").FindChild("InputTextField").GetComponent<UILabel>();
		UIEventListener.Get(messageSendButton).onClick 		=	MessageSend;
		UIEventListener.Get(cancelButton).onClick 			=	MessageSendCancel;
		inviteListControl									= 	transform.parent.GetComponent<InviteListControl>();
	}
	
	/// <summary>
	/// Polls each frame so the title is built only once nickName has been assigned.
	/// </summary>
	IEnumerator Start()
	{
		while(nickName == null)
		{
			yield return null;
		}
		
		StringBuilder targetString = new StringBuilder();
		
		// Names up to 8 characters are shown whole; longer ones are cut to 8 and get "...", so a
		// 10-character name shows its first 8 characters plus "...". The Clamp keeps Substring in
		// range in both branches.
		if (nickName.Length<=8) {
			targetString.Append("[FFFF00]");
			targetString.Append(nickName.Substring (0, Mathf.Clamp (nickName.Length, 0, 8)));
			targetString.Append("[FFFFFF] 에게");
		} else {
			targetString.Append("[FFFF00]");
			targetString.Append(nickName.Substring (0, Mathf.Clamp (nickName.Length, 0, 8)));
			targetString.Append("...");
			targetString.Append("[FFFFFF] 에게");
		}
		
		dialogueLabel.text = targetString.ToString();
	}
	
	IEnumerator CoMessageSendCancel()
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0f);
		while(ta.enabled)
		{
			yield return null;
			
		}

		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		Destroy(gameObject);

		yield return null;
	}
	
	
	void MessageSendCancel(GameObject go)
	{
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		messageSendButton.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(CoMessageSendCancel());
	}
	
	void MessageSend(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
		// Both buttons are disabled during validation, and the blank-text branch turns them back
		// on.
		cancelButton.GetComponent<BoxCollider>().enabled = false;

		string messageTextStr = messageText.text;

		// Spaces are removed only to test for blank input; the original text, spaces included, is
		// what gets sent.
		messageTextStr = messageTextStr.Replace(" ", string.Empty);

		if(messageTextStr.Length > 0)
		{
			StartCoroutine(CoMessageSend());
		}
		else
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_SEND_MESSAGE, null);
			go.GetComponent<BoxCollider>().enabled = true;
			cancelButton.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	IEnumerator CoMessageSend()
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0f);
		// The dialog waits for the request and then for the fade, so Destroy does not run while
		// SendMessageToFriend is still active on this object.
		yield return StartCoroutine(SendMessageToFriend(player_uid, messageText.text ));
		while(ta.enabled)
		{
			yield return null;
			
		}
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		Destroy(gameObject);
	}
	
	public IEnumerator SendMessageToFriend(int friend_uid, string sendText)
	{
		inviteListControl.isNowSendMessage = true;
		yield return null;
		
		// The same UTC timestamp is passed to every field's encryption call and is also sent
		// itself as "st", encrypted by the one-argument overload.
		DateTime sendTime = DateTime.UtcNow;
		
		string encryptTime 		 	= Common.EncryptString_AES(sendTime.ToString());
		
		string encrypt_player_uid 	= Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_friend_uid 	= Common.EncryptString_AES(friend_uid.ToString(), sendTime);
		string encrypt_send_text	= Common.EncryptString_AES(sendText, sendTime);
		
		string send_url = Define.Ins.serverPath +"page/Friend/sendFriendMessage.aspx";
		WWWForm wwwForm		= new WWWForm();
		
		wwwForm.AddField("pu", encrypt_player_uid);   
		wwwForm.AddField("ru", encrypt_friend_uid);   
		wwwForm.AddField("cont", encrypt_send_text);   
		wwwForm.AddField("st", encryptTime);    
		
		WWW www = new WWW(send_url,wwwForm);
		yield return www;       
		if( www.error != null )
		{                       
			Debug.LogError(www.error);
			inviteListControl.isNowSendMessage = false;
			yield break;
		}  
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );
		
		// An rt of 0 shows the FRIEND_BAD_WORD_INPUT popup; any other value ends without a popup.
		int rt = System.Convert.ToInt32(reader["rt"].ToString());
		
		if(rt == 0)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_BAD_WORD_INPUT, null);
		}
		// The flag is cleared on both the normal and the network-error paths.
		inviteListControl.isNowSendMessage = false;
	}
}
