/*
 * Runs a confirm popup for equipping a piece of equipment onto a card. The caller sets
 * reinforced_equNeo, baseCard and the callback delegate before Start. Start builds the question
 * text and shows a warning when the card's matching slot is already filled. Confirming locks both
 * buttons, shows the wait sprite and posts the request. On success it waits for the callback, and
 * then the popup destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using JsonFx.Json;
using System;

/*
////////////////////
강화이네오에 붙임. 강화 팝업 컨트롤 
*/
////////////////////

public class EquipmentNeoReinforceCtr : MonoBehaviour {
	//Data Value
	public Model.player_equipmentNeo reinforced_equNeo;
	/// <summary>
	/// Card that receives the equipment; a nonzero slot field means that slot is occupied.
	/// </summary>
	public Model.player_card baseCard;
	
	//GameObject Value
	UILabel reinforceQuestion_Label;
	UILabel reinforceWarning_Label;
	
	GameObject cancel_Button;
	GameObject confirm_Button;

	//Delegate Value 
	public Init_AfterReinforced_Delegate Init_AfterReinforce_inReinforceminiPopup;

	void Awake(){
		reinforceQuestion_Label = transform.FindChild("ReinforceQuestion_Label").GetComponent<UILabel>();
		reinforceWarning_Label = transform.FindChild("ReinforceWarning_Label").GetComponent<UILabel>();
		
		cancel_Button = transform.FindChild("CancelButton").gameObject;
		confirm_Button = transform.FindChild("ConfirmButton").gameObject;
		
		UIEventListener.Get(cancel_Button).onClick = Click_Cancel;
		UIEventListener.Get(confirm_Button).onClick = Click_Confirm;
		
		reinforceWarning_Label.gameObject.SetActive(false);
	}
	

	void Start () {
		// equipment_type 1 to 6 maps to weapon, defense, helmet, gloves, accessory1 and
		// accessory2. For example, type 3 with a nonzero equipment_helmet shows the warning. When
		// the warning is shown the question moves to y 0, otherwise to y 30.
		if(baseCard.equipment_weapon!=0&&reinforced_equNeo.equipment_type==1 || 
		   baseCard.equipment_defense!=0&&reinforced_equNeo.equipment_type==2|| 
		   baseCard.equipment_helmet!=0&&reinforced_equNeo.equipment_type==3|| 
		   baseCard.equipment_gloves!=0&&reinforced_equNeo.equipment_type==4|| 
		   baseCard.equipment_accessory1!=0&&reinforced_equNeo.equipment_type==5|| 
		   baseCard.equipment_accessory2!=0&&reinforced_equNeo.equipment_type==6)
		{
			reinforceWarning_Label.gameObject.SetActive(true);

			reinforceQuestion_Label.transform.localPosition = Vector3.zero;
		}
		else
		{
			reinforceQuestion_Label.transform.localPosition = new Vector3(0, 30, 0);
		}
		
		// Single throws if the reference list holds zero or several rows with this equipment_id.
		reinforceQuestion_Label.text = 
			InitGameManager.Ins.data_ref_equipmentNeo_list.Where(r=> r.equipment_id == reinforced_equNeo.equipment_id ).Single().name + "을(를) 착용하시겠습니까?";
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
	}
	
	//취소 버튼
	void Click_Cancel(GameObject go){
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy(gameObject);
	}
	
	//확인 버튼
	void Click_Confirm(GameObject go){
		// Disabling both colliders stops either button from being pressed again while the request
		// runs. They are never re-enabled, because every reply path destroys the popup.
		go.collider.enabled = false;
		cancel_Button.collider.enabled = false;
		go.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
		cancel_Button.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		SceneManager.Ins.WaitSpr_On_Off(true);
		StartCoroutine(Co_Click_Confirm(go));
		
	}
	IEnumerator Co_Click_Confirm(GameObject go){
		int player_uid = UserDataManager.Ins.player_uid;
		DateTime todayTime = DateTime.UtcNow;
		string sell_Time = todayTime.ToString();
	
		
			// The server gets the player, card and equipment uids as form fields and replies with
			// Base64 text that holds JSON.
			string send_url = Define.Ins.serverPath + "page/EquipmentNeo/reinforceEquipmentNeo.aspx";
			WWWForm form = new WWWForm();
			form.AddField("player_uid", player_uid);
			form.AddField("card_uid", baseCard.card_uid);
			form.AddField("equipment_uid", reinforced_equNeo.equipment_uid);
			
			WWW www = new WWW(send_url, form);
			yield return www;
			// On a network error the popup closes and the wait sprite is turned off.
			if(www.error != null) {
				Destroy(gameObject);
				SceneManager.Ins.WaitSpr_On_Off(false);
				yield break;
			}
			else{
				string serializeString = Common.Base64Decode(www.text);
				Dictionary<string,object> reader = JsonReader.Deserialize<Dictionary<string,object>>(serializeString);
				Model.Return_status Re_status = new Model.Return_status();

				IList data1 = (IList)reader["data1"];
				// If data1 has several entries, the last one sets the status; an empty list leaves
				// the default Re_status.
				foreach(IDictionary data in data1){
					Re_status.rt_type = Convert.ToInt32(data["rt_type"].ToString());
					Re_status.rt_desc = data["rt_desc"].ToString();
				}
				
				// Only 1 runs the callback and the mission reward. -1 shows the server's
				// description, and 0 or any unlisted value just closes the popup.
				switch(Re_status.rt_type){
					case 0:
						break;
					case 1:
						yield return StartCoroutine(Init_AfterReinforce_inReinforceminiPopup(baseCard, reinforced_equNeo));
						MessengerDataManager.Ins.GiveMessengerMissionClearReward(6);
						break;
					case -1:
						PopUpManager.Instance.displayerPopup_ReadyToTouch(Re_status.rt_desc, null);
						break;
				}
				
				// The wait sprite turned on in Click_Confirm is turned off here, as it is on the
				// error path.
				Destroy(gameObject);
				SceneManager.Ins.WaitSpr_On_Off(false);
			}
		
	}
	/// <summary>
	/// Must be assigned before confirming, or invoking it on success throws.
	/// </summary>
	public delegate IEnumerator Init_AfterReinforced_Delegate(Model.player_card baseCard, Model.player_equipmentNeo reinforced_equNeo);
}
