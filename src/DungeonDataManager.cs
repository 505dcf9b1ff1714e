/*
 * Keeps dungeon state that has to survive scene changes, and exchanges mine play counts with the
 * server. One component is reached through Ins, which finds an existing one in the scene or
 * creates a host object, and Awake marks that object to persist across scene loads. GetShovel and
 * GetOpenRank are fixed lookup tables that return 0 for any ID they do not list. GetMinePlayData
 * and SetMinePlayData are coroutines that both rebuild the shared playerMineInfo list from the
 * server reply, so callers should yield on them before reading the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Model;
using JsonFx.Json;

public class DungeonDataManager : MonoBehaviour
{
	private static DungeonDataManager instance = null;
	/// <summary>
	/// A component already in the scene is used first. Only when none exists is a new GameObject
	/// built, and its Awake then keeps it alive across scene loads.
	/// </summary>
	public static DungeonDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(DungeonDataManager)) as DungeonDataManager;
			}
			if (instance == null)
			{
				GameObject container = new GameObject("_DungeonDataManager");
				instance = container.AddComponent(typeof(DungeonDataManager)) as DungeonDataManager;
			} 
			return instance;
		}
	}
	
	public int selectDungeonID {set; get;}//中核のダンジョンで選択したダンジョンのID
	public ref_area lastDungeonArea {set; get;} //最後に遊んだエリア
	public State.DUNGEON_TYPE dungeontype {set; get;}

	/// <summary>
	/// Both mine coroutines empty this list before their request, so it stays empty if the request
	/// fails.
	/// </summary>
	public List<player_mine> playerMineInfo {set; get;} //採掘ポイント情報

	//シャベルの本数
	public int GetShovel(int questID)
	{
		int count = 0;
		// The count depends on the quest and the VIP level. For example, quest 352213 at VIP 4
		// falls in the 3–6 group and gives 5. An unlisted quest, or a VIP level outside 0–10,
		// leaves count at 0.
		switch(questID)
		{
		case 352211: //海底鉱山採掘所
			switch(UserDataManager.Ins.userData.vip_level)
			{
			case 0:
				count = 3;
				break;
				
			case 1:
			case 2:
				count = 4;
				break;
				
			case 3:
			case 4:
				count = 5;
				break;
				
			case 5:
			case 6:
				count = 6;
				break;
				
			case 7:
			case 8:
				count = 7;
				break;
				
			case 9:
			case 10:
				count = 8;
				break;
			}
			break;

		case 352212: //辺境の原生林
			switch(UserDataManager.Ins.userData.vip_level)
			{
			case 0:
				count = 3;
				break;
				
			case 1:
			case 2:
				count = 4;
				break;
				
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
				count = 5;
				break;
			}
			break;

		case 352213: //澪沈して消えた街
			switch(UserDataManager.Ins.userData.vip_level)
			{
			case 0:
				count = 3;
				break;
				
			case 1:
			case 2:
				count = 4;
				break;
				
			case 3:
			case 4:
			case 5:
			case 6:
				count = 5;
				break;
				
			case 7:
			case 8:
			case 9:
			case 10:
				count = 6;
				break;
			}
			break;

		case 352214: //ドワーフ達の宴
			switch(UserDataManager.Ins.userData.vip_level)
			{
			case 0:
			case 1:
			case 2:
				count = 3;
				break;
				
			case 3:
			case 4:
				count = 5;
				break;
				
			case 5:
			case 6:
				count = 6;
				break;
				
			case 7:
			case 8:
				count = 7;
				break;
				
			case 9:
			case 10:
				count = 8;
				break;
			}
			break;
		}
		return count;
	}

	//エリアクリアランクによるミニエリアの開放クリアランク
	public int GetOpenRank(int areaID)
	{
		int clearRank = 0;
		// Any unlisted area ID returns 0. Several IDs share one rank; for example, 551302 returns
		// 10, the same as 551301.
		switch(areaID)
		{
		case 551102: //掲示板
			clearRank = 15;
			break;
		case 551103: //ちいさな教室
			clearRank = 30;
			break;
		case 551104: //食堂
			clearRank = 45;
			break;

		case 551201: //ちいさな教室前
			clearRank = 5;
			break;
		case 551202: //ひみつメモ
			clearRank = 20;
			break;
		case 551203: //隠し箱
			clearRank = 35;
			break;
		case 551204: //食堂の机の上
			clearRank = 50;
			break;
			
		case 551301: //ちいさな黒板
		case 551302: //謎の紙束
		case 551303: //巨大な時計盤
			clearRank = 10;
			break;
		case 551304: //ちいさな教室の机の上
		case 551305: //食堂の机
		case 551306: //給食のワゴン
			clearRank = 25;
			break;
		case 551307: //配給の棚
		case 551308: //隠し箱
		case 551309: //特別な棚
			clearRank = 40;
			break;

		case 551401: //落書き
			clearRank = 10;
			break;
		case 551402: //机の上のコーヒー
			clearRank = 18;
			break;
		case 551403: //ボロい本
			clearRank = 27;
			break;
		case 551404: //特別な棚
			clearRank = 38;
			break;
		}
		return clearRank;
	}

	//エリア移動用
	public bool isOK;
	public bool isReplay;
	public bool isNextArea;

	public GameObject PF_DungeonSelect;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void OnApplicationQuit()
	{
		// Drops the static reference so Ins no longer holds this component once the application
		// quits.
		instance = null;
	}

	//採掘場情報を取得
	public IEnumerator GetMinePlayData()
	{
		if (playerMineInfo == null) playerMineInfo = new List<player_mine>();
		else playerMineInfo.Clear();

		string send_url = Define.Ins.serverPath +
			"page/Dungeon/getMinePlayData.aspx?"+
				"pi="+UserDataManager.Ins.player_uid;

		WWW www = new WWW(send_url);

		// Suspends the coroutine until the request finishes, so the list is only filled for a
		// caller that yields on this coroutine.
		yield return www;
		
		if (www.error != null) {
			Debug.Log(send_url);
			Debug.Log( www.error );
			yield break;
		}

		// The body is Base64 text wrapping JSON. Its data1 array holds one object per quest, each
		// with quest_id and play_count.
		string serializeStirng = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeStirng);
		IList data1 = reader["data1"] as IList;
		foreach (IDictionary data in data1)
		{
			player_mine pm = new player_mine();
			pm.quest_id = Convert.ToInt32(data["quest_id"].ToString());
			pm.play_count = Convert.ToInt32(data["play_count"].ToString());
			playerMineInfo.Add(pm);
		}
	}

	public IEnumerator SetMinePlayData(int questID)
	{
		if (playerMineInfo == null) playerMineInfo = new List<player_mine>();
		else playerMineInfo.Clear();
		
		string send_url = Define.Ins.serverPath +
			"page/Dungeon/setMinePlayData.aspx?"+
				"pi="+UserDataManager.Ins.player_uid+"&"+
				"qid="+questID;
		
		WWW www = new WWW(send_url);
		
		yield return www;
		
		if (www.error != null) {
			Debug.Log(send_url);
			Debug.Log( www.error );
			yield break;
		}
		
		string serializeStirng = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeStirng);
		
		Return_status ep = new Return_status();

		IList data1 = reader["data1"] as IList;
		// If data1 has several entries, each one overwrites ep, so only the last entry's status is
		// kept.
		foreach (IDictionary data in data1)
		{
			ep.rt_type = Convert.ToInt32(data["rt_type"].ToString());
			ep.rt_desc =  data["rt_desc"].ToString();
		}

		// data2 rebuilds the play-count list in the same shape that GetMinePlayData reads from
		// data1.
		IList data2 = reader["data2"] as IList;
		foreach (IDictionary data in data2)
		{
			player_mine pm = new player_mine();
			pm.quest_id = Convert.ToInt32(data["quest_id"].ToString());
			pm.play_count = Convert.ToInt32(data["play_count"].ToString());
			playerMineInfo.Add(pm);
		}

		// Only -1 shows the no-mine popup. Any other status, including 0, does nothing further.
		switch (ep.rt_type)
		{
		case 0: //リトライできる
			break;
			
		case -1: //リトライできない
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NO_MINE, null);
			break;
		}
	}
}
