/*
 * Holds the player's equipment list, a sort order and a card reference in one singleton that
 * survives scene loads. GetPlayerEquipmentNeoData posts the player uid to the server, decodes the
 * Base64 answer and parses its JSON. It then replaces the whole list with the rows built by
 * GetPlayerEquipmentNeoFromIList. The list changes only when that coroutine completes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;

/// <summary>
/// The player's equipment (worn or in the inventory) from the server, the inventory's sort order,
/// and the card last shown in the equipment screen.
/// </summary>
public class EquipmentDataManager : MonoBehaviour
{
	private static EquipmentDataManager instance = null;

	/// <summary>
	/// Returns the instance already in the scene, or creates one on a new GameObject named
	/// _EquipmentDataManager when none exists.
	/// </summary>
	public static EquipmentDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(EquipmentDataManager)) as EquipmentDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_EquipmentDataManager");
				instance = go.AddComponent(typeof(EquipmentDataManager)) as EquipmentDataManager;
			}

			return instance;
		}
	}

	void OnApplicationQuit()
	{
		// Cleared on quit so that no reference to the destroyed object is kept.
		instance = null;
	}

	void Awake()
	{
		// Kept across scene loads so that a list loaded in one scene is still there in the next.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Every piece of equipment of the player; card_reinforced is the card_uid of the card wearing
	/// it, 0 for one in the inventory.
	/// </summary>
	public List<player_equipmentNeo> playerEquipmentNeoList = new List<player_equipmentNeo>();

	public State.EQUIPMENTNEO_SORT_TYPE equipmentNeoListSortState;

	public player_card plCardAfterEquipment;

	/// <summary>
	/// Loads the player's equipment. On a network error the list keeps its rows.
	/// </summary>
	public IEnumerator GetPlayerEquipmentNeoData()
	{
		// The same send time is encrypted as send_time and is also passed in when encrypting the
		// player uid, so both fields depend on one moment.
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/EquipmentNeo/getPlayerEquipmentNeo.aspx";
		WWWForm form = new WWWForm();
		form.AddField("send_time", encryptTime);
		form.AddField("player_uid", encrypt_player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			yield break;
		}

		// The body is Base64 text wrapping JSON. The rows sit under player_equipmentNeo, and they
		// replace the list rather than being added to it.
		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		playerEquipmentNeoList = GetPlayerEquipmentNeoFromIList((IList)reader["player_equipmentNeo"]);
	}

	/// <summary>
	/// Equipment rows of a server answer, one per row.
	/// </summary>
	internal static List<player_equipmentNeo> GetPlayerEquipmentNeoFromIList(IList aList)
	{
		List<player_equipmentNeo> equipmentList = new List<player_equipmentNeo>();
		// Each row must hold every key read below. ToString followed by Convert.ToInt32 accepts a
		// value sent either as a number or as an integer string; a missing key or a non-integer
		// text throws. An empty list gives an empty result.
		foreach (IDictionary data in aList)
		{
			player_equipmentNeo pe = new player_equipmentNeo();
			pe.equipment_uid = Convert.ToInt32(data["equipment_uid"].ToString());
			pe.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			pe.equipment_id = Convert.ToInt32(data["equipment_id"].ToString());
			pe.equipment_type = Convert.ToInt32(data["equipment_type"].ToString());
			pe.attribute = Convert.ToInt32(data["attribute"].ToString());
			pe.rare_type = Convert.ToInt32(data["rare_type"].ToString());
			pe.main_effect_value = Convert.ToInt32(data["main_effect_value"].ToString());
			pe.main_effect_type = Convert.ToInt32(data["main_effect_type"].ToString());
			pe.main_effect_level = Convert.ToInt32(data["main_effect_level"].ToString());
			pe.main_effect_exp = Convert.ToInt32(data["main_effect_exp"].ToString());
			pe.sub_effect_grade = Convert.ToInt32(data["sub_effect_grade"].ToString());
			pe.sub_effect1 = Convert.ToInt32(data["sub_effect1"].ToString());
			pe.sub_effect1_level = Convert.ToInt32(data["sub_effect1_level"].ToString());
			pe.sub_effect2 = Convert.ToInt32(data["sub_effect2"].ToString());
			pe.sub_effect2_level = Convert.ToInt32(data["sub_effect2_level"].ToString());
			pe.sub_effect3 = Convert.ToInt32(data["sub_effect3"].ToString());
			pe.sub_effect3_level = Convert.ToInt32(data["sub_effect3_level"].ToString());
			pe.sub_effect4 = Convert.ToInt32(data["sub_effect4"].ToString());
			pe.sub_effect4_level = Convert.ToInt32(data["sub_effect4_level"].ToString());
			pe.sub_effect5 = Convert.ToInt32(data["sub_effect5"].ToString());
			pe.sub_effect5_level = Convert.ToInt32(data["sub_effect5_level"].ToString());
			pe.enhance_level = Convert.ToInt32(data["enhance_level"].ToString());
			pe.set_effect = Convert.ToInt32(data["set_effect"].ToString());
			pe.card_reinforced = Convert.ToInt32(data["card_reinforced"].ToString());
			equipmentList.Add(pe);
		}
		return equipmentList;
	}
}
