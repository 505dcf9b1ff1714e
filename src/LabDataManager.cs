using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;

/// <summary>
/// Server data of the lab scene: the labs the player cleared and the lab areas played, plus the
/// lab and area chosen, and how the player came back from a lab battle (ok, replay, next).
/// </summary>
public class LabDataManager : MonoBehaviour
{
	private static LabDataManager instance = null;

	public static LabDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(LabDataManager)) as LabDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_LabDataManager");
				instance = go.AddComponent(typeof(LabDataManager)) as LabDataManager;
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

	public List<player_lab> playerLabInfo = new List<player_lab>();
	public List<player_lab_area> playerLabAreaInfo = new List<player_lab_area>();

	/// <summary>
	/// The lab shown, and the open stage of it that the start button plays.
	/// </summary>
	public ref_lab labInfo;
	public ref_area sectorArea;

	/// <summary>
	/// Back from a lab battle: isOK with the lab played (selectLabID) and its area (lastLabArea);
	/// isReplay plays lastLabArea again, isNext plays nextLabArea.
	/// </summary>
	public bool isOK;
	public bool isReplay;
	public bool isNext;
	public int selectLabID;
	public ref_area lastLabArea;
	public ref_area nextLabArea;

	/// <summary>
	/// Loads the labs the player cleared and the lab areas the player played.
	/// </summary>
	public IEnumerator LoadLabDataFromWeb()
	{
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Lab/getPlayerLabData.aspx";
		WWWForm form = new WWWForm();
		form.AddField("ax", encryptTime);
		form.AddField("pi", encrypt_player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			SceneManager.Ins.FailToLoadData();
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		List<player_lab> labList = new List<player_lab>();
		foreach (IDictionary data in (IList)reader["player_lab"])
		{
			player_lab pl = new player_lab();
			pl.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			pl.lab_id = Convert.ToInt32(data["lab_id"].ToString());
			pl.lab_type = Convert.ToInt32(data["lab_type"].ToString());
			pl.final_reward_type = Convert.ToInt32(data["final_reward_type"].ToString());
			pl.get_date = Convert.ToDateTime(data["get_date"].ToString());
			labList.Add(pl);
		}

		List<player_lab_area> areaList = new List<player_lab_area>();
		foreach (IDictionary data in (IList)reader["player_lab_area"])
		{
			player_lab_area pla = new player_lab_area();
			pla.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			pla.lab_id = Convert.ToInt32(data["lab_id"].ToString());
			pla.area_id = Convert.ToInt32(data["area_id"].ToString());
			pla.reward1_type = Convert.ToInt32(data["reward1_type"].ToString());
			pla.reward2_type = Convert.ToInt32(data["reward2_type"].ToString());
			pla.reward3_type = Convert.ToInt32(data["reward3_type"].ToString());
			pla.reward4_type = Convert.ToInt32(data["reward4_type"].ToString());
			areaList.Add(pla);
		}

		playerLabInfo = labList;
		playerLabAreaInfo = areaList;
	}
}
