using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// Operator data: the operators' reference rows (from the server, and the comments and dialogues
/// from the local database), the player's operators and the main one, and the notices of missions
/// the player just achieved, which the main operator announces.
/// </summary>
public class OperatorDataManager : MonoBehaviour
{
	/// <summary>
	/// What the operator scene opens on: the first choice of an operator, the costume (operator)
	/// choice, or the detail of an operator just unlocked (unlockOperator).
	/// </summary>
	public enum PLAYER_OPERATOR_STATE
	{
		FIRST_OPERATOR_SELECT = 0,
		OPERATOR_COSTUME_SELECT = 1,
		OPERATOR_UNLOCK = 2,
	}

	/// <summary>
	/// The mission notice popup's prefab, under Resources.
	/// </summary>
	private const string OPERATOR_NOTICE_POPUP_PATH = "Prefab/Operator/PF_OperatorNoticePopup";

	private static OperatorDataManager instance = null;

	public static OperatorDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(OperatorDataManager)) as OperatorDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_OperatorDataManager");
				instance = go.AddComponent(typeof(OperatorDataManager)) as OperatorDataManager;
			}

			return instance;
		}
	}

	void OnApplicationQuit()
	{
		instance = null;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public bool isFirstDataLoad = false;
	public PLAYER_OPERATOR_STATE playerOperatorState;

	public List<ref_operator_info> refOperatorInfo = new List<ref_operator_info>();
	public List<ref_operator_skill> refOperatorActiveSkill = new List<ref_operator_skill>();
	public List<ref_operator_skill> refOperatorPassiveSkill = new List<ref_operator_skill>();
	public List<ref_operator_needexp> refOperatorNeedExp = new List<ref_operator_needexp>();

	/// <summary>
	/// The rows LocalDatabaseAccess reads from the local database.
	/// </summary>
	public List<ref_operator_comment> initRefOperatorComment;
	public List<ref_operator_main_dialogue> initRefOperatorMainDialogue;
	public List<ref_operator_messenger_dialogue> initRefOperatorMessengerDialogue;
	public List<ref_operator_dialogue_state> initRefOperatorDialogueState;

	public List<ref_operator_comment> refOperatorComment
	{
		get { return initRefOperatorComment; }
	}

	public List<ref_operator_main_dialogue> refOperatorMainDialogue
	{
		get { return initRefOperatorMainDialogue; }
	}

	private List<player_operator> _playerOperator = new List<player_operator>();

	/// <summary>
	/// The player's operators. The main one (mainOperator) and the panel the operator scene opens
	/// on follow the list given: the first choice while none is chosen, else the detail of the
	/// operator just unlocked (unlockOperator) or the costume choice.
	/// </summary>
	public List<player_operator> playerOperator
	{
		get { return _playerOperator; }
		set
		{
			_playerOperator = value;
			mainOperator = value.SingleOrDefault(x => x.is_select == 1);
			if (mainOperator == null)
			{
				playerOperatorState = PLAYER_OPERATOR_STATE.FIRST_OPERATOR_SELECT;
			}
			else if (unlockOperator != null)
			{
				playerOperatorState = PLAYER_OPERATOR_STATE.OPERATOR_UNLOCK;
			}
			else
			{
				playerOperatorState = PLAYER_OPERATOR_STATE.OPERATOR_COSTUME_SELECT;
			}
		}
	}

	public player_operator mainOperator;
	public player_operator unlockOperator;

	private bool isNoticeLoading = false;

	/// <summary>
	/// Loads the operators' comments and dialogues from the local database when not yet read, and
	/// from the server the reference rows, the player's operators and which panel the operator
	/// scene opens on. isFirstDataLoad is set only when all of it arrived.
	/// </summary>
	public IEnumerator CoLoadOperatorFirstData()
	{
		if (initRefOperatorComment == null || initRefOperatorMainDialogue == null)
		{
			yield return StartCoroutine(LocalDatabaseAccess.Ins.GetOperatorComment());
		}
		if (initRefOperatorMessengerDialogue == null || initRefOperatorDialogueState == null)
		{
			yield return StartCoroutine(LocalDatabaseAccess.Ins.GetOperatorMessengerDialogueInfo());
		}

		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Operator/operatorFirstDataLoad.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		List<ref_operator_info> infoList = new List<ref_operator_info>();
		foreach (IDictionary data in (IList)reader["ref_operator_info"])
		{
			ref_operator_info roi = new ref_operator_info();
			roi.operator_id = Convert.ToInt32(data["operator_id"].ToString());
			roi.origin_id = Convert.ToInt32(data["origin_id"].ToString());
			roi.operator_name = data["operator_name"].ToString();
			roi.image_id = Convert.ToInt32(data["image_id"].ToString());
			roi.price = Convert.ToInt32(data["price"].ToString());
			roi.start_likability = Convert.ToInt32(data["start_likability"].ToString());
			roi.active_skill_id = Convert.ToInt32(data["active_skill_id"].ToString());
			roi.passive_skill_id = Convert.ToInt32(data["passive_skill_id"].ToString());
			roi.planet = data["planet"].ToString();
			roi.age = Convert.ToInt32(data["age"].ToString());
			roi.height = Convert.ToInt32(data["height"].ToString());
			roi.history = data["history"].ToString();
			infoList.Add(roi);
		}

		List<ref_operator_skill> activeSkillList = ReadOperatorSkill((IList)reader["ref_operator_active_skill"]);
		List<ref_operator_skill> passiveSkillList = ReadOperatorSkill((IList)reader["ref_operator_passive_skill"]);

		List<ref_operator_needexp> needExpList = new List<ref_operator_needexp>();
		foreach (IDictionary data in (IList)reader["ref_operator_needexp"])
		{
			ref_operator_needexp rne = new ref_operator_needexp();
			rne.operator_level = Convert.ToInt32(data["operator_level"].ToString());
			rne.need_exp = Convert.ToInt32(data["need_exp"].ToString());
			needExpList.Add(rne);
		}

		List<player_operator> playerOperatorList = new List<player_operator>();
		foreach (IDictionary data in (IList)reader["player_operator"])
		{
			player_operator po = new player_operator();
			po.operator_uid = Convert.ToInt32(data["operator_uid"].ToString());
			po.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			po.operator_id = Convert.ToInt32(data["operator_id"].ToString());
			po.origin_id = Convert.ToInt32(data["origin_id"].ToString());
			po.operator_likability = Convert.ToInt32(data["operator_likability"].ToString());
			po.operator_level = Convert.ToInt32(data["operator_level"].ToString());
			po.operator_exp = Convert.ToInt32(data["operator_exp"].ToString());
			po.skill_use_time = Convert.ToDateTime(data["skill_use_time"].ToString());
			po.cool_time_remain = Convert.ToInt32(data["cool_time_remain"].ToString());
			po.is_lock = Convert.ToInt32(data["is_lock"].ToString());
			po.unlock_level = Convert.ToInt32(data["unlock_level"].ToString());
			po.is_select = Convert.ToInt32(data["is_select"].ToString());
			po.is_main_slot_in = Convert.ToInt32(data["is_main_slot_in"].ToString());
			playerOperatorList.Add(po);
		}

		// RT: rt 0 no operator chosen yet, 1 operators chosen, 2 one was just unlocked
		// (unlock_operator_uid).
		IDictionary rtData = ((IList)reader["RT"])[0] as IDictionary;
		int rt = Convert.ToInt32(rtData["rt"].ToString());

		refOperatorInfo = infoList;
		refOperatorActiveSkill = activeSkillList;
		refOperatorPassiveSkill = passiveSkillList;
		refOperatorNeedExp = needExpList;
		unlockOperator = null;

		if (rt == 2)
		{
			int unlockOperatorUid = Convert.ToInt32(rtData["unlock_operator_uid"].ToString());
			unlockOperator = playerOperatorList.SingleOrDefault(x => x.operator_uid == unlockOperatorUid);
		}

		playerOperator = playerOperatorList;
		isFirstDataLoad = true;
	}

	private static List<ref_operator_skill> ReadOperatorSkill(IList aList)
	{
		List<ref_operator_skill> skillList = new List<ref_operator_skill>();
		foreach (IDictionary data in aList)
		{
			ref_operator_skill ros = new ref_operator_skill();
			ros.skill_id = Convert.ToInt32(data["skill_id"].ToString());
			ros.skill_level = Convert.ToInt32(data["skill_level"].ToString());
			ros.skill_max_level = Convert.ToInt32(data["skill_max_level"].ToString());
			ros.skill_name = data["skill_name"].ToString();
			ros.explanation = data["explanation"].ToString();
			ros.value1 = Convert.ToInt32(data["value1"].ToString());
			ros.value2 = Convert.ToInt32(data["value2"].ToString());
			ros.cool_time = Convert.ToInt32(data["cool_time"].ToString());
			ros.target_item = Convert.ToInt32(data["target_item"].ToString());
			skillList.Add(ros);
		}
		return skillList;
	}

	/// <summary>
	/// Asks the server for the missions achieved and not yet announced; when there are some, the
	/// main operator announces them one by one in a popup (aLoadMainPage: the main scene, when
	/// called from it).
	/// </summary>
	public void OperatorNoticePopup(csLoadMainPage aLoadMainPage)
	{
		if (isNoticeLoading)
		{
			return;
		}

		StartCoroutine(CoOperatorNoticePopup(aLoadMainPage));
	}

	private IEnumerator CoOperatorNoticePopup(csLoadMainPage aLoadMainPage)
	{
		isNoticeLoading = true;

		if (!isFirstDataLoad)
		{
			yield return StartCoroutine(CoLoadOperatorFirstData());
		}

		if (mainOperator == null || refOperatorComment == null)
		{
			isNoticeLoading = false;
			yield break;
		}

		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Operator/getOperatorRecordMission.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		isNoticeLoading = false;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		List<player_operator_record_mission> noticeList = new List<player_operator_record_mission>();
		foreach (IDictionary data in (IList)reader["player_operator_record_mission"])
		{
			player_operator_record_mission porm = new player_operator_record_mission();
			porm.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			porm.mission_id = Convert.ToInt32(data["mission_id"].ToString());
			porm.mission_name = data["mission_name"].ToString();
			porm.mission_type = Convert.ToInt32(data["mission_type"].ToString());
			porm.complete_time = Convert.ToDateTime(data["complete_time"].ToString());
			porm.is_show = Convert.ToInt32(data["is_show"].ToString());
			if (porm.is_show == 0)
			{
				noticeList.Add(porm);
			}
		}

		if (noticeList.Count == 0)
		{
			yield break;
		}

		GameObject noticePopup = Instantiate(Resources.Load(OPERATOR_NOTICE_POPUP_PATH) as GameObject) as GameObject;
		noticePopup.transform.parent = SceneManager.Ins.topPanel.transform;
		noticePopup.transform.localPosition = Vector3.zero;
		noticePopup.transform.localScale = Vector3.one;
		noticePopup.AddComponent<OperatorNoticePopup>().Init(noticeList, aLoadMainPage);
	}
}
