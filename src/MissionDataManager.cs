using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// Mission (campaign) state: the areas the player cleared with their rewards and stars, the star
/// and area-clear rewards taken, the dialogues read, the mission chosen for the battle, and how the
/// player comes back to the mission scene (from a battle result, a pause, the shop, a book...).
/// Opens the area select panel and the battle ready screen.
/// </summary>
public class MissionDataManager : MonoBehaviour
{
	/// <summary>
	/// The prefabs of the area select panel and the battle ready screen, under Resources.
	/// </summary>
	private const string AREA_SELECT_PATH = "Prefab/Mission/PF_AreaSelect";
	private const string READY_TO_BATTLE_PATH = "Prefab/Mission/PF_ReadyToBattle2";

	private static MissionDataManager instance = null;

	public static MissionDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(MissionDataManager)) as MissionDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_MissionDataManager");
				instance = go.AddComponent(typeof(MissionDataManager)) as MissionDataManager;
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

	#region 플레이어 진행 정보

	public List<PlayerAreaInfo> playerAreaInfo = new List<PlayerAreaInfo>();
	public List<player_star_reward> playerStarRewardList = new List<player_star_reward>();
	public List<player_stage_reward_add> playerStageRewardAddList = new List<player_stage_reward_add>();
	public List<pl_dialogue> playerDialogueInfo = new List<pl_dialogue>();

	public player_star_reward selectPlayerStarReward;
	public List<ref_reward_add> addRewardListForStage = new List<ref_reward_add>();

	#endregion

	#region 선택한 미션

	public SelectMissionInfo selectMissonInfo = new SelectMissionInfo();
	public SelectDialogueInfo selectDialogueInfo = new SelectDialogueInfo();
	public ref_area refAreaForReadyToBattle;
	public ref_quest refQuestForCardStory;
	public State.AREA_DIFFICULT areaDifficult = State.AREA_DIFFICULT.NORMAL;
	public int currentPlanet;

	#endregion

	#region 미션 씬으로 돌아오는 경로

	public ref_stage lastPlayerStage;
	public ref_area lastPlayerArea;
	public int nextAreaID;

	public bool okFromBattleResult;
	public bool replayFromBattleResult;
	public bool nextFromBattleResult;
	public bool defeatFromBattleResult;
	public bool pauseFromBattle;
	public bool backKeyFromShop;
	public bool cardStoryFromCardDetail;
	public bool enterFromPlanet;
	public bool isMainMenu;
	public bool isFromBook;

	public State.OPEN_TYPE_STORY isOpenStage;
	public State.OPEN_TYPE_DIFFICULT openTypeForDifficult;

	// Raid map
	public bool nextFromBattleResultForRaid;
	public int nextFromBattleResultForRaidCurrentAreaId;
	public bool replayFromBattleResultForRaid;
	public int replayFromBattleResultForRaidAreaId;
	public int replayRaidLevel;
	public int lastRaidLevel;

	#endregion

	/// <summary>
	/// Back from the shop opened from the mission scene: the mission scene opens again on the stage
	/// aLastPlayerStage (stage_id) at the area aNextAreaID.
	/// </summary>
	public void FromBackKeyFromShop(int aLastPlayerStage, int aNextAreaID)
	{
		backKeyFromShop = true;
		nextAreaID = aNextAreaID;
		if (InitGameManager.Ins.data_ref_stage_list != null)
		{
			ref_stage stage = InitGameManager.Ins.data_ref_stage_list.SingleOrDefault(r => r.stage_id == aLastPlayerStage);
			if (stage != null)
			{
				lastPlayerStage = stage;
			}
		}
	}

	private IEnumerator SendMissionPage(string aPage, WWWForm aForm, Action<Dictionary<string, object>> aOnAnswer)
	{
		string send_url = Define.Ins.serverPath + aPage;
		WWW www = new WWW(send_url, aForm);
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

	private WWWForm MakeForm(DateTime aSendTime)
	{
		WWWForm form = new WWWForm();
		form.AddField("ax", Common.EncryptString_AES(aSendTime.ToString()));
		form.AddField("pi", Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), aSendTime));
		return form;
	}

	/// <summary>
	/// Loads the areas the player cleared (data1), the star rewards and the area-clear rewards
	/// taken.
	/// </summary>
	public IEnumerator LoadPlayerAreaData()
	{
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid);

		yield return StartCoroutine(SendMissionPage("page/Mission/MissionStage.aspx", form, delegate(Dictionary<string, object> aReader)
		{
			List<PlayerAreaInfo> areaList = new List<PlayerAreaInfo>();
			foreach (IDictionary data in (IList)aReader["data1"])
			{
				PlayerAreaInfo pai = new PlayerAreaInfo();
				pai.player_uid = Convert.ToInt32(data["player_uid"].ToString());
				pai.planet_id = Convert.ToInt32(data["planet_id"].ToString());
				pai.stage_id = Convert.ToInt32(data["stage_id"].ToString());
				pai.area_id = Convert.ToInt32(data["area_id"].ToString());
				pai.area_type = Convert.ToInt32(data["area_type"].ToString());
				pai.reward1_type = Convert.ToInt32(data["reward1_type"].ToString());
				pai.reward2_type = Convert.ToInt32(data["reward2_type"].ToString());
				pai.reward3_type = Convert.ToInt32(data["reward3_type"].ToString());
				pai.reward4_type = Convert.ToInt32(data["reward4_type"].ToString());
				pai.final_reward_type = Convert.ToInt32(data["final_reward_type"].ToString());
				pai.star_victory = Convert.ToInt32(data["star_victory"].ToString());
				pai.star_my_friend = Convert.ToInt32(data["star_my_friend"].ToString());
				pai.star_all_live = Convert.ToInt32(data["star_all_live"].ToString());
				areaList.Add(pai);
			}
			playerAreaInfo = areaList;

			if (aReader.ContainsKey("player_star_reward"))
			{
				playerStarRewardList = ReadStarReward((IList)aReader["player_star_reward"]);
			}
			if (aReader.ContainsKey("player_stage_reward_add"))
			{
				playerStageRewardAddList = ReadStageRewardAdd((IList)aReader["player_stage_reward_add"]);
			}
		}));
	}

	private static List<player_star_reward> ReadStarReward(IList aList)
	{
		List<player_star_reward> rewardList = new List<player_star_reward>();
		foreach (IDictionary data in aList)
		{
			player_star_reward psr = new player_star_reward();
			psr.stage_id = Convert.ToInt32(data["stage_id"].ToString());
			psr.area_type = Convert.ToInt32(data["area_type"].ToString());
			psr.planet_id = Convert.ToInt32(data["planet_id"].ToString());
			psr.reward1_id = Convert.ToInt32(data["reward1_id"].ToString());
			psr.reward2_id = Convert.ToInt32(data["reward2_id"].ToString());
			psr.reward3_id = Convert.ToInt32(data["reward3_id"].ToString());
			rewardList.Add(psr);
		}
		return rewardList;
	}

	private static List<player_stage_reward_add> ReadStageRewardAdd(IList aList)
	{
		List<player_stage_reward_add> rewardList = new List<player_stage_reward_add>();
		foreach (IDictionary data in aList)
		{
			player_stage_reward_add psra = new player_stage_reward_add();
			psra.area_id = Convert.ToInt32(data["area_id"].ToString());
			psra.stage_id = Convert.ToInt32(data["stage_id"].ToString());
			psra.planet_id = Convert.ToInt32(data["planet_id"].ToString());
			rewardList.Add(psra);
		}
		return rewardList;
	}

	/// <summary>
	/// Takes the star reward aRewardOrder (1 to 3) of a stage's areas of a type; the server gives
	/// it to the station and answers the star rewards taken.
	/// </summary>
	public IEnumerator SetStarReward(int aStageId, int aAreaType, int aRewardOrder)
	{
		DateTime sendTime = DateTime.UtcNow;
		WWWForm form = MakeForm(sendTime);
		form.AddField("si", Common.EncryptString_AES(aStageId.ToString(), sendTime));
		form.AddField("at", Common.EncryptString_AES(aAreaType.ToString(), sendTime));
		form.AddField("ro", Common.EncryptString_AES(aRewardOrder.ToString(), sendTime));

		yield return StartCoroutine(SendMissionPage("page/Mission/setStarReward.aspx", form, delegate(Dictionary<string, object> aReader)
		{
			Return_status returnStatus = FromWeb.GetReturnTypeIlist((IList)aReader["data1"]);
			if (returnStatus.rt_type != 1)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(returnStatus.rt_desc, null);
				return;
			}
			playerStarRewardList = ReadStarReward((IList)aReader["player_star_reward"]);
		}));
	}

	/// <summary>
	/// Takes the clear reward of area aAreaId; the server gives it to the station and answers the
	/// area-clear rewards taken.
	/// </summary>
	public IEnumerator SetStageRewardAdd(int aAreaId)
	{
		DateTime sendTime = DateTime.UtcNow;
		WWWForm form = MakeForm(sendTime);
		form.AddField("ai", Common.EncryptString_AES(aAreaId.ToString(), sendTime));

		yield return StartCoroutine(SendMissionPage("page/Mission/setStageRewardAdd.aspx", form, delegate(Dictionary<string, object> aReader)
		{
			Return_status returnStatus = FromWeb.GetReturnTypeIlist((IList)aReader["data1"]);
			if (returnStatus.rt_type != 1)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(returnStatus.rt_desc, null);
				return;
			}
			playerStageRewardAddList = ReadStageRewardAdd((IList)aReader["player_stage_reward_add"]);
		}));
	}

	/// <summary>
	/// Asks the server for the rewards of push events waiting for the player; given ones go to the
	/// station, which the player is told.
	/// </summary>
	public IEnumerator GetPushEventReward()
	{
		DateTime sendTime = DateTime.UtcNow;
		WWWForm form = MakeForm(sendTime);

		yield return StartCoroutine(SendMissionPage("page/Push/getPushEventReward.aspx", form, delegate(Dictionary<string, object> aReader)
		{
			Return_status returnStatus = FromWeb.GetReturnTypeIlist((IList)aReader["data1"]);
			if (returnStatus.rt_type == 1)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RECEIVE_REWARD_ON_STATION, null);
			}
		}));
	}

	/// <summary>
	/// The current scene's UI center, where the mission panels go.
	/// </summary>
	private Transform GetPanelParent()
	{
		GameObject uiRoot = GameObject.Find("UIRoot");
		if (uiRoot != null)
		{
			Transform anchorCenter = uiRoot.transform.FindChild("AnchorCenter");
			if (anchorCenter != null)
			{
				return anchorCenter;
			}
		}
		return SceneManager.Ins.topPanel.transform;
	}

	/// <summary>
	/// Opens (or brings to) the area select panel of the fortress of aRefArea, showing aRefArea.
	/// </summary>
	public IEnumerator CreateAreaSelect(ref_area aRefArea)
	{
		GameObject areaSelect = GameObject.Find("PF_AreaSelect(Clone)");
		if (areaSelect == null)
		{
			areaSelect = Instantiate(Resources.Load(AREA_SELECT_PATH) as GameObject) as GameObject;
			areaSelect.name = "PF_AreaSelect(Clone)";
			areaSelect.transform.parent = GetPanelParent();
			areaSelect.transform.localPosition = Vector3.zero;
			areaSelect.transform.localScale = Vector3.one;
			areaSelect.AddComponent<MissionFortressManager>();
		}

		// The panel's Awake has run; one frame lets its Start run before it is filled.
		yield return null;

		areaSelect.GetComponent<MissionFortressManager>().UpdateArea(aRefArea);
	}

	/// <summary>
	/// Chooses aRefArea for the next battle and opens the battle ready screen over the scene.
	/// </summary>
	public IEnumerator CoCreateMissionReady(ref_area aRefArea)
	{
		if (aRefArea == null)
		{
			yield break;
		}

		refAreaForReadyToBattle = aRefArea;

		SelectMissionInfo missionInfo = new SelectMissionInfo();
		missionInfo.planet_id = aRefArea.planet_id;
		missionInfo.stage_id = aRefArea.stage_id;
		missionInfo.area_id = aRefArea.area_id;
		missionInfo.area_type = aRefArea.area_type;
		missionInfo.area_name = aRefArea.area_name;
		selectMissonInfo = missionInfo;

		selectDialogueInfo = new SelectDialogueInfo();

		switch (SceneManager.Ins.s_currentScene)
		{
		case "LabScene":
			CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.LAB_READY;
			LabDataManager.Ins.lastLabArea = aRefArea;
			LabDataManager.Ins.selectLabID = aRefArea.quest_id;
			BattleDataManager.Ins.battleType = State.BATTLE_TYPE.LAB;
			break;
		case "DungeonScene":
			CardDeckDataManager.Ins.mainSceneType = DungeonDataManager.Ins.dungeontype == State.DUNGEON_TYPE.MINE
				? State.MAIN_SCENE_TYPE.MINE_READY : State.MAIN_SCENE_TYPE.DUNGEON_READY;
			DungeonDataManager.Ins.lastDungeonArea = aRefArea;
			BattleDataManager.Ins.battleType = DungeonDataManager.Ins.dungeontype == State.DUNGEON_TYPE.MINE ? State.BATTLE_TYPE.MINE : State.BATTLE_TYPE.DUNGEON;
			break;
		default:
			CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.MISSION_READY;
			BattleDataManager.Ins.battleType = aRefArea.area_type == 3 ? State.BATTLE_TYPE.CARDSTORY : State.BATTLE_TYPE.PVE;
			break;
		}

		GameObject oldReady = GameObject.Find("PF_ReadyToBattle2(Clone)");
		if (oldReady != null)
		{
			Destroy(oldReady);
			yield return null;
		}

		GameObject ready = Instantiate(Resources.Load(READY_TO_BATTLE_PATH) as GameObject) as GameObject;
		ready.name = "PF_ReadyToBattle2(Clone)";
		ready.transform.parent = GetPanelParent();
		ready.transform.localPosition = Vector3.zero;
		ready.transform.localScale = Vector3.one;
		ready.AddComponent<ReadyToBattleCtr>();

		yield return null;
	}
}
