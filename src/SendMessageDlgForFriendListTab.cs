/*
 * Lets the player write a message to one friend from the friend list and sends it through the
 * FriendListTab reached via the FriendListItem on sendGameObject. Start writes the friend's
 * shortened name into the heading. The send button rejects empty, unchanged or listed-word text
 * before starting the fade-and-send coroutine, and cancel fades the dialog and closes it. Both
 * close paths re-enable buttonGameObject's collider, hide the shared dialog panel and destroy the
 * dialog.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

// FriendListTab에서 친구에게 메시지를 보내기 위한 다이얼로그 박스 스크립트
public class SendMessageDlgForFriendListTab : MonoBehaviour {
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

		// This starting label text counts as the placeholder, and MessageSend refuses to send it.
		defaultString = messageText.text;

		UIEventListener.Get(messageSendButton).onClick 	= MessageSend; 
		UIEventListener.Get(cancelButton).onClick 		= MessageSendCancel;		
	}
	
	/// <summary>
	/// Start polls every frame, so the heading stays empty until a caller assigns nickName.
	/// </summary>
	IEnumerator Start ()
	{
		// 닉네임이 있을 때까지 기다림
		while (nickName == null)
			yield return null;
		
		System.Text.StringBuilder targetString = new System.Text.StringBuilder();

		// Names of up to 8 characters appear whole. Longer names are cut to their first 8
		// characters and get "..." added, so a 10-character name shows its first 8 followed by
		// "...".
		if (nickName.Length <= 8)
		{
			targetString.Append("[FFFF00]");
			targetString.Append(nickName.Substring(0, Mathf.Clamp(nickName.Length, 0, 8)));
			targetString.Append("[FFFFFF] 에게");
		}
		else
		{
			targetString.Append("[FFFF00]");
			targetString.Append(nickName.Substring(0, Mathf.Clamp(nickName.Length, 0, 8)));		
			targetString.Append("...");
			targetString.Append("[FFFFFF] 에게");
		}
		
		dialogueLabel.text = targetString.ToString();		
    }
	
	IEnumerator CoMessageSendCancel ()
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0);
		
		while (ta.enabled)
		{
			yield return null;		
		}
		
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		Destroy(gameObject);			
		
		yield return null;
	}
	
	// 메시지 전송 취소 버튼을 눌렀을 때 
	void MessageSendCancel(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		
		// Turning off the send button stops a send from starting during the cancel fade.
		messageSendButton.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(CoMessageSendCancel());
	}
	
	IEnumerator CoMessageSend ()
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0);			

		FriendListItem fli 	= sendGameObject.GetComponent<FriendListItem>();
		FriendListTab flt 	= fli.friendListTab;
		
		// The fade and the request run together, and the dialog closes only after both are done.
		yield return StartCoroutine(flt.SendMessageToFriend(player_uid, messageText.text));

		while (ta.enabled)
		{
			yield return null;			
		}

		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
		buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		Destroy(gameObject);
	}
	
	// 전송 버튼을 눌렀을 때 
	void MessageSend(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		cancelButton.GetComponent<BoxCollider>().enabled = false;		
		
		string sendMessageText = messageText.text;
		// Spaces are removed only for the checks below. This lets the filter catch a listed word
		// split by spaces, while the original text, spaces included, is what gets sent.
		sendMessageText = sendMessageText.Replace(" ", string.Empty);
		
		if (InitGameManager.Ins.data_ref_no_good_word.Any(x=> sendMessageText.Contains(x.ng_word)))
		{	
			string ngWord = InitGameManager.Ins.data_ref_no_good_word.Where(x=> sendMessageText.Contains(x.ng_word)).ToList().First().ng_word;
			System.Text.StringBuilder sbString = new System.Text.StringBuilder();
			
			sbString.Append(Message.Ins.FRIEND_BAD_WORD_INPUT);
			sbString.Append ("\n비속어 : ");       
			sbString.Append ("[FF0000]");
			sbString.Append(ngWord);
			sbString.Append ("[-]");

		    PopUpManager.Instance.displayerPopup_ReadyToTouch(sbString.ToString(), null);			

			go.GetComponent<BoxCollider>().enabled = true;            
			cancelButton.GetComponent<BoxCollider>().enabled = true;
			
			return;
		}

		// Text that is empty after spaces are removed, or that equals the stripped placeholder,
		// brings up a prompt popup. Both buttons are then re-enabled so the user can edit and try
		// again.
		if (sendMessageText.Length > 0 && defaultString.Replace(" ", string.Empty) != sendMessageText)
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
	
	// 꺼지지 않았을때에 대한 처리
	void OnDisable ()
	{
		// This runs on any disable, including the one Destroy causes. It restores the caller's
		// button when one is set and hides the panel.
		if (buttonGameObject != null)
		{
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		}
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);
    }
}
