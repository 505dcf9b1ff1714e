using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using JsonFx.Json;

/// <summary>
/// Persistent singleton holding the reference data the game reads everywhere (cards, skills,
/// areas, shop, gacha...), loaded once at start from the local database's ref_init_data, plus a
/// few flags shared between scenes.
/// </summary>
public class InitGameManager : MonoBehaviour
{
	static InitGameManager instance = null;

	/// <summary>
	/// Reuses an instance already in the scene, otherwise creates one on a new object.
	/// </summary>
	public static InitGameManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(InitGameManager)) as InitGameManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_InitGameManager");
				instance = go.AddComponent(typeof(InitGameManager)) as InitGameManager;
			}

			return instance;
		}
	}

	/// <summary>
	/// False while a screen must not be left with the back key (a battle being set up, an enhance
	/// request running).
	/// </summary>
	public bool backKeyWork = true;

	/// <summary>
	/// Set by LoadAssetManager once every asset bundle of the start has been loaded.
	/// </summary>
	public bool isAssetBundleLoad = false;

	/// <summary>
	/// In-app notices from the server; the first one is shown while its endDate has not passed.
	/// </summary>
	public List<Model.bl_inApp_notice> data_bl_inApp_notice = new List<Model.bl_inApp_notice>();

	// Reference data. Each list is null until GetInitRefData (or a LocalDatabaseAccess loader for
	// the lists it reads from their own tables) has filled it.
	public List<Model.ref_card> data_ref_card_list;
	public List<Model.ref_card_mix> data_ref_card_mix;
	public List<Model.ref_card_profile> data_ref_card_profile_list;
	public List<Model.ref_cardCollection_Card> data_ref_cardCollection_Card;
	public List<Model.ref_cardCollection_Story> data_ref_cardCollection_Story;
	public List<Model.ref_cardcollection_complete> data_ref_cardCollection_cardcomplete;
	public List<Model.ref_cardcollection_complete> data_ref_cardCollection_storycomplete;
	public List<Model.ref_skill> data_ref_skill;
	public List<Model.ref_leaderskill> data_ref_leaderskill;
	public List<Model.ref_enhanceprice> data_Ref_enhancePrice;
	public List<Model.ref_enhanceproba> data_Ref_enhanceProbability;
	public List<Model.ref_evolutionprice> data_Ref_evolutionPrice;
	public List<Model.ref_awakeprice> ref_awakepriceList;
	public List<Model.ref_awake_point> ref_awake_pointList;
	public List<Model.ref_area> data_ref_area_list;
	public List<Model.ref_stage> data_ref_stage_list;
	public List<Model.ref_fortress> data_ref_fortress_list;
	public List<Model.ref_field> data_ref_field_list;
	public List<Model.data_ref_stage_equipment_info> data_ref_stage_equipment_info;
	public List<Model.ref_reward_add> data_ref_reward_add;
	public List<Model.ref_reward_stage> data_ref_reward_stage;
	public List<Model.ref_quest> data_ref_quest_list;
	public List<Model.ref_dialogue> data_ref_dialogue_list;
	public List<Model.ref_dialogueContent> data_ref_dialogueContent_list;
	public List<Model.ref_tutorial> data_ref_tutorial_list;
	public List<Model.ref_tutorial_dialogue> data_ref_tutorial_dialogue_list;
	public List<Model.ref_messenger_neo> refMessengerNeoList;
	public List<Model.ref_operator> data_ref_operator;
	public List<Model.ref_no_good_word> data_ref_no_good_word;
	public List<Model.ref_user_data> data_ref_user_data_list;
	public List<Model.ref_vip_benefit> data_ref_vip_benefit;
	public List<Model.ref_vip_bonusbox> data_ref_vip_bonusbox;
	public List<Model.ref_shop> data_ref_shop;
	public List<Model.ref_gacha> data_ref_gacha;
	public List<Model.ref_mc> data_ref_mc;
	public List<Model.ref_summongacha_memory> ref_summongacha_memory;
	public List<Model.ref_lab> data_ref_lab_list;
	public List<Model.ref_recipe> data_ref_recipe;
	public List<Model.ref_recipe_condition> data_ref_recipe_condition;
	public List<Model.ref_dayTask_quest> data_ref_dayTask_quest;
	public List<Model.ref_dayTask_mission> data_ref_dayTask_mission;
	public List<Model.ref_event_attendance> data_ref_event_attendance;
	public List<Model.ref_event_dungeon> data_ref_event_dungeon_list;
	public List<Model.ref_pvptier> data_ref_pvptier;
	public List<Model.ref_equipmentNeo> data_ref_equipmentNeo_list;
	public List<Model.ref_equipmentNeo_enhance> data_ref_equipmentNeo_enhance_list;
	public List<Model.ref_equipmentNeo_set_effect> data_ref_equipmentNeo_set_effect;
	public List<Model.ref_equipmentNeo_sub_effect> data_ref_equipmentNeo_sub_effect;
	public List<Model.ref_equipmentNeoSell> data_ref_equipmentNeoSell;
	public List<Model.ref_EquNeo_LevelEffect> data_ref_EquNeo_LevelEffect;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnApplicationQuit()
	{
		// Clearing the reference on quit stops the getter from creating a new object during
		// shutdown.
		instance = null;
	}

	/// <summary>
	/// Fills the reference lists from the JSON that LocalDatabaseAccess.LoadRefInitData decrypted
	/// from ref_init_data. The JSON is one object with a key per table (for example "ref_card"),
	/// each holding an array of rows; a row's keys are the field names of the Model class, an
	/// array field is a JSON array and a field of a Model type (ref_skill.skillLevelInfo) a
	/// nested row. A key that is absent leaves its list as it was. Everything is filled before the
	/// first yield, so the lists are ready as soon as the coroutine has been started.
	/// </summary>
	public IEnumerator GetInitRefData(string serializeString)
	{
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		FillList(reader, "ref_card", ref data_ref_card_list);
		FillList(reader, "ref_card_mix", ref data_ref_card_mix);
		FillList(reader, "ref_card_profile", ref data_ref_card_profile_list);
		FillList(reader, "ref_cardCollection_Card", ref data_ref_cardCollection_Card);
		FillList(reader, "ref_cardCollection_Story", ref data_ref_cardCollection_Story);
		FillList(reader, "ref_cardCollection_cardcomplete", ref data_ref_cardCollection_cardcomplete);
		FillList(reader, "ref_cardCollection_storycomplete", ref data_ref_cardCollection_storycomplete);
		FillList(reader, "ref_skill", ref data_ref_skill);
		FillList(reader, "ref_leaderskill", ref data_ref_leaderskill);
		FillList(reader, "ref_enhanceprice", ref data_Ref_enhancePrice);
		FillList(reader, "ref_enhanceproba", ref data_Ref_enhanceProbability);
		FillList(reader, "ref_evolutionprice", ref data_Ref_evolutionPrice);
		FillList(reader, "ref_awakeprice", ref ref_awakepriceList);
		FillList(reader, "ref_awake_point", ref ref_awake_pointList);
		FillList(reader, "ref_area", ref data_ref_area_list);
		FillList(reader, "ref_stage", ref data_ref_stage_list);
		FillList(reader, "ref_fortress", ref data_ref_fortress_list);
		FillList(reader, "ref_field", ref data_ref_field_list);
		FillList(reader, "ref_stage_equipment_info", ref data_ref_stage_equipment_info);
		FillList(reader, "ref_reward_add", ref data_ref_reward_add);
		FillList(reader, "ref_reward_stage", ref data_ref_reward_stage);
		FillList(reader, "ref_quest", ref data_ref_quest_list);
		FillList(reader, "ref_dialogue", ref data_ref_dialogue_list);
		FillList(reader, "ref_dialogueContent", ref data_ref_dialogueContent_list);
		FillList(reader, "ref_tutorial", ref data_ref_tutorial_list);
		FillList(reader, "ref_tutorial_dialogue", ref data_ref_tutorial_dialogue_list);
		FillList(reader, "ref_messenger_neo", ref refMessengerNeoList);
		FillList(reader, "ref_operator", ref data_ref_operator);
		FillList(reader, "ref_no_good_word", ref data_ref_no_good_word);
		FillList(reader, "ref_user_data", ref data_ref_user_data_list);
		FillList(reader, "ref_vip_benefit", ref data_ref_vip_benefit);
		FillList(reader, "ref_vip_bonusbox", ref data_ref_vip_bonusbox);
		FillList(reader, "ref_shop", ref data_ref_shop);
		FillList(reader, "ref_gacha", ref data_ref_gacha);
		FillList(reader, "ref_mc", ref data_ref_mc);
		FillList(reader, "ref_summongacha_memory", ref ref_summongacha_memory);
		FillList(reader, "ref_lab", ref data_ref_lab_list);
		FillList(reader, "ref_recipe", ref data_ref_recipe);
		FillList(reader, "ref_recipe_condition", ref data_ref_recipe_condition);
		FillList(reader, "ref_dayTask_quest", ref data_ref_dayTask_quest);
		FillList(reader, "ref_dayTask_mission", ref data_ref_dayTask_mission);
		FillList(reader, "ref_event_attendance", ref data_ref_event_attendance);
		FillList(reader, "ref_event_dungeon", ref data_ref_event_dungeon_list);
		FillList(reader, "ref_pvptier", ref data_ref_pvptier);
		FillList(reader, "ref_equipmentNeo", ref data_ref_equipmentNeo_list);
		FillList(reader, "ref_equipmentNeo_enhance", ref data_ref_equipmentNeo_enhance_list);
		FillList(reader, "ref_equipmentNeo_set_effect", ref data_ref_equipmentNeo_set_effect);
		FillList(reader, "ref_equipmentNeo_sub_effect", ref data_ref_equipmentNeo_sub_effect);
		FillList(reader, "ref_equipmentNeoSell", ref data_ref_equipmentNeoSell);
		FillList(reader, "ref_EquNeo_LevelEffect", ref data_ref_EquNeo_LevelEffect);

		yield return null;
	}

	/// <summary>
	/// Reloads the in-app notices from the server. The answer is Base64 text holding JSON with a
	/// "bl_inApp_notice" array; on a network error the previous list stays.
	/// </summary>
	public IEnumerator GetInAppNotice()
	{
		string send_url = Define.Ins.serverPath + "page/Main/getInAppNoticeInfo.aspx";

		WWW www = new WWW(send_url);
		yield return www;

		if (www.error != null)
		{
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		IList noticeData = (IList)reader["bl_inApp_notice"];

		List<Model.bl_inApp_notice> noticeList = new List<Model.bl_inApp_notice>();
		foreach (IDictionary data in noticeData)
		{
			Model.bl_inApp_notice notice = new Model.bl_inApp_notice();
			notice.notice_no = Convert.ToInt32(data["notice_no"].ToString());
			notice.content = data["content"].ToString();
			notice.startDate = Convert.ToDateTime(data["startDate"].ToString());
			notice.endDate = Convert.ToDateTime(data["endDate"].ToString());
			noticeList.Add(notice);
		}

		data_bl_inApp_notice = noticeList;
	}

	/// <summary>
	/// Replaces aList with the rows under aKey, when the JSON has that key.
	/// </summary>
	private static void FillList<T>(Dictionary<string, object> aReader, string aKey, ref List<T> aList)
	{
		if (!aReader.ContainsKey(aKey))
		{
			return;
		}

		List<T> rows = new List<T>();
		foreach (IDictionary data in (IList)aReader[aKey])
		{
			rows.Add((T)ReadRow(typeof(T), data));
		}
		aList = rows;
	}

	/// <summary>
	/// A new object of aType (through its constructor, so its default arrays are made) with each
	/// public field that the row names set from the row.
	/// </summary>
	private static object ReadRow(Type aType, IDictionary aData)
	{
		object row = Activator.CreateInstance(aType);
		foreach (FieldInfo field in aType.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (aData.Contains(field.Name) && aData[field.Name] != null)
			{
				field.SetValue(row, ReadValue(field.FieldType, aData[field.Name]));
			}
		}
		return row;
	}

	private static object ReadValue(Type aType, object aValue)
	{
		if (aType.IsArray)
		{
			IList items = (IList)aValue;
			Type elementType = aType.GetElementType();
			Array array = Array.CreateInstance(elementType, items.Count);
			for (int i = 0; i < items.Count; i++)
			{
				array.SetValue(ReadValue(elementType, items[i]), i);
			}
			return array;
		}
		if (aType == typeof(string))
		{
			return aValue.ToString();
		}
		if (aType == typeof(DateTime))
		{
			return Convert.ToDateTime(aValue.ToString());
		}
		if (aType.IsEnum)
		{
			return Enum.ToObject(aType, Convert.ToInt32(aValue.ToString()));
		}
		if (aType.IsPrimitive)
		{
			return Convert.ChangeType(aValue.ToString(), aType);
		}
		return ReadRow(aType, (IDictionary)aValue);
	}
}
