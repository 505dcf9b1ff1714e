/*
 * Shows the record of one raid boss the player joined: the boss image, the finder's name, the boss
 * level and a ranked list of the players who attacked it. Each time the object is enabled,
 * LoadJoinRaidBossData waits until another component sets playerRaidRecord, then destroys old
 * rows. It then waits for the server fetch, which builds the ranked rows, and only afterwards
 * fills the boss panel. The back button brings back the raid boss list and hides this object. It
 * disables its own collider first, and OnEnable turns the collider back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JsonFx.Json;
using System.Linq;

public class BattleUserRecordCtr : MonoBehaviour
{
	Transform tranRaidBossRecodePanel;
	Transform tranRaidJoinUserListPanel;

	UILabel finderName;
	UILabel raidBossNameLabel;
	UILabel levelLabel;

	UIGrid grid;
	UIScrollView tryListScrollView;

	/// <summary>
	/// Must be set from outside; LoadJoinRaidBossData checks it once per frame until it is
	/// non-null.
	/// </summary>
	public Model.Data_PlayerRaidRecord playerRaidRecord { get; set; }
	List<Model.Data_RaidBossTryCounter> raidTryUserInfo{ get; set; }
	/// <summary>
	/// Rows built by UpdateBossAttackPlayerList, destroyed at the start of the next load.
	/// </summary>
	List<GameObject> goRaidTryUserScrollViewItem = new List<GameObject>();

	UILabel joinCount;
	GameObject goBackToBattleRecord;
	UISprite bossSprite;
	UIAtlas _174071Atlas;
	UIAtlas _174081Atlas;

	void Awake()
	{
		tranRaidBossRecodePanel = transform.FindChild( "AnchorCenter" ).FindChild( "RaidBossRecodePanel" );
		tranRaidJoinUserListPanel = transform.FindChild( "AnchorCenter" ).FindChild( "PF_RaidJoinUserListPanel" );
		bossSprite = tranRaidBossRecodePanel.FindChild( "RaidBossImage" ).GetComponent<UISprite>();

		grid = tranRaidJoinUserListPanel.FindChild( "UserListScrollView" ).FindChild( "ScrollView" ).FindChild( "Grid" ).GetComponent<UIGrid>();
		tryListScrollView = tranRaidJoinUserListPanel.FindChild( "UserListScrollView" ).FindChild( "ScrollView" ).GetComponent<UIScrollView>();
		joinCount = tranRaidJoinUserListPanel.FindChild( "JoinUserCounter" ).FindChild( "JoinCounter" ).FindChild( "CurrentUser" ).GetComponent<UILabel>();
		finderName = tranRaidBossRecodePanel.FindChild( "RaidBossInfoLabel" ).FindChild( "FinderInfo" ).FindChild( "FinderNickNameLabel" ).GetComponent<UILabel>();
		raidBossNameLabel = tranRaidBossRecodePanel.FindChild( "RaidBossInfoLabel" ).FindChild( "BossName" ).GetComponent<UILabel>();
		levelLabel = tranRaidBossRecodePanel.FindChild( "RaidBossInfoLabel" ).FindChild( "DangerLevel" ).GetComponent<UILabel>();
		goBackToBattleRecord = transform.FindChild( "AnchorTopRight" ).FindChild( "CloseBattleUserRecord" ).FindChild( "BackToBattleRecordListButton" ).gameObject;
		UIEventListener.Get( goBackToBattleRecord ).onClick = BackToRaidBossListButtonClick;
		// The sprite stays invisible until UpdateDataRaidBossInfoPanel assigns an atlas and sprite
		// name.
		bossSprite.alpha = 0;
	}

	void OnEnable()
	{
		bossSprite.alpha = 0;
		// The click handler disabled this collider, so it is turned back on here or the button
		// would stay dead on the next opening.
		goBackToBattleRecord.GetComponent<BoxCollider>().enabled = true;
		StartCoroutine( LoadJoinRaidBossData() );
	}

	void LoadAtlas()
	{
		// SingleOrDefault gives null when no entry matches and throws when more than one matches.
		var boss_atlas = LoadAssetManager.Ins.assetInfoList.Where( r => r.assetbundle_no == 39 ).Where( r => r.assetbundle_name == "Card_G" ).SingleOrDefault();
		_174071Atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle( boss_atlas, "174071_gAtlas" );
		_174081Atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle( boss_atlas, "174081_gAtlas" );
	}

	void BackToRaidBossListButtonClick( GameObject go )
	{
		StartCoroutine( SoundManager.Instance.PlaySFX( SoundManager.SFX_STATE.SFX_EFFECT_BUTTON ) );
		// Turning off the collider blocks a second click before the object is deactivated.
		go.GetComponent<BoxCollider>().enabled = false;

		RaidLobbyDataManager.Ins.raidLobbyManager.goRaidBossList.SetActive( true );
		gameObject.SetActive( false );
	}

	IEnumerator LoadJoinRaidBossData()
	{
		while( playerRaidRecord == null )
		{
			yield return null;
		}

		foreach( var item in goRaidTryUserScrollViewItem )
		{
			Destroy( item );
		}

		// The row list is fully built, which needs the server reply, before the boss panel is
		// filled.
		yield return StartCoroutine( UpdateBossAttackPlayerFromWeb() );
		UpdateDataRaidBossInfoPanel();


	}

	void UpdateDataRaidBossInfoPanel()
	{
		LoadAtlas();

		Model.ref_card targetCard = new Model.ref_card();
		// The first card whose card_id equals bossCardId wins.
		foreach( var item in InitGameManager.Ins.data_ref_card_list )
		{
			if( item.card_id == playerRaidRecord.bossCardId )
			{
				targetCard = item;
				break;
			}
		}


		// Only these two origin ids get an atlas and sprite name; any other id leaves the previous
		// ones in place, yet alpha is still set to 1 below.
		switch( targetCard.origin_id )
		{
			case 174071:
				bossSprite.atlas = _174071Atlas;
				bossSprite.spriteName = "174071_g";
				break;
			case 174081:
				bossSprite.atlas = _174081Atlas;
				bossSprite.spriteName = "174081_g";
				break;

		}

		// MakePixelPerfect sizes the sprite to its source pixels, and the scale then enlarges it
		// by 15 percent.
		bossSprite.MakePixelPerfect();
		bossSprite.transform.localScale = Vector3.one * 1.15f;
		bossSprite.alpha = 1;




		finderName.text = playerRaidRecord.raid_boss_owner_name;
		raidBossNameLabel.text = targetCard.name;
		levelLabel.text = "(위험도 Lv." + playerRaidRecord.bossLevel.ToString() + ")";
	}

	/// <summary>
	/// Ranks rows by totalDamage and expects raidTryUserInfo to be sorted descending: tied players
	/// share a rank, and the next different damage takes the row's position. For damages 500, 500,
	/// 300, 300, 100 the ranks are 1, 1, 3, 3, 5.
	/// </summary>
	void UpdateBossAttackPlayerList()
	{
		int tryCount = 1;
		int checkRank = 0;
		int totalDamageTmp = 0;
		bool isFristTime = true;
		foreach( var item in raidTryUserInfo )
		{
			// Entries from another rebirth of the boss are skipped before tryCount grows, so
			// positions count only shown rows.
			if( playerRaidRecord.raidBossRebirth != item.raidBossRebirth )
				continue;
			
			GameObject go = Instantiate( PrefabManager.Ins.PF_Item_RaidJoinUserList ) as GameObject;
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;

			JoinRaidBossScrollViewItem asdf = go.AddComponent<JoinRaidBossScrollViewItem>();

			asdf.raidBossTryCounterInfo = item;

			if( isFristTime )
			{
				isFristTime = false;
				checkRank = 1;
				asdf.rank = checkRank;
				totalDamageTmp = item.totalDamage;
			}
			else
			{
				if( totalDamageTmp == item.totalDamage )
				{
					asdf.rank = checkRank;
				}
				else
				{
					checkRank = tryCount;
					asdf.rank = tryCount;
					totalDamageTmp = item.totalDamage;
				}
			}

			tryCount++;
			goRaidTryUserScrollViewItem.Add( go );
		}

		joinCount.text = raidTryUserInfo.Count.ToString();


		// Reposition lays out the new children, and ResetPosition scrolls the view back to its
		// start.
		grid.Reposition();
		tryListScrollView.ResetPosition();
	}

	/// <summary>
	/// Posts the boss uid and rebirth to the server, each encrypted with sendTime, plus the
	/// encrypted send time itself. The reply is parsed into raidTryUserInfo, and then the rows are
	/// built.
	/// </summary>
	IEnumerator UpdateBossAttackPlayerFromWeb()
	{
		DateTime sendTime = DateTime.UtcNow;
		string encrypt_time = Common.EncryptString_AES( sendTime.ToString() );
		string encrypt_boss_uid = Common.EncryptString_AES( playerRaidRecord.raidBossUid.ToString(), sendTime );
		string encrypt_boss_rebirth = Common.EncryptString_AES( playerRaidRecord.raidBossRebirth.ToString(), sendTime );

		string send_url = Define.Ins.serverPath + "page/Raid/getRaidBossTryCounter.aspx";
		WWWForm form = new WWWForm();
		form.AddField( "iv", encrypt_time );
		form.AddField( "ss", encrypt_boss_uid );
		form.AddField( "rt", encrypt_boss_rebirth );

		WWW www = new WWW( send_url, form );
		yield return www;

		// A failed request is logged and shown as an empty list; the response text is not parsed.
		if( www.error != null )
		{
			Debug.Log( send_url );
			Debug.LogError( "Webload sequence failded! " + www.error );
			raidTryUserInfo = new List<Model.Data_RaidBossTryCounter>();
			UpdateBossAttackPlayerList();
			yield break;
		}

		// The reply body is Base64 text; once decoded it is a JSON object whose "RaidBossTryCnt"
		// entry is a list of row dictionaries.
		string serializeString = Common.Base64Decode( www.text );
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );
		IList DataList = (IList)reader[ "RaidBossTryCnt" ];

		raidTryUserInfo = new List<Model.Data_RaidBossTryCounter>();
		foreach( IDictionary data in DataList )
		{
			Model.Data_RaidBossTryCounter rtc = new Model.Data_RaidBossTryCounter();
			rtc.raidBossuid = Convert.ToInt32( data[ "raid_boss_uid" ].ToString() );
			rtc.raidBossRebirth= Convert.ToInt32( data[ "raid_boss_rebirth" ].ToString() );
			rtc.joinPlayerCardUid = Convert.ToInt32( data[ "join_player_uid" ].ToString() );
			rtc.joinPlayerNmae = Common.Base64Decode( data[ "join_player_name" ].ToString() );
			rtc.joinPlayerCardUid = Convert.ToInt32( data[ "join_player_carduid" ].ToString() );
			rtc.joinPlayerCardId = Convert.ToInt32( data[ "join_player_cardid" ].ToString() );
			rtc.joinPlayerCardLevel = Convert.ToInt32( data[ "join_player_cardlv" ].ToString() );
			rtc.tryCounter = Convert.ToInt32( data[ "try_counter" ].ToString() );
			rtc.totalDamage = Convert.ToInt32( data[ "total_damage" ].ToString() );
			rtc.is_wake = Convert.ToInt32( data[ "is_wake" ].ToString() );

			if( rtc.tryCounter > 0 ) //몇번이라도 들어왔던 경우만 찍는다.
			{
				raidTryUserInfo.Add( rtc );
			}
		}

		// Sorting by damage, highest first, is what the tie-based ranking in
		// UpdateBossAttackPlayerList relies on; OrderByDescending is stable, so tied rows keep the
		// server's order.
		raidTryUserInfo = raidTryUserInfo.OrderByDescending( value => value.totalDamage ).ToList();


		UpdateBossAttackPlayerList();
	}
}
