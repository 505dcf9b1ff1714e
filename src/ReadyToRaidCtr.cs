using UnityEngine;
using System.Collections;
using System.Linq;
using Model;
using State;

/// <summary>
/// Preparation window of a raid battle. It shows the raid area, the boss of a boss area, the
/// leader of the selected deck and the lon fuel the battle takes; the start button checks the fuel
/// and the boss, fills the battle data and loads the battle scene. The window is destroyed when it
/// closes, which is what its opener waits for.
/// </summary>
public class ReadyToRaidCtr : MonoBehaviour
{
	bool isReady = false;

	ref_area raidArea;
	RAID_AREA_TYPE raidAreaType;
	// The boss joined from the lobby; null when the window is opened from the map.
	Data_RaidBossData joinRaidBossData;
	Data_RaidBossData targetRaidBossData;
	int raidLevel;
	int useLonFuel;

	UILabel areaNameLabel;
	UILabel raidLevelLabel;
	Transform tranBossInfo;
	UILabel bossNameLabel;
	UIProgressBar bossLifeBar;
	UILabel bossLifeLabel;
	GameObject goBossCard;
	GameObject goLeaderCard;
	UILabel useLonFuelLabel;
	UILabel haveLonFuelLabel;

	GameObject goStartButton;
	GameObject goCloseButton;

	void Awake()
	{
		areaNameLabel = transform.FindChild("Title").FindChild("AreaName").GetComponent<UILabel>();
		raidLevelLabel = transform.FindChild("Title").FindChild("RaidLevel").GetComponent<UILabel>();

		tranBossInfo = transform.FindChild("BossInfo");
		bossNameLabel = tranBossInfo.FindChild("BossName").GetComponent<UILabel>();
		bossLifeBar = tranBossInfo.FindChild("BossLifeBar").GetComponent<UIProgressBar>();
		bossLifeLabel = tranBossInfo.FindChild("BossLifeBar").FindChild("HitPoint").GetComponent<UILabel>();
		goBossCard = tranBossInfo.FindChild("BossCard").FindChild("pf_CardMini").gameObject;

		goLeaderCard = transform.FindChild("DeckInfo").FindChild("LeaderCard").FindChild("pf_CardMini").gameObject;

		useLonFuelLabel = transform.FindChild("LonFuel").FindChild("UseLabel").GetComponent<UILabel>();
		haveLonFuelLabel = transform.FindChild("LonFuel").FindChild("HaveLabel").GetComponent<UILabel>();

		goStartButton = transform.FindChild("Buttons").FindChild("StartButton").gameObject;
		goCloseButton = transform.FindChild("Buttons").FindChild("CloseButton").gameObject;

		UIEventListener.Get(goStartButton).onClick = ClickStartButton;
		UIEventListener.Get(goCloseButton).onClick = ClickCloseButton;
	}

	/// <summary>
	/// Waits for SetReadyToRaid before filling the window.
	/// </summary>
	IEnumerator Start()
	{
		while (!isReady)
		{
			yield return null;
		}

		UpdatePanel();
	}

	/// <summary>
	/// From the map, aJoinRaidBoss is null and the level is the map's selected raid level (or the
	/// replayed one); from the lobby it is the joined boss, whose level decides.
	/// </summary>
	public void SetReadyToRaid(ref_area aRaidArea, RAID_AREA_TYPE aRaidAreaType, Data_RaidBossData aJoinRaidBoss)
	{
		raidArea = aRaidArea;
		raidAreaType = aRaidAreaType;
		joinRaidBossData = aJoinRaidBoss;

		if (joinRaidBossData != null)
		{
			raidLevel = joinRaidBossData.bossLevel;
			targetRaidBossData = joinRaidBossData;
		}
		else
		{
			raidLevel = RaidMapDataManager.Ins.raidLevel;
			targetRaidBossData = FindMapRaidBoss();
		}

		// The fuel put into a raid battle is its level: one lon fuel per level.
		useLonFuel = raidLevel;

		isReady = true;
	}

	/// <summary>
	/// The live boss of this area's kind at this level, told apart by the active boss list's is_main
	/// as RaidAreaCtr does, or null when there is none (a normal area, or no such boss).
	/// </summary>
	Data_RaidBossData FindMapRaidBoss()
	{
		if (raidAreaType == RAID_AREA_TYPE.NORMAL)
		{
			return null;
		}

		int isMain = raidAreaType == RAID_AREA_TYPE.MAIN_BOSS ? 1 : 0;
		Data_active_raidboss_list activeBoss = RaidMapDataManager.Ins.activeRaidBossData.SingleOrDefault(boss => boss.is_main == isMain);
		if (activeBoss == null || activeBoss.boss_level != raidLevel)
		{
			return null;
		}
		return RaidMapDataManager.Ins.allRaidBossDataWithFriend.FirstOrDefault(boss => boss.raid_boss_uid == activeBoss.raid_boss_uid);
	}

	void UpdatePanel()
	{
		areaNameLabel.text = raidArea.area_name;
		raidLevelLabel.text = "Lv." + raidLevel.ToString();

		if (targetRaidBossData != null)
		{
			tranBossInfo.gameObject.SetActive(true);

			ref_card bossCard = GetBossCard(targetRaidBossData);
			bossNameLabel.text = bossCard.name;

			float currentHp = targetRaidBossData.is_wake ? targetRaidBossData.wake_boss_hp : targetRaidBossData.bossHp;
			float maxHp = targetRaidBossData.is_wake ? targetRaidBossData.wake_boss_maxhp : targetRaidBossData.bossMaxhp;
			bossLifeBar.value = (maxHp > 0) ? currentHp / maxHp : 0f;
			bossLifeLabel.text = currentHp.ToString("N0") + " / " + maxHp.ToString("N0");

			goBossCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(bossCard, targetRaidBossData.bossLevel);
		}
		else
		{
			tranBossInfo.gameObject.SetActive(false);
		}

		// The leader is slot 0 of the selected deck; an empty slot leaves the card frame as it is.
		pl_carddeck selectedDeck = CardDeckDataManager.Ins.cardDeckInfoList.FirstOrDefault(deck => deck.deck_no == CardDeckDataManager.Ins.selectedCardDeckNo);
		if (selectedDeck != null)
		{
			player_card leaderCard = CardDataManager.Ins.cardInfoList.FirstOrDefault(card => card.card_uid == selectedDeck.ps_cardUid[0]);
			if (leaderCard != null)
			{
				goLeaderCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(leaderCard);
			}
		}

		useLonFuelLabel.text = useLonFuel.ToString("N0");
		haveLonFuelLabel.text = UserDataManager.Ins.userData.lonFuel.ToString("N0");
	}

	/// <summary>
	/// The reference card of the boss, the awakened one for an awakened boss, copied so the shared
	/// entry is not changed, with its hp set to the boss's maximum as RaidMapDataManager does.
	/// </summary>
	ref_card GetBossCard(Data_RaidBossData aBossData)
	{
		int cardId = aBossData.is_wake ? aBossData.wake_card_id : aBossData.card_id;
		ref_card found = InitGameManager.Ins.data_ref_card_list.FirstOrDefault(card => card.card_id == cardId);

		if (found == null)
		{
			return new ref_card();
		}

		ref_card bossCard = new ref_card(found);
		bossCard.hp = aBossData.is_wake ? aBossData.wake_boss_maxhp : aBossData.bossMaxhp;
		return bossCard;
	}

	void ClickStartButton(GameObject goButton)
	{
		goButton.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(goButton));
		StartCoroutine(CoClickStartButton(goButton));
	}

	IEnumerator CoClickStartButton(GameObject goButton)
	{
		if (UserDataManager.Ins.userData.lonFuel < useLonFuel)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.LON_FUEL_ALERT, null);
			goButton.collider.enabled = true;
			yield break;
		}

		// A boss may have been beaten or have fled since the list was loaded; the server decides.
		if (targetRaidBossData != null)
		{
			SceneManager.Ins.WaitSpr_On_Off(true);
			yield return StartCoroutine(RaidMapDataManager.Ins.chechRaidBossBeforeBattle(targetRaidBossData.raid_boss_uid, targetRaidBossData.bossRebirth));
			SceneManager.Ins.WaitSpr_On_Off(false);

			if (false == RaidMapDataManager.Ins.isBattleStartEnable)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RAID_BOSS_BATTLE_START_FAIL, null);
				Destroy(gameObject);
				yield break;
			}
		}

		SetBattleData();

		InitGameManager.Ins.backKeyWork = false;
		SceneManager.Ins.LoadScene("BattleScene");

		Destroy(gameObject);
	}

	/// <summary>
	/// Fills the raid fields of BattleDataManager and the selected mission, which the battle
	/// scene reads.
	/// </summary>
	void SetBattleData()
	{
		BattleDataManager.Ins.ResetRaidData();
		BattleDataManager.Ins.battleType = BATTLE_TYPE.RAID;
		BattleDataManager.Ins.raidAreaType = raidAreaType;
		BattleDataManager.Ins.raidArea = raidArea;
		BattleDataManager.Ins.raidAreaId = raidArea.area_id;
		BattleDataManager.Ins.raidLevel = raidLevel;
		BattleDataManager.Ins.useLonFuelToRaidBoss = useLonFuel;
		BattleDataManager.Ins.isFromMap = (joinRaidBossData == null);
		BattleDataManager.Ins.raidPlayerUid = UserDataManager.Ins.player_uid;

		if (targetRaidBossData != null)
		{
			BattleDataManager.Ins.raidBossUid = targetRaidBossData.raid_boss_uid;
			BattleDataManager.Ins.raidBossRebirth = targetRaidBossData.bossRebirth;
			BattleDataManager.Ins.isWakeRaidBoss = targetRaidBossData.is_wake;
			BattleDataManager.Ins.raidBossHp = targetRaidBossData.is_wake ? targetRaidBossData.wake_boss_hp : targetRaidBossData.bossHp;
			BattleDataManager.Ins.raidBossMaxhp = targetRaidBossData.is_wake ? targetRaidBossData.wake_boss_maxhp : targetRaidBossData.bossMaxhp;
			BattleDataManager.Ins.raidBossCard = GetBossCard(targetRaidBossData);
			BattleDataManager.Ins.owner_player_uid = targetRaidBossData.owner_player_uid;
			// Fighting someone else's boss is helping them.
			BattleDataManager.Ins.isHelp = (targetRaidBossData.owner_player_uid != UserDataManager.Ins.player_uid);
		}

		MissionDataManager.Ins.selectMissonInfo = new SelectMissionInfo();
		MissionDataManager.Ins.selectMissonInfo.planet_id = raidArea.planet_id;
		MissionDataManager.Ins.selectMissonInfo.stage_id = raidArea.stage_id;
		MissionDataManager.Ins.selectMissonInfo.area_id = raidArea.area_id;
		MissionDataManager.Ins.selectMissonInfo.area_type = raidArea.area_type;
		MissionDataManager.Ins.selectMissonInfo.area_name = raidArea.area_name;
	}

	void ClickCloseButton(GameObject goButton)
	{
		goButton.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy(gameObject);
	}
}
