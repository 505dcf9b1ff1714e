/*
 * Loads event data from the server into public fields of one instance that survives scene loads,
 * for other code to read. Each request encrypts the current UTC time and, with that same time, the
 * player uid, posts them as "st" and "pu", and reads a Base64 JSON answer with JsonFx.
 * Get_Event_Info fills the two lists that Event_N_Icon_OnOffCheck later reads, so the check shows
 * the last successful load. The attendance and dungeon loads keep the last row of their arrays.
 * SetGOSCoupon maps the server's return code to a message.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// Server data of the events: the event quests and the player's progress on them, the daily
/// attendance, the event dungeon's pieces, and coupons.
/// </summary>
public class EventDataManager : MonoBehaviour
{
	/// <summary>
	/// Cached by Ins; filled on first access, either from the scene or by creating a new object.
	/// </summary>
	private static EventDataManager instance = null;

	public static EventDataManager Ins
	{
		get
		{
			// An instance already in the scene is reused before any new one is made, so a manager
			// placed in a scene is the one returned.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(EventDataManager)) as EventDataManager;
			}

			if (instance == null)
			{
				// Made only when no instance exists; its Awake then keeps it across scene loads.
				GameObject go = new GameObject("_EventDataManager");
				instance = go.AddComponent(typeof(EventDataManager)) as EventDataManager;
			}

			return instance;
		}
	}

	/// <summary>
	/// Drops the cached reference on quit; a later Ins call searches or creates again.
	/// </summary>
	void OnApplicationQuit()
	{
		instance = null;
	}

	void Awake()
	{
		// Keeps the loaded lists and flags alive when scenes change.
		DontDestroyOnLoad(gameObject);
	}

	public List<ref_event> ref_event_list = new List<ref_event>();
	public List<player_event> player_event_list = new List<player_event>();

	/// <summary>
	/// On when an event quest is complete and its reward not yet received.
	/// </summary>
	public bool event_NIcon_OnOff = false;

	/// <summary>
	/// Set once an event or package popup has opened by itself in the main scene this session.
	/// </summary>
	public bool viewFirsi_EventPopup = false;

	/// <summary>
	/// The attendance board opens by itself on the first main scene of the session, then once a
	/// day (loginTime is when attendance was last checked).
	/// </summary>
	public bool isShowOfAttendance = true;
	/// <summary>
	/// Local time of the last successful attendance check, set at the end of GetEventAttendance.
	/// </summary>
	public DateTime loginTime;
	public player_event_attendance player_event_attendance = new player_event_attendance();
	public Return_status eventAttendanceReturn = new Return_status();

	public player_event_dungeon player_event_dungeon = new player_event_dungeon();

	/// <summary>
	/// Loads the event quests and the player's progress on them.
	/// </summary>
	public IEnumerator Get_Event_Info()
	{
		// One UtcNow value is used for "st" and as the key time for the uid. Calling UtcNow twice
		// could give two different instants for the same request.
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Event/getEventInfo.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		// On a failed request both lists keep their previous contents.
		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		// Rows go into local lists that are assigned together at the end. If a row fails to parse,
		// the exception stops the coroutine and the old lists stay in place.
		List<ref_event> refList = new List<ref_event>();
		foreach (IDictionary data in (IList)reader["ref_event"])
		{
			ref_event re = new ref_event();
			re.event_quest_id = Convert.ToInt32(data["event_quest_id"].ToString());
			re.event_name = data["event_name"].ToString();
			re.event_id = Convert.ToInt32(data["event_id"].ToString());
			re.reward1 = Convert.ToInt32(data["reward1"].ToString());
			re.reward1_count = Convert.ToInt32(data["reward1_count"].ToString());
			re.reward2 = Convert.ToInt32(data["reward2"].ToString());
			re.reward2_count = Convert.ToInt32(data["reward2_count"].ToString());
			re.reward3 = Convert.ToInt32(data["reward3"].ToString());
			re.reward3_count = Convert.ToInt32(data["reward3_count"].ToString());
			re.reward4 = Convert.ToInt32(data["reward4"].ToString());
			re.reward4_count = Convert.ToInt32(data["reward4_count"].ToString());
			// Convert.ToDateTime parses with the current culture, so the server's date format has
			// to match it.
			re.open_time = Convert.ToDateTime(data["open_time"].ToString());
			re.close_time = Convert.ToDateTime(data["close_time"].ToString());
			re.ribbon = Convert.ToInt32(data["ribbon"].ToString());
			re.view_rank = Convert.ToInt32(data["view_rank"].ToString());
			refList.Add(re);
		}

		List<player_event> playerList = new List<player_event>();
		foreach (IDictionary data in (IList)reader["player_event"])
		{
			player_event pe = new player_event();
			pe.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			pe.event_quest_id = Convert.ToInt32(data["event_quest_id"].ToString());
			pe.event_id = Convert.ToInt32(data["event_id"].ToString());
			pe.target_count = Convert.ToInt32(data["target_count"].ToString());
			pe.complete_event = Convert.ToInt32(data["complete_event"].ToString());
			pe.complete_time = Convert.ToDateTime(data["complete_time"].ToString());
			pe.receive_reward = Convert.ToInt32(data["receive_reward"].ToString());
			playerList.Add(pe);
		}

		// Both lists are replaced at once, after the two loops finish.
		ref_event_list = refList;
		player_event_list = playerList;
	}

	/// <summary>
	/// Sets event_NIcon_OnOff: on when a quest of a running event is complete and its reward not
	/// received yet.
	/// </summary>
	public void Event_N_Icon_OnOffCheck()
	{
		// Local time is compared against open_time and close_time, and the window is half-open.
		// For example, a quest with complete_event 1 and receive_reward 0 whose event runs from
		// yesterday to tomorrow turns the icon on. At exactly close_time the same quest no longer
		// counts.
		DateTime now = DateTime.Now;
		// A progress row with no matching event row, or whose event is not running, never turns
		// the icon on.
		event_NIcon_OnOff = player_event_list.Any(pe => pe.complete_event == 1 && pe.receive_reward == 0
			&& ref_event_list.Any(re => re.event_quest_id == pe.event_quest_id && re.open_time <= now && now < re.close_time));
	}

	/// <summary>
	/// Checks today's attendance on the server. eventAttendanceReturn.rt_type 1 means today's
	/// attendance was just counted (the board is then shown); player_event_attendance holds the
	/// days counted this month.
	/// </summary>
	public IEnumerator GetEventAttendance()
	{
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Event/getEventAttendance.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			// Reset on failure so a caller does not read rt_type from an earlier call.
			eventAttendanceReturn = new Return_status();
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		eventAttendanceReturn = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);

		// Each row replaces the field, so only the last row is kept. With no rows, the previous
		// object stays.
		foreach (IDictionary data in (IList)reader["player_event_attendance"])
		{
			player_event_attendance pea = new player_event_attendance();
			pea.due_date = Convert.ToDateTime(data["due_date"].ToString());
			pea.attendance_count = Convert.ToInt32(data["attendance_count"].ToString());
			player_event_attendance = pea;
		}

		// Set only after a successful answer, so a failed check leaves the previous time.
		loginTime = DateTime.Now;
	}

	/// <summary>
	/// Loads the player's progress in the event dungeon (pieces gathered).
	/// </summary>
	public IEnumerator GetEventDungeon()
	{
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Event/getEventDungeon.aspx";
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

		// As with attendance, the last row wins, and an empty array keeps the previous progress.
		foreach (IDictionary data in (IList)reader["player_event_dungeon"])
		{
			player_event_dungeon ped = new player_event_dungeon();
			ped.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			ped.dungeon_type = Convert.ToInt32(data["dungeon_type"].ToString());
			ped.final_reward_id = Convert.ToInt32(data["final_reward_id"].ToString());
			ped.target_count = Convert.ToInt32(data["target_count"].ToString());
			ped.current_count = Convert.ToInt32(data["current_count"].ToString());
			ped.startDate = Convert.ToDateTime(data["startDate"].ToString());
			player_event_dungeon = ped;
		}
	}

	/// <summary>
	/// Uses a coupon code: the server puts its reward in the station (rt 1) and the coupon popup
	/// aCouponPopup closes; otherwise the reason is shown and the popup stays.
	/// </summary>
	public IEnumerator SetGOSCoupon(string aCouponCode, GameObject aCouponPopup)
	{
		// The wait sprite stays on only during the request. It is turned off before the error
		// check, so both paths clear it.
		SceneManager.Ins.WaitSpr_On_Off(true);

		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		// The coupon code is encrypted with the same sendTime as the uid and is posted as "cc".
		string encrypt_coupon = Common.EncryptString_AES(aCouponCode, sendTime);

		string send_url = Define.Ins.serverPath + "page/Event/setGOSCoupon.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);
		form.AddField("cc", encrypt_coupon);

		WWW www = new WWW(send_url, form);
		yield return www;

		SceneManager.Ins.WaitSpr_On_Off(false);

		// On a failed request nothing is shown and the coupon popup stays open.
		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		Return_status returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);

		// Only rt_type 1 closes the coupon popup. Each known negative code shows its own message,
		// and any other value, including 0, shows the not-valid message.
		switch (returnStatus.rt_type)
		{
		case 1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EVENT_COUPON_GET_REWARD, null);
			// The popup is destroyed only if one was passed, so a null aCouponPopup still gets the
			// reward message.
			if (aCouponPopup != null)
			{
				Destroy(aCouponPopup);
			}
			break;
		case -1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EVENT_COUPON_ALREADY_USED, null);
			break;
		case -2:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EVENT_COUPON_ALREADY_USED2, null);
			break;
		case -3:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EVENT_COUPON_GOT, null);
			break;
		case -4:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EVENT_COUPON_NO_SEASON, null);
			break;
		case -5:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EVENT_COUPON_ON_LEVEL_TEN, null);
			break;
		case -6:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EVENT_COUPON_STATION_NO_SPACE, null);
			break;
		default:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EVENT_COUPON_NOT_VALID, null);
			break;
		}
	}
}
