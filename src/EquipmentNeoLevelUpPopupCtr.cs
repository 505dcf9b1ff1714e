using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// Level-up popup of a piece of equipment. While it is open the inventory is in level-up mode:
/// tapping unworn equipment there adds it to (or takes it from) the up to ten offerings, whose
/// experience raises the main equipment's level; the popup shows the level that experience would
/// reach. Level up sends the offerings, which are used up; closing returns the inventory to its
/// normal mode.
/// </summary>
public class EquipmentNeoLevelUpPopupCtr : MonoBehaviour
{
	const int MAX_OFFERING_NUM = 10;

	public EquipmentNeoUIManager equNeoUIManager;

	public player_equipmentNeo mainEquNeo;
	public List<player_equipmentNeo> offeringEquNeo_List = new List<player_equipmentNeo>();
	public int maxEquLv;
	public int expect_Lv;

	// Experience given by an offering of each rarity, and the total experience each level needs.
	List<ref_EquNeo_GetExp> getExpList = new List<ref_EquNeo_GetExp>();
	List<ref_EquNeo_NeedExp> needExpList = new List<ref_EquNeo_NeedExp>();

	GameObject mainEquNeoIcon;
	GameObject[] offeringIcon = new GameObject[MAX_OFFERING_NUM];
	UILabel level_Label;
	UILabel exp_Label;
	GameObject lvUp_Button;
	GameObject cancel_Button;

	void Awake()
	{
		mainEquNeoIcon = transform.FindChild("MainEquNeo").FindChild("PF_EquipmentNeoIcon").gameObject;
		mainEquNeoIcon.AddComponent<EquipmentNeoIconCtr>();

		Transform offeringtf = transform.FindChild("Offering");
		for (int i = 0; i < MAX_OFFERING_NUM; i++)
		{
			offeringIcon[i] = offeringtf.FindChild("Slot" + (i + 1)).FindChild("PF_EquipmentNeoIcon").gameObject;
			offeringIcon[i].AddComponent<EquipmentNeoIconCtr>();
		}

		level_Label = transform.FindChild("Info").FindChild("Level_Label").GetComponent<UILabel>();
		exp_Label = transform.FindChild("Info").FindChild("Exp_Label").GetComponent<UILabel>();

		lvUp_Button = transform.FindChild("LvUp_Button").gameObject;
		cancel_Button = transform.FindChild("Cancel_Button").gameObject;
		UIEventListener.Get(lvUp_Button).onClick = Click_LvUpButton;
		UIEventListener.Get(cancel_Button).onClick = Click_CancelButton;
	}

	/// <summary>
	/// The inventory's sell buttons hide and its page is redrawn once the opener has put it in
	/// level-up mode, which happens after Init_LevelUpPopup.
	/// </summary>
	IEnumerator Start()
	{
		equNeoUIManager.SetOff_SellButton_WhenLvUpMode();
		equNeoUIManager.Init_InvenPage(equNeoUIManager.nowPagenum);

		yield return StartCoroutine(LoadLevelUpTable());
		UpdatePopup();
	}

	/// <summary>
	/// The level cap grows with rarity, as the info popup checks: rare_type * 5 + 15.
	/// </summary>
	public void Init_LevelUpPopup(player_equipmentNeo aMainEquNeo)
	{
		mainEquNeo = aMainEquNeo;
		maxEquLv = mainEquNeo.rare_type * 5 + 15;
		offeringEquNeo_List.Clear();

		UpdatePopup();
	}

	public void Insert_OfferingArray(player_equipmentNeo aEquNeo)
	{
		if (offeringEquNeo_List.Count >= MAX_OFFERING_NUM || offeringEquNeo_List.Exists(r => r.equipment_uid == aEquNeo.equipment_uid))
		{
			return;
		}

		offeringEquNeo_List.Add(aEquNeo);
		UpdatePopup();
	}

	public void Remove_OfferingArray(player_equipmentNeo aEquNeo)
	{
		offeringEquNeo_List.RemoveAll(r => r.equipment_uid == aEquNeo.equipment_uid);
		UpdatePopup();
	}

	void UpdatePopup()
	{
		mainEquNeoIcon.GetComponent<EquipmentNeoIconCtr>().InInven_UpdateIcon(mainEquNeo);

		for (int i = 0; i < MAX_OFFERING_NUM; i++)
		{
			if (i < offeringEquNeo_List.Count)
			{
				offeringIcon[i].GetComponent<EquipmentNeoIconCtr>().InInven_UpdateIcon(offeringEquNeo_List[i]);
			}
			else
			{
				offeringIcon[i].GetComponent<EquipmentNeoIconCtr>().EmptyInvenIcon_inLvPopup();
			}
		}

		int totalExp = ExpectExp();
		expect_Lv = ExpectLevel(totalExp);

		level_Label.text = "Lv." + mainEquNeo.main_effect_level + " → Lv." + expect_Lv + " (MAX " + maxEquLv + ")";
		exp_Label.text = totalExp.ToString("N0");

		bool canLevelUp = offeringEquNeo_List.Count > 0;
		lvUp_Button.collider.enabled = canLevelUp;
		lvUp_Button.GetComponent<UISprite>().color = canLevelUp ? Color.white : new Color(0.6f, 0.6f, 0.6f);
	}

	/// <summary>
	/// The main equipment's experience plus what each offering gives for its rarity.
	/// </summary>
	int ExpectExp()
	{
		int totalExp = mainEquNeo.main_effect_exp;
		foreach (player_equipmentNeo offering in offeringEquNeo_List)
		{
			ref_EquNeo_GetExp getExp = getExpList.FirstOrDefault(r => r.rare_type == offering.rare_type);
			if (getExp != null)
			{
				totalExp += getExp.get_exp;
			}
		}
		return totalExp;
	}

	/// <summary>
	/// The highest level whose needed experience the total reaches, never below the current level
	/// nor above the cap.
	/// </summary>
	int ExpectLevel(int aTotalExp)
	{
		int level = mainEquNeo.main_effect_level;
		foreach (ref_EquNeo_NeedExp needExp in needExpList)
		{
			if (needExp.need_exp <= aTotalExp && needExp.equNeo_Level > level)
			{
				level = needExp.equNeo_Level;
			}
		}
		return Math.Min(level, maxEquLv);
	}

	/// <summary>
	/// Loads the two experience tables. The Base64 JSON answer holds "ref_EquNeo_GetExp" rows
	/// (rare_type, get_exp) and "ref_EquNeo_NeedExp" rows (equNeo_Level, need_exp); on a failed
	/// request the expected level stays the current one.
	/// </summary>
	IEnumerator LoadLevelUpTable()
	{
		string send_url = Define.Ins.serverPath + "page/EquipmentNeo/getLevelUpInfoEquipmentNeo.aspx";
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		getExpList = new List<ref_EquNeo_GetExp>();
		foreach (IDictionary data in (IList)reader["ref_EquNeo_GetExp"])
		{
			ref_EquNeo_GetExp getExp = new ref_EquNeo_GetExp();
			getExp.rare_type = Convert.ToInt32(data["rare_type"].ToString());
			getExp.get_exp = Convert.ToInt32(data["get_exp"].ToString());
			getExpList.Add(getExp);
		}

		needExpList = new List<ref_EquNeo_NeedExp>();
		foreach (IDictionary data in (IList)reader["ref_EquNeo_NeedExp"])
		{
			ref_EquNeo_NeedExp needExp = new ref_EquNeo_NeedExp();
			needExp.equNeo_Level = Convert.ToInt32(data["equNeo_Level"].ToString());
			needExp.need_exp = Convert.ToInt32(data["need_exp"].ToString());
			needExpList.Add(needExp);
		}
	}

	void Click_LvUpButton(GameObject go)
	{
		go.collider.enabled = false;
		cancel_Button.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		SceneManager.Ins.WaitSpr_On_Off(true);
		StartCoroutine(Co_Click_LvUpButton());
	}

	/// <summary>
	/// Sends the main equipment's uid and the offerings' uids, comma separated. The Base64 JSON
	/// answer's "data1" rows carry rt_type (1 done) and rt_desc; on success the inventory reloads
	/// the player's equipment and the popup closes.
	/// </summary>
	IEnumerator Co_Click_LvUpButton()
	{
		string send_url = Define.Ins.serverPath + "page/EquipmentNeo/levelUpEquipmentNeo.aspx";
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid);
		form.AddField("equipment_uid", mainEquNeo.equipment_uid);
		form.AddField("offering_uid", string.Join(",", offeringEquNeo_List.Select(r => r.equipment_uid.ToString()).ToArray()));

		WWW www = new WWW(send_url, form);
		yield return www;

		Model.Return_status Re_status = new Model.Return_status();
		if (www.error == null)
		{
			string serializeString = Common.Base64Decode(www.text);
			Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

			foreach (IDictionary data in (IList)reader["data1"])
			{
				Re_status.rt_type = Convert.ToInt32(data["rt_type"].ToString());
				Re_status.rt_desc = data["rt_desc"].ToString();
			}
		}

		if (Re_status.rt_type != 1)
		{
			SceneManager.Ins.WaitSpr_On_Off(false);
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EQUIPMENTNEO_LEVEL_UP_ERROR, null);
			lvUp_Button.collider.enabled = true;
			cancel_Button.collider.enabled = true;
			yield break;
		}

		// Reloading after a sale also fits here: the offerings are gone and the inventory goes back
		// to its normal mode.
		yield return StartCoroutine(equNeoUIManager.Init_AfterSell());

		SceneManager.Ins.WaitSpr_On_Off(false);
		Destroy(gameObject);
	}

	void Click_CancelButton(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		equNeoUIManager.EquNeo_Inven_Mode = State.EQUNEO_INVEN_MODE.NOMAL;
		offeringEquNeo_List.Clear();
		equNeoUIManager.SetOn_SellButton_WhenNomalMode();
		equNeoUIManager.Init_InvenPage(equNeoUIManager.nowPagenum);

		Destroy(gameObject);
	}
}
