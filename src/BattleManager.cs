/*
 * Sets up and runs one battle scene. Awake resets the shared BattleDataManager state, finds the
 * scene UI and camera, adds the battle sub-managers as components and fixes the game speed. Start
 * then loads prefabs, the area and NPC data, the skill prefabs for every card in the fight and the
 * leader card before it calls GameReady. Most state lives in singletons such as BattleDataManager,
 * RewardDataManager and PrefabManager, which this class both resets and reads, so the order of
 * steps in Awake and Start matters. GamePlay, GameNextField, GamePause and the GameOver methods
 * are the entry points for each later phase, and each end path unloads the skill prefabs that
 * LoadSkillList or LoadReinforceSkillList loaded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;
using State;
using JsonFx.Json;
using Holoville.HOTween;

/// <summary>
/// 배틀 씬을 초기화 해 주며, 각 배틀 씬에 필요한 모델들을 잡아주는 역할.
/// </summary>
public class BattleManager : MonoBehaviour {
	
	#region Const
	
	/// <summary>
	//게임 속도
	/// </summary>
	private const float battleSpeed = 0.7692f;
	
	/// <summary>
	/// 게임 타임 스케일
	/// </summary>
	private const float battleTimeScale = 1.3f;
	
	#endregion
	
	#region Declare
	
	/// <summary>
	/// UIRoot 
	/// Find로 자식 컴포넌트들을 찾아 쓴다.
	/// </summary>
	private GameObject uiRoot;
	
	/// <summary>
	/// 카메라 Look,Zoom Controller
	/// </summary>
	public CameraLookAndScaleControll cameraLookAndScaleControll ;
	
	/// <summary>
	/// 상단 왼쪽 p1 리더 정보 UI Panel
	/// </summary>
	public UIPanel p1Leader;
	
	/// <summary>
	/// 우측 하단 보스터 컨트롤 UI Panel
	/// </summary>
	public UIPanel booster;
	
	/// <summary>
	/// 우측 하단 스킬 정보 및 조작 UI Panel
	/// </summary>
	public UIPanel skillControl;
	
	/// <summary>
	///일시 정지 메뉴 (나가기)
	/// </summary>
	private GameObject PF_PauseMenu;
	
	/// <summary>
	/// 우상단 AutoButton
	/// </summary>
	private GameObject goAutoButton;
	
	/// <summary>
	/// 우상단 PauseButton
	/// </summary>
	private GameObject goPauseButton;
	
	/// <summary>
	/// 우상단 오토리플레이 쿠폰 버튼
	/// </summary>
	private GameObject autoReplay;
	
	/// <summary>
	/// 우상단 오토리플레이 카운트 표시 라벨
	/// </summary>
	private UILabel autoReplayCount;
	
	/// <summary>
	/// 현재 배틀에서 참가하는 에어리어 정보
	/// </summary>
	private ref_area refArea;
	
	/// <summary>
	/// 스킬 컷신 에셋번들
	/// </summary>
	private bl_assetbundle battleUseSkillAssetBundle;
	
	/// <summary>
	/// Tween 
	/// </summary>
	private Tweener twnAni;
	
	/// <summary>
	/// 스킬 설명 툴팁 온 오프
	/// </summary>
	private bool isShowBattleTooltip;
	
	/// <summary>
	/// 스킬 액티브 스킬 실행 시 컷씬 유무 설정
	/// </summary>
	private bool _isSkillCutSceneOn;
	/// <summary>
	/// _skillCutsceneThread 가 실시간 동작 인가
	/// </summary>
	private bool _isSkillCutSceneRealtime;
	
	/// <summary>
	/// 스킬 컷씬 Timescale
	/// </summary>
	private float _skillCutsceneTimescale = 1.0f;
	
	/// <summary>
	/// 배틀에 쓰일 스킬 리스트
	/// ref_skill_prefab , ref_skill등을 생성할때 쓰인다.
	/// </summary>
	private List<ref_skill> battleSkillList = new List<ref_skill>();
	
	#endregion
	
	#region Properties
	
	//각종 매니저들의 프로퍼티 설정
	#region BattleManagerProperties
	
	public BattleFieldManager battleFieldManager{get;set;}
	
	/// <summary>
	/// Leader of player 1's deck, set in Start from slot 0 of the chosen deck. In the tutorial demo
	/// it is built from a reference card rather than taken from the player's owned cards.
	/// </summary>
	public player_card p1LeaderCard {get;set;}
	
	public BattleCoinAndBoxManager battleCoinAndBoxManager{get;set;}
	
	/// <summary>
	/// Added in Awake as a component on this GameObject, together with the attack order, skill
	/// control and reward components, so they live and die with the battle manager.
	/// </summary>
	public BattleBgManager battleBgManager{get;set;}
	
	public BattleAttackOrder battleAttackOrder{get;set;}
	
	public BattleSkillControl battleSkillControl{get;set;}
	
	/// <summary>
	/// Added in Awake to the scene object PF_SkillActiveAnimation, not to this GameObject, so that
	/// object must exist and be active when Awake runs.
	/// </summary>
	public BattleSkillActiveAnimationReverse battleSkillActiveAnimation{get;set;}
	
	/// <summary>
	/// Start calls CreateRewardBox on this component for every battle type except the tutorial
	/// demo.
	/// </summary>
	public RewardManager rewardManager{get;set;}
	
	/// <summary>
	/// Added in Start to the Booster panel under AnchorBottomLeft, after the leader card has been
	/// set.
	/// </summary>
	public BoosterCtr boosterCtr{get;set;}
	
	/// <summary>
	/// Found in Awake on GameCamera/MainCamera. The camera look-and-zoom controller is read from
	/// the same object.
	/// </summary>
	public ShakeCamera shakeCamera {get;set;}
	
	/// <summary>
	/// Exposes the constant speed that SetGameSpeed writes into BattleDataManager.battleSpeed.
	/// </summary>
	public float BATTLE_SPEED{
		get{
			return BattleManager.battleSpeed;
		}
	}
	
	/// <summary>
	/// Exposes the Time.timeScale applied for the whole battle. PVPBattleResult and GameOverWIN set
	/// Time.timeScale back to 1.
	/// </summary>
	public float BATTLE_TIME_SCALE{
		get{
			return BattleManager.battleTimeScale;
		}
	}
	
	/// <summary>
	/// True unless the Battle_CutScene player preference holds a nonzero value (see
	/// InitSkillCutSceneOnOff).
	/// </summary>
	public bool SKILL_CUTSCENE_ACTIVE {
		get {
			return _isSkillCutSceneOn;
		}
	}
	
	/// <summary>
	/// False after Awake, because InitSkillCutSceneOnOff sets it so and no other method in this
	/// class writes it.
	/// </summary>
	public bool SKILL_CUTSCENE_REALTIME {
		get {
			return _isSkillCutSceneRealtime;
		}
	}
	
	/// <summary>
	/// Keeps its initial 1.0, because no method in this class assigns it.
	/// </summary>
	public float SKILL_CUTSCENE_TIMESCALE {
		get {
			return _skillCutsceneTimescale;
		}
	}
	
	/// <summary>
	/// Loaded in Awake from Resources. Resources.Load returns null if nothing is found at that
	/// path.
	/// </summary>
	public UIAtlas BattleAtlas{get;set;}

	
	#endregion
	
	#endregion
	
	#region Methods
	
	/// <summary>
	/// 배틀 매니저 초기화
	/// </summary>
	private void Awake(){
		
		
		// The tutorial demo hides the tutorial controller while the demo fight runs.
		// SetTutorialDemoBattleOver turns its collider back on at the end.
		if (BattleDataManager.Ins.battleType == BATTLE_TYPE.TUTORIAL_DEMO) {
			TutorialDataManager.Ins.tutorialCtr.gameObject.SetActive(false);
		}
		//배틀 매니저 싱글톤 적용
		BattleDataManager.Ins.battleManager = this;
		
		// A fresh unit list for each battle. GamePause, GamePlay, GameNextField and the result
		// code all iterate it, so no units carry over from an earlier battle.
		BattleDataManager.Ins.all_Unit_List = new List<GameObject>();
		// SetGameSpeed at the end of Awake overwrites this with BATTLE_SPEED, so after Awake the
		// speed is 0.7692, not 1.
		BattleDataManager.Ins.battleSpeed = 1;
		
		//자동 전투 o
		BattleDataManager.Ins.battlePlayerAutoSkill = true;
		
		// Reinforcement state is cleared, so a new battle starts with no reinforcement deck or
		// cards pending and no rebirth flag.
		BattleDataManager.Ins.isReinforceArrive = false;
		
		BattleDataManager.Ins.isRebirth = false;
		BattleDataManager.Ins.reinforceCarddeck = null;
		BattleDataManager.Ins.reinforceCardList = null;
		//전투 속도 정상
		BattleDataManager.Ins.battleTimeState = State.BATTLE_TIME_STATE.NORMAL;
		
		//Scene 안의 게임 UI 찾기
		uiRoot = transform.parent.transform.FindChild("UIRoot").gameObject;
		
		// GameObject.Find only returns active objects, so GameCamera must be active when Awake
		// runs, and MainCamera must carry both camera components.
		shakeCamera = GameObject.Find("GameCamera").transform.FindChild("MainCamera").GetComponent<ShakeCamera>();
		cameraLookAndScaleControll = shakeCamera.gameObject.GetComponent<CameraLookAndScaleControll>();
		//각종 매니저들을 BattleManager에서 Addcomponet를 통해 추가(모델은 싱글톤을 쓰고 있다.)
		#region Add_BattleManager_Components
		
		//배경
		battleBgManager = gameObject.AddComponent<BattleBgManager>();
		//공격속도
		battleAttackOrder = gameObject.AddComponent<BattleAttackOrder>();
		//스킬
		battleSkillControl = gameObject.AddComponent<BattleSkillControl>();
		
		battleSkillActiveAnimation = GameObject.Find("PF_SkillActiveAnimation").gameObject.AddComponent<BattleSkillActiveAnimationReverse>();
		//리워드
		rewardManager = gameObject.AddComponent<RewardManager>();
		
		// The top-right buttons are looked up by child name under uiRoot. FindChild returns null
		// for a missing name, so a renamed child fails here with a null reference.
		goAutoButton = uiRoot.transform.FindChild("AnchorTopRight").FindChild("Btn_Auto").gameObject;
		goPauseButton = uiRoot.transform.FindChild("AnchorTopRight").FindChild("Btn_Pause").gameObject;
		autoReplay = uiRoot.transform.FindChild("AnchorTopRight").FindChild("AutoReplay").gameObject;
		autoReplayCount = uiRoot.transform.FindChild("AnchorTopRight").FindChild("AutoReplay").FindChild("LabelReplayCount").GetComponent<UILabel>();
		
		// Only the auto button gets its controller component here. The pause and auto-replay
		// buttons are wired through UIEventListener below.
		goAutoButton.AddComponent<BattleAutoButtonCtr>();
		// These three panels are found through GameObject.Find("UIRoot") rather than the uiRoot
		// field. Update writes their alpha every frame, so they must be assigned here before the
		// first Update.
		p1Leader = GameObject.Find("UIRoot").transform.FindChild("AnchorTopLeft").FindChild("P1_Leader").gameObject.GetComponent<UIPanel>();
		booster = GameObject.Find("UIRoot").transform.FindChild("AnchorBottomLeft").FindChild("Booster").gameObject.GetComponent<UIPanel>();
		skillControl = GameObject.Find("UIRoot").transform.FindChild("AnchorBottomRight").FindChild("SkillControl").gameObject.GetComponent<UIPanel>();
		
		#endregion
		
		#region AddEvent
		//일시정지 버튼
		UIEventListener.Get(goPauseButton).onClick = OnClickPauseButton;
		//오토 리플레이 버튼
		UIEventListener.Get(autoReplay).onClick = OnClickAutoReplay;
		#endregion
		
		//배틀 전에 Active를 꺼준다.
		goAutoButton.SetActive(false);
		// All three buttons start hidden. ButtonSetActiveTrue shows them when GamePlay begins, and
		// ButtonSetActiveFalse hides them again between fields and on defeat.
		goPauseButton.SetActive(false);
		autoReplay.SetActive(false);
		
		//배틀에서는 시스템 UI를 비활성화 한다.
		DisableSystemUI.DisableNavUI();
		
		// Raid boss skills are loaded only for raids whose area type is not NORMAL.
		if(BattleDataManager.Ins.battleType == BATTLE_TYPE.RAID && BattleDataManager.Ins.raidAreaType != RAID_AREA_TYPE.NORMAL){
			RaidBossSkillPrefabManager.Ins.LoadRaidBossSkill();
		}
		
		// 배틀 Atlas 로드 
		BattleAtlas = Resources.Load<UIAtlas>("Atlas/Battle/BattleAtlas");
		
		// Called near the end of Awake, so the speed and time scale replace the values reset
		// above. From here the scene, including Start's coroutines, runs at a time scale of 1.3.
		SetGameSpeed();
		
		InitSkillCutSceneOnOff();
	}
	
	/// <summary>
	/// GameSpeed Setting
	/// </summary>
	private void SetGameSpeed(){
		// Both values come from the constants. With a time scale of 1.3, a 1-second WaitForSeconds
		// in battle code lasts about 0.77 real seconds.
		BattleDataManager.Ins.battleSpeed = BATTLE_SPEED;
		Time.timeScale = BATTLE_TIME_SCALE;
	}
	
	/// <summary>
	/// 스킬 컷씬 설정
	/// </summary>
	private void InitSkillCutSceneOnOff() {
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so cutscenes are on by default. Any
		// stored nonzero value turns them off.
		if(PlayerPrefs.GetInt("Battle_CutScene") == 0)
			_isSkillCutSceneOn = true;
		else
			_isSkillCutSceneOn = false;
		
		_isSkillCutSceneRealtime = false;
	}
	
	
	
	/// <summary>
	/// 스킬 주입 및 코루틴 시작
	/// </summary>
	private IEnumerator Start(){
		
		SceneManager.Ins.s_currentScene = "BattleScene";
		
		// Battle Scene Prefab
		if(PrefabManager.Ins.isFirstLoadDoneBattleScene == false){
			// Each PrefabManager load runs only while its isFirstLoadDone flag is false. Start
			// waits for each load to finish before it moves to the next step.
			yield return StartCoroutine(PrefabManager.Ins.LoadBattleScenePrefab());
		}
		
		// SkillBuff Prefab
		if(PrefabManager.Ins.isFirstLoadDoneSkillBuff == false){
			yield return StartCoroutine(PrefabManager.Ins.LoadSkillBuffPrefab());
		}
		
		// Bullet Prefab
		if(PrefabManager.Ins.isFirstLoadDoneBullet == false){
			yield return StartCoroutine(PrefabManager.Ins.LoadBulletPrefab());
		}
		
		// RefSkillPrefab load
		if(BattleDataManager.Ins.refSkillPrefab == null){
			// The skill-prefab table is read only when BattleDataManager does not hold it yet.
			// LoadSkillList, LoadReinforceSkillList and UnLoadSkillList look up prefab names in
			// it.
			yield return StartCoroutine(LocalDatabaseAccess.Ins.GetSkillPrefabNameInfo());
		}
		
		if(BattleDataManager.Ins.battleType != BATTLE_TYPE.TUTORIAL_DEMO){
			// Single throws unless exactly one area matches the selected mission's area id, so a
			// missing or duplicated area row stops Start here.
			refArea = InitGameManager.Ins.data_ref_area_list.Where(r => r.area_id == MissionDataManager.Ins.selectMissonInfo.area_id).Single();
		} else {
			// The demo uses its fixed tutorial area id instead of a mission selection.
			refArea = InitGameManager.Ins.data_ref_area_list.Where(r => r.area_id == TutorialDataManager.Ins.tutorialDamoAreaId).Single();
		}
		
		//상자 리셋(해당 정보를 상자 보상 개방시 클라이언트에 저장)
		RewardDataManager.Ins.isBox1 = false;
		// Every box, reward and equipment field of the reward singleton is cleared here, so
		// nothing from the previous battle's rewards carries into this one.
		RewardDataManager.Ins.isBox2 = false;
		RewardDataManager.Ins.isBox3 = false;
		RewardDataManager.Ins.isBox4 = false;
		
		RewardDataManager.Ins.beingBox1 = false;
		RewardDataManager.Ins.beingBox2 = false;
		RewardDataManager.Ins.beingBox3 = false;
		RewardDataManager.Ins.beingBox4 = false;
		
		RewardDataManager.Ins.boxCount = 0;
		RewardDataManager.Ins.boxOrder = 0;
		RewardDataManager.Ins.showCardCount = 0;
		
		RewardDataManager.Ins.reward1_type = 0;
		RewardDataManager.Ins.reward2_type = 0;
		RewardDataManager.Ins.reward3_type = 0;
		RewardDataManager.Ins.reward4_type = 0;
		RewardDataManager.Ins.final_reward_type = 0;
		
		
		RewardDataManager.Ins.reward1_count = 0;
		RewardDataManager.Ins.reward2_count = 0;
		RewardDataManager.Ins.reward3_count = 0;
		RewardDataManager.Ins.reward4_count = 0;
		RewardDataManager.Ins.final_reward_count = 0;
		
		// The reward result arrays are written at indices 0–2 and the equipment sub-effect arrays
		// at 0–4, so they must hold at least that many entries.
		RewardDataManager.Ins.battleResultRewardType[0] = 0;
		RewardDataManager.Ins.battleResultRewardType[1] = 0;
		RewardDataManager.Ins.battleResultRewardType[2] = 0;
		
		RewardDataManager.Ins.battleResultRewardCount[0] = 0;
		RewardDataManager.Ins.battleResultRewardCount[1] = 0;
		RewardDataManager.Ins.battleResultRewardCount[2] = 0;
		
		// The box slot positions are copied from scene objects named BoxSlot1 to BoxSlot3, which
		// must exist and be active for GameObject.Find.
		RewardDataManager.Ins.slot1  = GameObject.Find("BoxSlot1").gameObject.transform.position;
		RewardDataManager.Ins.slot2  = GameObject.Find("BoxSlot2").gameObject.transform.position;
		RewardDataManager.Ins.slot3  = GameObject.Find("BoxSlot3").gameObject.transform.position;
		
		// Cleared so that any drop slot not filled by the NPC selection later in Start stays
		// empty.
		BattleDataManager.Ins.npcInfoForDropRewardBox[0] = string.Empty;
		BattleDataManager.Ins.npcInfoForDropRewardBox[1] = string.Empty;
		BattleDataManager.Ins.npcInfoForDropRewardBox[2] = string.Empty;
		
		RewardDataManager.Ins.mainEffectFirst = 0;
		RewardDataManager.Ins.mainEffectSecond = 0;
		RewardDataManager.Ins.gradeOfFirstRewardEquipment = 0;
		RewardDataManager.Ins.gradeOfSecondRewardEquipment = 0;
		RewardDataManager.Ins.subEffectForFirstEquipment[0] = null;
		RewardDataManager.Ins.subEffectForFirstEquipment[1] = null;
		RewardDataManager.Ins.subEffectForFirstEquipment[2] = null;
		RewardDataManager.Ins.subEffectForFirstEquipment[3] = null;
		RewardDataManager.Ins.subEffectForFirstEquipment[4] = null;
		RewardDataManager.Ins.subEffectForSecondEquipment[0] = null;
		RewardDataManager.Ins.subEffectForSecondEquipment[1] = null;
		RewardDataManager.Ins.subEffectForSecondEquipment[2] = null;
		RewardDataManager.Ins.subEffectForSecondEquipment[3] = null;
		RewardDataManager.Ins.subEffectForSecondEquipment[4] = null;
		RewardDataManager.Ins.countOfEquipmentRewarded = 0;
		RewardDataManager.Ins.indexOfEquipmentRewardInBattleResult = 0;
		
		RewardDataManager.Ins.firstEquipmentID = 0;
		RewardDataManager.Ins.secondEquipmentID = 0;
		
		// The six experience slots are cleared together with the in-battle card list.
		BattleDataManager.Ins.cardInBattleList.Clear();
		BattleDataManager.Ins.cardExp[0] = 0;
		BattleDataManager.Ins.cardExp[1] = 0;
		BattleDataManager.Ins.cardExp[2] = 0;
		BattleDataManager.Ins.cardExp[3] = 0;
		BattleDataManager.Ins.cardExp[4] = 0;
		BattleDataManager.Ins.cardExp[5] = 0;
		
		//네트워크로 받은 정보를 통하여 NPC 정보 입력
		if(BattleDataManager.Ins.battleType == BATTLE_TYPE.RAID){
			// NPC data must be loaded before LoadSkillList runs, because LoadSkillList reads
			// BattleDataManager.data_ref_field_list to find the area's NPC cards.
			yield return StartCoroutine(GetBattleNpcDataForRaidFromWeb());
		} else if(BattleDataManager.Ins.battleType == BATTLE_TYPE.MINE){
			// Mines first set their dungeon play data from the area's quest id, then load NPCs the
			// same way as other non-raid battles.
			yield return StartCoroutine(DungeonDataManager.Ins.SetMinePlayData(refArea.quest_id));
			
			yield return StartCoroutine(GetBattleNpcDataFromWeb());
		} else {
			
			if (BattleDataManager.Ins.battleType != BATTLE_TYPE.TUTORIAL_DEMO) {
				// Other server battles set the player's power capsule before they fetch NPC data.
				yield return StartCoroutine (PowerCapsuleCtr.Ins.setPlayerCapsule ());
				yield return StartCoroutine(GetBattleNpcDataFromWeb());
			} else { // 튜토리얼 데모 Npc Data setting
				// The demo builds its fields locally, with no server call.
				GetTutorialDemoNpcData();
			}
		}
		
		// With no auto-replay pending, the user data is refreshed. During an auto-replay only the
		// player's area data is reloaded.
		if(BattleDataManager.Ins.isAutoReplay == 0){
			yield return StartCoroutine(UserDataManager.Ins.UpdateData());
		} else {
			yield return StartCoroutine(MissionDataManager.Ins.LoadPlayerAreaData());
		}
		
		// 스킬 매칭
		LoadSkillList();
		
		//배경 매니저만 호출
		battleFieldManager = uiRoot.transform.FindChild("AnchorCenter").FindChild("pfNextField").gameObject.AddComponent<BattleFieldManager>();
		
		// The leader comes from slot 0 of the deck. The demo deck holds reference card ids, which
		// are converted into a player card. PVP and PVE decks hold owned card uids, which are
		// looked up in cardInfoList.
		if (BattleDataManager.Ins.battleType == BATTLE_TYPE.TUTORIAL_DEMO) {
			ref_card tmpRefCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == TutorialDataManager.Ins.demoPlayerCardDeck.ps_cardUid[0]).Single();
			p1LeaderCard = CardDataManager.Ins.ConvertRefCardToPlCard(tmpRefCard);
		} else {
			pl_carddeck cardDeckInfo;
			if(BattleDataManager.Ins.battleType == BATTLE_TYPE.PVP){ //PVP일 경우
				// Single throws unless exactly one deck has the selected number and exactly one
				// owned card has the leader's uid.
				cardDeckInfo = PVPDataManager.Ins.pvpCardDeck_List.Where(r => r.deck_no == PVPDataManager.Ins.selectedPVPCardDeckNo).Single();
				p1LeaderCard = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == cardDeckInfo.ps_cardUid[0]).Single();
			} else {//PVE 일 경우
				cardDeckInfo = CardDeckDataManager.Ins.cardDeckInfoList.Where(r => r.deck_no == CardDeckDataManager.Ins.selectedCardDeckNo).Single();
				p1LeaderCard = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == cardDeckInfo.ps_cardUid[0]).Single();
			}
		}
		
		
		boosterCtr = uiRoot.transform.FindChild("AnchorBottomLeft").FindChild("Booster").gameObject.AddComponent<BoosterCtr>();
		
		/// 박스 관련 설정
		if (BattleDataManager.Ins.battleType != BATTLE_TYPE.TUTORIAL_DEMO) {
			// The NPC drop selection below reads RewardDataManager.boxCount after this call, and
			// boxCount was reset to 0 earlier in Start.
			rewardManager.CreateRewardBox(refArea);
		}
		
		
		// StartCoroutine runs GameReady's coroutine up to its first yield and then returns, so
		// Start goes on without waiting for it.
		BattleDataManager.Ins.battleState = BATTLE_STATE.READY;
		GameReady();
		
		//피버타임에 사용할 부스터 게이지
		BattleDataManager.Ins.currentBoosterGuage = 0.0f;
		BattleDataManager.Ins.totalBoosterGuage = 0.0f;
		BattleDataManager.Ins.isPressBooster = false;
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		
		// SetScaleScreenSize is applied to each anchor in turn. AnchorCenter is handled separately
		// because two of its children are then counter-scaled.
		SceneManager.Ins.SetScaleScreenSize(uiRoot.transform.FindChild("AnchorRight").gameObject);
		
		GameObject anchorCenter = uiRoot.transform.FindChild("AnchorCenter").gameObject;
		SceneManager.Ins.SetScaleScreenSize(anchorCenter);
		
		if(anchorCenter.transform.localScale != Vector3.one){
			// Each child gets the inverse of the anchor's scale, so its net size stays as
			// authored. For example, an anchor scale of 1.25 gives the child 0.8, and 1.25 × 0.8 =
			// 1.
			anchorCenter.transform.FindChild("SprBattleBackGround").localScale = new Vector3(1/anchorCenter.transform.localScale.x, 1/anchorCenter.transform.localScale.y, 1/anchorCenter.transform.localScale.z);
			anchorCenter.transform.FindChild("pfNextField").FindChild("NextFieldInfo").FindChild("AnchorTopRight").localScale = new Vector3(1/anchorCenter.transform.localScale.x, 1/anchorCenter.transform.localScale.y, 1/anchorCenter.transform.localScale.z);
			// The top-right info block is also pinned to x = 512 and z = 1, keeping its current y.
			anchorCenter.transform.FindChild("pfNextField").FindChild("NextFieldInfo").FindChild("AnchorTopRight").localPosition = new Vector3(512, anchorCenter.transform.FindChild("pfNextField").FindChild("NextFieldInfo").FindChild("AnchorTopRight").localPosition.y, 1);
			
		}
		
		
		SceneManager.Ins.SetScaleScreenSize(uiRoot.transform.FindChild("AnchorBottomRight").gameObject);
		SceneManager.Ins.SetScaleScreenSize(uiRoot.transform.FindChild("AnchorTop").gameObject);
		SceneManager.Ins.SetScaleScreenSize(uiRoot.transform.FindChild("AnchorTopLeft").gameObject);
		SceneManager.Ins.SetScaleScreenSize(uiRoot.transform.FindChild("AnchorBottomLeft").gameObject);
		SceneManager.Ins.SetScaleScreenSize(uiRoot.transform.FindChild("AnchorTopRight").gameObject);
		SceneManager.Ins.SetScaleScreenSize(uiRoot.transform.FindChild("AnchorLeft").gameObject);
		SceneManager.Ins.SetScaleScreenSize(uiRoot.transform.FindChild("SkillBg").gameObject);
		
		// Drop NPCs are picked only for normal-area battles that are neither the tutorial demo nor
		// PVP.
		if(BattleDataManager.Ins.raidAreaType == RAID_AREA_TYPE.NORMAL && BattleDataManager.Ins.battleType != BATTLE_TYPE.TUTORIAL_DEMO && BattleDataManager.Ins.battleType != BATTLE_TYPE.PVP){
			//보물 상자가 떨어지는 곳에 NPC를 넣는다.
			//필드의 정보를 받는다.
			List<ref_field> refFieldForRefArea = BattleDataManager.Ins.data_ref_field_list.Where(r => r.area_id == refArea.area_id).ToList();
			// Each NPC position is encoded as "field_slot", with a 1-based field number and a
			// 0-based slot. For example, a nonzero NPC in slot 4 of the third field gives "3_4".
			// Only slots 0–5 of each field are checked.
			List<string> npcInfo = new List<string>();
			for(int i=0;i<refFieldForRefArea.Count;i++){
				for(int j=0;j<6;j++){
					if(refFieldForRefArea[i].field_npc[j] != 0){
						npcInfo.Add(((i+1).ToString()+"_"+j.ToString()));
					}
				}
			}
			
			List<string> selectNpcList = new List<string>();
			
			// Random picks repeat until boxCount distinct positions are chosen. A duplicate pick
			// undoes the loop increment with i -= 1, and the loop breaks as soon as the list holds
			// boxCount entries. With boxCount 2, the picks "1_3", "1_3", "2_5" store "1_3" at
			// index 0 and "2_5" at index 1. The loop finishes only if npcInfo holds at least
			// boxCount entries, and each index must fit npcInfoForDropRewardBox.
			if(RewardDataManager.Ins.boxCount > 0){
				for(int i=0;i<RewardDataManager.Ins.boxCount+1;i++){
					int shuffle = UnityEngine.Random.Range(0, npcInfo.Count);
					
					if(selectNpcList.Contains(npcInfo[shuffle])){
						i -= 1;
					} else {
						selectNpcList.Add(npcInfo[shuffle]);
						BattleDataManager.Ins.npcInfoForDropRewardBox[i] = npcInfo[shuffle];
						if(selectNpcList.Count == RewardDataManager.Ins.boxCount){
							break;
						}
					}
				}
			}
		}
		// Loading is reported complete only after the data, skills, UI scaling and drop NPCs are
		// all set.
		SceneManager.Ins.CompleteToLoadScene();
		
		//튜토리얼 4일 경우 bottomLeft GameObject Depth 조정
		if(TutorialDataManager.Ins.currentChapter == TUTORIAL_CHAPTER.TUTORIAL_4){
			GameObject temp = uiRoot.transform.FindChild("AnchorBottomLeft").FindChild("Booster").gameObject;
			temp.layer = LayerMask.NameToLayer("TOP");
			temp.GetComponent<UIPanel>().depth = 200;
		}
		
		// BGM choice: the demo uses its tutorial track, PVP uses a fixed track, and non-raid
		// battles and normal-area raids use the area's sound id. Other raids start no BGM here.
		if(BattleDataManager.Ins.battleType == BATTLE_TYPE.TUTORIAL_DEMO){
			StartCoroutine(SoundManager.Instance.PlayBGM(TutorialDataManager.Ins.tutorialdDemoBGM_id));
		}else if(BattleDataManager.Ins.battleType == BATTLE_TYPE.PVP){
			StartCoroutine (SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.BGM_920509));
		} else if(BattleDataManager.Ins.battleType != BATTLE_TYPE.RAID){
			StartCoroutine(SoundManager.Instance.PlayBGM(refArea.sound_id));
		} else if(BattleDataManager.Ins.raidAreaType == RAID_AREA_TYPE.NORMAL){
			StartCoroutine(SoundManager.Instance.PlayBGM(refArea.sound_id));
		}
		
	}
	
	#region Update
	private void Update(){
		// Runs every frame. The three panels are hidden during NEXTFIELD, WIN, LOSE and
		// ALLFIELDWIN and shown in any other state. In PVP the leader and booster panels are then
		// hidden whatever the state, so only the skill panel follows the state.
		if(BattleDataManager.Ins.battleState == BATTLE_STATE.NEXTFIELD || BattleDataManager.Ins.battleState == BATTLE_STATE.WIN
		   ||BattleDataManager.Ins.battleState == BATTLE_STATE.LOSE || BattleDataManager.Ins.battleState == BATTLE_STATE.ALLFIELDWIN
		   ){
			p1Leader.alpha = 0.0f;
			booster.alpha = 0.0f;
			skillControl.alpha = 0.0f;
		} else {
			p1Leader.alpha = 1.0f;
			booster.alpha = 1.0f;
			skillControl.alpha = 1.0f;
		}
		
		if (BattleDataManager.Ins.battleType == BATTLE_TYPE.PVP) {
			p1Leader.alpha = 0.0f;
			booster.alpha = 0.0f;
		}
		
	}
	#endregion
	
	//스킬을 언로드 한다.
	public void UnLoadSkillList(){
		// Grouping by skill_id visits each skill once, even when several cards share it. Every
		// prefab row with that id is then cancelled by prefab name. The entries in battleSkillList
		// are not removed.
		List<IGrouping<int, ref_skill>> tmpUnLoadSkillList = battleSkillList.GroupBy(skill => skill.skill_id).ToList();
		
		for( int i = 0; i < tmpUnLoadSkillList.Count; i++){
			IGrouping<int, ref_skill> targetSkillGroup = tmpUnLoadSkillList[i];
			List<ref_skill_prefab> tmpUnLoadSkillPrefabList =  new List<ref_skill_prefab>();
			tmpUnLoadSkillPrefabList = BattleDataManager.Ins.refSkillPrefab.Where(x => x.skill_id == targetSkillGroup.Key).ToList();
			
			for( int m = 0 ; m < tmpUnLoadSkillPrefabList.Count; m ++){
				ref_skill_prefab targetSkillPrefab = tmpUnLoadSkillPrefabList[m];
				
				PrefabManager.Ins.CancelTagetSkillPrefab(targetSkillPrefab.prefab_name);
			}
		}
	}
	
	//리인포스를 스킬 리스트를 사용해 로드한다.
	public void LoadReinforceSkillList(List<player_card> aReinforceCardList){
		// The reinforcement cards' skills are appended to battleSkillList. Single throws unless
		// skill1_id matches exactly one skill row, and a skill2_id of 0 means there is no second
		// skill.
		for(int i=0;i<aReinforceCardList.Count;i++){
			player_card card = aReinforceCardList[i];
			
			this.battleSkillList.Add(InitGameManager.Ins.data_ref_skill.Where(skill => skill.skill_id == card.skill1_id).Single());
			
			if(card.skill2_id != 0){
				this.battleSkillList.Add(InitGameManager.Ins.data_ref_skill.Where(skill => skill.skill_id == card.skill2_id).Single());
			}
		}
		
		// The load pass covers the whole list, so skills loaded at battle start are requested from
		// PrefabManager again along with the new ones.
		List<IGrouping<int, ref_skill>> tmpLoadSkillList = this.battleSkillList.GroupBy(skill => skill.skill_id).ToList();
		
		for( int i = 0; i < tmpLoadSkillList.Count; i++){
			IGrouping<int, ref_skill> targetSkillGroup = tmpLoadSkillList[i];
			List<ref_skill_prefab> tmpLoadSkillPrefabList =  new List<ref_skill_prefab>();
			tmpLoadSkillPrefabList = BattleDataManager.Ins.refSkillPrefab.Where(x => x.skill_id == targetSkillGroup.Key).ToList();
			
			for( int m = 0 ; m < tmpLoadSkillPrefabList.Count; m ++){
				ref_skill_prefab targetSkillPrefab = tmpLoadSkillPrefabList[m];
				
				PrefabManager.Ins.LoadTagetSkillPrefab(targetSkillPrefab.prefab_name);
			}
			// Besides its named prefabs, each distinct skill id is also loaded once by skill
			// number.
			PrefabManager.Ins.LoadTargetSkillPrefabBySkillNumber(targetSkillGroup.Key);
		}
		
	}
	
	/// <summary>
	/// Collects the demo party cards and NPC cards, then loads the prefabs of all their skills the
	/// same way LoadSkillList does.
	/// </summary>
	private void LoadSkillListForTutorialDemoBattle() {
		pl_carddeck demoCardDeck = TutorialDataManager.Ins.demoPlayerCardDeck;
		
		List<player_card> cardList = new List<player_card>();
		// Slot 0 holds the leader and is skipped. Demo slots hold reference card ids, and
		// SingleOrDefault lets a slot with no matching card be skipped instead of throwing.
		for(int i=1;i < demoCardDeck.ps_cardUid.Length; i++){
			ref_card refCardData =  InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id ==  demoCardDeck.ps_cardUid[i]).SingleOrDefault();
			if(refCardData == null) {
				continue;
			}
			player_card card = CardDataManager.Ins.ConvertRefCardToPlCard(refCardData);
			cardList.Add(card);
		}
		
		// NPC Card
		List<ref_field> refFieldForRefArea = BattleDataManager.Ins.data_ref_field_list.Where(r => r.area_id == TutorialDataManager.Ins.tutorialDamoAreaId).ToList();
		// The demo fields come from GetTutorialDemoNpcData, which replaced data_ref_field_list
		// earlier in Start. An npc id of 0 marks an empty slot.
		for(int i=0;i<refFieldForRefArea.Count;i++){
			ref_field refField = refFieldForRefArea[i];
			for(int j=0;j<refField.field_npc.Length;j++){
				int npc_id = refField.field_npc[j];
				if(npc_id == 0) {
					continue;
				}
				ref_card refCardData =  InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id ==  npc_id).Single();
				player_card card = CardDataManager.Ins.ConvertRefCardToPlCard(refCardData);
				card.card_id = npc_id;
				cardList.Add(card);
			}
		}
		
		for(int i=0;i<cardList.Count;i++){
			player_card card = cardList[i];
			// 1스킬
			this.battleSkillList.Add(InitGameManager.Ins.data_ref_skill.Where(skill => skill.skill_id == card.skill1_id).Single());
			
			if(card.skill2_id != 0){
				this.battleSkillList.Add(InitGameManager.Ins.data_ref_skill.Where(skill => skill.skill_id == card.skill2_id).Single());
				
			}
		}
		
		List<IGrouping<int, ref_skill>> tmpLoadSkillList = this.battleSkillList.GroupBy(skill => skill.skill_id).ToList();
		
		for( int i = 0; i < tmpLoadSkillList.Count; i++){
			IGrouping<int, ref_skill> targetSkillGroup = tmpLoadSkillList[i];
			List<ref_skill_prefab> tmpLoadSkillPrefabList =  new List<ref_skill_prefab>();
			tmpLoadSkillPrefabList = BattleDataManager.Ins.refSkillPrefab.Where(x => x.skill_id == targetSkillGroup.Key).ToList();
			
			for( int m = 0 ; m < tmpLoadSkillPrefabList.Count; m ++){
				ref_skill_prefab targetSkillPrefab = tmpLoadSkillPrefabList[m];
				
				PrefabManager.Ins.LoadTagetSkillPrefab(targetSkillPrefab.prefab_name);
			}
			PrefabManager.Ins.LoadTargetSkillPrefabBySkillNumber(targetSkillGroup.Key);
		}
	}
	
	/// <summary>
	/// 배틀에서 사용될 스킬을 로드한다.
	/// </summary>
	private void LoadSkillList(){
		
		// Chooses the player's deck by battle type: the PVP deck, the selected own deck when
		// isFriendWith is 0, or otherwise the deck stored with the friend.
		pl_carddeck cardDeckInfo;
		
		if (BattleDataManager.Ins.battleType == BATTLE_TYPE.TUTORIAL_DEMO) {
			LoadSkillListForTutorialDemoBattle();
			return;
		} else if(BattleDataManager.Ins.battleType == BATTLE_TYPE.PVP){
			cardDeckInfo = PVPDataManager.Ins.pvpCardDeck_List.Where(r => r.deck_no == PVPDataManager.Ins.selectedPVPCardDeckNo).Single();
		} else if(BattleDataManager.Ins.isFriendWith == 0){ //일반 전투 시-프랜드 카드 불포함
			cardDeckInfo = CardDeckDataManager.Ins.cardDeckInfoList.Where(r => r.deck_no == CardDeckDataManager.Ins.selectedCardDeckNo).Single();
		} else { //프렌드 타입 인터넷 전투 시
			cardDeckInfo = BattleDataManager.Ins.carddeckWithFriend;
		}
		
		List<player_card> cardList = new List<player_card>();
		
		//프렌드 카드가 있으면 리스트에 추가
		if(BattleDataManager.Ins.friendCard != null){
			// When present, the friend card goes in first. The leader-skill loop compares cards
			// against it by reference to leave it out of the stat calculation.
			cardList.Add(BattleDataManager.Ins.friendCard);
		}
		
		//파티원 카드들(나의 카드)
		for(int i=1;i < cardDeckInfo.ps_cardUid.Length; i++){
			// Slots 1 and up are the party. A uid with no owned card is skipped, and the leader in
			// slot 0 is read separately below.
			player_card card = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid ==  cardDeckInfo.ps_cardUid[i]).SingleOrDefault();
			if(card == null) {
				continue;
			}
			
			cardList.Add(card);
		}
		
		
		// 리더 스킬 구분(리더 스킬 있는지 확인)
		
		player_card leaderCard = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == cardDeckInfo.ps_cardUid[0]).Single();
		
		// The leader is found with Single, which throws unless slot 0's uid is exactly one owned
		// card. The leader-skill branch is taken when a leader-skill row has the leader's skill id
		// and a type other than 250003. Single then requires that id to appear only once in the
		// table.
		if(InitGameManager.Ins.data_ref_leaderskill.Exists(x => x.skill_id == leaderCard.leader_skill && x.skill_type != 250003)){//리더스킬이 파워캡슐이 아닐시
			ref_leaderskill refLeaderSkill = InitGameManager.Ins.data_ref_leaderskill.Single(x => x.skill_id == leaderCard.leader_skill);
			
			BattleDataManager.Ins.leaderSkillInfo = refLeaderSkill;
			// Skill ids map to effect types in groups of three: 243001–243003 to REWARD_RATIO_UP,
			// 243004–243006 to GET_LUNA_UP, 243007–243009 to HEAL_BY_NEXT_FIELD and 243010–243012
			// to SKILL_COOL_TIME_REDUCE. Any other id gives STATE_UP.
			switch(refLeaderSkill.skill_id){
			case 243001:
			case 243002:
			case 243003:
				BattleDataManager.Ins.leaderSkillType = LEADER_SKILL_TYPE.REWARD_RATIO_UP;
				break;
			case 243004:
			case 243005:
			case 243006:
				BattleDataManager.Ins.leaderSkillType = LEADER_SKILL_TYPE.GET_LUNA_UP;
				break;
			case 243007:
			case 243008:
			case 243009:
				BattleDataManager.Ins.leaderSkillType = LEADER_SKILL_TYPE.HEAL_BY_NEXT_FIELD;
				break;
			case 243010:
			case 243011:
			case 243012:
				BattleDataManager.Ins.leaderSkillType = LEADER_SKILL_TYPE.SKILL_COOL_TIME_REDUCE;
				break;
			default:
				BattleDataManager.Ins.leaderSkillType = LEADER_SKILL_TYPE.STATE_UP;
				break;
			}
			
			// 파워 캡슐 없을시에 스킬 계산
			for(int i=0;i<cardList.Count;i++){
				player_card card = cardList[i];
				// In this branch every card except the friend card gets its battle stats
				// calculated with the leader skill.
				if(card != BattleDataManager.Ins.friendCard){
					CardDataManager.Ins.CalCulateCardStatForBattle(card, refLeaderSkill);
				}
			}
		} else {//리더스킬이 파워캡슐 일시
			// Without a matching leader skill, every card, the friend card included, is calculated
			// with no leader skill, and the leader-skill state is cleared.
			for(int i=0;i<cardList.Count;i++){
				player_card card = cardList[i];
				CardDataManager.Ins.CalCulateCardStatForBattle(card, null);
			}
			
			BattleDataManager.Ins.leaderSkillType = LEADER_SKILL_TYPE.NONE;
			BattleDataManager.Ins.leaderSkillInfo = null;
		}
		
		//카드의 기본 수치 세팅(리더스킬,캡슐 계산 포함)
		if(BattleDataManager.Ins.battleType != BATTLE_TYPE.PVP){ // PVE 일 경우에는 NPC 카드, PVP일 경우에는 PVP 에너미 카드
			// NPC Card
			List<ref_field> refFieldForRefArea = BattleDataManager.Ins.data_ref_field_list.Where(r => r.area_id == refArea.area_id).ToList();
			// PVE: each nonzero NPC in the area's fields is converted from its reference card and
			// added, so NPC skills are loaded too.
			for(int i=0;i<refFieldForRefArea.Count;i++){
				ref_field refField = refFieldForRefArea[i];
				for(int j=0;j<refField.field_npc.Length;j++){
					int npc_id = refField.field_npc[j];
					if(npc_id == 0) {
						continue;
					}
					ref_card refCardData =  InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id ==  npc_id).Single();
					player_card card = CardDataManager.Ins.ConvertRefCardToPlCard(refCardData);
					card.card_id = npc_id;
					cardList.Add(card);
				}
			}
		} else {
			// PVP: enemy deck slots 1 and up are read, and a uid of 0 is an empty slot. In a
			// revenge battle the reference id comes from the attack card list, otherwise from the
			// regular enemy card list. The converted card's card_id is then set to the deck uid.
			for(int i = 1; i < PVPDataManager.Ins.nowFightEnemy_CardDeck.ps_cardUid.Length; i ++ ){
				int battlePVPCardUid = PVPDataManager.Ins.nowFightEnemy_CardDeck.ps_cardUid[i];
				
				if(battlePVPCardUid ==  0)
					continue;
				
				int refCard_id = 0;//배틀 에너미 카드 기본 프레임 
				
				if(!PVPDataManager.Ins.nowBattleisRevenge){//unit 굴릴때
					refCard_id = PVPDataManager.Ins.pvpEnemyCard_List.Where( r => r.card_uid == PVPDataManager.Ins.nowFightEnemy_CardDeck.ps_cardUid[i]).Single().card_id;
				} else if (PVPDataManager.Ins.nowBattleisRevenge){ //유저 정찰해서 매칭했을때 
					refCard_id = PVPDataManager.Ins.pvpEnemyAttack_CardList.Where( r => r.card_uid == PVPDataManager.Ins.nowFightEnemy_CardDeck.ps_cardUid[i]).Single().card_id;
				}
				
				ref_card refCardData =  InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == refCard_id).Single();
				player_card card = CardDataManager.Ins.ConvertRefCardToPlCard(refCardData);
				card.card_id = battlePVPCardUid;
				cardList.Add(card);
			}
		}
		
		
		// SingleOrDefault skips a card whose skill id has no row, but it still throws if two rows
		// share that id. A skill2_id of 0 means there is no second skill.
		for(int i=0;i<cardList.Count;i++){
			player_card card = cardList[i];
			// 1스킬
			
			
			ref_skill firstSkill = InitGameManager.Ins.data_ref_skill.SingleOrDefault(skill => skill.skill_id == card.skill1_id);
			if(firstSkill != null)
				this.battleSkillList.Add(firstSkill);
			
			if(card.skill2_id != 0){
				firstSkill = null;
				firstSkill = InitGameManager.Ins.data_ref_skill.SingleOrDefault(skill => skill.skill_id == card.skill2_id);
				if(firstSkill != null)
					this.battleSkillList.Add(firstSkill);
				
			}
		}
		
		// The same dedupe-and-load pass as the reinforcement and demo paths: each distinct skill
		// id loads its named prefabs and then its skill-number prefab.
		List<IGrouping<int, ref_skill>> tmpLoadSkillList = this.battleSkillList.GroupBy(skill => skill.skill_id).ToList();
		
		for( int i = 0; i < tmpLoadSkillList.Count; i++){
			IGrouping<int, ref_skill> targetSkillGroup = tmpLoadSkillList[i];
			List<ref_skill_prefab> tmpLoadSkillPrefabList =  new List<ref_skill_prefab>();
			tmpLoadSkillPrefabList = BattleDataManager.Ins.refSkillPrefab.Where(x => x.skill_id == targetSkillGroup.Key).ToList();
			
			for( int m = 0 ; m < tmpLoadSkillPrefabList.Count; m ++){
				ref_skill_prefab targetSkillPrefab = tmpLoadSkillPrefabList[m];
				
				PrefabManager.Ins.LoadTagetSkillPrefab(targetSkillPrefab.prefab_name);
			}
			PrefabManager.Ins.LoadTargetSkillPrefabBySkillNumber(targetSkillGroup.Key);
		}
	}
	
	/// <summary>
	/// 버튼을 켜준다.
	/// </summary>
	public void ButtonSetActiveTrue(){
		
		// Until tutorial2 progress reaches 7, all three buttons stay hidden. From 7 on, the auto
		// and pause buttons show. The replay coupon shows only while replays remain, labelled with
		// the count, so an isAutoReplay of 3 shows "+3". Otherwise the coupon keeps its current
		// visibility.
		if(UserDataManager.Ins.userData.tutorial2 < 7){
			goAutoButton.SetActive(false);
			goPauseButton.SetActive(false);
			autoReplay.SetActive(false);
		} else {
			goAutoButton.SetActive(true);
			goPauseButton.SetActive(true);
			
			//오토리프레이 남은횟수 표기 
			if(BattleDataManager.Ins.isAutoReplay > 0){
				autoReplay.SetActive(true);
				autoReplayCount.text = "+"+BattleDataManager.Ins.isAutoReplay;
			}
		}
	}
	
	/// <summary>
	/// 버튼을 꺼준다.
	/// </summary>
	public void ButtonSetActiveFalse(){
		// Hides the same three buttons. GameNextField and GameOverLOSE call this.
		goAutoButton.SetActive(false);
		goPauseButton.SetActive(false);
		autoReplay.SetActive(false);
	}
	
	#region UIEvent
	
	/// <summary>
	//  일시정지 버튼
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickPauseButton(GameObject go){
		
		
		// Only one pause menu can be open at a time. Unity's overloaded null check treats a
		// destroyed menu as null, so a new menu can open once the previous one is gone.
		if(PF_PauseMenu != null)
			return;
		
		// Pausing is not available in the tutorial demo.
		if(BattleDataManager.Ins.battleType == BATTLE_TYPE.TUTORIAL_DEMO) {
			return;
		}
		
		// The button's collider is off while the menu is built and is turned back on at the end of
		// this method.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		// The battle time state is set to PAUSE here. The menu shown is the confirm prefab with a
		// BattlePauseCtr added.
		BattleDataManager.Ins.battleTimeState = BATTLE_TIME_STATE.PAUSE;
		
		// Assigning transform.parent keeps the world transform, so the local position and scale
		// are reset afterwards to place the menu at the top panel's origin at unit scale.
		PF_PauseMenu = Instantiate(PrefabManager.Ins.PF_Confirm) as GameObject;
		//탑패널을 부모로 설정
		PF_PauseMenu.transform.parent = SceneManager.Ins.topPanel.transform;
		//탑패널에 추가한 뒤 로컬 포지션 수정
		PF_PauseMenu.transform.localPosition = new Vector3(0, 0, 0);
		PF_PauseMenu.transform.localScale = Vector3.one;
		
		
		PF_PauseMenu.AddComponent<BattlePauseCtr>();
		// The confirm button's label text is replaced with the exit wording.
		PF_PauseMenu.transform.FindChild("Confirm").FindChild("ButtonOk").FindChild("Label").GetComponent<UILabel>().text = "나가기";
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// 자동 리플레이 취소.
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickAutoReplay(GameObject go){
		
		//튜토리얼 데모 배틀 시에는 해지하지 않음 
		if(BattleDataManager.Ins.battleType == BATTLE_TYPE.TUTORIAL_DEMO) {
			return;
		}
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		// The replay is cancelled only if the player answers yes, which calls ClickStopAutoReplay.
		PopUpManager.Instance.PopUp_YesORNo(Message.Ins.DO_YOU_WANT_TO_QUIT_AUTO_REPLAY, ClickStopAutoReplay);
	}
	
	/// <summary>
	/// 자동 리플레이 취소 예 클릭 시.
	/// </summary>
	/// <param name="go">Go.</param>
	private void ClickStopAutoReplay(GameObject go){
		
		//사운드 ON
		StartCoroutine (SoundManager.Instance.PlaySFX (SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		// Setting the count to 0 stops further replays. ButtonSetActiveTrue and Start's data
		// refresh both check this value.
		BattleDataManager.Ins.isAutoReplay = 0;
		autoReplay.SetActive(false);
		
		// The popup root is taken to be two levels above the clicked button and is destroyed from
		// there.
		NGUITools.Destroy(go.transform.parent.parent.gameObject);
	}
	#endregion
	
	#region Web
	
	/// <summary>
	/// 튜토리얼 데모 Npc 설정
	/// </summary>
	private void GetTutorialDemoNpcData() {
		// Replaces the field list with two locally built fields that share one NPC lineup. Slot 0
		// holds 0, which the skill loaders treat as empty, and slots 1–5 hold NPCs at level 30.
		// The code relies on ref_field creating its field_npc and field_npc_level arrays.
		BattleDataManager.Ins.data_ref_field_list = new List<ref_field>();
		
		for( int i = 0; i < 2; i ++ ){
			ref_field rf = new ref_field();
			if(i == 0) {
				// The two fields differ only in field_id.
				rf.field_id = 34091001;
			} else {
				rf.field_id = 34091002;
			}
			rf.field_npc[0] = 0;
			rf.field_npc_level[0] = 0;
			rf.field_npc[1] = 193206;
			rf.field_npc_level[1] = 30;
			rf.field_npc[2] = 193208;
			rf.field_npc_level[2] = 30;
			rf.field_npc[3] = 193205;
			rf.field_npc_level[3] = 30;
			rf.field_npc[4] = 194207;
			rf.field_npc_level[4] = 30;
			rf.field_npc[5] = 193205;
			rf.field_npc_level[5] = 30;
			rf.reward_box_id = 0;
			rf.reward_box_probability = 0;
			// LoadSkillListForTutorialDemoBattle finds these fields only if this area id equals
			// TutorialDataManager.tutorialDamoAreaId.
			rf.area_id = 341101;
			rf.planet_id = 130101;
			rf.stage_id = 310101;
			BattleDataManager.Ins.data_ref_field_list.Add(rf);
		}
	}
	
	/// <summary>
	/// 레이드 NPC 데이터
	/// </summary>
	private IEnumerator GetBattleNpcDataForRaidFromWeb(){
		// Posts the player uid and area id as the pi and ai fields. A failed request goes to
		// FailToLoadData and leaves the field list untouched.
		WWWForm form = new WWWForm();
		form.AddField("pi", UserDataManager.Ins.player_uid);
		form.AddField("ai", MissionDataManager.Ins.selectMissonInfo.area_id);
		string send_url = Define.Ins.serverPath + "page/Battle/GetBattleDataNpcForRaid.aspx";
		WWW www = new WWW(send_url, form);
		yield return www;
		// A failed raid request is reported through FailToLoadData, as in the non-raid version.
		if (www.error != null)
		{
			SceneManager.Ins.FailToLoadData();
			yield break;
		}
		/// Base64 방식으로 받은 스트링을 다시 캐릭터셋 유니코드로 바꾼다.
		string serializeString = Common.Base64Decode(www.text);
		// The response body is Base64 text whose decoded form is a JSON object. The code reads
		// only its data2 array.
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );
		
		/// 정의된 레이드 ref_area에 해당되는 Field list 만 가져온다
		BattleDataManager.Ins.data_ref_field_list = InitGameManager.Ins.data_ref_field_list.Where(x => x.area_id == MissionDataManager.Ins.selectMissonInfo.area_id).ToList();
		
		// Each data2 entry is read as a dictionary, and its values are parsed with Convert.ToInt32
		// into a pl_carddeck. A value that is not an integer string throws, and ps_cardUid must
		// hold at least seven entries (indices 0–6).
		IList DataList2 = (IList)reader["data2"];
		for(int i = 0; i < DataList2.Count; i ++){
			
			IDictionary data = DataList2[i] as IDictionary;
			/// pl_carddeck
			pl_carddeck pcd = new pl_carddeck();
			pcd.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			pcd.deck_no = Convert.ToInt32(data["deck_no"].ToString());
			pcd.ps_cardUid[1] = Convert.ToInt32(data["ps1_cardUid"].ToString());
			pcd.ps_cardUid[2] = Convert.ToInt32(data["ps2_cardUid"].ToString());
			pcd.ps_cardUid[3] = Convert.ToInt32(data["ps3_cardUid"].ToString());
			pcd.ps_cardUid[4] = Convert.ToInt32(data["ps4_cardUid"].ToString());
			pcd.ps_cardUid[5] = Convert.ToInt32(data["ps5_cardUid"].ToString());
			pcd.ps_cardUid[6] = Convert.ToInt32(data["ps6_cardUid"].ToString());
			pcd.ps_cardUid[0] = Convert.ToInt32(data["ps0_cardUid"].ToString());
			pcd.deck_rank = Convert.ToInt32(data["deck_rank"].ToString());
			pcd.active_deck = Convert.ToInt32(data["active_deck"].ToString());
		}
	}
	
	/// <summary>
	/// 웹에서 NPC 데이터를 가져온다.
	/// </summary>
	/// <returns>The battle npc data from web.</returns>
	private IEnumerator GetBattleNpcDataFromWeb(){
		
		
		// The same request shape as the raid version, sent to the non-raid NPC page, with the same
		// error handling.
		WWWForm form = new WWWForm();
		form.AddField("pi", UserDataManager.Ins.player_uid);
		form.AddField("ai", MissionDataManager.Ins.selectMissonInfo.area_id);
		string send_url = Define.Ins.serverPath + "page/Battle/GetBattleDataNpc.aspx";
		WWW www = new WWW(send_url, form);
		yield return www;
		if (www.error != null)
		{
			SceneManager.Ins.FailToLoadData();
			yield break;
		}
		/// Base64 방식으로 받은 스트링을 다시 캐릭터셋 유니코드로 바꾼다.
		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );
		/// 정의된 ref_area에 해당되는 Field list 만 가져온다
		BattleDataManager.Ins.data_ref_field_list = InitGameManager.Ins.data_ref_field_list.Where(x => x.area_id == MissionDataManager.Ins.selectMissonInfo.area_id).ToList();
		// The entries are parsed exactly as in the raid version, with the same seven-slot card uid
		// array.
		IList DataList2 = (IList)reader["data2"];
		for(int i = 0; i < DataList2.Count; i ++){
			
			
			IDictionary data = DataList2[i] as IDictionary;
			/// pl_carddeck
			pl_carddeck pcd = new pl_carddeck();
			pcd.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			pcd.deck_no = Convert.ToInt32(data["deck_no"].ToString());
			pcd.ps_cardUid[1] = Convert.ToInt32(data["ps1_cardUid"].ToString());
			pcd.ps_cardUid[2] = Convert.ToInt32(data["ps2_cardUid"].ToString());
			pcd.ps_cardUid[3] = Convert.ToInt32(data["ps3_cardUid"].ToString());
			pcd.ps_cardUid[4] = Convert.ToInt32(data["ps4_cardUid"].ToString());
			pcd.ps_cardUid[5] = Convert.ToInt32(data["ps5_cardUid"].ToString());
			pcd.ps_cardUid[6] = Convert.ToInt32(data["ps6_cardUid"].ToString());
			pcd.ps_cardUid[0] = Convert.ToInt32(data["ps0_cardUid"].ToString());
			pcd.deck_rank = Convert.ToInt32(data["deck_rank"].ToString());
			pcd.active_deck = Convert.ToInt32(data["active_deck"].ToString());
		}
	}
	#endregion
	
	/// <summary>
	/// 게임 정지
	/// </summary>
	public void GamePause(){
		// Each unit with a BattleUnitCtr is told to pause. List entries without one are skipped.
		for(int i=0;i<BattleDataManager.Ins.all_Unit_List.Count;i++){
			BattleUnitCtr buc = BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>();
			if(buc != null){
				buc.ChangeStatePause();
			}
		}
	}
	
	/// <summary>
	/// 레디 타임 재부팅 설정
	/// </summary>
	private void SetReloadTime(BattleUnitCtr buc){
		// Raid bosses carry a different bottom-info prefab, so the child name depends on unitType.
		// The named clone child must exist, or this throws.
		if(buc.unitType != UNIT_TYPE.RAID_BOSS){
			buc.transform.FindChild("PF_CardMiniBottomInfo(Clone)").gameObject.GetComponent<BattleUnitBottomInfoCtr>().isReloadGaugeUpdate = true;
		} else {
			buc.transform.FindChild("PF_RaidBossBottomInfo(Clone)").gameObject.GetComponent<BattleUnitBottomInfoCtr>().isReloadGaugeUpdate = true;
		}
	}
	
	/// <summary>
	/// Battle Manager GameReady
	/// </summary>
	public void GameReady(){
		
		// battleFieldManager is assigned in Start just before GameReady is first called, so a call
		// before that point would fail.
		StartCoroutine(battleFieldManager.GameReady());
	}
	
	/// <summary>
	/// 프렌드 카드 경험치 증가
	/// </summary>
	/// <returns>The exp and level up.</returns>
	public IEnumerator GetExpAndLevelUp() {
		// Yields one frame before reading the units. Then each living P1 unit has its reload gauge
		// frozen before experience is applied.
		yield return null;
		List<BattleUnitCtr> levelupUnit = new List<BattleUnitCtr>();
		for(int i=0;i < BattleDataManager.Ins.all_Unit_List.Count; i++){
			BattleUnitCtr battleUnitCtr = BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>();
			if(battleUnitCtr != null && battleUnitCtr.unitTeam == UNIT_TEAM.P1 && battleUnitCtr.unitLife != UNIT_LIFE.DEAD){
				battleUnitCtr.transform.FindChild("PF_CardMiniBottomInfo(Clone)").gameObject.GetComponent<BattleUnitBottomInfoCtr>().isReloadGaugeUpdate = false;
				if(battleUnitCtr.GetExpAndIsLevelup()){
					levelupUnit.Add(battleUnitCtr);
				}
			}
		}
		
		// The level-up sequence runs only if at least one unit levelled up: 0.5 s, camera zoom,
		// 0.5 s, sound, then 2 s. WaitForSeconds uses scaled time, so at the battle's time scale
		// of 1.3 these 3 seconds take about 2.3 real seconds.
		if(levelupUnit.Count > 0){
			yield return new WaitForSeconds(0.5f);
			
			//카메라 줌 인
			StartCoroutine(BattleDataManager.Ins.battleManager.cameraLookAndScaleControll.ZoomInForLevelUp());
			// Both zoom coroutines are started in the same frame and run alongside each other.
			StartCoroutine(BattleDataManager.Ins.battleManager.cameraLookAndScaleControll.ZoomSet(0.8f , 0.2f));
			
			yield return new WaitForSeconds(0.5f);
			
			//탑 레벨 업 사운드 
			StartCoroutine (SoundManager.Instance.PlaySFX (SoundManager.SFX_STATE.SFX_EFFECT_CARD_LEVEL_UP));
			
			yield return new WaitForSeconds(2.0f);
		}
	}
	
	/// <summary>
	///  필드를 옮긴다.
	/// </summary>
	public void GameNextField(){
		
		// Between fields the buttons are hidden and each unit's reload gauge stops updating.
		// GamePlay turns both back on.
		ButtonSetActiveFalse();
		
		for(int i=0;i<BattleDataManager.Ins.all_Unit_List.Count;i++){
			BattleUnitCtr buc = BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>();
			
			if(buc != null){
				
				buc.transform.FindChild("PF_CardMiniBottomInfo(Clone)").gameObject.GetComponent<BattleUnitBottomInfoCtr>().isReloadGaugeUpdate = false;
			}
		}
	}
	
	/// <summary>
	/// 배틀 시작
	/// </summary>
	public void GamePlay(){
		
		// Start-of-play order: buttons on, then attack order, skill order and skill stack
		// computed, and only then each unit's reload gauge enabled and its state set to play.
		ButtonSetActiveTrue();
		
		/// Battle 노드 교전 순서 계산
		StartCalculateAttackOrder();
		
		//스킬 순서 계산(스킬 딜레이 반영하면서 스킬이 사용되는 순서대로 보여주게)
		battleSkillControl.CalculateSkillAttackOrder();
		battleSkillControl.UpdateSkillStack();
		
		for(int i=0;i < BattleDataManager.Ins.all_Unit_List.Count; i++){
			BattleUnitCtr buc = BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>();
			if(buc != null){
				SetReloadTime(buc);
				buc.ChangeStatePlay();
			}
		}
	}
	
	/// <summary>
	/// 배틀 교전 순서를 계산한다.
	/// </summary>
	public void StartCalculateAttackOrder(){
		// Hands off to the BattleAttackOrder component added in Awake.
		battleAttackOrder.StartBattleEventOrder();
	}
	
	//pvp 배틀 결과 
	public void PVPBattleResult(int battleResult){
		
		// The time scale returns to 1 before the PVP result screen is created.
		Time.timeScale = 1;
		
		// The object named PLAY_BGM is destroyed, if one exists, before the result sound starts.
		if(GameObject.Find("PLAY_BGM") != null){
			Destroy(GameObject.Find("PLAY_BGM"));
		}
		
		//사운드 
		if(battleResult == 1){//승리
			// Only a result of 1 plays the victory sound, and any other value plays the defeat
			// sound. The same value is passed on to Init_BattleResult.
			StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BATTLE_VICTORY));
		}else{//패배
			StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BATTLE_DEFEAT));
		}
		
		// The result screen is parented under the top panel at its origin with unit scale. Skill
		// prefabs are unloaded after it is set up.
		GameObject battleResult_PVP = (GameObject)Instantiate(PrefabManager.Ins.PF_PVPBattleResult); 
		battleResult_PVP.transform.parent = SceneManager.Ins.topPanel.transform;
		battleResult_PVP.transform.localScale = Vector3.one;
		battleResult_PVP.transform.localPosition	= Vector3.zero;
		battleResult_PVP.AddComponent<PVPBattleResultManager>().Init_BattleResult(battleResult);
		
		//스킬 해제 
		UnLoadSkillList();
	}
	
	
	/// <summary>
	/// 게임 오버
	/// </summary>
	public void GameOverWIN(){
		
		// Requires a BattleTimeManager component on this GameObject. Its time is updated before
		// the result screen is shown.
		GetComponent<BattleTimeManager>().UpdateTime();
		if(BattleDataManager.Ins.battleType != BATTLE_TYPE.TUTORIAL_DEMO) {
			ShowBattleResult();
		}
		
		// The win path resets the time scale after the result screen is created, then unloads the
		// skill prefabs.
		Time.timeScale = 1;
		
		UnLoadSkillList();
		
		if(BattleDataManager.Ins.battleType == BATTLE_TYPE.TUTORIAL_DEMO) {
			SetTutorialDemoBattleOver();
		}
		
		// Quest data is sent only for areas with a nonzero quest id and a planet id other than the
		// excluded values. This happens after the result screen and the tutorial handling.
		if(refArea.quest_id != 0 && refArea.planet_id != 130198 && refArea.planet_id != 130199 && refArea.planet_id != 130199){
			
			StartCoroutine(CoSetCardStory());
		}
	}
	
	private IEnumerator CoSetCardStory(){
		// Passes the area's quest, area, planet and fortress ids to QuestDataManager and waits for
		// it to finish.
		yield return StartCoroutine(QuestDataManager.Ins.setQuestData(refArea.quest_id, refArea.area_id, refArea.planet_id, refArea.fortress_id));
	}
	
	public void SetTutorialDemoBattleOver() {
		// Ends the demo. The tutorial controller's collider comes back on, the experience, coin
		// and reward values from the demo are zeroed, the demo is marked finished, and the
		// tutorial restarts at chapter TUTORIAL_0_1 with step 1.
		TutorialDataManager.Ins.tutorialCtr.gameObject.collider.enabled = true;
		UserDataManager.Ins.userData.player_exp = 0;
		BattleDataManager.Ins.battleGetCoin = 0;
		BattleDataManager.Ins.battleRewardLon = 0;
		TutorialDataManager.Ins.isJustDemoBattleFinish = true;
		TutorialDataManager.Ins.currentChapter = TUTORIAL_CHAPTER.TUTORIAL_0_1;
		TutorialDataManager.Ins.tutorialCtr.UpdateTutorial();
		StartCoroutine(TutorialDataManager.Ins.SetTutorial(1));
	}
	
	/// <summary>
	/// 배틀에서 실패하고 결과창까지 보고 타이틀로 넘어감.
	/// </summary>
	public void GameOverLOSE(){
		// HOTween.Kill with no arguments stops every running tween, including the tooltip fade,
		// before the defeat flow starts.
		HOTween.Kill();
		// The defeat report runs as its own coroutine and is not waited on. It runs up to its
		// first yield, and then the rest of this method continues in the same frame.
		StartCoroutine(BattleDefeateResultData());
		
		// The friend card is read here, before ResetFriendData is called below.
		if(BattleDataManager.Ins.isFriendWith == FRIEND_TYPE.DEMO_CARD){
			
			player_card friendCardInfo = BattleDataManager.Ins.friendCard;
			ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(x => x.card_id == friendCardInfo.card_id).Single();
			
			GachaDataManager.Ins.useDemocardInfo.SetUseDemocardInfo(refCard);
		}
		
		BattleDataManager.Ins.ResetFriendData();
		
		//스킬 해제
		UnLoadSkillList();
		
		//버튼 끄기
		ButtonSetActiveFalse();
		
		//오토 리플레이 실패 시 재시도 안됨(카운트 초기화)
		if(BattleDataManager.Ins.isAutoReplay > 0){
			// Any remaining auto-replays are cancelled after a defeat, and a message popup is
			// shown.
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.DONOT_REPLAY_OWING_TO_DEFEAT, null);
			BattleDataManager.Ins.isAutoReplay = 0;
		}
		
		// The defeat tip is placed under the top panel at its origin with unit scale and is driven
		// by BattleDefeatTipCtr.
		GameObject battleDefeat = (GameObject)Instantiate(PrefabManager.Ins.PF_BattleDefeatTip);
		
		battleDefeat.transform.parent = SceneManager.Ins.topPanel.transform;
		battleDefeat.transform.localPosition = Vector3.zero;
		battleDefeat.transform.localScale = Vector3.one;
		
		battleDefeat.AddComponent<BattleDefeatTipCtr>();
	}
	
	private IEnumerator BattleDefeateResultData() {
		
		// Collects P1 units into six slots indexed by unitPosition, so unitPosition must cast to
		// 0–5 and every listed unit needs a BattleUnitCtr. Positions with no unit stay null.
		GameObject[] BattleResultUnitList = new GameObject[6];
		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i ++) { // 유닛 순서대로 정렬되는 것 같다.
			GameObject go = (GameObject)BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr buc = go.GetComponent<BattleUnitCtr>();
			if (buc.unitTeam == UNIT_TEAM.P1) {
				BattleResultUnitList[(int)buc.unitPosition] = (GameObject)go;
			}
		}
		
		// One UTC timestamp is sent encrypted as st and is also passed to each of the other
		// encryption calls, so every field of this request shares it.
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		
		string encrypt_player_uid 			= Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_planet_id  			= Common.EncryptString_AES(MissionDataManager.Ins.selectMissonInfo.planet_id.ToString(), sendTime);
		string encrypt_stage_id   			= Common.EncryptString_AES(MissionDataManager.Ins.selectMissonInfo.stage_id.ToString(), sendTime);
		string encrypt_area_id    			= Common.EncryptString_AES(MissionDataManager.Ins.selectMissonInfo.area_id.ToString(), sendTime);
		string encrypt_area_type    		= Common.EncryptString_AES(MissionDataManager.Ins.selectMissonInfo.area_type.ToString(), sendTime);
		// A defeat reports each reward, star, time, coin, experience and equipment value as "0".
		// Only the player, location and per-card fields carry real data.
		string encrypt_reward1_type    		= Common.EncryptString_AES("0", sendTime);
		string encrypt_reward2_type    		= Common.EncryptString_AES("0", sendTime);
		string encrypt_reward3_type    		= Common.EncryptString_AES("0", sendTime);
		string encrypt_reward4_type    		= Common.EncryptString_AES("0", sendTime);
		string encrypt_final_reward_type   	= Common.EncryptString_AES("0", sendTime);
		string encrypt_star_victory 		= Common.EncryptString_AES("0", sendTime);
		string encrypt_star_my_friend 		= Common.EncryptString_AES("0", sendTime);
		string encrypt_star_all_live 		= Common.EncryptString_AES("0", sendTime);
		string encrypt_clear_time 			= Common.EncryptString_AES("0", sendTime);
		string encrypt_battle_get_coin 		= Common.EncryptString_AES("0", sendTime);
		string encrypt_experience 			= Common.EncryptString_AES("0", sendTime);
		string encrypt_get_lon_fuel    		= Common.EncryptString_AES("0", sendTime);
		string encrypt_battle_reward_lon 	= Common.EncryptString_AES("0", sendTime);
		string encrypt_countOfEquipment 	= Common.EncryptString_AES("0", sendTime);
		string encrypt_mainEffectFirst 		= Common.EncryptString_AES("0", sendTime);
		string encrypt_mainEffectSecond		= Common.EncryptString_AES("0", sendTime);
		string encrypt_gradeOfFirstEquipment 	= Common.EncryptString_AES("0", sendTime);
		string encrypt_gradeOfSecondEquipment 	= Common.EncryptString_AES("0", sendTime);
		string encrypt_firstEquipmentID 	= Common.EncryptString_AES("0", sendTime);
		string encrypt_secondEquipmentID 	= Common.EncryptString_AES("0", sendTime);
		
		string[] encrypt_subEffectForFirstEquipment  = new string[5];
		string[] encrypt_subEffectForSecondEquipment = new string[5];
		string[] encrypt_card_uid = new string[6];
		string[] encrypt_card_level = new string[6];
		string[] encrypt_cur_exp = new string[6];
		
		
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pi", encrypt_player_uid);
		form.AddField("pid", encrypt_planet_id);
		form.AddField("si", encrypt_stage_id);
		form.AddField("ai", encrypt_area_id);
		form.AddField("at", encrypt_area_type);
		form.AddField("r1t", encrypt_reward1_type);
		form.AddField("r2t", encrypt_reward2_type);
		form.AddField("r3t", encrypt_reward3_type);
		form.AddField("r4t", encrypt_reward4_type);
		form.AddField("frt", encrypt_final_reward_type);
		form.AddField("sv", encrypt_star_victory);
		form.AddField("smf", encrypt_star_my_friend);
		form.AddField("sal", encrypt_star_all_live);
		form.AddField("ct", encrypt_clear_time);
		form.AddField("co", encrypt_battle_get_coin);
		form.AddField("ue", encrypt_experience);
		form.AddField("LonFuel", encrypt_get_lon_fuel);
		form.AddField("lon", encrypt_battle_reward_lon);
		form.AddField("ce", encrypt_countOfEquipment);
		form.AddField("mef", encrypt_mainEffectFirst);
		form.AddField("mes", encrypt_mainEffectSecond);
		form.AddField("gf", encrypt_gradeOfFirstEquipment);
		form.AddField("gs", encrypt_gradeOfSecondEquipment);
		form.AddField("fid", encrypt_firstEquipmentID);
		form.AddField("sid", encrypt_secondEquipmentID);
		
		
		// The sub-effect fields are named sef1–sef5 and ses1–ses5, and all of them are "0".
		for(int j = 0; j < 5; j ++){
			encrypt_subEffectForFirstEquipment[j] = Common.EncryptString_AES("0", sendTime);
			form.AddField("sef"+(j+1), encrypt_subEffectForFirstEquipment[j]);
			encrypt_subEffectForSecondEquipment[j] = Common.EncryptString_AES("0", sendTime);
			form.AddField("ses"+(j+1), encrypt_subEffectForSecondEquipment[j]);
		}
		
		// The card fields use 1-based slot numbers: cuid1–cuid6, clv1–clv6 and cexp1–cexp6. An
		// empty slot sends "0" for all three. Each slot yields one frame, so building the form
		// takes six frames.
		for (int i = 0; i < BattleResultUnitList.Length; i ++) {
			if (BattleResultUnitList[i] != null) {
				yield return null;
				
				BattleUnitCtr targetBuc = BattleResultUnitList[i].GetComponent<BattleUnitCtr>();
				
				encrypt_card_uid[i] = Common.EncryptString_AES(targetBuc._cardInfo.card_uid.ToString(), sendTime);
				encrypt_card_level[i] = Common.EncryptString_AES(targetBuc._cardInfo.card_level.ToString(), sendTime);
				encrypt_cur_exp[i] = Common.EncryptString_AES(targetBuc._cardInfo.cur_exp.ToString(), sendTime);
				
				form.AddField("cuid"+(i+1), encrypt_card_uid[i]);
				form.AddField("clv"+(i+1), encrypt_card_level[i]);
				form.AddField("cexp"+(i+1), encrypt_cur_exp[i]);
			}	else {
				yield return null;
				encrypt_card_uid[i] = Common.EncryptString_AES("0", sendTime);;
				encrypt_card_level[i] = Common.EncryptString_AES("0", sendTime);;
				encrypt_cur_exp[i] = Common.EncryptString_AES("0", sendTime);;
				form.AddField("cuid"+(i+1), encrypt_card_uid[i]);
				form.AddField("clv"+(i+1), encrypt_card_level[i]);
				form.AddField("cexp"+(i+1), encrypt_cur_exp[i]);
			}
		}		
		// The form is posted once it is complete. On error the coroutine ends, and the response
		// body is not read in either case.
		string send_url = Define.Ins.serverPath + "page/BattleResult/BattleResultNpc.aspx";
		WWW www = new WWW(send_url, form);
		yield return www;
		if (www.error != null) {
			yield break;
		}
	}
	
	/// <summary>
	/// Win result screen: the PLAY_BGM object is removed, the victory sound starts, the result
	/// prefab is placed under the top panel with a BattleResultManager, and its spriteBG child is
	/// rescaled to the screen.
	/// </summary>
	private void ShowBattleResult(){
		
		if(GameObject.Find("PLAY_BGM") != null){
			Destroy(GameObject.Find("PLAY_BGM"));
		}
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BATTLE_VICTORY));
		
		//--- 배틀 종료! --//
		
		GameObject pfBattleResult = (GameObject)Instantiate(PrefabManager.Ins.PF_BattleResult); 
		
		pfBattleResult.transform.parent = SceneManager.Ins.topPanel.transform;
		pfBattleResult.transform.localScale = Vector3.one;
		pfBattleResult.transform.localPosition	= Vector3.zero;
		BattleResultManager brm = pfBattleResult.AddComponent<BattleResultManager>();
		//스케일 조정
		SceneManager.Ins.SetScaleScreenSize(pfBattleResult.transform.FindChild("spriteBG").gameObject);
	}
	
	/// <summary>
	/// 스킬 설명 툴팁을 보여준다.
	/// </summary>
	/// <param name="aSkillInfo">Battle skill info.</param>
	public void ShowToolTip(A_SkillInfo aSkillInfo){
		// Runs CoShowToolTip as a coroutine on this manager.
		StartCoroutine(CoShowToolTip(aSkillInfo));
	}
	
	private IEnumerator CoShowToolTip(A_SkillInfo aSkillInfo) {
		// The tooltip object belongs to the background manager. Its Label1 and Label2 children
		// hold the skill name and its explanation.
		GameObject goTooltip = BattleDataManager.Ins.battleManager.battleBgManager.goBattleTooltip;
		UIPanel panel = goTooltip.GetComponent<UIPanel>();
		UILabel skillNameLabel = goTooltip.transform.FindChild("Label1").GetComponent<UILabel>();
		UILabel tooltipLabel = goTooltip.transform.FindChild("Label2").GetComponent<UILabel>();
		
		//만약 사용중이면 잠깐 리셋시켰다가
		if(isShowBattleTooltip){
			// When isShowBattleTooltip is set, the running fade is killed and the panel is blanked
			// before the new text goes in.
			if(twnAni != null){
				twnAni.Kill();
			}
			panel.alpha = 0.0f;
			skillNameLabel.text = string.Empty;
			tooltipLabel.text = string.Empty;
		}
		
		skillNameLabel.text = aSkillInfo._skillInfo.skill_name;
		tooltipLabel.text = Common.GetSkillExplanation(aSkillInfo._skillInfo);
		
		panel.alpha = 1.0f;
		// The panel is shown at full alpha and then fades to 0 over 0.5 tween seconds, after a
		// delay of 3.5 × Time.timeScale. At the battle scale of 1.3 that delay is 4.55. twnAni
		// keeps the tween so a later call can kill it.
		twnAni = HOTween.To(panel, 0.5f,
		                    new TweenParms().Prop("alpha", 0f)
		                    .Delay(3.5f*Time.timeScale)
		                    .Ease(EaseType.Linear));
		
		yield return null;
	}
	
	#endregion
}
