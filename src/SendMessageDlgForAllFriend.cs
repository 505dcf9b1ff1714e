/*
 * Lets the player type one message for all friends, checks it, and passes it to
 * FriendListTab.SendMessageToAllFriend on sendGameObject. Awake keeps the input label's starting
 * text as a placeholder. The send button either shows a popup and re-enables both buttons, or
 * starts the fade-and-send coroutine. Each close path re-enables buttonGameObject's collider,
 * hides the shared dialog panel and destroys the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

// 모든 친구들에게 메시지를 보내기 위한 다이얼로그 박스 스크립트
public class SendMessageDlgForAllFriend : MonoBehaviour {
	private GameObject messageSendButton;
	private GameObject cancelButton;
	private UILabel messageText;
	private Transform tran;
	private string defaultString;
	public GameObject sendGameObject {get; set; }
	public GameObject buttonGameObject {get; set; }		
	
	// 게임오브젝트 찾기
	void Awake() { 
		tran = transform;
		messageSendButton = (tran.FindChild("Button").FindChild("SendButton")).gameObject;
		cancelButton = (tran.FindChild("Button").FindChild("CancelButton")).gameObject;		
		messageText = tran.FindChild("InputText").FindChild("InputTextField").GetComponent<UILabel>();

		// This is the placeholder text that MessageSend uses to reject a message that was never
		// edited.
		defaultString = messageText.text;
		UIEventListener.Get(messageSendButton).onClick 	= MessageSend; 
		UIEventListener.Get(cancelButton).onClick 		= Cancel;
	}
	
	IEnumerator CoMessageSend ()
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0);
		
		FriendListTab flt = sendGameObject.GetComponent<FriendListTab>();
		
		yield return StartCoroutine(flt.SendMessageToAllFriend(messageText.text));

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
		// Both colliders go off first so that a second tap cannot start another send. Every path
		// that keeps the dialog open turns them back on.
		go.GetComponent<BoxCollider>().enabled = false;

		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		cancelButton.GetComponent<BoxCollider>().enabled = false;
		
		string sendMessageText = messageText.text;
		// Spaces are removed only for the checks, so a listed word typed with spaces between its
		// letters still matches. The unstripped label text is what gets sent.
		sendMessageText = sendMessageText.Replace(" ", string.Empty);

		if (InitGameManager.Ins.data_ref_no_good_word.Any(x=> sendMessageText.Contains(x.ng_word)))
		{	
			// The first matching word, in list order, is shown in red, and [-] ends the colour.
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

		// Rejects text that is empty once spaces are removed, such as input of only spaces. It
		// also rejects text equal to the placeholder once both lose their spaces.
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
	
	IEnumerator CoCancel ()
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.15f, 0);
		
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
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		
		messageSendButton.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(CoCancel());		
	}
	
	/// <summary>
	/// Destroy also disables the object, so this runs after every close and repeats the restore. It
	/// also puts the caller's button back and hides the panel if the dialog is switched off in some
	/// other way.
	/// </summary>
	void OnDisable ()
	{
		// 꺼지지 않았을때에 대한 처리
		if (buttonGameObject != null)
		{
			buttonGameObject.GetComponent<BoxCollider>().enabled = true;
		}		
		FriendDataManager.Ins.friendManager.goDialoguePanel.SetActive(false);		
	}
}
