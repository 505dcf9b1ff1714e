/*
 * Shows one bonus-claim button for a collaboration package and sends the claim to the server when
 * it is tapped. Awake caches three child objects and hooks the tap handler, so it must run before
 * Init_Button, which shows or hides those children by button state. A tap starts a click effect
 * and a coroutine that posts the AES-encrypted send time, player uid and bonus id, retrying on
 * network errors. It then reads the Base64 JSON reply, shows a popup for the status and asks the
 * open package popup to reload its player info.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using System.Collections.Generic;

public class BlazBlueCollaborPackageBonusButton_Ctr : MonoBehaviour {
	
	private GameObject black_Spr;
	private GameObject receiveComplete_Spr;
	private GameObject receive_Button;

	public int bonus_id = 0;

	void Awake()
	{
		black_Spr = transform.FindChild("Black_Spr").gameObject;
		receiveComplete_Spr = transform.FindChild("ReceiveComplete_Spr").gameObject;
		receive_Button = transform.FindChild("Receive_Button").gameObject;
		
		UIEventListener.Get(receive_Button).onClick = Click_ReceiveBonus;

	}

	public void Init_Button(State.DDPACK_BONUS_BUTTON_TYPE button_type, int _bonus_id)
	{
		bonus_id = _bonus_id;
		// Unable hides all three children, Able shows only the receive button, and Already_Receive
		// shows the dim and received sprites. Any other enum value leaves the current visibility
		// unchanged.
		switch(button_type)
		{
		case State.DDPACK_BONUS_BUTTON_TYPE.Unable:
			black_Spr.SetActive(false);
			receiveComplete_Spr.SetActive(false);
			receive_Button.SetActive(false);
			break;
		case State.DDPACK_BONUS_BUTTON_TYPE.Able:
			black_Spr.SetActive(false);
			receiveComplete_Spr.SetActive(false);
			receive_Button.SetActive(true);
			break;
		case State.DDPACK_BONUS_BUTTON_TYPE.Already_Receive:
			black_Spr.SetActive(true);
			receiveComplete_Spr.SetActive(true);
			receive_Button.SetActive(false);
			break;
		}
	}

	private void Click_ReceiveBonus(GameObject go)
	{	
		// The collider is disabled before any request starts, so a second tap cannot send a second
		// claim while this one runs.
		go.collider.enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));	

		StartCoroutine(Co_Click_ReceiveBonus(go));
	}

	IEnumerator Co_Click_ReceiveBonus(GameObject go)
	{	
		yield return null;
		
		SceneManager.Ins.WaitSpr_On_Off(true);
		
		int reconnect_Count = 0; 
		
		System.DateTime sendTime = System.DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());

		// Both fields are encrypted with the same sendTime value whose text is sent as send_time.
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_bonus_id = Common.EncryptString_AES(bonus_id.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Shop/Get_BlazBluePackage1_Bonus.aspx";
		
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime); 
		wwwForm.AddField("player_uid", encrypt_player_uid); 
		wwwForm.AddField("bonus_id", encrypt_bonus_id); 

		WWW www = null;

		// At most three requests are sent. Each failure waits 3 s and counts up, and the third
		// failure (count 3) shows the connection-error popup, hides the wait sprite and ends.
		while( reconnect_Count < 3)
		{
			www = new WWW(send_url, wwwForm);
			
			yield return www;
			
			if(www.error != null)
			{
				yield return new WaitForSeconds(3);
				reconnect_Count ++;
				print ("reconnect_Count : " + reconnect_Count);
				if(3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					SceneManager.Ins.WaitSpr_On_Off(false);
					yield break;
				}
			}
			else
				break;
		}
		
		string serializeString = Common.Base64Decode(www.text);
		
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		
		Model.Return_status returnStatus = FromWeb.GetReturnTypeIlist(reader["data1"] as System.Collections.IList);
		
		// 0 shows the reward popup and goes on to the refresh. 1 shows the already-bought popup
		// and stops without refreshing. Any other value refreshes with no popup.
		switch (returnStatus.rt_type)
		{
		case 0:
			
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RECEIVE_REWARD_ON_STATION, null);
			
			break;
		case 1:

			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ALREADY_BUY_ITEM, null);
			SceneManager.Ins.WaitSpr_On_Off(false);
			
			yield break;
		}
		//다시 정보를 갱신해줌
		yield return StartCoroutine(GameObject.Find("PF_BlazBlueCollaborPackage_Popup(Clone)").GetComponent<BlazBlueCollaborPackagePopup_Ctr>().Get_BlazBlueCollaborPackage_PlayerInfo());
		
		// The wait sprite turned on at the start is turned off here after refreshing.
		SceneManager.Ins.WaitSpr_On_Off(false);
	}
}
