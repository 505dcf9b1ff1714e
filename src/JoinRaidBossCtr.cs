using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;
using State;

/// <summary>
/// Raid lobby page for joining a boss found by the player or a friend: the boss's name, danger
/// level, time left, health and finder, the players who fought it ranked by damage, and a join
/// button that opens the raid preparation window for it.
/// </summary>
public class JoinRaidBossCtr : MonoBehaviour
{
	/// <summary>
	/// Set by the found-boss row before it shows this page.
	/// </summary>
	public Data_RaidBossData raidBossData { get; set; }

	UILabel finderName;
	UILabel raidBossName;
	UILabel levelLabel;
	UILabel timeLimitLabel;
	UIProgressBar raidBossLifeBar;
	UILabel raidBossLifeLabel;
	UILabel raidBossMaxLifeLabel;
	GameObject identificationCard;

	UIGrid grid;
	UIScrollView joinUserScrollView;
	UILabel joinCount;

	GameObject goJoinButton;
	GameObject goBackToRaidBossListButton;

	List<Data_RaidBossTryCounter> raidTryUserInfo = new List<Data_RaidBossTryCounter>();
	List<GameObject> goJoinUserItemList = new List<GameObject>();

	void Awake()
	{
		Transform tranBossInfo = transform.FindChild("AnchorCenter").FindChild("RaidBossInfoPanel");
		finderName = tranBossInfo.FindChild("RaidBossFinderName").FindChild("Label").FindChild("PlayerName").GetComponent<UILabel>();
		raidBossName = tranBossInfo.FindChild("RaidBossName").FindChild("Name").GetComponent<UILabel>();
		levelLabel = tranBossInfo.FindChild("RaidBossName").FindChild("DangerLevel").GetComponent<UILabel>();
		timeLimitLabel = tranBossInfo.FindChild("TimeLimit").FindChild("Label").GetComponent<UILabel>();
		raidBossLifeBar = tranBossInfo.FindChild("RaidBossLifeBar").GetComponent<UIProgressBar>();
		raidBossLifeLabel = tranBossInfo.FindChild("RaidBossLifeBar").FindChild("HitPoint").FindChild("CurrentPoint").GetComponent<UILabel>();
		raidBossMaxLifeLabel = tranBossInfo.FindChild("RaidBossLifeBar").FindChild("HitPoint").FindChild("MaxPoint").GetComponent<UILabel>();
		identificationCard = tranBossInfo.FindChild("pf_CardMini").gameObject;
		goJoinButton = tranBossInfo.FindChild("JoinButton").gameObject;

		Transform tranJoinUserList = transform.FindChild("AnchorCenter").FindChild("PF_RaidJoinUserListPanel");
		grid = tranJoinUserList.FindChild("UserListScrollView").FindChild("ScrollView").FindChild("Grid").GetComponent<UIGrid>();
		joinUserScrollView = tranJoinUserList.FindChild("UserListScrollView").FindChild("ScrollView").GetComponent<UIScrollView>();
		joinCount = tranJoinUserList.FindChild("JoinUserCounter").FindChild("JoinCounter").FindChild("CurrentUser").GetComponent<UILabel>();

		goBackToRaidBossListButton = transform.FindChild("AnchorTopRight").FindChild("CloseJoinRaidBoss").FindChild("BackToRaidBossListButton").gameObject;

		UIEventListener.Get(goJoinButton).onClick = JoinButtonClick;
		UIEventListener.Get(goBackToRaidBossListButton).onClick = BackToRaidBossListButtonClick;
	}

	void OnEnable()
	{
		goJoinButton.GetComponent<BoxCollider>().enabled = true;
		goBackToRaidBossListButton.GetComponent<BoxCollider>().enabled = true;
		StartCoroutine(LoadJoinRaidBossData());
	}

	IEnumerator LoadJoinRaidBossData()
	{
		// The row assigns raidBossData before activating the page, but the wait keeps an early
		// activation safe.
		while (raidBossData == null)
		{
			yield return null;
		}

		foreach (GameObject go in goJoinUserItemList)
		{
			Destroy(go);
		}
		goJoinUserItemList.Clear();

		UpdateRaidBossInfo();

		yield return StartCoroutine(UpdateBossAttackPlayerFromWeb());
		UpdateBossAttackPlayerList();
	}

	void UpdateRaidBossInfo()
	{
		// Awakened bosses use the awakened card and health pool.
		int cardId = raidBossData.is_wake ? raidBossData.wake_card_id : raidBossData.card_id;
		ref_card raidBossCard = InitGameManager.Ins.data_ref_card_list.FirstOrDefault(card => card.card_id == cardId) ?? new ref_card();

		raidBossName.text = raidBossCard.name;
		levelLabel.text = "(위험도 Lv." + raidBossData.bossLevel.ToString() + ")";

		// A found boss stays for 90 minutes after discovery.
		TimeSpan remainTime = raidBossData.discoveredTime.AddMinutes(90) - DateTime.Now;
		if (remainTime.TotalSeconds < 0)
		{
			remainTime = TimeSpan.Zero;
		}
		timeLimitLabel.text = remainTime.Hours + " 시간 " + remainTime.Minutes + " 분 남음";

		float currentHp = raidBossData.is_wake ? raidBossData.wake_boss_hp : raidBossData.bossHp;
		float maxHp = raidBossData.is_wake ? raidBossData.wake_boss_maxhp : raidBossData.bossMaxhp;
		raidBossLifeBar.value = (maxHp > 0) ? currentHp / maxHp : 0f;
		raidBossLifeLabel.text = currentHp.ToString("N0");
		raidBossMaxLifeLabel.text = maxHp.ToString("N0");

		CardMiniInfoCtr cardCtr = identificationCard.GetComponent<CardMiniInfoCtr>();
		if (cardCtr == null)
		{
			cardCtr = identificationCard.AddComponent<CardMiniInfoCtr>();
		}
		cardCtr.UpdateCardInfoforRefCard(raidBossCard, raidBossData.bossLevel);

		finderName.text = raidBossData.player_name;
	}

	/// <summary>
	/// Rows of this boss's current rebirth, by total damage; equal damage shares a rank, as in the
	/// battle record page.
	/// </summary>
	void UpdateBossAttackPlayerList()
	{
		int position = 1;
		int checkRank = 0;
		int lastDamage = 0;

		foreach (Data_RaidBossTryCounter item in raidTryUserInfo.Where(x => x.raidBossRebirth == raidBossData.bossRebirth))
		{
			GameObject go = Instantiate(PrefabManager.Ins.PF_Item_RaidJoinUserList) as GameObject;
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;

			if (position == 1 || item.totalDamage != lastDamage)
			{
				checkRank = position;
				lastDamage = item.totalDamage;
			}

			JoinRaidBossScrollViewItem row = go.AddComponent<JoinRaidBossScrollViewItem>();
			row.raidBossTryCounterInfo = item;
			row.rank = checkRank;

			position++;
			goJoinUserItemList.Add(go);
		}

		joinCount.text = goJoinUserItemList.Count.ToString();

		grid.Reposition();
		joinUserScrollView.ResetPosition();
	}

	/// <summary>
	/// The same request and answer as the battle record page: the boss uid and rebirth encrypted
	/// with the send time, and a Base64 JSON answer whose "RaidBossTryCnt" array lists the players.
	/// </summary>
	IEnumerator UpdateBossAttackPlayerFromWeb()
	{
		DateTime sendTime = DateTime.UtcNow;
		string encrypt_time = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_boss_uid = Common.EncryptString_AES(raidBossData.raid_boss_uid.ToString(), sendTime);
		string encrypt_boss_rebirth = Common.EncryptString_AES(raidBossData.bossRebirth.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Raid/getRaidBossTryCounter.aspx";
		WWWForm form = new WWWForm();
		form.AddField("iv", encrypt_time);
		form.AddField("ss", encrypt_boss_uid);
		form.AddField("rt", encrypt_boss_rebirth);

		WWW www = new WWW(send_url, form);
		yield return www;

		raidTryUserInfo = new List<Data_RaidBossTryCounter>();

		if (www.error != null)
		{
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		IList DataList = (IList)reader["RaidBossTryCnt"];

		foreach (IDictionary data in DataList)
		{
			Data_RaidBossTryCounter rtc = new Data_RaidBossTryCounter();
			rtc.raidBossuid = Convert.ToInt32(data["raid_boss_uid"].ToString());
			rtc.raidBossRebirth = Convert.ToInt32(data["raid_boss_rebirth"].ToString());
			rtc.joinPlayerUid = Convert.ToInt32(data["join_player_uid"].ToString());
			rtc.joinPlayerNmae = Common.Base64Decode(data["join_player_name"].ToString());
			rtc.joinPlayerCardUid = Convert.ToInt32(data["join_player_carduid"].ToString());
			rtc.joinPlayerCardId = Convert.ToInt32(data["join_player_cardid"].ToString());
			rtc.joinPlayerCardLevel = Convert.ToInt32(data["join_player_cardlv"].ToString());
			rtc.tryCounter = Convert.ToInt32(data["try_counter"].ToString());
			rtc.totalDamage = Convert.ToInt32(data["total_damage"].ToString());
			rtc.is_wake = Convert.ToInt32(data["is_wake"].ToString());

			if (rtc.tryCounter > 0)
			{
				raidTryUserInfo.Add(rtc);
			}
		}

		raidTryUserInfo = raidTryUserInfo.OrderByDescending(value => value.totalDamage).ToList();
	}

	void JoinButtonClick(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		StartCoroutine(CoJoinButtonClick(go));
	}

	/// <summary>
	/// Opens the preparation window on the boss's area: the tenth area of its level for a main
	/// boss, the fifth for a sub boss, told apart by the active boss list's is_main as RaidAreaCtr
	/// does.
	/// </summary>
	IEnumerator CoJoinButtonClick(GameObject go)
	{
		// GetActiveRaidBossInfo adds to the list: it is emptied first.
		RaidMapDataManager.Ins.activeRaidBossData.Clear();
		yield return StartCoroutine(RaidMapDataManager.Ins.GetActiveRaidBossInfo());
		bool isMain = RaidMapDataManager.Ins.activeRaidBossData.Exists(boss => boss.raid_boss_uid == raidBossData.raid_boss_uid && boss.is_main == 1);

		RAID_AREA_TYPE areaType = isMain ? RAID_AREA_TYPE.MAIN_BOSS : RAID_AREA_TYPE.SUB_BOSS;
		int[] areaArray = isMain ? RaidAreaInfoClass.Ins.raid_10thAreaArray : RaidAreaInfoClass.Ins.raid_5thAreaArray;
		// Levels outside 1 to 9 take the nearest table entry.
		int areaIndex = Math.Max(0, Math.Min(areaArray.Length - 1, raidBossData.bossLevel - 1));
		int areaId = areaArray[areaIndex];
		ref_area raidArea = InitGameManager.Ins.data_ref_area_list.Single(area => area.area_id == areaId);

		GameObject goReadyToRaid = Instantiate(PrefabManager.Ins.PF_ReadyToRaid) as GameObject;
		goReadyToRaid.transform.parent = SceneManager.Ins.topPanel.transform;
		goReadyToRaid.transform.localPosition = Vector3.zero;
		goReadyToRaid.transform.localScale = Vector3.one;
		goReadyToRaid.AddComponent<ReadyToRaidCtr>().SetReadyToRaid(raidArea, areaType, raidBossData);

		StartCoroutine(ReActiveJoinButton(goReadyToRaid, go));
	}

	/// <summary>
	/// The join button stays off while the preparation window is open.
	/// </summary>
	IEnumerator ReActiveJoinButton(GameObject aReadyToRaid, GameObject goButton)
	{
		while (aReadyToRaid != null)
		{
			yield return null;
		}

		goButton.GetComponent<BoxCollider>().enabled = true;
	}

	void BackToRaidBossListButtonClick(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		go.GetComponent<BoxCollider>().enabled = false;

		RaidLobbyDataManager.Ins.raidLobbyManager.goRaidBossList.SetActive(true);
		gameObject.SetActive(false);
	}
}
