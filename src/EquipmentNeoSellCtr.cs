/*
 * Runs a confirm popup for selling one or more pieces of equipment, opened from an info window or
 * from battle results as set by POPUPSTATE. Send_SellList must supply the items before Start.
 * Start totals their sale price in luna, builds the question text and shows a warning when any
 * item has rarity 3 or more. Confirming locks both buttons and posts every uid. On success, battle
 * results mark the icon as sold, while other callers wait for the Init_AfterSell delegate.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using JsonFx.Json;
using System;

/*
////////////////////
state에 따른 판매 버튼 컨트롤
	
기술,레벨,장비,특성 팝업 창과 전투 결과에서 붙은 버튼 컨트롤
 
	> state : 정보창을 여는지, 전투 결과에서 여는지.
	
		> 만약 전투결과에서 연다면.
			-> 판매 후 상세 정보 창을 닫아줌.
			-> 매각 아이콘의 collider를 닫고, 완료 아이콘을 붙임.
			-> 취소 버튼 - 정보 창으로 돌아감.
			-> 확인 버튼 - 서버에 판매 요청 후 판매 완료 처리.
*/
////////////////////

public class EquipmentNeoSellCtr : MonoBehaviour {
	/// <summary>
	/// BATTLE_REWARD needs passBattleResultIcon and passEquNeoInfoPopup to be set. Other states
	/// need Init_AfterSell_inSellminiPopup instead.
	/// </summary>
	public State.EquNeoIconState POPUPSTATE;

	//Data Value
	bool rare_3over_exist;
	
	public Transform passBattleResultIcon;
	public Transform passEquNeoInfoPopup;
	
	//GameObject Value
	UILabel sellQuestion_Label;
	UILabel sellWarning_Label;
	UILabel luna_Label;
		
	GameObject cancel_Button;
	GameObject confirm_Button;


	//Delegate Value 
	public Init_AfterSell_Delegate Init_AfterSell_inSellminiPopup;

	List<Model.player_equipmentNeo> equNeoList_ForSell;

	/// <summary>
	/// Fixed number of uid fields sent in every sell request.
	/// </summary>
	int MAX_SELL_NUM = 20;
	

	//============================================================================
	//초기화
	void Awake(){
		sellQuestion_Label = transform.FindChild("SellQuestion_Label").GetComponent<UILabel>();
		sellWarning_Label = transform.FindChild("SellWarning_Label").GetComponent<UILabel>();
		luna_Label = transform.FindChild("LunaInfo").FindChild("LunaAmount_Label").GetComponent<UILabel>();
		cancel_Button = transform.FindChild("CancelButton").gameObject;
		confirm_Button = transform.FindChild("ConfirmButton").gameObject;
		
		UIEventListener.Get(cancel_Button).onClick = Click_Cancel;
		UIEventListener.Get(confirm_Button).onClick = Click_Confirm;
		
		sellWarning_Label.gameObject.SetActive(false);	//특수장비 매각경고창 초기비활성

	}
	

	void Start () {
		rare_3over_exist = false; 

		float sellLuna = 0;
		// Each item's price is the luna of the sell row with its rare_type times the ratio of the
		// row with its sub_effect_grade. For example, 100 luna with ratio 1.5 adds 150. Both
		// lookups use Single, so each key must match exactly one row.
		foreach(Model.player_equipmentNeo equneo in equNeoList_ForSell)
		{
			//luna
			sellLuna += (
					InitGameManager.Ins.data_ref_equipmentNeoSell.Where(r=> r.rare_type == equneo.rare_type).Single().luna *
					InitGameManager.Ins.data_ref_equipmentNeoSell.Where(r=> r.grade_type == equneo.sub_effect_grade).Single().ratio);

			//rare
			if(3 <= equneo.rare_type)
				rare_3over_exist = true;
		}
		
		//1종이면 
		if(equNeoList_ForSell.Count() == 1)
		{
			sellQuestion_Label.text = 
				InitGameManager.Ins.data_ref_equipmentNeo_list.Where(r=> r.equipment_id == equNeoList_ForSell[0].equipment_id ).Single().name + "을(를) 판매하시겠습니까?";
		}
		else
		{
			// The count shown is the number of items after the first, so three items show 2.
			sellQuestion_Label.text = 
			InitGameManager.Ins.data_ref_equipmentNeo_list.Where(r=> r.equipment_id == equNeoList_ForSell[0].equipment_id ).Single().name + "외 " + 
			(equNeoList_ForSell.Count()-1).ToString() + "종을 판매하시겠습니까?";
		}
		
		// The total is truncated, not rounded, and then grouped. For example, 1234.9 shows as
		// 1,234 under a culture that uses commas.
		luna_Label.text = ((int)sellLuna).ToString("N0");
		
		//3성 이상장비가 있으면 경고문 활성화
		if(rare_3over_exist)
			sellWarning_Label.gameObject.SetActive(true);

		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
	}
	
	//취소 버튼
	void Click_Cancel(GameObject go){
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		Destroy(gameObject);
	}
	
	//판매 버튼
	void Click_Confirm(GameObject go){
		// No wait sprite is shown here; the greyed, disabled buttons are the only lock while the
		// request runs.
		go.collider.enabled = false;
		cancel_Button.collider.enabled = false;
		
		go.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
		cancel_Button.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		StartCoroutine(Co_Click_Confirm(go));
		
	}

	IEnumerator Co_Click_Confirm(GameObject go){
		int player_uid = UserDataManager.Ins.player_uid;
		DateTime todayTime = DateTime.UtcNow;
		string sell_Time = todayTime.ToString();
			
			string send_url = Define.Ins.serverPath + "page/EquipmentNeo/sellEquipmentNeo.aspx";
			WWWForm form = new WWWForm();
			form.AddField("player_uid", player_uid);
			// Real uids fill equNeo_uid0 upward, and the remaining fields up to MAX_SELL_NUM are
			// sent as 0. For example, three items send uid0 to uid2 and zeros in uid3 to uid19.
			for(int i = 0;i<equNeoList_ForSell.Count();i++){
				form.AddField("equNeo_uid"+i, equNeoList_ForSell[i].equipment_uid);
			}
			for(int i = equNeoList_ForSell.Count();i<MAX_SELL_NUM;i++){
				form.AddField("equNeo_uid"+i, 0);
			}
			
			WWW www = new WWW(send_url, form);
			yield return www;
			// A network error shows the error and closes the popup.
			if(www.error != null){
				PopUpManager.Instance.displayerPopup_ReadyToTouch(www.error, null);
				Destroy(gameObject);
				yield break;
			}
			else{
				string serializeString = Common.Base64Decode(www.text);
				Dictionary<string,object> reader = JsonReader.Deserialize<Dictionary<string,object>>(serializeString);
				Model.Return_status Re_status = new Model.Return_status();

				IList data1 = (IList)reader["data1"];
				foreach(IDictionary data in data1){
					Re_status.rt_type = Convert.ToInt32(data["rt_type"].ToString());
					Re_status.rt_desc = data["rt_desc"].ToString();
				}
				
				switch(Re_status.rt_type){
					case 0:
						break;
					case 1:
						// In battle results the icon stops taking clicks, gets the sold-mark
						// prefab as a child and hides its DetailVeiw_Label child.
						if(POPUPSTATE == State.EquNeoIconState.BATTLE_REWARD){
							passBattleResultIcon.collider.enabled = false;
							GameObject sell_EquNeo_Complete = Instantiate(PrefabManager.Ins.PF_SellEquNeo_inBattleResult) as GameObject;
							sell_EquNeo_Complete.transform.parent = passBattleResultIcon;
							sell_EquNeo_Complete.transform.localPosition = Vector3.zero;
							sell_EquNeo_Complete.transform.localScale = Vector3.one;
							sell_EquNeo_Complete.transform.parent.FindChild("DetailVeiw_Label").gameObject.SetActive(false);
						}
						else{
							yield return StartCoroutine(Init_AfterSell_inSellminiPopup());
						}
						break;
					case -1:
						PopUpManager.Instance.displayerPopup_ReadyToTouch(Re_status.rt_desc, null);
						break;
				}
				
				// In battle results the info popup is also destroyed after any server reply,
				// including -1. The network-error path above leaves it open.
				Destroy(gameObject);
				if(POPUPSTATE == State.EquNeoIconState.BATTLE_REWARD){
					Destroy(passEquNeoInfoPopup.gameObject);
				}
				
			}
		
	}
	
	//매각 상세보기로 템 보낼때 사용.
	public void Send_SellList(List<Model.player_equipmentNeo> sendList){
		 // Copies the list, so later changes to sendList don't change what is sold.
		 equNeoList_ForSell = new List<Model.player_equipmentNeo>(sendList);
	}
	
	/// <summary>
	/// Called only after a successful sale outside battle results.
	/// </summary>
	public delegate IEnumerator Init_AfterSell_Delegate();
}
