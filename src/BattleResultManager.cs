/*
 * Runs the victory screen as a chain of steps. Awake finds the labels and turns the buttons off,
 * and Start fills the labels and starts the stars. Start then waits for SendBattleResult, then for
 * the raid panel, then opens either the final reward or the rank-up, and only then turns the
 * buttons on. SendBattleResult encrypts every field with one shared send time, tries up to three
 * times, and stores the updated cards, the rank-up flag and isResultSent. Every button ends in
 * CoLeave, which sets flags on the data manager of the battle type and loads the next scene.
 * refArea, found in Start, drives GetNextArea, the labels, the fields sent and CoLeave.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// The victory screen of a battle (pf_BattleResult): sends the result (rewards, stars, time, coins,
/// the cards' experience, the equipment won) to the server, shows what was won, the raid point
/// panel of a raid and the area's final reward, and the rank-up when the player's rank rose. Its
/// buttons go back to the scene the battle came from: confirm, play the area again, or the next.
/// </summary>
public class BattleResultManager : MonoBehaviour
{
	/// <summary>
	/// The rank-up popup's prefab, under Resources.
	/// </summary>
	private const string USER_LEVEL_UP_PATH = "Prefab/Battle/PF_UserLevelUp";
	/// <summary>
	/// The prefab of the friend-recommendation panel, opened at the end of Start.
	/// </summary>
	private const string RESULT_FRIEND_PATH = "Prefab/Battle/PF_BattleResultFriend";

	/// <summary>
	/// 1 when the player's rank rose with this battle (from the server's answer).
	/// </summary>
	public int userLevelUpFlag;

	/// <summary>
	/// The area that was fought. It is null when its id is not in the reference table, and then the
	/// capsule count is 0 and the replay button, the next button, the raid panel and the final
	/// reward are all skipped.
	/// </summary>
	private ref_area refArea;
	/// <summary>
	/// This is set only after the server answers with status 1 and the cards are stored. CoLeave
	/// reloads the user's data while it is still false.
	/// </summary>
	private bool isResultSent;
	/// <summary>
	/// ShowRankUp is public, and this flag keeps a second call from opening a second popup.
	/// </summary>
	private bool isRankUpShown;

	private Transform spriteBG;
	private UILabel labelAreaName;
	private UILabel labelCoin;
	private UILabel labelExp;
	private UILabel labelClearTime;
	private StarSystemCtr starSystem;
	private GameObject goConfirmButton;
	private GameObject goReplayButton;
	private GameObject goNextButton;

	void Awake()
	{
		spriteBG = transform.FindChild("spriteBG");
		labelAreaName = spriteBG.FindChild("labelAreaName").GetComponent<UILabel>();
		labelCoin = spriteBG.FindChild("labelCoin").GetComponent<UILabel>();
		labelExp = spriteBG.FindChild("labelExp").GetComponent<UILabel>();
		labelClearTime = spriteBG.FindChild("labelClearTime").GetComponent<UILabel>();
		starSystem = spriteBG.FindChild("Stars").GetComponent<StarSystemCtr>();

		goConfirmButton = spriteBG.FindChild("Btn_Confirm").gameObject;
		goReplayButton = spriteBG.FindChild("Btn_Replay").gameObject;
		goNextButton = spriteBG.FindChild("Btn_Next").gameObject;

		UIEventListener.Get(goConfirmButton).onClick = ClickConfirmButton;
		UIEventListener.Get(goReplayButton).onClick = ClickReplayButton;
		UIEventListener.Get(goNextButton).onClick = ClickNextButton;

		// The buttons wait for the server's answer.
		SetButtonsEnabled(false);
	}

	IEnumerator Start()
	{
		// SingleOrDefault throws if two area rows share the id, and returns null if none has it.
		refArea = InitGameManager.Ins.data_ref_area_list.SingleOrDefault(r => r.area_id == MissionDataManager.Ins.selectMissonInfo.area_id);

		labelAreaName.text = MissionDataManager.Ins.selectMissonInfo.area_name;
		labelCoin.text = BattleDataManager.Ins.battleGetCoin.ToString("N0");
		labelExp.text = (refArea != null ? refArea.area_capsule : 0).ToString("N0");
		// The custom format writes only the minutes and seconds parts. For example, 125.7 seconds
		// gives "02:05", and 3725 seconds also gives "02:05", because the hour is dropped.
		labelClearTime.text = TimeSpan.FromSeconds(BattleDataManager.Ins.clearTime).ToString(@"mm\:ss");
		// The stars won now, over the area's earlier ones (its PlayerAreaInfo before this result).
		starSystem.playerAreaInfo = MissionDataManager.Ins.playerAreaInfo.FirstOrDefault(r => r.area_id == MissionDataManager.Ins.selectMissonInfo.area_id) ?? new PlayerAreaInfo();
		// The star animation runs beside the send and is not waited for.
		StartCoroutine(starSystem.GetStar(BattleDataManager.Ins.star_victory, BattleDataManager.Ins.star_my_friend, BattleDataManager.Ins.star_all_live));

		// When the send fails, a popup shows and this coroutine carries on, with userLevelUpFlag
		// still 0 and isResultSent false.
		yield return StartCoroutine(SendBattleResult());

		if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.RAID && refArea != null)
		{
			Transform raidPanel = spriteBG.FindChild("RaidResultPanel");
			RaidResultPanelCtr raidResult = raidPanel.gameObject.AddComponent<RaidResultPanelCtr>();
			raidResult.refArea = refArea;
			// This checks once per frame until the raid panel reports that its work is done, so
			// the reward and the buttons wait for it.
			while (!raidResult.isWorkFinish)
			{
				yield return null;
			}
		}

		// A final reward type other than 0 opens the reward popup instead of the rank-up here.
		if (refArea != null && RewardDataManager.Ins.final_reward_type != 0)
		{
			// The area's final reward; its popup shows the rank-up when it closes.
			GameObject rewardGet = Instantiate(PrefabManager.Ins.PF_RewardGet) as GameObject;
			rewardGet.transform.parent = transform;
			rewardGet.transform.localPosition = Vector3.zero;
			rewardGet.transform.localScale = Vector3.one;
			RewardGetCtr rewardGetCtr = rewardGet.AddComponent<RewardGetCtr>();
			rewardGetCtr.refArea = refArea;
			rewardGetCtr.getType = "finalReward";
		}
		else if (userLevelUpFlag == 1)
		{
			ShowRankUp();
		}

		// Tutorial battles show neither the replay button nor the next button; confirm stays
		// available.
		bool canGoOn = BattleDataManager.Ins.battleType != State.BATTLE_TYPE.TUTORIAL
			&& BattleDataManager.Ins.battleType != State.BATTLE_TYPE.TUTORIAL_DEMO;
		goReplayButton.SetActive(canGoOn && refArea != null);
		goNextButton.SetActive(canGoOn && GetNextArea() != null);
		SetButtonsEnabled(true);

		// A helper who is not a friend yet is offered as a friend.
		if (BattleDataManager.Ins.isFriendWith == FRIEND_TYPE.RECOMMEND_FRIEND && BattleDataManager.Ins.recoFriendInfo != null && BattleDataManager.Ins.friendCard != null)
		{
			GameObject recommend = Instantiate(Resources.Load(RESULT_FRIEND_PATH) as GameObject) as GameObject;
			recommend.transform.parent = SceneManager.Ins.topPanel.transform;
			recommend.transform.localPosition = Vector3.zero;
			recommend.transform.localScale = Vector3.one;
			recommend.AddComponent<BattleResultFriend>().InitPanel(gameObject, FRIEND_TYPE.RECOMMEND_FRIEND, BattleDataManager.Ins.friendCard, BattleDataManager.Ins.recoFriendInfo, refArea);
		}
	}

	private void SetButtonsEnabled(bool aEnabled)
	{
		goConfirmButton.GetComponent<BoxCollider>().enabled = aEnabled;
		goReplayButton.GetComponent<BoxCollider>().enabled = aEnabled;
		goNextButton.GetComponent<BoxCollider>().enabled = aEnabled;
	}

	/// <summary>
	/// The area after this one in its fortress, quest or raid map; null at the end.
	/// </summary>
	private ref_area GetNextArea()
	{
		if (refArea == null)
		{
			return null;
		}

		IEnumerable<ref_area> sameGroup;
		if (refArea.quest_id != 0)
		{
			sameGroup = InitGameManager.Ins.data_ref_area_list.Where(r => r.quest_id == refArea.quest_id);
		}
		else
		{
			sameGroup = InitGameManager.Ins.data_ref_area_list.Where(r => r.fortress_id == refArea.fortress_id && r.quest_id == 0);
		}
		return sameGroup.Where(r => r.area_id > refArea.area_id).OrderBy(r => r.area_id).FirstOrDefault();
	}

	/// <summary>
	/// Sends the victory to the server. Its answer: data1 the status, data2 the player's cards of
	/// the battle after their experience, user_level_up 1 when the player's rank rose.
	/// </summary>
	private IEnumerator SendBattleResult()
	{
		// There are six slots indexed by unit position. Only P1 units fill them, and a position of
		// 6 or more is dropped.
		GameObject[] resultUnitList = new GameObject[6];
		if (BattleDataManager.Ins.all_Unit_List != null)
		{
			foreach (GameObject go in BattleDataManager.Ins.all_Unit_List)
			{
				if (go == null)
				{
					continue;
				}
				BattleUnitCtr buc = go.GetComponent<BattleUnitCtr>();
				if (buc != null && buc.unitTeam == State.UNIT_TEAM.P1 && (int)buc.unitPosition < resultUnitList.Length)
				{
					resultUnitList[(int)buc.unitPosition] = go;
				}
			}
		}

		// The one send time is encrypted as "st" and is also passed to the encryption of every
		// other field, so all the fields share it.
		DateTime sendTime = DateTime.UtcNow;
		WWWForm form = new WWWForm();
		form.AddField("st", Common.EncryptString_AES(sendTime.ToString()));
		AddField(form, "pi", UserDataManager.Ins.player_uid, sendTime);
		AddField(form, "pid", MissionDataManager.Ins.selectMissonInfo.planet_id, sendTime);
		AddField(form, "si", MissionDataManager.Ins.selectMissonInfo.stage_id, sendTime);
		AddField(form, "ai", MissionDataManager.Ins.selectMissonInfo.area_id, sendTime);
		AddField(form, "at", MissionDataManager.Ins.selectMissonInfo.area_type, sendTime);
		AddField(form, "r1t", RewardDataManager.Ins.reward1_type, sendTime);
		AddField(form, "r2t", RewardDataManager.Ins.reward2_type, sendTime);
		AddField(form, "r3t", RewardDataManager.Ins.reward3_type, sendTime);
		AddField(form, "r4t", RewardDataManager.Ins.reward4_type, sendTime);
		AddField(form, "frt", RewardDataManager.Ins.final_reward_type, sendTime);
		AddField(form, "sv", BattleDataManager.Ins.star_victory, sendTime);
		AddField(form, "smf", BattleDataManager.Ins.star_my_friend, sendTime);
		AddField(form, "sal", BattleDataManager.Ins.star_all_live, sendTime);
		AddField(form, "ct", (int)BattleDataManager.Ins.clearTime, sendTime);
		AddField(form, "co", BattleDataManager.Ins.battleGetCoin, sendTime);
		AddField(form, "ue", refArea != null ? refArea.area_capsule : 0, sendTime);
		// LonFuel is nonzero only in a raid.
		AddField(form, "LonFuel", BattleDataManager.Ins.battleType == State.BATTLE_TYPE.RAID ? BattleDataManager.Ins.useLonFuelToRaidBoss : 0, sendTime);
		AddField(form, "lon", BattleDataManager.Ins.battleRewardLon, sendTime);
		AddField(form, "ce", RewardDataManager.Ins.countOfEquipmentRewarded, sendTime);
		AddField(form, "mef", RewardDataManager.Ins.mainEffectFirst, sendTime);
		AddField(form, "mes", RewardDataManager.Ins.mainEffectSecond, sendTime);
		AddField(form, "gf", RewardDataManager.Ins.gradeOfFirstRewardEquipment, sendTime);
		AddField(form, "gs", RewardDataManager.Ins.gradeOfSecondRewardEquipment, sendTime);
		AddField(form, "fid", RewardDataManager.Ins.firstEquipmentID, sendTime);
		AddField(form, "sid", RewardDataManager.Ins.secondEquipmentID, sendTime);
		// Five sub-effects are sent for each reward equipment, and a null entry goes as "0". Both
		// arrays need at least five entries.
		for (int j = 0; j < 5; j++)
		{
			form.AddField("sef" + (j + 1), Common.EncryptString_AES(RewardDataManager.Ins.subEffectForFirstEquipment[j] ?? "0", sendTime));
			form.AddField("ses" + (j + 1), Common.EncryptString_AES(RewardDataManager.Ins.subEffectForSecondEquipment[j] ?? "0", sendTime));
		}

		for (int i = 0; i < resultUnitList.Length; i++)
		{
			// An empty slot sends zeros for the uid, the level and the experience.
			player_card card = resultUnitList[i] != null ? resultUnitList[i].GetComponent<BattleUnitCtr>()._cardInfo : null;
			// A friend's or an NPC's card is not the player's and earns nothing.
			bool isMine = card != null && CardDataManager.Ins.cardInfoList.Exists(r => r.card_uid == card.card_uid);
			AddField(form, "cuid" + (i + 1), isMine ? card.card_uid : 0, sendTime);
			AddField(form, "clv" + (i + 1), isMine ? card.card_level : 0, sendTime);
			// The experience sent is the card's current total. For example, cur_exp 120 with
			// cardExp 35.6 sends 155, because the cast truncates.
			AddField(form, "cexp" + (i + 1), isMine ? card.cur_exp + (int)BattleDataManager.Ins.cardExp[i] : 0, sendTime);
		}

		string send_url = Define.Ins.serverPath + "page/BattleResult/BattleResultNpc.aspx";

		WWW www = null;
		int reconnect_Count = 0;
		// There are at most three attempts, three seconds apart. After the third error a popup
		// shows and the coroutine ends without a result.
		while (reconnect_Count < 3)
		{
			www = new WWW(send_url, form);
			yield return www;
			if (www.error == null)
			{
				break;
			}

			reconnect_Count++;
			if (3 <= reconnect_Count)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
				yield break;
			}
			yield return new WaitForSeconds(3f);
		}

		// The body is Base64-encoded JSON, decoded into a dictionary keyed data1, data2 and
		// user_level_up.
		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		Return_status returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
		// Any status other than 1 shows the server's text and stops here, so no card is updated
		// and isResultSent stays false.
		if (returnStatus.rt_type != 1)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(returnStatus.rt_desc, null);
			yield break;
		}

		// Each card the server returns replaces the local copy, which carries the experience won.
		foreach (player_card card in FromWeb.GetPlCardInfoFromIlist((IList)reader["data2"]))
		{
			CardDataManager.Ins.UpdateCardInfoData(card);
		}

		// Reading a missing user_level_up key throws.
		userLevelUpFlag = Convert.ToInt32(reader["user_level_up"].ToString());
		isResultSent = true;

		// The area data is reloaded so that the screens after this one see the stars just won.
		yield return StartCoroutine(MissionDataManager.Ins.LoadPlayerAreaData());
	}

	private static void AddField(WWWForm aForm, string aName, int aValue, DateTime aSendTime)
	{
		aForm.AddField(aName, Common.EncryptString_AES(aValue.ToString(), aSendTime));
	}

	/// <summary>
	/// Shows the player's rank-up over the result (once).
	/// </summary>
	public void ShowRankUp()
	{
		if (isRankUpShown)
		{
			return;
		}
		isRankUpShown = true;

		// The prefab is loaded from Resources on each call, and the guard above limits this to one
		// popup.
		GameObject rankUp = Instantiate(Resources.Load(USER_LEVEL_UP_PATH) as GameObject) as GameObject;
		rankUp.transform.parent = SceneManager.Ins.topPanel.transform;
		rankUp.transform.localPosition = Vector3.zero;
		rankUp.transform.localScale = Vector3.one;
		rankUp.AddComponent<UserLevelUpCtr>();
	}

	private void ClickConfirmButton(GameObject go)
	{
		StartCoroutine(CoConfirmButton(go));
	}

	private void ClickReplayButton(GameObject go)
	{
		// CoLeave turns all the buttons off first, so a second tap on any of them does nothing
		// while it runs.
		StartCoroutine(CoLeave(go, LEAVE_TYPE.REPLAY));
	}

	private void ClickNextButton(GameObject go)
	{
		StartCoroutine(CoLeave(go, LEAVE_TYPE.NEXT));
	}

	/// <summary>
	/// Leaves the result for the scene the battle came from.
	/// </summary>
	public IEnumerator CoConfirmButton(GameObject aButton)
	{
		yield return StartCoroutine(CoLeave(aButton, LEAVE_TYPE.OK));
	}

	private enum LEAVE_TYPE
	{
		OK,
		REPLAY,
		NEXT,
	}

	private IEnumerator CoLeave(GameObject aButton, LEAVE_TYPE aLeaveType)
	{
		SetButtonsEnabled(false);
		if (aButton != null)
		{
			yield return StartCoroutine(EffectManager.Ins.ClickButton(aButton));
		}

		// targetArea is the next area only for NEXT when one exists; otherwise it is the area just
		// played.
		ref_area nextArea = GetNextArea();
		ref_area targetArea = aLeaveType == LEAVE_TYPE.NEXT && nextArea != null ? nextArea : refArea;
		string nextScene;

		switch (BattleDataManager.Ins.battleType)
		{
		case State.BATTLE_TYPE.LAB:
			LabDataManager.Ins.isOK = true;
			LabDataManager.Ins.isReplay = aLeaveType == LEAVE_TYPE.REPLAY;
			LabDataManager.Ins.isNext = aLeaveType == LEAVE_TYPE.NEXT;
			LabDataManager.Ins.lastLabArea = refArea;
			LabDataManager.Ins.nextLabArea = targetArea;
			if (refArea != null)
			{
				// The lab is selected again by the quest id of the area just played.
				LabDataManager.Ins.selectLabID = refArea.quest_id;
			}
			nextScene = "LabScene";
			break;

		// Dungeon and mine battles both return to the dungeon scene with the same flags.
		case State.BATTLE_TYPE.DUNGEON:
		case State.BATTLE_TYPE.MINE:
			DungeonDataManager.Ins.isOK = true;
			DungeonDataManager.Ins.isReplay = aLeaveType == LEAVE_TYPE.REPLAY;
			DungeonDataManager.Ins.isNextArea = aLeaveType == LEAVE_TYPE.NEXT;
			DungeonDataManager.Ins.lastDungeonArea = refArea;
			nextScene = "DungeonScene";
			break;

		case State.BATTLE_TYPE.RAID:
			// The raid level is copied before ResetRaidData below clears the raid data.
			MissionDataManager.Ins.lastRaidLevel = BattleDataManager.Ins.raidLevel;
			MissionDataManager.Ins.replayFromBattleResultForRaid = aLeaveType == LEAVE_TYPE.REPLAY;
			MissionDataManager.Ins.replayRaidLevel = BattleDataManager.Ins.raidLevel;
			MissionDataManager.Ins.replayFromBattleResultForRaidAreaId = refArea != null ? refArea.area_id : 0;
			MissionDataManager.Ins.nextFromBattleResultForRaid = aLeaveType == LEAVE_TYPE.NEXT;
			MissionDataManager.Ins.nextFromBattleResultForRaidCurrentAreaId = refArea != null ? refArea.area_id : 0;
			// isFromMap picks the raid map or the lobby as the scene to return to.
			nextScene = BattleDataManager.Ins.isFromMap ? "RaidMapScene" : "RaidLobbyScene";
			BattleDataManager.Ins.ResetRaidData();
			break;

		default:
			MissionDataManager.Ins.okFromBattleResult = aLeaveType == LEAVE_TYPE.OK;
			MissionDataManager.Ins.replayFromBattleResult = aLeaveType == LEAVE_TYPE.REPLAY;
			MissionDataManager.Ins.nextFromBattleResult = aLeaveType == LEAVE_TYPE.NEXT;
			MissionDataManager.Ins.lastPlayerStage = InitGameManager.Ins.data_ref_stage_list.SingleOrDefault(r => r.stage_id == MissionDataManager.Ins.selectMissonInfo.stage_id);
			MissionDataManager.Ins.lastPlayerArea = refArea;
			// Without a target area, the selected mission's area id is used.
			MissionDataManager.Ins.nextAreaID = targetArea != null ? targetArea.area_id : MissionDataManager.Ins.selectMissonInfo.area_id;
			nextScene = "MissionSelectScene";
			break;
		}

		// Every battle type marks the main scene as returning from a battle result.
		CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.BATTLE_RESULT_OK;
		// The helper's data is cleared here, after the recommendation panel has already received
		// it in Start.
		BattleDataManager.Ins.ResetFriendData();

		if (!isResultSent)
		{
			// The result did not reach the server: the player's data is loaded again so that
			// nothing shown is stale.
			yield return StartCoroutine(UserDataManager.Ins.UpdateData());
		}

		// The scene load is requested first and this screen is destroyed right after.
		SceneManager.Ins.LoadScene(nextScene);
		Destroy(gameObject);
	}
}
