using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System;

/// <summary>
/// Holds battle state shared across scenes: friend helper, reinforcements, PvP enemy, raid boss,
/// booster gauge and rewards.
/// </summary>
public class BattleDataManager : MonoBehaviour {
	
	public const int MAX_NUMBER_AUTO_REPLAY = 20;
	
	public int finishCharacterCardId { get; set; }
	public bool isRaidOpen { get; set; }
	public State.LEADER_SKILL_TYPE leaderSkillType { get; set; }
	public State.ATTRIBUTE_TYPE leaderSkillAttribute { get; set; }
	public Model.ref_leaderskill leaderSkillInfo { get; set; }
	public List<GameObject> all_Unit_List { get; set; }
	public State.BATTLE_TIME_STATE battleTimeState { get; set; }
	public State.BATTLE_STATE battleState { get; set; }
	public State.BATTLE_TYPE battleType { get; set; }
	public List<Model.ref_field> data_ref_field_list { get; set; }
	public List<Model.player_card> data_player_card_list { get; set; }
	public float clearTime { get; set; }
	public float battleSpeed { get; set; }
	public bool battlePlayerAutoSkill { get; set; }
	public int battleGetCoin { get; set;}
	public Model.player_card attacker { get; set; }
	public BattleManager battleManager { get; set; }
	public int battleRewardLon;
	public List<GameObject> cardInBattleList = new List<GameObject>();

	// 친구관련 데이터
	public int friendSlotNumber;			// 선택된 친구 슬롯
	public FRIEND_TYPE isFriendWith { get; set; }	// 현재 친구의 정보
	public Model.pl_carddeck carddeckWithFriend { get; set; }	// 현재 친구의 덱정보
	public Model.player_card friendCard { get; set; }			// 현재 친구의 리더
	public Model.Data_RecommendfriendListForReadyToBattle recoFriendInfo { get; set; }	// 현재 친구의 정보
	public Model.Data_friendListForReadyToBattle friendInfo { get; set; }	// 현재 친구의 정보
	public Model.Data_DummyFriendListForReadyToBattle dummyFriendInfo { get; set; }	//	현재 더미일 경우의 카드 정보

	// 부활조각 리인포스 온 여부.
	public bool isReinforceArrive { get; set; }
	public bool isRebirth { get; set; }
	public Model.pl_carddeck reinforceCarddeck { get; set; }	// 리인포스 된 덱
	public List<Model.player_card> reinforceCardList { get; set; }	// 리인포스 된 덱에 있는 카드들
	public List<Model.player_equipmentNeo> friendEquipment { get; set; }	// 친구카드에 적용된 장비정보	
	public List<Model.player_equipmentNeo> reinforceEquipment { get; set; }	// 리인포스 된 덱에 있는 카드들	
	public List<Model.player_equipmentNeo> pVPEenmyEquipment { get; set; }	
	public List<Model.player_card> pVPEnemyCard { get; set; }	
	public Model.ref_card reinforceLeaderCard { get; set; }		// 리인포스 된 덱의 리더
	public int currentFriend { get; set; }  // 현재 친구 리스트에서 어떤 카드를 선택했나;
	public List<Model.ref_skill_prefab> refSkillPrefab { get; set; }  


	/// <summary>
	/// Clears every friend field so the next battle does not carry over the previous helper.
	/// </summary>
	public void ResetFriendData(){
		friendEquipment = null;
		friendInfo = null;
		recoFriendInfo = null;
		dummyFriendInfo = null;
		isFriendWith = FRIEND_TYPE.NONE;
		carddeckWithFriend = null;
		friendCard = null;
		currentFriend = 0;
	}

	public float currentBoosterGuage { get; set; }
	public float totalBoosterGuage { get; set; }
	public bool isPressBooster { get; set; }
	
	public int countOfBattleForPlayStore;	 	// 5번째 전투에 도전하면 리뷰를 나타낸다. 그 다음부턴 나타내지 않음.
	public string[] npcInfoForDropRewardBox = new string[3];
	public int isAutoReplay;				// 자동 재대결 임시 변수
	
	//인연개방 관련
	public int numberOfStartUnit;//진행시에 사용 부하 숫자
	public int numberOfEndUnit;//마지막에 사용된 부하 숫자
	public int star_victory;	//승리 조건 채워졌는지
	public int star_my_friend;	//나의 동료
	public int star_all_live;	//전원생존 ↔n턴
	
	public float[] cardExp = new float[6];
	
	// 레이드 관련
	public int useLonFuelToRaidBoss { get; set; }	// 레이드 보스에게 결투를 신청하는데 사용한 로연료의 양
	public bool isFirstVS { get; set; }		// 로필이 첫방문에서 레이드에 참여 했는지 확인.
	public int raidLevel { get; set; }		// 처음 입력된 로연료의 양. 보스의 레벨을 나타냄
	public int raidBossUid { get; set; }	// 보스의 id
	public int raidBossRebirth { get; set; }	// 보스의 reborn
	public int raidPlayerUid { get; set; }	// 보스에게 참가한 사람 id
	public int raidBossHp { get; set; }		// 보스의 현재 HP
	public int raidBossMaxhp { get; set; }		// 보스의 최대 HP
	public Model.ref_card raidBossCard { get; set; }	// 보스 카드 정보
	public State.RAID_AREA_TYPE raidAreaType { get; set; }	// 장소 타입
	public float totalDamage { get; set; }				// 현재까지 가한 
	public bool isHelp { get; set; }					// 도움 받고 있나 판별 
	public int owner_player_uid { get; set; }			// 보스의 주인
	public int raidAreaId { get; set; }					// 레이드 보스 장소 id
	public Model.ref_area raidArea { get; set; }		//	보스 장소의 정보
	public bool isFromMap { get; set; }
	public bool isWakeRaidBoss { get; set; }		// 확인, 판정 값

	// static instance 
	private static BattleDataManager instance = null; 
	/// <summary>
	/// Returns the existing holder, finds one in the scene, or creates a new object for it, so
	/// callers never get null while the application runs.
	/// </summary>
	public static BattleDataManager Ins 
	{ 
		get 
		{ 
			if( instance == null ) 
			{	// find object
				instance = FindObjectOfType(typeof(BattleDataManager)) as BattleDataManager;
			}
			if( instance == null ) 
			{ 	// create object
				GameObject gameObj = new GameObject("_BattleDataManager"); 
				instance = gameObj.AddComponent(typeof(BattleDataManager)) as BattleDataManager;
			} 
			return instance; 
		}
	}
	
	void OnApplicationQuit(){
		// Dropped on quit so the getter does not create a new object during shutdown.
		instance = null;	
	}
	
	void Awake(){
		// Kept across scene loads so battle state survives moving between scenes.
		DontDestroyOnLoad( gameObject );
	}

	//  레이드 관련 정보
	public void ResetRaidData(){
		isWakeRaidBoss = false;
		isHelp = false;
		// Reset assumes entry from the map; raid level starts at 1 while the other ids and HP go
		// to zero.
		isFromMap = true;
		isFirstVS = false;
		raidArea = null;
		raidLevel = 1;
		raidBossUid = 0;
		raidPlayerUid = 0;
		raidBossCard = null;
		raidAreaType = State.RAID_AREA_TYPE.NORMAL;
		totalDamage = 0;
		raidBossHp = 0;
		raidBossMaxhp = 0;
		raidAreaId = 0;
		owner_player_uid = 0;
		raidBossRebirth = 0;
		useLonFuelToRaidBoss = 0;
	}

	public void Rebirth(){
		isRebirth = true;
	}

	// 플레이 스토어 리뷰를 다 했는지 물어봄
	public IEnumerator SetPlayStoreReview (){
		string send_url = Define.Ins.serverPath + "page/Battle/setPlayStoreReview.aspx?pi=" + UserDataManager.Ins.player_uid;
		print (send_url);
		
		WWW www = new WWW( send_url);
		yield return www;

		if( www.error != null ){
			yield break;
		}
		
		// The response body is Base64 text holding JSON with a "data1" list.
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>> (serializeString);
		
		// 데이터 읽기.
		Model.Return_status readData = new Model.Return_status ();
		
		System.Collections.IList temp3 = (System.Collections.IList)reader["data1"];
		// When there are several entries, the last one sets the status.
		foreach (System.Collections.IDictionary item in temp3) {
			readData.rt_type = System.Convert.ToInt32( item["rt_type"].ToString() );
			readData.rt_desc = item["rt_desc"].ToString();
		}
		
		// A status of -1 shows the server's message in a popup; 1 and other values are ignored.
		switch (readData.rt_type) {
		case 1:	
			break;
		case -1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(readData.rt_desc, null);
			break;
		}
	}
	
}
