using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// Server data of the PVP battle zone: whether it is open and the season, the player's record,
/// decks and winning streak buff, the opponents offered, the attacks suffered, the rankings and
/// rewards, the store, and the battle being fought.
/// </summary>
public class PVPDataManager : MonoBehaviour
{
	private static PVPDataManager instance = null;

	public static PVPDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(PVPDataManager)) as PVPDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_PVPDataManager");
				instance = go.AddComponent(typeof(PVPDataManager)) as PVPDataManager;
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

	#region 상태, 시즌

	/// <summary>
	/// 1 open, 0 closed (the weekly reward count), -1 under maintenance.
	/// </summary>
	public int pvpOpen;

	/// <summary>
	/// The season on the server, and the season the player entered the zone in; when they differ
	/// a new season began meanwhile.
	/// </summary>
	public int pvpServerSeasonNum;
	public int pvpClientSeasonNum;
	public DateTime seasonEnd_Time;
	public DateTime weeklyReward_Time;

	#endregion

	#region 내 정보

	public pvpUserInfo myPVPInfo = new pvpUserInfo();
	public pvpUserInfo myPreviousSeasonInfo = new pvpUserInfo();
	public pvpUserInfo myTopSeasonInfo = new pvpUserInfo();

	/// <summary>
	/// 1: the record popup opens on entering the zone (a season's record to see).
	/// </summary>
	public int rankingRecordPopupOn;

	public List<pl_carddeck> pvpCardDeck_List = new List<pl_carddeck>();
	public int selectedPVPCardDeckNo = 1;

	public int winningStreak;
	public DateTime buff_StartTime;

	#endregion

	#region 대전 상대

	public List<pvpUserInfo> pvpEnemyInfo_List = new List<pvpUserInfo>();
	public List<pl_carddeck> pvpEnemyCardDeck_List = new List<pl_carddeck>();
	public List<player_card> pvpEnemyCard_List = new List<player_card>();

	/// <summary>
	/// Time left before new opponents may be asked for (RematchTime_Calculate).
	/// </summary>
	public TimeSpan remainTime;
	private DateTime rematchAble_Time;

	#endregion

	#region 공격 받은 기록

	public List<pvpEnemyAttackInfo> pvpEnemyAttack_InfoList = new List<pvpEnemyAttackInfo>();
	public List<pl_carddeck> pvpEnemyAttack_CardDeckList = new List<pl_carddeck>();
	public List<player_card> pvpEnemyAttack_CardList = new List<player_card>();

	/// <summary>
	/// The last attack the player suffered (-1: none); the main scene lights its badge when it
	/// differs from the last one seen.
	/// </summary>
	public int lastestAttack_BattleUid = -1;

	/// <summary>
	/// Set on entering the zone: the attack list is loaded again the next time it is shown.
	/// </summary>
	public bool pvpEnemyAttack_UpdateCheck;
	public bool enter_MainScenePVPEnemyAttackButton;

	#endregion

	#region 랭킹, 보상, 상점

	public List<pvpUserInfo> RankingInfo_UserList = new List<pvpUserInfo>();
	public List<pvpUserInfo> RankingInfo_FriendList = new List<pvpUserInfo>();

	/// <summary>
	/// The rank the ranking window shown starts at (windows of ten).
	/// </summary>
	public int headUser_Num;

	public List<pvpRewardInfo> pvpRewardInfo_List = new List<pvpRewardInfo>();

	public List<ref_pvpStoreItem> pvpStoreSellList = new List<ref_pvpStoreItem>();
	public List<pvpStoreBuyInfo> myBuyInfo = new List<pvpStoreBuyInfo>();
	public bool directGoPVPStore;

	#endregion

	#region 진행 중인 전투

	public int nowFightEnemy_uid;
	public pl_carddeck nowFightEnemy_CardDeck;
	public int nowFightEnemy_revengeBattle_uid = -1;
	public int nowFightBattle_uid = -1;

	/// <summary>
	/// True when the opponent is one who attacked the player (its cards are in the attack lists).
	/// </summary>
	public bool nowBattleisRevenge;

	#endregion

	/// <summary>
	/// Sends a PVP page, trying three times with three seconds between; aOnAnswer gets the answer,
	/// or is not called when every try failed.
	/// </summary>
	private IEnumerator SendPVP(string aPage, WWWForm aForm, Action<Dictionary<string, object>> aOnAnswer)
	{
		string send_url = Define.Ins.serverPath + "page/PVP/" + aPage;

		int reconnect_Count = 0;
		WWW www = null;
		while (reconnect_Count < 3)
		{
			www = new WWW(send_url, aForm);
			yield return www;

			if (www.error != null)
			{
				yield return new WaitForSeconds(3f);
				reconnect_Count++;
				if (3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					yield break;
				}
			}
			else
			{
				break;
			}
		}

		string serializeString = Common.Base64Decode(www.text);
		aOnAnswer(JsonReader.Deserialize<Dictionary<string, object>>(serializeString));
	}

	private WWWForm MakeForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid);
		return form;
	}

	#region 읽기

	private static pvpUserInfo ReadUserInfo(IDictionary aData)
	{
		pvpUserInfo info = new pvpUserInfo();
		info.player_uid = Convert.ToInt32(aData["player_uid"].ToString());
		info.nickname = aData["nickname"].ToString();
		info.player_level = Convert.ToInt32(aData["player_level"].ToString());
		info.pvp_score = Convert.ToInt32(aData["pvp_score"].ToString());
		info.winCount = Convert.ToInt32(aData["winCount"].ToString());
		info.loseCount = Convert.ToInt32(aData["loseCount"].ToString());
		info.ranking = Convert.ToInt32(aData["ranking"].ToString());
		info.rankTotalUser = Convert.ToInt32(aData["rankTotalUser"].ToString());
		info.victory = Convert.ToInt32(aData["victory"].ToString());
		info.tier = aData["tier"].ToString();
		info.revengeBattleUid = Convert.ToInt32(aData["revengeBattleUid"].ToString());
		info.leader_Card_Id = Convert.ToInt32(aData["leader_Card_Id"].ToString());
		info.leader_Card_Level = Convert.ToInt32(aData["leader_Card_Level"].ToString());
		info.leader_Card_EnhanceCnt = Convert.ToInt32(aData["leader_Card_EnhanceCnt"].ToString());
		info.deck_rank = Convert.ToInt32(aData["deck_rank"].ToString());
		return info;
	}

	private static List<pvpUserInfo> ReadUserInfoList(IList aList)
	{
		List<pvpUserInfo> infoList = new List<pvpUserInfo>();
		foreach (IDictionary data in aList)
		{
			infoList.Add(ReadUserInfo(data));
		}
		return infoList;
	}

	/// <summary>
	/// The first row of aKey, or an empty record when the answer has none.
	/// </summary>
	private static pvpUserInfo ReadFirstUserInfo(Dictionary<string, object> aReader, string aKey)
	{
		if (aReader.ContainsKey(aKey))
		{
			IList list = (IList)aReader[aKey];
			if (list.Count > 0)
			{
				return ReadUserInfo((IDictionary)list[0]);
			}
		}
		return new pvpUserInfo();
	}

	private static List<pl_carddeck> ReadCardDeckList(IList aList)
	{
		List<pl_carddeck> deckList = new List<pl_carddeck>();
		foreach (IDictionary data in aList)
		{
			pl_carddeck pcd = new pl_carddeck();
			pcd.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			pcd.deck_no = Convert.ToInt32(data["deck_no"].ToString());
			for (int i = 0; i < 7; i++)
			{
				pcd.ps_cardUid[i] = Convert.ToInt32(data["ps" + i + "_cardUid"].ToString());
			}
			pcd.deck_rank = Convert.ToInt32(data["deck_rank"].ToString());
			pcd.active_deck = Convert.ToInt32(data["active_deck"].ToString());
			deckList.Add(pcd);
		}
		return deckList;
	}

	private static IDictionary FirstRow(Dictionary<string, object> aReader, string aKey)
	{
		IList list = (IList)aReader[aKey];
		return list.Count > 0 ? (IDictionary)list[0] : null;
	}

	#endregion

	/// <summary>
	/// Whether the zone is open and the season now. aIsInZone false (entering the zone): the
	/// player takes the season of the server; true (already in): the season is only compared.
	/// </summary>
	public IEnumerator Check_PVPOpen(bool aIsInZone)
	{
		yield return StartCoroutine(SendPVP("Check_PVPOpen.aspx", MakeForm(), delegate(Dictionary<string, object> aReader)
		{
			IDictionary data = FirstRow(aReader, "PVPState");
			pvpOpen = Convert.ToInt32(data["pvp_open"].ToString());
			pvpServerSeasonNum = Convert.ToInt32(data["season_num"].ToString());
			seasonEnd_Time = Convert.ToDateTime(data["season_end_time"].ToString());
			weeklyReward_Time = Convert.ToDateTime(data["weekly_reward_time"].ToString());

			if (!aIsInZone)
			{
				pvpClientSeasonNum = pvpServerSeasonNum;
			}
		}));
	}

	/// <summary>
	/// The player's record this season, last season and best season.
	/// </summary>
	public IEnumerator GetMyPVPInfo()
	{
		yield return StartCoroutine(SendPVP("Get_MyPVPInfo.aspx", MakeForm(), delegate(Dictionary<string, object> aReader)
		{
			myPVPInfo = ReadFirstUserInfo(aReader, "myPVPInfo");
			myPreviousSeasonInfo = ReadFirstUserInfo(aReader, "myPreviousSeasonInfo");
			myTopSeasonInfo = ReadFirstUserInfo(aReader, "myTopSeasonInfo");

			IDictionary state = FirstRow(aReader, "PVPState");
			if (state != null)
			{
				pvpServerSeasonNum = Convert.ToInt32(state["season_num"].ToString());
				pvpClientSeasonNum = pvpServerSeasonNum;
				seasonEnd_Time = Convert.ToDateTime(state["season_end_time"].ToString());
				weeklyReward_Time = Convert.ToDateTime(state["weekly_reward_time"].ToString());
				rankingRecordPopupOn = Convert.ToInt32(state["ranking_record_popup"].ToString());
			}
		}));
	}

	/// <summary>
	/// The player's PVP decks; the active one is chosen.
	/// </summary>
	public IEnumerator GetPVPCardDeck()
	{
		yield return StartCoroutine(SendPVP("Get_PVPCardDeck.aspx", MakeForm(), delegate(Dictionary<string, object> aReader)
		{
			pvpCardDeck_List = ReadCardDeckList((IList)aReader["pvpCardDeck"]).OrderBy(r => r.deck_no).ToList();
			pl_carddeck activeDeck = pvpCardDeck_List.LastOrDefault(r => r.active_deck == 1);
			if (activeDeck != null)
			{
				selectedPVPCardDeckNo = activeDeck.deck_no;
			}
		}));
	}

	/// <summary>
	/// The opponents offered with their decks and cards. aIsRematch 1 asks for new opponents.
	/// </summary>
	public IEnumerator Load_EnemyUserInfo_List(int aIsRematch)
	{
		WWWForm form = MakeForm();
		form.AddField("rematch", aIsRematch);

		yield return StartCoroutine(SendPVP("Load_EnemyUserInfo_List.aspx", form, delegate(Dictionary<string, object> aReader)
		{
			pvpEnemyInfo_List = ReadUserInfoList((IList)aReader["enemyUserInfo"]);
			pvpEnemyCardDeck_List = ReadCardDeckList((IList)aReader["enemyCardDeck"]);
			pvpEnemyCard_List = FromWeb.GetPlCardInfoFromIlist((IList)aReader["enemyCard"]);

			IDictionary rematch = FirstRow(aReader, "RematchTime");
			if (rematch != null)
			{
				rematchAble_Time = Convert.ToDateTime(rematch["rematch_time"].ToString());
			}
		}));
	}

	/// <summary>
	/// remainTime: how long until new opponents may be asked for (negative: now).
	/// </summary>
	public void RematchTime_Calculate()
	{
		remainTime = rematchAble_Time - DateTime.Now;
		if (remainTime.TotalSeconds <= 0)
		{
			remainTime = TimeSpan.FromSeconds(-1);
		}
	}

	/// <summary>
	/// The winning streak and when its attack buff started.
	/// </summary>
	public IEnumerator Check_PVPVictoryBuff()
	{
		yield return StartCoroutine(SendPVP("Check_PVPVictoryBuff.aspx", MakeForm(), delegate(Dictionary<string, object> aReader)
		{
			IDictionary data = FirstRow(aReader, "VictoryBuff");
			if (data != null)
			{
				winningStreak = Convert.ToInt32(data["winning_streak"].ToString());
				buff_StartTime = Convert.ToDateTime(data["buff_start_time"].ToString());
			}
			else
			{
				winningStreak = 0;
			}
		}));
	}

	/// <summary>
	/// The store's goods (aWithSellList 1) and what the player bought this week.
	/// </summary>
	public IEnumerator Load_PVPStore_Info(int aWithSellList)
	{
		WWWForm form = MakeForm();
		form.AddField("sell_list", aWithSellList);

		yield return StartCoroutine(SendPVP("Load_PVPStore_Info.aspx", form, delegate(Dictionary<string, object> aReader)
		{
			if (aReader.ContainsKey("pvpStoreSell"))
			{
				List<ref_pvpStoreItem> sellList = new List<ref_pvpStoreItem>();
				foreach (IDictionary data in (IList)aReader["pvpStoreSell"])
				{
					ref_pvpStoreItem item = new ref_pvpStoreItem();
					item.item_id = Convert.ToInt32(data["item_id"].ToString());
					item.item_name = data["item_name"].ToString();
					item.item_no = Convert.ToInt32(data["item_no"].ToString());
					item.item_amount = Convert.ToInt32(data["item_amount"].ToString());
					item.price = Convert.ToInt32(data["price"].ToString());
					item.limit_buy = Convert.ToInt32(data["limit_buy"].ToString());
					item.item_explain = data["item_explain"].ToString();
					sellList.Add(item);
				}
				pvpStoreSellList = sellList;
			}

			List<pvpStoreBuyInfo> buyList = new List<pvpStoreBuyInfo>();
			foreach (IDictionary data in (IList)aReader["pvpStoreBuy"])
			{
				pvpStoreBuyInfo buy = new pvpStoreBuyInfo();
				buy.player_uid = Convert.ToInt32(data["player_uid"].ToString());
				buy.item_id = Convert.ToInt32(data["item_id"].ToString());
				buy.buy_count = Convert.ToInt32(data["buy_count"].ToString());
				buyList.Add(buy);
			}
			myBuyInfo = buyList;
		}));
	}

	/// <summary>
	/// A window of the ranking from rank aHeadNum (aRankingType 0: the ten around it, 1: up to
	/// aHeadNum), and unless aNoGetFriend is 1 the friends' ranking. headUser_Num becomes the first
	/// rank of the window.
	/// </summary>
	public IEnumerator Load_Ranking_List(int aHeadNum, int aRankingType, int aNoGetFriend)
	{
		WWWForm form = MakeForm();
		form.AddField("head_num", aHeadNum);
		form.AddField("ranking_type", aRankingType);
		form.AddField("noget_friend", aNoGetFriend);

		yield return StartCoroutine(SendPVP("Load_Ranking_List.aspx", form, delegate(Dictionary<string, object> aReader)
		{
			RankingInfo_UserList = ReadUserInfoList((IList)aReader["rankingUser"]);
			if (aNoGetFriend != 1 && aReader.ContainsKey("rankingFriend"))
			{
				RankingInfo_FriendList = ReadUserInfoList((IList)aReader["rankingFriend"]);
			}
			if (RankingInfo_UserList.Count > 0)
			{
				headUser_Num = RankingInfo_UserList[0].ranking;
			}
		}));
	}

	/// <summary>
	/// The weekly rewards by tier.
	/// </summary>
	public IEnumerator Load_Reward_List()
	{
		yield return StartCoroutine(SendPVP("Load_Reward_List.aspx", MakeForm(), delegate(Dictionary<string, object> aReader)
		{
			List<pvpRewardInfo> rewardList = new List<pvpRewardInfo>();
			foreach (IDictionary data in (IList)aReader["pvpReward"])
			{
				pvpRewardInfo reward = new pvpRewardInfo();
				reward.tier = data["tier"].ToString();
				reward.reward1 = Convert.ToInt32(data["reward1"].ToString());
				reward.reward1_count = Convert.ToInt32(data["reward1_count"].ToString());
				reward.reward2 = Convert.ToInt32(data["reward2"].ToString());
				reward.reward2_count = Convert.ToInt32(data["reward2_count"].ToString());
				rewardList.Add(reward);
			}
			pvpRewardInfo_List = rewardList;
		}));
	}

	/// <summary>
	/// The attacks the player suffered, with the attackers' decks and cards. Loaded again only
	/// once per entry in the zone (pvpEnemyAttack_UpdateCheck).
	/// </summary>
	public IEnumerator Load_EnenmyAttack_List()
	{
		if (!pvpEnemyAttack_UpdateCheck && pvpEnemyAttack_InfoList.Count > 0)
		{
			yield break;
		}

		yield return StartCoroutine(SendPVP("Load_EnemyAttack_List.aspx", MakeForm(), delegate(Dictionary<string, object> aReader)
		{
			List<pvpEnemyAttackInfo> attackList = new List<pvpEnemyAttackInfo>();
			foreach (IDictionary data in (IList)aReader["enemyAttackInfo"])
			{
				pvpEnemyAttackInfo attack = new pvpEnemyAttackInfo();
				attack.battle_uid = Convert.ToInt32(data["battle_uid"].ToString());
				attack.enemy_uid = Convert.ToInt32(data["enemy_uid"].ToString());
				attack.battle_result = Convert.ToInt32(data["battle_result"].ToString());
				attack.revenge_success = Convert.ToInt32(data["revenge_success"].ToString());
				attack.battle_time = Convert.ToDateTime(data["battle_time"].ToString());
				attack.enemy_nick = data["enemy_nick"].ToString();
				attack.enemy_level = Convert.ToInt32(data["enemy_level"].ToString());
				attack.enemy_score = Convert.ToInt32(data["enemy_score"].ToString());
				attack.enemy_readerCard = Convert.ToInt32(data["enemy_readerCard"].ToString());
				attack.enemy_winCount = Convert.ToInt32(data["enemy_winCount"].ToString());
				attack.enemy_loseCount = Convert.ToInt32(data["enemy_loseCount"].ToString());
				attack.enemy_ranking = Convert.ToInt32(data["enemy_ranking"].ToString());
				attackList.Add(attack);
			}
			pvpEnemyAttack_InfoList = attackList.OrderByDescending(r => r.battle_time).ToList();
			pvpEnemyAttack_CardDeckList = ReadCardDeckList((IList)aReader["enemyAttackCardDeck"]);
			pvpEnemyAttack_CardList = FromWeb.GetPlCardInfoFromIlist((IList)aReader["enemyAttackCard"]);

			if (pvpEnemyAttack_InfoList.Count > 0)
			{
				lastestAttack_BattleUid = pvpEnemyAttack_InfoList[0].battle_uid;
			}
			pvpEnemyAttack_UpdateCheck = false;
		}));
	}

	/// <summary>
	/// The last attack the player suffered (lastestAttack_BattleUid, -1 for none).
	/// </summary>
	public IEnumerator Check_PVPEnemyAttack()
	{
		yield return StartCoroutine(SendPVP("Check_PVPEnemyAttack.aspx", MakeForm(), delegate(Dictionary<string, object> aReader)
		{
			IDictionary data = FirstRow(aReader, "lastestAttack");
			lastestAttack_BattleUid = data != null ? Convert.ToInt32(data["battle_uid"].ToString()) : -1;
		}));
	}

	/// <summary>
	/// Opens a battle against aEnemyUid with the chosen deck; nowFightBattle_uid is the battle, -1
	/// when the server refused it.
	/// </summary>
	public IEnumerator Set_StartPVPBattle(int aEnemyUid)
	{
		nowFightBattle_uid = -1;

		WWWForm form = MakeForm();
		form.AddField("enemy_uid", aEnemyUid);
		form.AddField("deck_no", selectedPVPCardDeckNo);
		form.AddField("revengeBattle_uid", nowFightEnemy_revengeBattle_uid);

		yield return StartCoroutine(SendPVP("Set_StartPVPBattle.aspx", form, delegate(Dictionary<string, object> aReader)
		{
			IDictionary data = FirstRow(aReader, "battle");
			nowFightBattle_uid = data != null ? Convert.ToInt32(data["battle_uid"].ToString()) : -1;
		}));
	}

	/// <summary>
	/// The tier (its icon's sprite name) of a score and ranking: the highest tier of ref_pvptier
	/// whose score is reached and whose ranking, if it asks one, is reached too; the lowest tier
	/// when none is.
	/// </summary>
	public string TierIcon_Select(int aScore, int aRanking)
	{
		List<ref_pvptier> tierList = InitGameManager.Ins.data_ref_pvptier;
		if (tierList == null || tierList.Count == 0)
		{
			return string.Empty;
		}

		ref_pvptier reached = tierList
			.Where(r => r.need_score <= aScore && (999999 <= r.need_ranking || (0 < aRanking && aRanking <= r.need_ranking)))
			.OrderByDescending(r => r.need_score)
			.ThenBy(r => r.need_ranking)
			.FirstOrDefault();

		if (reached == null)
		{
			reached = tierList.OrderBy(r => r.need_score).First();
		}
		return reached.tier;
	}
}
