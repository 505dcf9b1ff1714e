using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// Server data of the day tasks: today's quests and the missions with the player's counts, and how
/// many of each are done and waiting for their reward (the badges of the task buttons).
/// </summary>
public class DayTaskDataManager : MonoBehaviour
{
	/// <summary>
	/// The all-clear quest: done when every other quest of the day is done.
	/// </summary>
	private const int ALL_CLEAR_QUEST_ID = 821014;

	private static DayTaskDataManager instance = null;

	public static DayTaskDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(DayTaskDataManager)) as DayTaskDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_DayTaskDataManager");
				instance = go.AddComponent(typeof(DayTaskDataManager)) as DayTaskDataManager;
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

	public DayTaskManager dayTaskManager { get; set; }

	/// <summary>
	/// The main scene's task button and the day task popup's tab buttons, whose badges follow the
	/// counts below.
	/// </summary>
	public GameObject buttonTask;
	public GameObject buttonQuestInDayTask;
	public GameObject buttonMissionInDayTask;

	public List<player_dayTask_quest> playerDayTaskQuestList = new List<player_dayTask_quest>();
	public List<player_dayTask_mission> playerDayTaskMissionList = new List<player_dayTask_mission>();

	/// <summary>
	/// Quests (the all-clear quest left out) and missions that reached their target and whose
	/// reward is not taken.
	/// </summary>
	public int completeCountOfDayTaskQuest;
	public int completeCountOfDayTaskMission;

	/// <summary>
	/// Set by the day task popup once every quest but the all-clear one is done.
	/// </summary>
	public bool allDayTaskQuest;

	private IEnumerator SendDayTask(string aPage, string aIdField, int aId, Action<Dictionary<string, object>> aOnAnswer)
	{
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/DayTask/" + aPage;
		WWWForm form = new WWWForm();
		form.AddField("ax", encryptTime);
		form.AddField("pi", encrypt_player_uid);
		if (aIdField != null)
		{
			form.AddField(aIdField, Common.EncryptString_AES(aId.ToString(), sendTime));
		}

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		aOnAnswer(JsonReader.Deserialize<Dictionary<string, object>>(serializeString));
	}

	/// <summary>
	/// Loads today's quests with the player's counts.
	/// </summary>
	public IEnumerator GetDayTaskQuest()
	{
		yield return StartCoroutine(SendDayTask("getDayTaskQuest.aspx", null, 0, ReadDayTaskQuest));
	}

	private void ReadDayTaskQuest(Dictionary<string, object> aReader)
	{
		List<player_dayTask_quest> questList = new List<player_dayTask_quest>();
		foreach (IDictionary data in (IList)aReader["player_dayTask_quest"])
		{
			player_dayTask_quest pq = new player_dayTask_quest();
			pq.task_id = Convert.ToInt32(data["task_id"].ToString());
			pq.target_count = Convert.ToInt32(data["target_count"].ToString());
			pq.current_count = Convert.ToInt32(data["current_count"].ToString());
			pq.task_complete = Convert.ToInt32(data["task_complete"].ToString());
			questList.Add(pq);
		}
		playerDayTaskQuestList = questList;

		completeCountOfDayTaskQuest = playerDayTaskQuestList.Count(r => r.task_id != ALL_CLEAR_QUEST_ID
			&& r.current_count >= r.target_count && r.task_complete == 0);

		UpdateNoticeIcons();
	}

	/// <summary>
	/// Loads the missions with the player's counts.
	/// </summary>
	public IEnumerator GetDayTaskMission()
	{
		yield return StartCoroutine(SendDayTask("getDayTaskMission.aspx", null, 0, ReadDayTaskMission));
	}

	private void ReadDayTaskMission(Dictionary<string, object> aReader)
	{
		List<player_dayTask_mission> missionList = new List<player_dayTask_mission>();
		foreach (IDictionary data in (IList)aReader["player_dayTask_mission"])
		{
			player_dayTask_mission pm = new player_dayTask_mission();
			pm.mission_type = Convert.ToInt32(data["mission_type"].ToString());
			pm.mission_id = Convert.ToInt32(data["mission_id"].ToString());
			pm.target_count = Convert.ToInt32(data["target_count"].ToString());
			pm.current_count = Convert.ToInt32(data["current_count"].ToString());
			pm.mission_complete = Convert.ToInt32(data["mission_complete"].ToString());
			missionList.Add(pm);
		}
		playerDayTaskMissionList = missionList;

		completeCountOfDayTaskMission = playerDayTaskMissionList.Count(r => r.current_count >= r.target_count && r.mission_complete == 0);

		UpdateNoticeIcons();
	}

	/// <summary>
	/// Takes the reward of quest aTaskId (the server marks it taken and gives the reward); the
	/// quests are loaded again.
	/// </summary>
	public IEnumerator SetDayTaskQuest(int aTaskId)
	{
		yield return StartCoroutine(SendDayTask("setDayTaskQuest.aspx", "ti", aTaskId, ReadDayTaskQuest));
	}

	/// <summary>
	/// Takes the reward of mission aMissionId; the missions are loaded again.
	/// </summary>
	public IEnumerator SetDayTaskMission(int aMissionId)
	{
		yield return StartCoroutine(SendDayTask("setDayTaskMission.aspx", "mi", aMissionId, ReadDayTaskMission));
	}

	/// <summary>
	/// Past midnight the server starts the new day's quests (counts back to 0).
	/// </summary>
	public IEnumerator MidNightOverTodayQuest_Init()
	{
		yield return StartCoroutine(SendDayTask("midNightOverTodayQuestInit.aspx", null, 0, ReadDayTaskQuest));
	}

	/// <summary>
	/// The tab buttons' badges show whether something waits for its reward.
	/// </summary>
	private void UpdateNoticeIcons()
	{
		SetNoticeIcon(buttonQuestInDayTask, "PF_NoticeIcon", completeCountOfDayTaskQuest > 0);
		SetNoticeIcon(buttonMissionInDayTask, "PF_NoticeIcon", completeCountOfDayTaskMission > 0);
	}

	private void SetNoticeIcon(GameObject aButton, string aIconName, bool aOn)
	{
		if (aButton == null)
		{
			return;
		}

		Transform icon = aButton.transform.FindChild(aIconName);
		if (icon != null)
		{
			icon.gameObject.SetActive(aOn);
		}
	}
}
