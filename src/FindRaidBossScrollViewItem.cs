/*
 * One row in the list of raid bosses that can be found and joined. FindRaidBossTap creates it and
 * then sets raidBossData. Start waits for that data and fills in the name, level, time left,
 * health bar, mini card and finder name. The join button hands the data to the join panel, shows
 * that panel and hides the boss list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

public class FindRaidBossScrollViewItem : MonoBehaviour
{
	public Model.Data_RaidBossData raidBossData { get; set; }
	public FindRaidBossTap findRaidBossTap { get; set; }

	UILabel finderName;
	UILabel raidBossName;
	UILabel timeLimitLabel;
	UILabel levelLabel;

	UIProgressBar raidBossLifeBar;
	UILabel raidBossLifeLabel;
	UILabel raidBossMaxLifeLabel;

	GameObject goJoinButton;
	GameObject identificationCard;

	void Awake()
	{
		finderName = transform.FindChild( "RaidBossFinderName" ).FindChild( "Label" ).FindChild( "PlayerName" ).GetComponent<UILabel>();
		raidBossName = transform.FindChild( "RaidBossName" ).FindChild( "Name" ).GetComponent<UILabel>();
		levelLabel = transform.FindChild( "RaidBossName" ).FindChild( "DangerLevel" ).GetComponent<UILabel>();
		timeLimitLabel = transform.FindChild( "TimeLimit" ).FindChild( "Label" ).GetComponent<UILabel>();

		raidBossLifeBar = transform.FindChild( "RaidBossLifeBar" ).GetComponent<UIProgressBar>();
		raidBossLifeLabel = transform.FindChild( "RaidBossLifeBar" ).FindChild( "HitPoint" ).FindChild( "CurrentPoint" ).GetComponent<UILabel>();
		raidBossMaxLifeLabel = transform.FindChild( "RaidBossLifeBar" ).FindChild( "HitPoint" ).FindChild( "MaxPoint" ).GetComponent<UILabel>();


		goJoinButton = transform.FindChild( "JoinButton" ).gameObject;
		identificationCard = transform.FindChild( "pf_CardMini" ).gameObject;

		UIEventListener.Get( goJoinButton ).onClick = JoinButtonClick;
	}

	/// <summary>
	/// Start runs as a coroutine and checks once per frame until the creator assigns raidBossData.
	/// </summary>
	IEnumerator Start()
	{
		while( raidBossData == null )
		{
			yield return null;
		}

		SetItemData();
	}

	void SetItemData()
	{
		Model.ref_card raidBossCard = new Model.ref_card();
		foreach( var item in InitGameManager.Ins.data_ref_card_list )
		{
			// An awakened boss is looked up by wake_card_id, any other by card_id.
			if( raidBossData.is_wake )
			{
				if( item.card_id == raidBossData.wake_card_id )
				{
					raidBossCard = item;
					break;
				}
			}
			else
			{
				if( item.card_id == raidBossData.card_id )
				{
					raidBossCard = item;
					break;
				}
			}

		}
	
		// The mini card shows the card whose card_id is the found card's origin_id; Single throws
		// unless exactly one such card exists.
		Model.ref_card refCardData = InitGameManager.Ins.data_ref_card_list.Single( x => x.card_id == raidBossCard.origin_id );

		raidBossName.text = raidBossCard.name;


		levelLabel.text = "(위험도 Lv." + raidBossData.bossLevel.ToString() + ")";

		DateTime discoveredTime = raidBossData.discoveredTime;
		// A boss lasts 90 minutes from discovery, the same limit FindRaidBossTap uses. Found at
		// 10:00 and shown at 11:15, CalcTime is 15 minutes and the label reads 0 hours 15 minutes.
		// The label is computed once and is not refreshed.
		DateTime endTime = discoveredTime.AddMinutes( 90 );
		TimeSpan CalcTime = endTime - DateTime.Now;
		timeLimitLabel.text = CalcTime.Hours + " 시간 " + CalcTime.Minutes + " 분 남음";

		float currentHp;
		float maxHp;
		// An awakened boss shows its wake health values.
		if( raidBossData.is_wake )
		{
			currentHp = raidBossData.wake_boss_hp;
			maxHp = raidBossData.wake_boss_maxhp;
		}
		else
		{
			currentHp = raidBossData.bossHp;
			maxHp = raidBossData.bossMaxhp;
		}


		// For 2500 of 10000 health the bar value is 0.25.
		raidBossLifeBar.value = currentHp / maxHp;
		// N0 formats with group separators and no decimals under the current culture, for example
		// 12345 as 12,345.
		raidBossMaxLifeLabel.text = maxHp.ToString("N0");
		raidBossLifeLabel.text = currentHp.ToString("N0");

		var cardCtr = identificationCard.AddComponent<CardMiniInfoCtr>();
		cardCtr.UpdateCardInfoforRefCard( refCardData, raidBossData.bossLevel );

		finderName.text = raidBossData.player_name;
	}


	void JoinButtonClick( GameObject go )
	{
		print( "____________________________________________참여한 레이드 보스 정보 = " + raidBossData.raid_boss_uid );
		StartCoroutine( SoundManager.Instance.PlaySFX( SoundManager.SFX_STATE.SFX_EFFECT_BUTTON ) );

		// The boss data is handed to the join panel before that panel is activated.
		RaidLobbyDataManager.Ins.raidLobbyManager.goJoinRaidBoss.GetComponent<JoinRaidBossCtr>().raidBossData = raidBossData;
		RaidLobbyDataManager.Ins.raidLobbyManager.goJoinRaidBoss.SetActive( true );

		RaidLobbyDataManager.Ins.raidLobbyManager.goRaidBossList.SetActive( false );
	}
}
