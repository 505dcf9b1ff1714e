/*
 * Drives one bonus-reward slot of the double-double package popup. Init_Button shows or hides the
 * slot's dark overlay, received mark and receive button according to a state value. A click on the
 * receive button posts the slot's bonus_id to the server, with the send time, player uid and bonus
 * id encrypted from one UtcNow reading, and reads a return status from the Base64 JSON reply.
 * Unless that status is 1, the coroutine then reruns the popup's player-info fetch, which rebuilds
 * every slot through Init_Button, so the slot's new look comes from that refresh and not from this
 * class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using JsonFx.Json;
using JsonFx.IO;


public class DoubleDoublePackageBonusButton_Ctr : MonoBehaviour 
{
	GameObject black_Spr;
	GameObject receiveComplete_Spr;
	GameObject receive_Button;

	
	/// <summary>
	/// Sent to the server as the claimed bonus; the popup sets it to the slot index plus one, so
	/// the slots carry 1 to 4.
	/// </summary>
	public int bonus_id;

	void Awake()
	{
		// The three children must exist under this object with exactly these names, or the
		// .gameObject access throws.
		black_Spr = transform.FindChild("Black_Spr").gameObject;
		receiveComplete_Spr = transform.FindChild("ReceiveComplete_Spr").gameObject;
		receive_Button = transform.FindChild("Receive_Button").gameObject;


		UIEventListener.Get(receive_Button).onClick = Click_ReceiveBonus;
	}

	/// <summary>
	/// Unable hides all three parts, Able shows only the receive button, and Already_Receive shows
	/// the overlay and the received mark; any other value leaves the parts as they were.
	/// </summary>
	public void Init_Button(State.DDPACK_BONUS_BUTTON_TYPE button_type, int _bonus_id)
	{
		bonus_id = _bonus_id;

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
		// Turning off the collider blocks repeat clicks while the request is in flight.
		go.collider.enabled = false;

		StartCoroutine(EffectManager.Ins.ClickButton(go));

		StartCoroutine(Co_Click_ReceiveBonus(go));
	}
	private IEnumerator Co_Click_ReceiveBonus(GameObject go)
	{
		yield return null;

		SceneManager.Ins.WaitSpr_On_Off(true);

		int reconnect_Count = 0;
		DateTime sendTime = DateTime.UtcNow;
		
		// The send time is encrypted on its own, and the same sendTime value is passed to the
		// encryption of the other two fields.
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		
		string encrypt_bonus_id = Common.EncryptString_AES(bonus_id.ToString(), sendTime);
		
		
		string send_url = Define.Ins.serverPath + "page/Shop/Get_DoubleDoublePackage_Bonus.aspx";
		
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime);
		wwwForm.AddField("player_uid", encrypt_player_uid);
		
		wwwForm.AddField("bonus_id", encrypt_bonus_id);
		
		WWW www = null;

		// At most three attempts: each failure waits 3 seconds and is counted, and the third
		// failure shows the connection-error popup, hides the wait sprite and ends the coroutine.
		// So after the loop, www always holds a response without an error.
		while(reconnect_Count < 3)
		{
			www = new WWW(send_url, wwwForm);	
			yield return www;

			if(www.error != null)
			{
				yield return new WaitForSeconds(3.0f);
				reconnect_Count++;
				print ("reconnect_Count : " + reconnect_Count);
				
				if(3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					SceneManager.Ins.WaitSpr_On_Off(false);
					yield break;
				}		
			}
			
			else
			{
				break;
			}
		}
		
		string serializeString = Common.Base64Decode(www.text); 
		IDictionary reader = JsonFx.Json.JsonReader.Deserialize(serializeString) as IDictionary;
		

		IList data1 = reader["data1"]as IList;
		Model.Return_status returnStatus = FromWeb.GetReturnTypeIlist(data1);
		
		// Status 0 shows the reward message and falls through to the refresh, status 1 shows the
		// already-bought message and ends without refreshing, and any other status refreshes with
		// no message.
		switch(returnStatus.rt_type)
		{
		case 0:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RECEIVE_REWARD_ON_STATION, null);
			break;

		case 1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ALREADY_BUY_ITEM, null);
			SceneManager.Ins.WaitSpr_On_Off(false);
			yield break;
		}


		// The popup is found by its instantiated clone name, so it must be open. Waiting on its
		// coroutine means the final wait-sprite call runs only after the slots are rebuilt.
		yield return StartCoroutine(GameObject.Find("PF_DoubleDoublePackage_Popup(Clone)").GetComponent<DoubleDoublePackagePopup_Ctr>().Get_DoubleDoublePackage_PlayerInfo());


		SceneManager.Ins.WaitSpr_On_Off(false);
	}


}
