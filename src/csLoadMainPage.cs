/*
 * Runs the main lobby screen: on Awake it looks up the menu buttons, badges and labels in the
 * UIRoot hierarchy and hides the badges. The Start coroutine then builds the top info bar, pulls
 * data through many singleton managers in a fixed order, branches on tutorial progress, creates
 * the operator controller and finally wires the click handlers. ButtonEventInjection wires the
 * full handler set; ButtonEventInjectionForMessenger blanks nearly all of them so only the
 * messenger button responds, and ClickMessenger switches back. Most click handlers follow one
 * pattern: they disable the clicked collider, play the click effect and remove any
 * "OPERATOR_VOICE" object. They then load another scene or instantiate a popup under
 * SceneManager.Ins.topPanel before re-enabling the collider. ShowPlanet and CoHome hide and
 * restore the lobby buttons around the planet view.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using UnityEngine;
using Holoville.HOTween;
using Model;
using State;
using Toast.Analytics;

/// <summary>
/// Needs a parent transform that holds UIRoot, because Awake resolves UIRoot both through
/// GameObject.Find and through transform.parent.FindChild, and both must reach the same hierarchy.
/// </summary>
public class csLoadMainPage : MonoBehaviour {
	/// <summary>
	/// Created by AddComponent in Start, so it is null during Awake and until Start's top-bar setup
	/// runs; ButtonEventInjection and MainSceneOnOff call into it and must not run earlier.
	/// </summary>
	private TopInfoMainSceneCtr topInfoCtr;
	public TopInfoMainSceneCtr GetMainPageTopInfo {
		get{return topInfoCtr;}
	}
	/// <summary>
	/// Added to goMainOperatorInfo partway through Start; both button injection methods call into
	/// it first, so neither may run before that point.
	/// </summary>
	public OperatorMainSceneCtr operatorMainSceneCtr {get;set;}
	
	GameObject anchorCenter;
	public GameObject buttonHome;
	GameObject buttonCardDeck;
	GameObject goButtonCarddeckNoticeIcon;
	GameObject buttonFriend;
	GameObject buttonFriendNotice;
	GameObject buttonShop;
	GameObject buttonGacha;
	GameObject goButtonGachaNoticeIcon;
	GameObject buttonGuild;
	GameObject goGuildRequestNoticeIcon;

	GameObject buttonOperator;
	GameObject buttonOperatorSkill;
	UILabel labelOperatorSkillTimeRemain;
	GameObject goOperatorSkillUseNoticeIcon;

	GameObject buttonRaid;
	UILabel labelRaidLonfuel;
	
	GameObject buttonShapeDungeon;
	UILabel labelShapePiece;
	
	GameObject buttonGoogleGameService;
	GameObject gameService;
	int gameServiceDisplayFlag = 0;
	GameObject buttonStation;
	GameObject buttonOption;
	GameObject buttonInvite;
	GameObject buttonTask;
	GameObject goButtonTaskNoticeIcon;
	GameObject buttonAttendance;
	public GameObject buttonBannerEvent;
	GameObject buttonMessenger;
	GameObject goButtonMessengerNoticeIcon;
	GameObject goSpriteClick;
	GameObject button_PVPEnemyAttack;
	GameObject totalPower;
	GameObject buttonSpecialSell;
	public GameObject buttonDoubleDoublePack;
	GameObject buttonGrowUpPack;
	GameObject buttonFlatPack;
	GameObject buttonCollaborPack;
	GameObject buttonRecommandPack;
	GameObject buttonBG;
	
	GameObject secondSite;
	
	GameObject subMenu;
	GameObject spriteSubMenu;
	
	GameObject PF_operator;
	GameObject userInfo;
	GameObject powerCapsule;
	
	GameObject topInfoBackButton;
	public GameObject mainMenu;
	public GameObject sideMenu;
	
	
	
	/// <summary>
	/// Submenu open state used by CoClickMenu: false means closed, so the next click plays the
	/// opening animation and sets it true.
	/// </summary>
	bool clickIndexOfMenu = false;
	
	GameObject buttonMainStory;
	GameObject buttonMission;
	GameObject goButtonMissionNoticeIcon;
	GameObject buttonCafe;
	GameObject buttonEvent;
	GameObject buttonBanner;
	GameObject buttonCardCollection;
	GameObject buttonStory;
	
	
	GameObject buttonHungryAppButton;
	
	GameObject goNoticeRaidBossActive;
	UILabel labelRaidBossActive;
	
	GameObject PF_Gate;
	GameObject PF_Planet;
	GameObject PF_topInfoMain;
	UISprite spriteBG;

	/// <summary>
	/// The station button's NoticeIcon. CheckStation and ShowCount() switch it on; Update switches
	/// it off once the station reward and point counts sum to zero or less.
	/// </summary>
	public GameObject goNewItemIn;
	GameObject PF_TutorialButton;
	
	GameObject goMainOperatorInfo;

	void Awake()
	{
		// Every FindChild path in Awake must exist in the scene: FindChild returns null for a
		// missing child, and the following .gameObject or GetComponent call then throws.
		anchorCenter = GameObject.Find("UIRoot").transform.FindChild("AnchorCenter").gameObject;
		
		buttonInvite = GameObject.Find("UIRoot").transform.FindChild("AnchorBottomRight").FindChild("sideMenu").FindChild("buttonInvite").gameObject;
		
		mainMenu = GameObject.Find("UIRoot").transform.FindChild("AnchorBottomRight").transform.FindChild("mainMenu").gameObject;
		sideMenu = GameObject.Find("UIRoot").transform.FindChild("AnchorBottomRight").transform.FindChild("sideMenu").gameObject;
		
		subMenu = sideMenu.transform.FindChild("subMenu").gameObject;
		
		buttonHome = mainMenu.transform.FindChild("buttonHome").gameObject;
		
		buttonMainStory = mainMenu.transform.FindChild("buttonMainStory").gameObject;
		
		buttonMission = mainMenu.transform.FindChild("buttonMission").gameObject;
		goButtonMissionNoticeIcon = buttonMission.transform.FindChild("NoticeIcon").gameObject;
		// Badges start hidden here and are switched on later only by the checks that run during
		// Start.
		goButtonMissionNoticeIcon.SetActive(false);
		
		buttonCardDeck = mainMenu.transform.FindChild("buttonCardDeck").gameObject;
		goButtonCarddeckNoticeIcon = buttonCardDeck.transform.FindChild("NoticeIcon").gameObject;
		goButtonCarddeckNoticeIcon.SetActive(false);
		
		buttonFriend = sideMenu.transform.FindChild("buttonFriend").gameObject;
		
		buttonGuild = sideMenu.transform.FindChild("buttonGuild").gameObject;
		goGuildRequestNoticeIcon = buttonGuild.transform.FindChild("NoticeIcon").gameObject;
		goGuildRequestNoticeIcon.SetActive(false);
		
		buttonFriendNotice = sideMenu.transform.FindChild("buttonFriend").FindChild("NoticeIcon").gameObject;
		
		buttonShop = mainMenu.transform.FindChild("buttonShop").gameObject;
		buttonGacha = mainMenu.transform.FindChild("buttonGacha").gameObject;
		goButtonGachaNoticeIcon = buttonGacha.transform.FindChild("NoticeIcon").gameObject;
		
		
		buttonOperator = mainMenu.transform.FindChild("buttonOperator").gameObject;
		// From here the lookups go through transform.parent instead of GameObject.Find, which is
		// why the component's parent must contain the UIRoot.
		buttonOperatorSkill = transform.parent.FindChild("UIRoot").FindChild("AnchorBottomRight").FindChild("buttonOperatorSkill").gameObject;
		labelOperatorSkillTimeRemain = buttonOperatorSkill.transform.FindChild("TimeRemainLabel").GetComponent<UILabel> ();
		goOperatorSkillUseNoticeIcon = buttonOperatorSkill.transform.FindChild("SkillOnNoticeIcon").gameObject;
		
		buttonRaid = transform.parent.FindChild("UIRoot").FindChild("AnchorBottomRight").FindChild("buttonRaid").gameObject;
		labelRaidLonfuel = buttonRaid.transform.FindChild("LonfuelInfo").FindChild("Label").GetComponent<UILabel>();
		
		buttonShapeDungeon = transform.parent.FindChild("UIRoot").FindChild("AnchorBottomRight").FindChild("buttonShapeDungeon").gameObject;
		labelShapePiece = buttonShapeDungeon.transform.FindChild("PieceInfo").FindChild("Label").GetComponent<UILabel>();

		buttonTask = transform.parent.FindChild("UIRoot").FindChild("AnchorBottomRight").FindChild("buttonTask").gameObject;
		goButtonTaskNoticeIcon = buttonTask.transform.FindChild("NoticeIcon").gameObject;
		goButtonTaskNoticeIcon.SetActive(false);
		
		buttonMessenger = transform.parent.FindChild("UIRoot").FindChild("AnchorBottomRight").FindChild("buttonMessenger").gameObject;
		goButtonMessengerNoticeIcon = buttonMessenger.transform.FindChild("NoticeIcon").gameObject;
		goButtonMessengerNoticeIcon.SetActive(false);

		button_PVPEnemyAttack = transform.parent.FindChild("UIRoot").FindChild("AnchorBottomRight").FindChild("Button_PVPEnemyAttack").gameObject;
		
		buttonStory = sideMenu.transform.FindChild("buttonStory").gameObject;
		buttonCardCollection = sideMenu.transform.FindChild("buttonCardCollection").gameObject;
		
		buttonStation = transform.parent.FindChild("UIRoot").FindChild("AnchorBottomRight").FindChild("buttonStation").gameObject;
		goNewItemIn = buttonStation.transform.FindChild("NoticeIcon").gameObject;
		totalPower = transform.parent.FindChild("UIRoot").FindChild("AnchorBottomRight").FindChild("TotalPower").gameObject;
	
		buttonBannerEvent = transform.parent.FindChild("UIRoot").FindChild("AnchorBottomRight").FindChild("buttonBannerEvent").gameObject;
		buttonAttendance = transform.parent.FindChild("UIRoot").FindChild("AnchorBottomRight").FindChild("buttonAttendance").gameObject;
		
		buttonHungryAppButton = sideMenu.transform.FindChild("buttonHungry").gameObject;
		
		spriteSubMenu = subMenu.transform.FindChild("Sprite").gameObject;
		buttonBG = mainMenu.transform.FindChild("spriteBG").gameObject;
		
		buttonSpecialSell = sideMenu.transform.FindChild("buttonSpecialSell").gameObject;
		
		buttonDoubleDoublePack = sideMenu.transform.FindChild("buttonDoubleDoublePack").gameObject;
		buttonGrowUpPack = sideMenu.transform.FindChild("buttonGrowUpPack").gameObject;
		buttonFlatPack = sideMenu.transform.FindChild("buttonFixedCharge").gameObject;
		buttonCollaborPack = sideMenu.transform.FindChild("buttonCollaborPack").gameObject;
		buttonRecommandPack = sideMenu.transform.FindChild("buttonRecommandPack").gameObject;
		
		secondSite = anchorCenter.transform.FindChild("secondSite").gameObject;
		
		buttonCafe = secondSite.transform.FindChild("buttonCafe").gameObject;
		buttonEvent = secondSite.transform.FindChild("buttonEvent").gameObject;
		buttonBanner = secondSite.transform.FindChild("buttonBanner").gameObject;
		
		// The raid-boss counter sits under the raid button and stays hidden until
		// GetRaidSeasonCheckForMainScene finds at least one live boss.
		goNoticeRaidBossActive = buttonRaid.transform.FindChild("RaidBossActiveInfo").gameObject;
		labelRaidBossActive = goNoticeRaidBossActive.transform.FindChild("Label").GetComponent<UILabel>();
	
		goMainOperatorInfo = transform.parent.FindChild("UIRoot").FindChild("AnchorBottomLeft").FindChild("PF_MainOperatorInfo").gameObject;
		
		// The home button is only shown while the planet view is open; ShowPlanet turns it on and
		// CoHome turns it off.
		buttonHome.SetActive(false);
				
		spriteBG = GameObject.Find("UIRoot").transform.FindChild("AnchorTop").transform.FindChild("spriteBG").GetComponent<UISprite>();

		buttonFriendNotice.SetActive(false);
		goNoticeRaidBossActive.SetActive(false);
		buttonGoogleGameService = GameObject.Find("UIRoot").transform.FindChild("AnchorBottomRight").transform.FindChild("buttonGameService").gameObject;
		gameService = GameObject.Find("UIRoot").transform.FindChild("AnchorBottomRight").transform.FindChild("gameService").gameObject;
		DisableSystemUI.DisableNavUI();
		subMenu.SetActive(false);		
		goButtonGachaNoticeIcon.SetActive(false);
	}
	
	/// <summary>
	/// Wires the full lobby handler set. It needs both topInfoCtr and operatorMainSceneCtr, and
	/// buttonOption is filled in from the top bar in Start, so it is only valid after Start has
	/// created the operator controller. Assigning onClick replaces any previous handler, so
	/// repeated calls do not stack handlers.
	/// </summary>
	void ButtonEventInjection()
	{
		operatorMainSceneCtr.OperatorButtonRestore();
		
		UIEventListener.Get(buttonMainStory).onClick = ClickMainStoryStart;
		UIEventListener.Get(buttonMission).onClick = ClickMissionStart;
		
		UIEventListener.Get(buttonCardDeck).onClick = ClickCardDeck;
		UIEventListener.Get (buttonShop).onClick = ClickShop;		
		UIEventListener.Get (buttonHome).onClick = ClickHome;
		UIEventListener.Get (buttonFriend).onClick = ClickFriend; 
		UIEventListener.Get (buttonGacha).onClick = ClickGacha;
		
		UIEventListener.Get (buttonGuild).onClick = ClickGuild;
		
		UIEventListener.Get (buttonStation).onClick = ClickStation;
		
		UIEventListener.Get (buttonOption).onClick = ClickOption;
		
		UIEventListener.Get (buttonInvite).onClick = ClickInvite;
	
		UIEventListener.Get (buttonGoogleGameService).onClick = ClickGoogleGameService;
		

		UIEventListener.Get (buttonTask).onClick = ClickTask;
		UIEventListener.Get (buttonAttendance).onClick = ClickAttendance;
		UIEventListener.Get (buttonBannerEvent).onClick = Click_BannerEvent;
		UIEventListener.Get (buttonMessenger).onClick = ClickMessenger;

		UIEventListener.Get (button_PVPEnemyAttack).onClick = Click_Button_PVPEnemyAttack;

		// The total-power panel is routed to the tooltip manager rather than to a method of this
		// class.
		UIEventListener.Get (totalPower).onClick = ToolTipManager.Ins.ClickTotalPower;
		
		// The cafe button reuses ClickInvite, so it opens the same invite popup as buttonInvite.
		UIEventListener.Get (buttonCafe).onClick = ClickInvite;
		UIEventListener.Get (buttonEvent).onClick = ClickEvent;
		UIEventListener.Get (buttonBanner).onClick = ClickBanner;
		
		UIEventListener.Get (buttonCardCollection).onClick = ClickCardCollection;
		// The book button is looked up by name each time instead of being cached in Awake.
		UIEventListener.Get (sideMenu.transform.FindChild("buttonBook").gameObject).onClick = ClickBook;
		
		UIEventListener.Get (buttonStory).onClick = ClickStory;
		
				
		
		UIEventListener.Get (buttonFlatPack).onClick = ClickbuttonFlatPackage;
		UIEventListener.Get (buttonGrowUpPack).onClick = ClickbuttonGrowUpPackage;
		UIEventListener.Get (buttonDoubleDoublePack).onClick = ClickbuttonDoubleDoublePackage;
		UIEventListener.Get (buttonCollaborPack).onClick = ClickbuttonCollaborPack;
		UIEventListener.Get (buttonRecommandPack).onClick = ClickbuttonRecommandPack;
		
		UIEventListener.Get (buttonHungryAppButton).onClick = ClickHungryAppButton;
		
		// Raid and shape-dungeon buttons only get handlers when their open flags are set; Start
		// sets both flags before any injection call, and a button whose flag is false keeps
		// whatever handler it already had.
		if(BattleDataManager.Ins.isRaidOpen)
		{
			UIEventListener.Get (buttonRaid).onClick = ClickRaidButton;
		}
		
		if(isOpenShapeDungeon)
		{
			// The shape-dungeon button shares ClickEvent with buttonEvent, and both open the
			// shape-dungeon popup.
			UIEventListener.Get (buttonShapeDungeon).onClick = ClickEvent;
		}
				
		topInfoCtr.ButtonEventInjection(true);

	}
	
	/// <summary>
	/// Messenger-only mode: clears the handlers of most lobby buttons and shuts down the operator
	/// buttons, leaving the messenger button as the way forward. buttonMainStory, the book button
	/// and the package buttons are not touched here.
	/// </summary>
	void ButtonEventInjectionForMessenger()
	{
		operatorMainSceneCtr.OperatorButtonShutDown();
		
		UIEventListener.Get(buttonMission).onClick = null;
		UIEventListener.Get(buttonCardDeck).onClick = null;
		UIEventListener.Get (buttonShop).onClick = null;		
		UIEventListener.Get (buttonHome).onClick = null;
		UIEventListener.Get (buttonFriend).onClick = null; 
		UIEventListener.Get (buttonGacha).onClick = null;
		
		UIEventListener.Get (buttonGuild).onClick = null;
		
		UIEventListener.Get (buttonStation).onClick = null;
		
		UIEventListener.Get (buttonOption).onClick = null;
		
		UIEventListener.Get (buttonInvite).onClick = null;
	
		UIEventListener.Get (buttonGoogleGameService).onClick = null;
		UIEventListener.Get (buttonTask).onClick = null;
		UIEventListener.Get (buttonAttendance).onClick = null;
		UIEventListener.Get (buttonBannerEvent).onClick = null;
		// The messenger keeps its handler because ClickMessenger is what calls
		// ButtonEventInjection to restore the full set.
		UIEventListener.Get (buttonMessenger).onClick = ClickMessenger;

		UIEventListener.Get (button_PVPEnemyAttack).onClick = null;

		UIEventListener.Get (totalPower).onClick = null;
		
		UIEventListener.Get (buttonCafe).onClick = null;
		UIEventListener.Get (buttonEvent).onClick = null;
		UIEventListener.Get (buttonBanner).onClick = null;
		
		UIEventListener.Get (buttonCardCollection).onClick = null;
		
		UIEventListener.Get (buttonStory).onClick = null;
		
		UIEventListener.Get (buttonHungryAppButton).onClick = null;
		
		if(BattleDataManager.Ins.isRaidOpen)
		{
			UIEventListener.Get (buttonRaid).onClick = null;
		}
		
		if(isOpenShapeDungeon)
		{
			UIEventListener.Get (buttonShapeDungeon).onClick = null;
		}
		
		topInfoCtr.ButtonEventInjection(false);
	}

	/// <summary>
	/// isCheckStation works as a one-shot request flag: it is cleared in the same frame the refresh
	/// coroutine starts, so each request triggers one CheckStation run.
	/// </summary>
	void Update () {
		if (StationDataManager.Ins.isCheckStation) {
			StartCoroutine (CheckStation ());
			StationDataManager.Ins.isCheckStation = false;
		}
		if (goNewItemIn.activeSelf) {
			// The badge check runs every frame but only hides; showing the badge again is left to
			// CheckStation or ShowCount().
			if (StationDataManager.Ins.stationRewardCount + StationDataManager.Ins.stationPointCount <= 0) {
				goNewItemIn.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Unity runs Start as a coroutine, so each yield return StartCoroutine below waits for that
	/// load to finish before the next step, while bare StartCoroutine calls run alongside without
	/// being awaited.
	/// </summary>
	IEnumerator Start () {

		
		StartCoroutine(PrefabManager.Ins.LoadMainScenePrefab());
		
		SceneManager.Ins.s_currentScene = "MainScene";
		
		// Loads the lobby background into the AnchorTop spriteBG found in Awake, without waiting
		// for it to finish.
		StartCoroutine(SceneManager.Ins.LoadSpriteBG(11, "Etc", "main_bg", spriteBG));

		PF_topInfoMain = Instantiate(PrefabManager.Ins.PF_TopInfoMainScene) as GameObject;
		PF_topInfoMain.transform.parent = GameObject.Find("UIRoot").transform.FindChild("AnchorTopLeft").transform;
		// The bar starts at y 120 and is tweened to y -25 later in Start, which slides it into
		// view; ShowPlanet moves it back to 120 and CoHome returns it to -25.
		PF_topInfoMain.transform.localPosition = new Vector3(512, 120 ,0);
		PF_topInfoMain.transform.localScale = Vector3.one;
		topInfoCtr = PF_topInfoMain.AddComponent<TopInfoMainSceneCtr> ();
		
		// buttonOption lives on the top bar rather than in the menus, so it only exists from this
		// point on.
		buttonOption = topInfoCtr.goOptionButton;

		PF_topInfoMain.transform.FindChild ("MasterKey").gameObject.SetActive (true);

		topInfoCtr.HideBackButton ();
		
		// Runs alongside the rest of Start; it only turns the friend badge on, never off.
		StartCoroutine(FriendNoticeInfoLoad());
		
		// Reference tables are loaded only when still null, so returning to the lobby does not
		// reload them.
		if(InitGameManager.Ins.data_ref_dialogue_list == null)
		{
			StartCoroutine(LocalDatabaseAccess.Ins.GetDialogueInfo());
		}
		
		if(InitGameManager.Ins.data_ref_card_profile_list == null)
		{
			StartCoroutine(LocalDatabaseAccess.Ins.GetCardProfile());
		}
		if(InitGameManager.Ins.data_ref_field_list == null)
		{
			StartCoroutine(LocalDatabaseAccess.Ins.GetRefFieldInfo());
		}

		StartCoroutine(MissionDataManager.Ins.LoadPlayerAreaData());
		StartCoroutine(QuestDataManager.Ins.getQuestData());
		// From here the card, deck, shop, history and collection loads are awaited one after
		// another; the collection checks below need both collection results first.
		yield return StartCoroutine(CardDataManager.Ins.UpdateCardInfoDataList());
		yield return StartCoroutine(CardDeckDataManager.Ins.GetNormalCardDeck());

		yield return StartCoroutine(PopupShopManager.Ins.Get_refPopupShopSellList());
		yield return StartCoroutine(UserDataManager.Ins.CoGetPlayerCardHistory());

		yield return StartCoroutine (CardCollectionDataManager.Ins.Get_CardCollection_Clear ());
		yield return StartCoroutine (CardCollectionDataManager.Ins.Get_CardCollection_Complete ());
		CardCollectionDataManager.Ins.Check_GetCard_CardCollection_Card ();
		CardCollectionDataManager.Ins.Check_GetCard_CardCollection_Story ();
		CardCollectionDataManager.Ins.CollectionRewardReceiveAble_Check ();

		// The grow-up package purchase list is fetched once and reused; its ExcMark badge mirrors
		// whether a reward can be received now.
		if (ShopDataManager.Ins.growUpPack_BuyList == null) {
			yield return StartCoroutine(ShopDataManager.Ins.Get_PlayerInfo_GrowupPackage());
		}

		buttonGrowUpPack.transform.FindChild("ExcMark").gameObject.SetActive (ShopDataManager.Ins.Check_GrowUpPackage_ReceiveAble ());


		yield return StartCoroutine (PVPDataManager.Ins.Check_PVPEnemyAttack ());
		// The PVP attack button shows only when the server reports a battle uid other than -1 that
		// differs from the stored one. Example: stored 42, server 57 → shown; after
		// Click_Button_PVPEnemyAttack stores 57, the next load hides it.
		if (PlayerPrefs.GetInt ("lastestAttack_BattleUid", -1) != PVPDataManager.Ins.lastestAttack_BattleUid && PVPDataManager.Ins.lastestAttack_BattleUid != -1) {
			button_PVPEnemyAttack.SetActive (true);
		} else {
			button_PVPEnemyAttack.SetActive (false);
		}


		yield return StartCoroutine (EventDataManager.Ins.Get_Event_Info ());
		// The event N icon is only switched off here; whatever state the prefab starts with is
		// kept when event_NIcon_OnOff is true.
		EventDataManager.Ins.Event_N_Icon_OnOffCheck ();
		if (EventDataManager.Ins.event_NIcon_OnOff == false) {
			buttonBannerEvent.transform.FindChild ("PF_NoticeIcon").gameObject.SetActive (false);
		}

		// 튜토리얼 진행 중
		if(UserDataManager.Ins.userData.tutorial2 < 7){

			// Tutorial reference rows are loaded on demand before any chapter is set up.
			if(InitGameManager.Ins.data_ref_tutorial_list == null)
			{
				yield return StartCoroutine(LocalDatabaseAccess.Ins.GetTutorial());
			}

			// Right after the demo battle the chapter is forced to TUTORIAL_1 and the existing
			// tutorialCtr is refreshed instead of creating a new tutorial button.
			if(TutorialDataManager.Ins.isJustDemoBattleFinish)
			{
				TutorialDataManager.Ins.isJustDemoBattleFinish = false;
				TutorialDataManager.Ins.currentChapter = TUTORIAL_CHAPTER.TUTORIAL_1;
				TutorialDataManager.Ins.tutorialCtr.UpdateTutorial();
			}
			else
			{

				// Maps tutorial2 values 0–6 one-to-one onto TUTORIAL_0..TUTORIAL_6; any other
				// value leaves currentChapter as it was.
				switch(UserDataManager.Ins.userData.tutorial2)
				{
				case 0:
					TutorialDataManager.Ins.currentChapter = TUTORIAL_CHAPTER.TUTORIAL_0;
					break;
				case 1:
					TutorialDataManager.Ins.currentChapter = TUTORIAL_CHAPTER.TUTORIAL_1;
					break;
				case 2:
					TutorialDataManager.Ins.currentChapter = TUTORIAL_CHAPTER.TUTORIAL_2;
					break;
				case 3:
					TutorialDataManager.Ins.currentChapter = TUTORIAL_CHAPTER.TUTORIAL_3;
					break;
				case 4:
					TutorialDataManager.Ins.currentChapter = TUTORIAL_CHAPTER.TUTORIAL_4;
					break;
				case 5:
					TutorialDataManager.Ins.currentChapter = TUTORIAL_CHAPTER.TUTORIAL_5;
					break;
				case 6:
					TutorialDataManager.Ins.currentChapter = TUTORIAL_CHAPTER.TUTORIAL_6;
					break;
				}

				// Instantiate appends "(Clone)" to the name, so this lookup finds a tutorial
				// button left from an earlier visit and reuses it instead of stacking a second
				// one.
				if(SceneManager.Ins.topPanel.transform.FindChild("PF_TutorialButton(Clone)") == null)
				{
					PF_TutorialButton = Instantiate(PrefabManager.Ins.PF_TutorialButton) as GameObject;
					PF_TutorialButton.transform.parent = SceneManager.Ins.topPanel.transform;
					PF_TutorialButton.transform.localScale = Vector3.one;
					PF_TutorialButton.transform.position = Vector3.zero;
					
					PF_TutorialButton.AddComponent<TutorialDialogueCtr> ();
					PF_TutorialButton.AddComponent<TutorialCtr> ().UpdateTutorial();
				}
				else
				{
					PF_TutorialButton = SceneManager.Ins.topPanel.transform.FindChild("PF_TutorialButton(Clone)").gameObject;

					PF_TutorialButton.GetComponent<TutorialCtr> ().UpdateTutorial();
				}


			}
			
		}		
		// 튜토리얼 끝
		else
		{

			// Once the tutorial is finished, any leftover tutorial button or dialogue objects are
			// destroyed by name.
			if(GameObject.Find("PF_TutorialButton(Clone)") != null)
			{
				NGUITools.Destroy(GameObject.Find("PF_TutorialButton(Clone)").gameObject);
			}
			
			if(GameObject.Find("tutorial_dialogue") != null)
			{
				NGUITools.Destroy(GameObject.Find("tutorial_dialogue").gameObject);
			}

			// 출석, 로그인 날짜 체크해서 자동열기
			if(EventDataManager.Ins.isShowOfAttendance)
			{
				yield return StartCoroutine(EventDataManager.Ins.GetEventAttendance());
			}
			else if(EventDataManager.Ins.loginTime.Day != System.DateTime.Now.Day || EventDataManager.Ins.loginTime.Month != System.DateTime.Now.Month)
			{
				yield return StartCoroutine(EventDataManager.Ins.GetEventAttendance());
			}
			
			// The raid season check runs only at level 15 and above; below that isRaidOpen and the
			// raid button keep their previous state.
			if (UserDataManager.Ins.userData.player_level >= 15)
			{
				yield return StartCoroutine(GetRaidSeasonCheckForMainScene());
			}

		}
		
		SceneManager.Ins.ShowInAppNotice();
		
		// Day task and station checks are awaited so their badges are set before the operator and
		// menus appear.
		yield return StartCoroutine(CheckDayTask());
		
		yield return StartCoroutine(CheckStation());


		// The operator controller is created here, after the data loads; until this point
		// operatorMainSceneCtr is null.
		operatorMainSceneCtr = goMainOperatorInfo.AddComponent<OperatorMainSceneCtr>();
		operatorMainSceneCtr.Init (buttonOperator, buttonOperatorSkill, labelOperatorSkillTimeRemain, goOperatorSkillUseNoticeIcon, this);
		

		UILabel totalPowerLabel = totalPower.transform.FindChild("LabelTotalPower").GetComponent<UILabel>();
		// Single requires exactly one deck with active_deck == 1; zero or several matches throw
		// and stop the rest of Start. "N0" prints the rank with group separators and no decimals,
		// e.g. 12345 → "12,345" under a culture that groups with commas.
		int currentCardDeckRank = CardDeckDataManager.Ins.nomalCardDeckList.
			Where(r=>r.active_deck == 1).Single().deck_rank;	
		totalPowerLabel.text = currentCardDeckRank.ToString("N0");
		
		SceneManager.Ins.SetScaleScreenSize(anchorCenter);
		GameObject anchorTopLeft = GameObject.Find("UIRoot").transform.FindChild("AnchorTopLeft").gameObject;
		SceneManager.Ins.SetScaleScreenSize(anchorTopLeft);		
		SceneManager.Ins.SetScaleScreenSize(GameObject.Find("UIRoot").transform.FindChild("AnchorBottomLeft").gameObject);
		GameObject anchorBottomRight = GameObject.Find("UIRoot").transform.FindChild("AnchorBottomRight").gameObject;
		SceneManager.Ins.SetScaleScreenSize(anchorBottomRight);
		GameObject anchorBottomLeft = GameObject.Find("UIRoot").transform.FindChild("AnchorBottomLeft").gameObject;
		SceneManager.Ins.SetScaleScreenSize(anchorBottomLeft);

		// First-time operator data is loaded once, guarded by isFirstDataLoad, before the operator
		// is shown.
		if(!OperatorDataManager.Ins.isFirstDataLoad) yield return StartCoroutine(OperatorDataManager.Ins.CoLoadOperatorFirstData());
		operatorMainSceneCtr.ShowOperator ();
		TweenPosition.Begin(secondSite, 0.2f, new Vector3(0, 50,0));
		TweenPosition.Begin(PF_topInfoMain, 0.2f, new Vector3(512, -25f, 0));

		bool isMessengerOn = false;
		// The shape dungeon needs the finished tutorial (tutorial2 == 7) and level 5 or more. Only
		// the first event-dungeon row is checked, with a half-open window: start ≤ now < end.
		// First() throws if that list is empty.
		if (UserDataManager.Ins.userData.tutorial2 == 7 && UserDataManager.Ins.userData.player_level >= 5) {
			yield return StartCoroutine(EventDataManager.Ins.GetEventDungeon());
			isOpenShapeDungeon = false;
			ref_event_dungeon targetEventDungeon = InitGameManager.Ins.data_ref_event_dungeon_list.First();
			if(DateTime.Now >= targetEventDungeon.startDate && DateTime.Now < targetEventDungeon.endDate) {
				labelShapePiece.text = EventDataManager.Ins.player_event_dungeon.current_count.ToString();
				buttonShapeDungeon.SetActive (true);
				isOpenShapeDungeon = true;
			} else {
				buttonShapeDungeon.SetActive (false);
				isOpenShapeDungeon = false;
			}
		} else {
			buttonShapeDungeon.SetActive (false);
			isOpenShapeDungeon = false;
		}

		// Messenger setup happens only after the tutorial. finalRewardCnt above zero shows the
		// messenger badge and hands the icon to MessengerDataManager so it can update the badge
		// later.
		if(UserDataManager.Ins.userData.tutorial2 == 7)
		{
			yield return StartCoroutine(MessengerDataManager.Ins.SetMessengerMission());

			if(MessengerDataManager.Ins.finalRewardCnt > 0)
			{
				isMessengerOn = true;

				MessengerDataManager.Ins.goNoticeIcon = goButtonMessengerNoticeIcon;

				goButtonMessengerNoticeIcon.SetActive(true);
			}

			if(MessengerDataManager.Ins.isAllMissionClear)
			{
				// Scale zero hides the button while leaving it active, so the SetActive(true)
				// calls in CoHome and ReActiveInviteButton do not make it visible again.
				buttonMessenger.transform.localScale = Vector3.zero;
			}
			
			// A freshly activated messenger, a just-finished tutorial or pending rank-up rewards
			// put the lobby into messenger-only mode; ClickMessenger checks the same three
			// conditions to leave it.
			if(SceneManager.Ins.isJustAcitveMessenger || SceneManager.Ins.isJustTutorialOver || MessengerDataManager.Ins.reaminRankupRewardCount > 0)
			{
				ActiveMessengerClickButtonActive ();
			}
			else
			{
				isMessengerOn = false;

				ButtonEventInjection();
				
				// Attendance auto-opens only when the attendance result has rt_type 1, using the
				// same flag/date test that decided whether to fetch it earlier in Start.
				if(EventDataManager.Ins.isShowOfAttendance)
				{
					if(EventDataManager.Ins.eventAttendanceReturn.rt_type == 1)
					{
						StartCoroutine(ShowAttendance());
					}
				}
				else if(EventDataManager.Ins.loginTime.Day != System.DateTime.Now.Day || EventDataManager.Ins.loginTime.Month != System.DateTime.Now.Month)
				{
					if(EventDataManager.Ins.eventAttendanceReturn.rt_type == 1)
					{
						StartCoroutine(ShowAttendance());
					}
				}
			}
		}
		else
		{
			// Before the tutorial is finished the full handler set is wired straight away, with no
			// messenger step.
			ButtonEventInjection();
		}


		
		// SetScene runs after the handlers are wired and the operator controller exists, since
		// several of its cases call into operatorMainSceneCtr.
		SetScene();
		yield return StartCoroutine(MissionDataManager.Ins.GetPushEventReward());

		GuildDataManager.Ins.GuildCountNoticeForMain (goGuildRequestNoticeIcon);

		// The card deck badge lights when any card still has checkCard == 0; it is never switched
		// off here.
		if(CardDataManager.Ins.cardInfoList.Exists(x=>x.checkCard == 0))
		{
			goButtonCarddeckNoticeIcon.SetActive(true);
		}

		SceneManager.Ins.CompleteToLoadScene();
		StartCoroutine (NoticeUserCanGachaEnable ());
		StartCoroutine(SoundManager.Instance.PlayBGM ( SoundManager.BGM_STATE.MAIN_BGM));
		TweenPosition.Begin(mainMenu, 0.2f, new Vector3(0,34f,0));

		
		// After the messenger just became active or the tutorial just ended, the new-mission popup
		// waits 0.75 s; otherwise the operator's own notice popup is shown instead.
		if(SceneManager.Ins.isJustAcitveMessenger || SceneManager.Ins.isJustTutorialOver)
		{
			yield return new WaitForSeconds(0.75f);
			PopUpManager.Instance.displayerPopup_ReadyToTouch (Message.Ins.MESSENGER_NEW_MISSION, null);
		}
		else
		{
			OperatorDataManager.Ins.OperatorNoticePopup(this);
		}

		// Substring(1,10) takes ten characters starting at index 1, so the device identifier must
		// be at least 11 characters long or this throws.
		GameAnalytics.setUserId(SystemInfo.deviceUniqueIdentifier.Substring(1,10), true);		
		string pushToken = GameAnalytics.getDeviceInfo("token");
		
		yield return StartCoroutine (UserDataManager.Ins.SetRegisterationID (pushToken));

		

		// A flag left by the popup shop asks for the station panel on arrival; it is cleared first
		// so the request is served once.
		if(PopupShopManager.Ins.popupShop_StationOn)
		{
			PopupShopManager.Ins.popupShop_StationOn = false;
			ClickStation(buttonStation);
		}

		// The grow-up package popup auto-opens once per session at level 2 or more, when the
		// stored day-of-month differs from today. The default 0 never equals a real day (1–31), so
		// it always differs when the key was never stored.
		if (2 <= UserDataManager.Ins.userData.player_level) {
			if (PlayerPrefs.GetInt ("GrowUpPackage_TodayView", 0) != System.DateTime.Now.Day && ShopDataManager.Ins.view_growupPack == false) {

				if (ShopDataManager.Ins.ref_GrowUpPackReward_List == null) {
					yield return StartCoroutine (ShopDataManager.Ins.Get_refData_GrowUpPacakge_LvReward ());
				}
				
				GameObject PF_GrowUpPackage_Popup = Instantiate(PrefabManager.Ins.PF_GrowUpPackage_Popup) as GameObject;
				PF_GrowUpPackage_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
				PF_GrowUpPackage_Popup.transform.localPosition = new Vector3(0, 0, 0);
				PF_GrowUpPackage_Popup.transform.localScale = Vector3.one;
				PF_GrowUpPackage_Popup.AddComponent<GrowUpPackagePopup_Ctr>();
				PF_GrowUpPackage_Popup.GetComponent<GrowUpPackagePopup_Ctr> ().Set_ViewTodayFirst (true);
				ShopDataManager.Ins.view_growupPack = true;
			}
		}

		// Runs last, after every other lobby check in Start.
		CheckMissionButton ();
	}

	/// <summary>
	/// Decides the mission button badge from PlayerPrefs gate flags. When the stored gate_uid
	/// differs from the current player, every gate flag is reset to 0 first, so flags never carry
	/// over between accounts. Example: level 7, gate_dungeon 1, gate_mine 1, gate_mine_day 3 on day
	/// 4 → the mine check fires and the badge shows.
	/// </summary>
	void CheckMissionButton()
	{
		
		bool isUnclear = false;
		
		if (UserDataManager.Ins.player_uid != PlayerPrefs.GetInt ("gate_uid")) {
			PlayerPrefs.SetInt ("gate_uid", UserDataManager.Ins.player_uid);
			PlayerPrefs.SetInt ("gate_mine", 0);
			PlayerPrefs.SetInt ("gate_mine_day", 0);
			PlayerPrefs.SetInt ("gate_dungeon", 0);
			
			PlayerPrefs.SetInt ("gate_lab", 0);
			PlayerPrefs.SetInt ("gate_pvp", 0);
			PlayerPrefs.SetInt ("gate_raid", 0);
		}
		
		// Dungeon needs level 5 and lab needs level 10 before an unvisited flag can light the
		// badge.
		if (PlayerPrefs.GetInt ("gate_dungeon") == 0 && UserDataManager.Ins.userData.player_level >= 5) {
			isUnclear = true;
		}
		if (PlayerPrefs.GetInt ("gate_lab") == 0 && UserDataManager.Ins.userData.player_level >= 10) {
			isUnclear = true;
		}
		
		// The mine counts as unvisited when its flag is 0 or when it was last marked on a
		// different day of the month, but only from level 5.
		if (PlayerPrefs.GetInt ("gate_mine") == 0 || PlayerPrefs.GetInt ("gate_mine_day") != System.DateTime.Now.Day) {
			if (UserDataManager.Ins.userData.player_level >= 5) {
				isUnclear = true;
			}
		}
		
		if (isUnclear) {
			goButtonMissionNoticeIcon.SetActive (true);
		} else {
			goButtonMissionNoticeIcon.SetActive (false);
		}
	}
	

	
	/// <summary>
	/// Registers buttonTask with the day-task manager once, reloads quests and missions, then sets
	/// the task badge. Any completed quest or mission lights it outright; otherwise the all-clear
	/// check below decides.
	/// </summary>
	IEnumerator CheckDayTask()
	{		
		if(DayTaskDataManager.Ins.buttonTask == null)
		{
			DayTaskDataManager.Ins.buttonTask = buttonTask;
		}

		yield return StartCoroutine(DayTaskDataManager.Ins.GetDayTaskQuest());
		yield return StartCoroutine(DayTaskDataManager.Ins.GetDayTaskMission());
		
		if(DayTaskDataManager.Ins.completeCountOfDayTaskQuest
		   + DayTaskDataManager.Ins.completeCountOfDayTaskMission > 0)
		{
			goButtonTaskNoticeIcon.SetActive(true);			
		}
		else
		{
			goButtonTaskNoticeIcon.SetActive(false);
			
			// Counts the quests, other than task_id 821014, whose current_count has reached
			// target_count. If that count equals the list size minus one, every other quest is
			// done. Example: six quests including 821014, five others all at target → 5 == 6 - 1,
			// so the 821014 entry is checked.
			int completeIndex = 0;
			for(int i = 0 ; i < DayTaskDataManager.Ins.playerDayTaskQuestList.Count ; i++)
			{
				if(DayTaskDataManager.Ins.playerDayTaskQuestList[i].task_id != 821014)
				{

					if(DayTaskDataManager.Ins.playerDayTaskQuestList[i].current_count 
					   >=DayTaskDataManager.Ins.playerDayTaskQuestList[i].target_count)
					{
						completeIndex ++;
					}
				}
			}
			
			if(completeIndex == DayTaskDataManager.Ins.playerDayTaskQuestList.Count - 1)
			{
				// Single needs exactly one quest with task_id 821014 in the list; if its
				// task_complete is still 0 the all-clear reward is pending and the badge is lit.
				if(DayTaskDataManager.Ins.playerDayTaskQuestList.Where(r=>r.task_id == 821014).Single().task_complete == 0)
				{
					remain_AllClearQuest = true;
					goButtonTaskNoticeIcon.SetActive(true);					
				}
			}
			
		}
	}
	
	
	
	/// <summary>
	/// Set to true by CheckDayTask when the all-clear quest is claimable; nothing here resets it to
	/// false.
	/// </summary>
	public bool remain_AllClearQuest;
	/// <summary>
	/// Set during Start from the event dungeon window; the injection methods, ShowPlanet, CoHome,
	/// ClickStory and ReActiveInviteButton only touch buttonShapeDungeon when it is true.
	/// </summary>
	bool isOpenShapeDungeon = false;	
	
	/// <summary>
	/// Refreshes station rewards and points in order, then sets the station badge from their sum:
	/// above zero shows it, otherwise hides it.
	/// </summary>
	IEnumerator CheckStation()
	{
		yield return StartCoroutine(StationDataManager.Ins.GetStationReward());
		yield return StartCoroutine(StationDataManager.Ins.GetStationPoint());

		if (StationDataManager.Ins.stationRewardCount + StationDataManager.Ins.stationPointCount > 0) {
			goNewItemIn.SetActive (true);
		} else {
			goNewItemIn.SetActive (false);
		}
	}
	
	/// <summary>
	/// Puts the lobby into messenger-only mode and places a click pointer on the messenger button.
	/// Any previous pointer is destroyed first, so repeated calls leave a single pointer;
	/// ClickMessenger removes it.
	/// </summary>
	public void ActiveMessengerClickButtonActive()
	{
		if(goSpriteClick != null)
		{
			Destroy(goSpriteClick);
		}
		
		ButtonEventInjectionForMessenger ();
		
		goSpriteClick = Instantiate(PrefabManager.Ins.PF_SpriteClick) as GameObject;
		goSpriteClick.transform.parent = buttonMessenger.transform;
		goSpriteClick.transform.localPosition = Vector3.zero;
		goSpriteClick.transform.localScale = Vector3.one;
	}
	
	IEnumerator FriendNoticeInfoLoad() 
	{
		// The badge goes on when friend requests plus unread messages exceed zero.
		yield return StartCoroutine(FriendDataManager.Ins.CountNotice());

		if ((FriendDataManager.Ins.friendRequestCnt + FriendDataManager.Ins.unreadMessageCnt) > 0)
		{
			buttonFriendNotice.SetActive(true);
		}

	}
	
	/// <summary>
	/// Waits one frame, opens the attendance popup and clears isShowOfAttendance so the auto-open
	/// checks do not show it again.
	/// </summary>
	public IEnumerator ShowAttendance () {
		yield return null;
		GameObject PF_Attendance = Instantiate(PrefabManager.Ins.PF_Attendance) as GameObject;
		PF_Attendance.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_Attendance.transform.localPosition = Vector3.zero;
		PF_Attendance.transform.localScale = Vector3.one;
		PF_Attendance.AddComponent<AttendanceManager>();
			
		EventDataManager.Ins.isShowOfAttendance = false;
	}
	


	/// <summary>
	/// Adds a count icon to the station or task button. A child named stationCount or taskCount
	/// means the icon already exists, so the method returns. Any other parent skips both guards and
	/// receives an icon named taskCount.
	/// </summary>
	public void ShowCount(GameObject countParent)
	{	// 스테이션과 매일임무의 갯수정보는 오른쪽 하단 버튼의 숫자로 보여줍니다.
		if(countParent == buttonStation && countParent.transform.FindChild ("stationCount") != null)
		{
			return;
		}
		if(countParent == buttonTask && countParent.transform.FindChild ("taskCount") != null)
		{
			return;
		}
		
		
		
		GameObject PF_NoticeIcon = Instantiate(PrefabManager.Ins.PF_NoticeIcon) as GameObject;
		
		PF_NoticeIcon.transform.parent = countParent.transform;
		// The local offset (30, 30) puts the icon up and to the right of the parent's centre.
		PF_NoticeIcon.transform.localPosition = new Vector3(30,30,0);
		PF_NoticeIcon.transform.localScale = Vector3.one;
		
		if(countParent == buttonStation)
		{
			PF_NoticeIcon.name = "stationCount";
		}
		else
		{
			PF_NoticeIcon.name = "taskCount";
		}
	}
	
	/// <summary>
	/// Overload with no parent: it only reuses the station NoticeIcon by activating it.
	/// </summary>
	public void ShowCount()
	{
		goNewItemIn.SetActive (true);
	}
	
	/// <summary>
	/// Dispatches on mainSceneType, the value another scene leaves to say what the lobby should do
	/// on arrival. Mission and battle-result returns show the planet once the tutorial is done,
	/// then reset the type to NONE. The ready states jump straight on to CardInvenScene with the
	/// lobby hidden. Returns from PVP, raid lobby, lab or dungeon only reset the type. The
	/// selection popup, task-opening and ready cases leave it unchanged here.
	/// </summary>
	private void SetScene(){		
		switch (CardDeckDataManager.Ins.mainSceneType) {			
		case MAIN_SCENE_TYPE.OPERATOR_SELECT:
			GameObject operatorMainSelectPopup = Instantiate(PrefabManager.Ins.PF_OperatorMainSelectPopup) as GameObject;
			operatorMainSelectPopup.transform.parent = SceneManager.Ins.topPanel.transform;
			operatorMainSelectPopup.transform.localPosition = Vector3.zero;
			operatorMainSelectPopup.transform.localScale = Vector3.one;
			operatorMainSelectPopup.AddComponent<OperatorMainScenePopup>().InitPanel(this, null);
			break;
		case MAIN_SCENE_TYPE.OPEN_ACHIEVEMENTS:
		case MAIN_SCENE_TYPE.OPEN_DAYQUEST:
			StartCoroutine (CoClickTask (buttonTask));
			operatorMainSceneCtr.OperatorFirstCommentNoSpeech ();
			break;
		case MAIN_SCENE_TYPE.MISSION_READY:
		case MAIN_SCENE_TYPE.RAID_MAP_SCENE:
		case MAIN_SCENE_TYPE.RAID_READY:
		case MAIN_SCENE_TYPE.DUNGEON_READY:
			SceneManager.Ins.LoadScene("CardInvenScene");
			MainSceneOnOff(false);
			break;
		case MAIN_SCENE_TYPE.MISSION_SCENE:
		case MAIN_SCENE_TYPE.BATTLE_RESULT_OK:
			if(UserDataManager.Ins.userData.tutorial2 >= 7 ){

				StartCoroutine(ShowPlanet());

			}
			operatorMainSceneCtr.OperatorFirstCommentNoSpeech ();
			CardDeckDataManager.Ins.mainSceneType = MAIN_SCENE_TYPE.NONE;
			break;
		case MAIN_SCENE_TYPE.PVP_SCENE:
		case MAIN_SCENE_TYPE.RAID_LOBBY:
		case MAIN_SCENE_TYPE.LAB_SCENE:
		case MAIN_SCENE_TYPE.DUNGEON_SCENE:
			CardDeckDataManager.Ins.mainSceneType = MAIN_SCENE_TYPE.NONE;
			break;
		default:
			operatorMainSceneCtr.OperatorFirstComment ();
			break;
		}
	}

	/// <summary>
	/// Plays the operator's dialogue line for its likability band, then opens the planet. The bands
	/// are: ≤19 → 1, 20–39 → 2, 40–59 → 3, 60–79 → 4, 80 and up → 5; e.g. likability 45 gives band
	/// 3.
	/// </summary>
	private void ClickMainStoryStart(GameObject go){
		go.GetComponent<BoxCollider>().enabled = false;

		StartCoroutine (EffectManager.Ins.ClickButton(go));

		player_operator mainOperator = OperatorDataManager.Ins.mainOperator;
		int likabilityLevel;
		if(mainOperator.operator_likability <= 19)
		{
			likabilityLevel = 1;

		}
		else if(mainOperator.operator_likability > 19 && mainOperator.operator_likability <= 39)
		{
			likabilityLevel = 2;
		}
		else if(mainOperator.operator_likability > 39 && mainOperator.operator_likability <= 59)
		{
			likabilityLevel = 3;
		}
		else if(mainOperator.operator_likability > 59 && mainOperator.operator_likability <= 79)
		{
			likabilityLevel = 4;
		}
		else 
		{
			likabilityLevel = 5;
		}
		
		// Single needs exactly one dialogue row with dialogue_type 5 for this operator and band;
		// no match or several matches throw before the planet opens.
		int soundId = OperatorDataManager.Ins.refOperatorMainDialogue.
			Single(x=>x.operator_id == mainOperator.operator_id && x.dialogue_type == 5 && x.likability_type == likabilityLevel).sound_id;
		
		SoundManager.Instance.LoadAndPlayOperatorMainDialogue(soundId);

		OpenPlanet(true);
	}

	/// <summary>
	/// The main story collider is re-enabled right after the planet coroutine starts; the planet
	/// itself covers the button.
	/// </summary>
	void OpenPlanet(bool isFromButton = false)
	{
		StartCoroutine(ShowPlanet(isFromButton));
		buttonMainStory.collider.enabled = true;
	}
	
	void ClickMissionStart(GameObject go) {
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine (EffectManager.Ins.ClickButton(go));

		// OpenGate re-enables the mission collider once the gate popup is built.
		OpenGate();
	}
	
	/// <summary>
	/// Opens the planet view. The planet is created inactive with a back reference in PlanetCtr,
	/// and one frame is waited. Then every lobby button is hidden and the home button shown, and
	/// the planet is activated last so it appears only after the lobby is cleared.
	/// </summary>
	public IEnumerator ShowPlanet(bool isFromButton = false)
	{
		TweenPosition.Begin (PF_topInfoMain, 0.2f , new Vector3(512, 120f, 0));

		PF_Planet = NGUITools.AddChild (SceneManager.Ins.topPanel, PrefabManager.Ins.PF_Planet);
		PF_Planet.SetActive (false);
		PF_Planet.transform.localPosition = Vector3.zero;
		PF_Planet.transform.localScale = Vector3.one;
		PF_Planet.AddComponent<PlanetCtr>().csLoadMainPage = this;
		
		yield return null;

		// When opened from the main story button, the operator voice started by
		// ClickMainStoryStart is left playing; from any other path it is removed.
		if (GameObject.Find ("OPERATOR_VOICE") != null && isFromButton == false) {
			Destroy (GameObject.Find ("OPERATOR_VOICE"));
		}
		
		operatorMainSceneCtr.HideOperator(true);
		
		buttonMainStory.SetActive(false);
		buttonMission.SetActive(false);
		buttonShop.SetActive (false);
		buttonFriend.SetActive(false);
		buttonCardDeck.SetActive(false);
		
		buttonBG.SetActive(false);
		
		buttonGacha.SetActive(false);
		buttonGuild.SetActive(false);
		buttonInvite.SetActive (false);
		buttonGoogleGameService.SetActive(false);
		gameService.SetActive (false);
		buttonTask.SetActive (false);
		buttonMessenger.SetActive (false);
		buttonHungryAppButton.SetActive (false);
		buttonCardCollection.SetActive (false);
		buttonStory.SetActive (false);
		buttonAttendance.SetActive(false);
		totalPower.SetActive (false);
		buttonBannerEvent.SetActive (false);
		buttonStation.SetActive(false);
		buttonOperator.SetActive(false);
		buttonOperatorSkill.SetActive(false);
		button_PVPEnemyAttack.SetActive (false);
		
		// Raid and shape-dungeon buttons are only hidden when open, since a closed one is already
		// hidden.
		if(BattleDataManager.Ins.isRaidOpen)
		{
			buttonRaid.SetActive(false);
		}
		
		if(isOpenShapeDungeon)
		{
			buttonShapeDungeon.SetActive (false);
		}
		
		buttonDoubleDoublePack.SetActive (false);
		buttonCollaborPack.SetActive (false);
		buttonGrowUpPack.SetActive (false);
		buttonFlatPack.SetActive (false);
		buttonRecommandPack.SetActive (false);

		subMenu.SetActive(false);
		buttonHome.SetActive(true);
		PF_Planet.SetActive(true);
	}
	
	/// <summary>
	/// Shows or hides the four lobby roots together; the top bar's back button is shown while they
	/// are hidden and hidden while they are shown.
	/// </summary>
	public void MainSceneOnOff(bool onOff)
	{
		goMainOperatorInfo.SetActive (onOff);
		mainMenu.SetActive(onOff);
		sideMenu.SetActive(onOff);
		secondSite.SetActive(onOff);
		
		if(onOff)
		{
			topInfoCtr.HideBackButton();
		}
		else
		{
			topInfoCtr.ShowBackButton();
		}
	}
	
	private void ClickCardDeck(GameObject go){
		
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		CardDeckDataManager.Ins.mainSceneType = MAIN_SCENE_TYPE.MAIN_SCENE; /* CardDeckDataManager the mainSceneType is MAIN_SCENE */
		CardDeckDataManager.Ins.isPVPDeck = 0;
		/* CardDeckDataManager the isPVPDeck is 0 */
		
		SceneManager.Ins.LoadScene("CardInvenScene");
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	private void ClickShop(GameObject go){
		go.GetComponent<BoxCollider>().enabled = false;
		// The collider stays disabled here because MoveShopScene goes on to load the shop scene.
		StartCoroutine(MoveShopScene(go));
	}
	
	IEnumerator MoveShopScene(GameObject go){
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		// The shop is told to open on the "lon" item type before the scene loads.
		ShopDataManager.Ins.whatToBuy = "lon";
		SceneManager.Ins.LoadScene("ShopScene");
	}
	
	/// <summary>
	/// Builds the gate popup and gives GateCtr the top bar and this page so it can work with both.
	/// </summary>
	private void OpenGate(){

		PF_Gate = Instantiate(PrefabManager.Ins.PF_Gate) as GameObject;
		PF_Gate.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_Gate.transform.localPosition = Vector3.zero;
		PF_Gate.transform.localScale = Vector3.one;
		GateCtr gateCtr = PF_Gate.AddComponent<GateCtr>();
		gateCtr.topInfo = PF_topInfoMain;
		gateCtr._csLoadMainPage = this;
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		buttonMission.collider.enabled = true;
	}
	
	private void ClickHome(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(CoHome(go));
	}
	
	/// <summary>
	/// Returns from the planet view: the top bar slides back to y -25 and the home button is
	/// hidden. The planet clone is found by name and destroyed, so it must exist or the .gameObject
	/// access throws. Not every object ShowPlanet hid comes back: the double-double and
	/// collaboration pack buttons, subMenu and gameService stay hidden, and the PVP attack button
	/// is forced off.
	/// </summary>
	public IEnumerator CoHome(GameObject go)
	{
		yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		TweenPosition.Begin (PF_topInfoMain, 0.2f , new Vector3(512, -25f, 0));
		buttonHome.SetActive(false);

		Destroy(GameObject.Find ("PF_Planet(Clone)").gameObject);
		buttonMainStory.SetActive(true);
		buttonMission.SetActive(true);
		buttonShop.SetActive (true);
		buttonFriend.SetActive(true);
		buttonCardDeck.SetActive(true);
		buttonStation.SetActive(true);
		buttonGacha.SetActive(true);
		buttonInvite.SetActive (true);
		buttonGoogleGameService.SetActive(true);
		buttonTask.SetActive (true);
		buttonMessenger.SetActive (true);
		buttonGuild.SetActive(true);
		buttonHungryAppButton.SetActive (true);
		buttonCardCollection.SetActive (true);
		buttonStory.SetActive (true);
		buttonAttendance.SetActive(true);
		totalPower.SetActive (true);
		buttonBannerEvent.SetActive (true);
		buttonOperator.SetActive(true);
		buttonOperatorSkill.SetActive(true);
		button_PVPEnemyAttack.SetActive (false);
		
		if(BattleDataManager.Ins.isRaidOpen)
		{
			buttonRaid.SetActive(true);
		}
		
		if(isOpenShapeDungeon)
		{
			buttonShapeDungeon.SetActive (true);
		}
		
		buttonGrowUpPack.SetActive (true);
		buttonFlatPack.SetActive (true);
		buttonRecommandPack.SetActive (true);

		operatorMainSceneCtr.ShowOperator ();
		
		buttonBG.SetActive(true);
		
		// Clears the planet-entry flag so later lobby logic does not treat the visit as coming
		// from the planet.
		MissionDataManager.Ins.enterFromPlanet = false;

		if(go != null)
		{
			go.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	/// <summary>
	/// Slides the event button and then the cafe button off to x 710. Each loop polls the tween's
	/// enabled flag, which the tween clears when it finishes, so a button is deactivated only after
	/// its slide ends.
	/// </summary>
	IEnumerator TweenOutBanner()
	{
		
		TweenPosition tween1 = TweenPosition.Begin (buttonEvent, 0.1f, new Vector3(710, -108, 0));
		while(tween1.enabled)
		{
			yield return null;
		}
		buttonEvent.SetActive(false);
		
		TweenPosition tween2 = TweenPosition.Begin (buttonCafe, 0.1f, new Vector3(710, 60, 0));
		while(tween2.enabled)
		{
			yield return null;
		}
		buttonCafe.SetActive(false);
	}
	
	/// <summary>
	/// Reverse of TweenOutBanner: the cafe button is activated and slid in to x 310 first, then the
	/// event button.
	/// </summary>
	IEnumerator TweenInBanner()
	{
		buttonCafe.SetActive(true);
		// tween 2
		
		TweenPosition tween2 = TweenPosition.Begin (buttonCafe, 0.1f, new Vector3(310, 60, 0));
		while(tween2.enabled)
		{
			yield return null;
		}
		
		buttonEvent.SetActive(true);
		// tween1
		TweenPosition tween1 = TweenPosition.Begin (buttonEvent, 0.1f, new Vector3(310, -108, 0));
		while(tween1.enabled)
		{
			yield return null;
		}
	}
	
	private void ClickGuild(GameObject go)
	{
		go.collider.enabled = false;
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		StartCoroutine (EffectManager.Ins.ClickButton(go));
		
		SceneManager.Ins.LoadScene ("GuildScene");
		
		go.collider.enabled = true;
	}
	
	private void ClickFriend(GameObject go){
		go.GetComponent<BoxCollider>().enabled = false;
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		SceneManager.Ins.LoadScene("FriendScene");
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Raid entry gated by level: at 10 or more it loads RaidLobbyScene; below 10 it shows the
	/// raid-open message and re-enables the collider at once.
	/// </summary>
	private void ClickCafe(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		GachaDataManager.Ins.fromSceneToGachaScene = "MainScene";
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}

		StartCoroutine (EffectManager.Ins.ClickButton(go));

		if(UserDataManager.Ins.userData.player_level >= 10)
		{
			StartCoroutine (EffectManager.Ins.ClickButton(go));
			SceneManager.Ins.LoadScene("RaidLobbyScene");
		}
		else
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch (Message.Ins.GATE_RAID_OPEN, null);
			go.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Only wired when isRaidOpen is true; the collider stays disabled because the raid lobby scene
	/// is loaded next.
	/// </summary>
	private void ClickRaidButton(GameObject go)
	{
		go.collider.enabled = false;
		
		GachaDataManager.Ins.fromSceneToGachaScene = "MainScene";

		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		StartCoroutine (EffectManager.Ins.ClickButton(go));
		
		SceneManager.Ins.LoadScene("RaidLobbyScene");
	}
	
	/// <summary>
	/// Opens the cafe web view. Any existing object tagged WebView is destroyed first, and the new
	/// one is tagged WebView on the EFFECT layer, so at most one exists after each call.
	/// </summary>
	private IEnumerator LoadCafeWebView(GameObject go)
	{
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		if(GameObject.FindGameObjectWithTag("WebView") != null)
		{
			Destroy(GameObject.FindGameObjectWithTag("WebView").gameObject);
		}
		
		yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		GameObject PF_WebViewCafe = Instantiate(PrefabManager.Ins.PF_WebViewCafe) as GameObject;
		PF_WebViewCafe.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_WebViewCafe.transform.localPosition = Vector3.zero;
		PF_WebViewCafe.transform.localScale = Vector3.one;
		PF_WebViewCafe.layer = LayerMask.NameToLayer("EFFECT");
		PF_WebViewCafe.tag = "WebView";
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Despite the name, this opens the shape-dungeon popup through CoClickShapeDungeon; both
	/// buttonEvent and buttonShapeDungeon use it.
	/// </summary>
	private void ClickEvent(GameObject go) {
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(CoClickShapeDungeon(go));
	}
	
	/// <summary>
	/// Waits for the click effect to finish before removing the voice and adding the popup.
	/// </summary>
	IEnumerator CoClickShapeDungeon(GameObject go)
	{
		yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}

		GameObject goPanel = NGUITools.AddChild (SceneManager.Ins.topPanel.gameObject, PrefabManager.Ins.PF_ShapeDungenPopup);
		goPanel.AddComponent<ShapeDungeonPopup> ();
		
		go.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Waits one frame and the click effect, then opens the event prefab on the EFFECT layer.
	/// </summary>
	IEnumerator CoClickEvent(GameObject go)
	{
		yield return null;
		yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		GameObject PF_Event = Instantiate(PrefabManager.Ins.PF_Event) as GameObject;
		PF_Event.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_Event.transform.localPosition = Vector3.zero;
		PF_Event.transform.localScale = Vector3.one;
		PF_Event.layer = LayerMask.NameToLayer("EFFECT");
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	private void ClickGacha(GameObject go){
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(MoveGachaScene(go, "generalGacha"));
	}
	
	/// <summary>
	/// Records the source scene and the gacha type before loading GachaScene; ClickGacha always
	/// passes "generalGacha".
	/// </summary>
	private IEnumerator MoveGachaScene(GameObject go, string gachaType)
	{
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}

		GachaDataManager.Ins.fromSceneToGachaScene = "MainScene";

		yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
		GachaDataManager.Ins.whatIsGacha = gachaType;
		
		SceneManager.Ins.LoadScene("GachaScene");
	}
	
	/// <summary>
	/// Reactivates the right-side buttons that ClickStory hides, apart from gameService and the PVP
	/// attack button.
	/// </summary>
	public void ReActiveInviteButton()
	{
	
		if(BattleDataManager.Ins.isRaidOpen)
		{
			buttonRaid.SetActive(true);
		}
		
		if(isOpenShapeDungeon)
		{
			buttonShapeDungeon.SetActive (true);
		}
		
		buttonGoogleGameService.SetActive(true);
		buttonAttendance.SetActive(true);
		buttonStation.SetActive(true);
		totalPower.SetActive (true);
		buttonBannerEvent.SetActive (true);
		buttonMessenger.SetActive (true);
		buttonTask.SetActive (true);
		buttonOperatorSkill.SetActive(true);
	}
	
	/// <summary>
	/// Hides the right-side buttons, then after 0.1 s RunClickStory hides the lobby and opens the
	/// story panel. Invoke looks up RunClickStory by its string name, so renaming that method
	/// breaks this call.
	/// </summary>
	private void ClickStory(GameObject go) {
		
		if(BattleDataManager.Ins.isRaidOpen)
		{
			buttonRaid.SetActive(false);
		}
		
		if(isOpenShapeDungeon)
		{
			buttonShapeDungeon.SetActive (false);
		}
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		gameService.SetActive (false);
		buttonGoogleGameService.SetActive (false);
		buttonAttendance.SetActive(false);
		buttonStation.SetActive(false);
		totalPower.SetActive (false);
		buttonBannerEvent.SetActive (false);
		buttonMessenger.SetActive (false);
		buttonTask.SetActive (false);
		buttonOperatorSkill.SetActive(false);
		button_PVPEnemyAttack.SetActive (false);
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		Invoke("RunClickStory",0.1f);
	}
	
	private void RunClickStory() {
		MainSceneOnOff(false);
		
		// The story panel sits under anchorCenter, 40 units below centre, with a back reference in
		// StoryCtr.
		GameObject PF_Story = NGUITools.AddChild (anchorCenter, PrefabManager.Ins.PF_Story);
		PF_Story.transform.localPosition = new Vector3 (0, -40, 0);
		PF_Story.transform.localScale = Vector3.one;
		PF_Story.AddComponent<StoryCtr> ().mainPage = this;
		
		buttonStory.collider.enabled = true;
	}
	
	/// <summary>
	/// Lets other code open the card collection as if its button had been clicked.
	/// </summary>
	public void CardCollectionOpenForEvent()
	{
		ClickCardCollection (buttonCardCollection);
	}

	private void ClickCardCollection(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		GameObject PF_CardCollection_Popup = Instantiate(PrefabManager.Ins.PF_CardCollection_Popup) as GameObject;
		PF_CardCollection_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_CardCollection_Popup.transform.localPosition = new Vector3(0, 0, 0);
		PF_CardCollection_Popup.transform.localScale = Vector3.one;
		PF_CardCollection_Popup.AddComponent<CardCollectionPopup_Ctr>().csLoadMainPage = this;
		
		go.collider.enabled = true;
	}
	
	// The card book: the lobby's menus give way to it; its back button brings them back.
	private void ClickBook(GameObject go) {
		MainSceneOnOff(false);
		NGUITools.AddChild (anchorCenter, PrefabManager.Ins.PF_Book).AddComponent<BookCtr> ().mainPage = this;
	}
	
	/// <summary>
	/// Opens the card mix popup with the usual collider, effect and voice handling.
	/// </summary>
	private void ClickCardMix(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
	
		GameObject PF_CardMix = Instantiate(PrefabManager.Ins.PF_CardMix) as GameObject;
		PF_CardMix.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_CardMix.transform.localPosition = new Vector3(0, 0, 0);
		PF_CardMix.transform.localScale = Vector3.one;
		PF_CardMix.AddComponent<CardMixCtr>();
		
		go.collider.enabled = true;
	}
	
	private void ClickbuttonFlatPackage(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		GameObject PF_FlatPackage_Popup = Instantiate(PrefabManager.Ins.PF_FlatPackage_Popup) as GameObject;
		PF_FlatPackage_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_FlatPackage_Popup.transform.localPosition = new Vector3(0, 0, 0);
		PF_FlatPackage_Popup.transform.localScale = Vector3.one;
		PF_FlatPackage_Popup.AddComponent<FlatPackagePopup_Ctr>();
		// Manual opens pass false to Set_ViewTodayFirst; the automatic daily grow-up popup in
		// Start passes true.
		PF_FlatPackage_Popup.GetComponent<FlatPackagePopup_Ctr> ().Set_ViewTodayFirst (false);
		go.collider.enabled = true;
	}
	
	private void ClickbuttonGrowUpPackage(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		StartCoroutine (Co_ClickbuttonGrowUpPackage (go));
	}

	/// <summary>
	/// Waits one frame, loads the grow-up reward table only if it is still null, then opens the
	/// popup.
	/// </summary>
	IEnumerator Co_ClickbuttonGrowUpPackage(GameObject go)
	{
		yield return null;
		if (ShopDataManager.Ins.ref_GrowUpPackReward_List == null) {
			yield return StartCoroutine (ShopDataManager.Ins.Get_refData_GrowUpPacakge_LvReward ());
		}
		GameObject PF_GrowUpPackage_Popup = Instantiate(PrefabManager.Ins.PF_GrowUpPackage_Popup) as GameObject;
		PF_GrowUpPackage_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_GrowUpPackage_Popup.transform.localPosition = new Vector3(0, 0, 0);
		PF_GrowUpPackage_Popup.transform.localScale = Vector3.one;
		PF_GrowUpPackage_Popup.AddComponent<GrowUpPackagePopup_Ctr>();
		PF_GrowUpPackage_Popup.GetComponent<GrowUpPackagePopup_Ctr> ().Set_ViewTodayFirst (false);
		
		go.collider.enabled = true;
	}
	
	/// <summary>
	/// go may be null so other code can open the popup without a button; the collider and effect
	/// steps are then skipped.
	/// </summary>
	public void ClickbuttonDoubleDoublePackage(GameObject go) {
		
		if(go != null)
		{
			go.GetComponent<BoxCollider>().enabled = false;
			
			StartCoroutine(EffectManager.Ins.ClickButton(go));
		}
		
		GameObject PF_DoubleDoublePackage_Popup = Instantiate(PrefabManager.Ins.PF_DoubleDoublePackage_Popup) as GameObject;
		PF_DoubleDoublePackage_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_DoubleDoublePackage_Popup.transform.localPosition = new Vector3(0, 0, 0);
		PF_DoubleDoublePackage_Popup.transform.localScale = Vector3.one;
		PF_DoubleDoublePackage_Popup.AddComponent<DoubleDoublePackagePopup_Ctr>();
		PF_DoubleDoublePackage_Popup.GetComponent<DoubleDoublePackagePopup_Ctr> ().Set_ViewTodayFirst (false);
		
		if(go != null)
		{
			go.collider.enabled = true;
		}
		
	}
	
	/// <summary>
	/// Same null-tolerant pattern as ClickbuttonDoubleDoublePackage, for the collaboration pack
	/// popup.
	/// </summary>
	public void ClickbuttonCollaborPack(GameObject go) {
		
		if(go != null)
		{
			go.GetComponent<BoxCollider>().enabled = false;
			
			StartCoroutine(EffectManager.Ins.ClickButton(go));
		}
		
		GameObject PF_ChaosCollaborPackage_Popup = Instantiate(PrefabManager.Ins.PF_ChaosCollaborPackage_Popup) as GameObject;
		PF_ChaosCollaborPackage_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_ChaosCollaborPackage_Popup.transform.localPosition = new Vector3(0, 0, 0);
		PF_ChaosCollaborPackage_Popup.transform.localScale = Vector3.one;
		PF_ChaosCollaborPackage_Popup.AddComponent<ChaosCollaborPackagePopup_Ctr>();
		PF_ChaosCollaborPackage_Popup.GetComponent<ChaosCollaborPackagePopup_Ctr> ().Set_ViewTodayFirst (false);
		
		if(go != null)
		{
			go.collider.enabled = true;
		}
		
	}
	
	/// <summary>
	/// Same null-tolerant pattern again, for the recommended pack popup.
	/// </summary>
	public void ClickbuttonRecommandPack(GameObject go) {
		
		if(go != null)
		{
			go.GetComponent<BoxCollider>().enabled = false;
			
			StartCoroutine(EffectManager.Ins.ClickButton(go));
		}
		GameObject PF_RecommandPackage_Popup = Instantiate(PrefabManager.Ins.PF_RecommandPackage_Popup) as GameObject;
		PF_RecommandPackage_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_RecommandPackage_Popup.transform.localPosition = new Vector3(0, 0, 0);
		PF_RecommandPackage_Popup.transform.localScale = Vector3.one;
		PF_RecommandPackage_Popup.AddComponent<RecommandPackagePopup_Ctr>();
		PF_RecommandPackage_Popup.GetComponent<RecommandPackagePopup_Ctr> ().Set_ViewTodayFirst (false);	
		
		if(go != null)
		{
			go.collider.enabled = true;
		}
		
	}
	
	
	/// <summary>
	/// The collider is re-enabled by CoClickRewardStation once the station panel is ready.
	/// </summary>
	private void ClickStation(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}

		StartCoroutine(CoClickRewardStation(go));
	}
	
	/// <summary>
	/// Toggles the submenu; the collider is re-enabled only after the open or close animation
	/// completes in CoClickMenu.
	/// </summary>
	private void ClickMenu(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		StartCoroutine(CoClickMenu(go));
	}
	
	IEnumerator CoClickMenu(GameObject go)
	{
		
		if(clickIndexOfMenu == false)
		{
			clickIndexOfMenu = true;
			yield return StartCoroutine(CoSubMenuAnimation());
		}
		else
		{
			clickIndexOfMenu = false;
			yield return StartCoroutine(CoSubMenuReverseAnimation());
		}
		
		
		go.GetComponent<BoxCollider>().enabled = true;
		
	}
	
	/// <summary>
	/// HOTween.From animates each button from the offset (-200, 230) to its current position, and
	/// the background sprite from scale (1, 0, 1) to its current scale, so the menu unfolds
	/// downwards. It yields one frame and does not wait for the 0.1–0.2 s tweens.
	/// </summary>
	IEnumerator CoSubMenuAnimation()
	{
		subMenu.SetActive(true);
		
		HOTween.From (buttonOption.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));
		
		HOTween.From (buttonCardCollection.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));
				
		HOTween.From (buttonStory.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));
		
		HOTween.From (buttonAttendance.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));
		
		HOTween.From (buttonStation.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));
		
		HOTween.From (totalPower.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));
		
		HOTween.From (buttonBannerEvent.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));

		HOTween.From (spriteSubMenu.transform, 0.2f, new TweenParms().
		              Prop ("localScale", Vector3.right + Vector3.forward));
		
		yield return null;
	}	
	
	/// <summary>
	/// Caches each button's position, tweens the buttons to (-200, 230) and the sprite's y scale to
	/// 0, and waits only for the sprite tween, which has the same 0.1 s length. After hiding the
	/// submenu it restores the positions and scale, so the next CoSubMenuAnimation starts from the
	/// real layout.
	/// </summary>
	IEnumerator CoSubMenuReverseAnimation()
	{
		
		Vector3 attendanceOriginPos = new Vector3(buttonAttendance.transform.localPosition.x,
		                                          buttonAttendance.transform.localPosition.y,
		                                          buttonAttendance.transform.localPosition.z);
		
		Vector3 optionOriginPos = new Vector3(buttonOption.transform.localPosition.x,
		                                      buttonOption.transform.localPosition.y,
		                                      buttonOption.transform.localPosition.z);
		
		Vector3 bookOriginPos = new Vector3(buttonCardCollection.transform.localPosition.x,
		                                    buttonCardCollection.transform.localPosition.y,
		                                    buttonCardCollection.transform.localPosition.z);
		
		Vector3 storyOriginPos = new Vector3(buttonStory.transform.localPosition.x,
		                                     buttonStory.transform.localPosition.y,
		                                     buttonStory.transform.localPosition.z);
		
		Vector3 stationOriginPos = new Vector3(buttonStation.transform.localPosition.x,
		                                          buttonStation.transform.localPosition.y,
		                                          buttonStation.transform.localPosition.z);
		
		Vector3 totalPowerOriginPos = new Vector3(totalPower.transform.localPosition.x,
		                                          totalPower.transform.localPosition.y,
		                                          totalPower.transform.localPosition.z);
		
		Vector3 bannerEventOriginPos = new Vector3(buttonBannerEvent.transform.localPosition.x,
		                                          buttonBannerEvent.transform.localPosition.y,
		                                          buttonBannerEvent.transform.localPosition.z);
		
		
		Tweener tween1 = HOTween.To (spriteSubMenu.transform, 0.1f, new TweenParms().
		              Prop ("localScale", Vector3.right + Vector3.forward));
		
		
		HOTween.To (buttonOption.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));
		
		HOTween.To (buttonCardCollection.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));		
		
		HOTween.To (buttonStory.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));
		
		HOTween.To (buttonAttendance.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));
		
		HOTween.To (buttonStation.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));
		
		HOTween.To (totalPower.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));		
		
		HOTween.To (buttonBannerEvent.transform, 0.1f, new TweenParms().
		              Prop ("localPosition", Vector3.left * 200 + Vector3.up * 230));	
		
		
		yield return StartCoroutine(tween1.WaitForCompletion());
		subMenu.SetActive(false);
		
		// 위치복구
		buttonOption.transform.localPosition = optionOriginPos;
		buttonCardCollection.transform.localPosition = bookOriginPos;
		buttonStory.transform.localPosition = storyOriginPos;
		buttonAttendance.transform.localPosition = attendanceOriginPos;
		buttonStation.transform.localPosition = stationOriginPos;
		totalPower.transform.localPosition = totalPowerOriginPos;
		buttonBannerEvent.transform.localPosition = bannerEventOriginPos;
		
		spriteSubMenu.transform.localScale = Vector3.one;
		
		yield return null;
	}
	
	/// <summary>
	/// Refreshes station rewards behind the wait sprite, then grows the panel from scale 0.1 to 1
	/// over 0.2 s. StationRewardCtr is attached only after the tween ends, and the collider and
	/// wait sprite are restored last.
	/// </summary>
	private IEnumerator CoClickRewardStation(GameObject go)
	{		
		StartCoroutine(SoundManager.Instance.PlaySFX (SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));	
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		SceneManager.Ins.WaitSpr_On_Off (true);
		yield return StartCoroutine (StationDataManager.Ins.GetStationReward ());
		
		GameObject PF_Station = Instantiate(PrefabManager.Ins.PF_RewardStation) as GameObject;
		PF_Station.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_Station.transform.localPosition = Vector3.zero;
		PF_Station.transform.localScale = Vector3.one * 0.1f;
		TweenScale ts = TweenScale.Begin (PF_Station, 0.2f, Vector3.one);
		
		while(ts.enabled)
		{
			yield return null;
		}
		
		PF_Station.AddComponent<StationRewardCtr>().mainPage = this;
		go.GetComponent<BoxCollider>().enabled = true;
		SceneManager.Ins.WaitSpr_On_Off (false);
	}
	
	/// <summary>
	/// The options panel opens 0.3 s later through Invoke("RunOption"), which also re-enables
	/// buttonOption's collider.
	/// </summary>
	private void ClickOption(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		Invoke("RunOption",0.3f);
	}
	
	private void RunOption() {
		
		GameObject PF_Option = Instantiate(PrefabManager.Ins.PF_Option) as GameObject;
		PF_Option.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_Option.transform.localPosition = new Vector3(0,0,0);
		PF_Option.transform.localScale = Vector3.one;
		PF_Option.AddComponent<GameOptionManager>();
		
		buttonOption.collider.enabled = true;
	}
	
	/// <summary>
	/// Public and null-tolerant for the collider steps; it is wired to both buttonInvite and
	/// buttonCafe. The InviteManager gets this page through GetComponent on the same transform.
	/// </summary>
	public void ClickInvite(GameObject go) {
		
		if(go != null)
		{
			go.GetComponent<BoxCollider>().enabled = false;
		}
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		GameObject PF_Invite = Instantiate(PrefabManager.Ins.PF_Invite) as GameObject;
		PF_Invite.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_Invite.transform.localPosition = new Vector3(0, 0, 0);
		PF_Invite.transform.localScale = Vector3.one;
		PF_Invite.AddComponent<InviteManager>();
		PF_Invite.GetComponent<InviteManager>().csloadmainPage = transform.GetComponent<csLoadMainPage>();
		
		if(go != null)
		{
			go.GetComponent<BoxCollider>().enabled = true;
		}
	}
		
	
	/// <summary>
	/// Toggles the game service panel by its activeInHierarchy state.
	/// </summary>
	private void ClickGoogleGameService(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		if(!gameService.activeInHierarchy)
		{
			gameService.SetActive(true);
		}
		else
		{
			gameService.SetActive(false);			
		}
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	
	
	
	/// <summary>
	/// Plays only the click effect and removes the operator voice; nothing is opened.
	/// </summary>
	private void ClickToast(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	
	/// <summary>
	/// Opens the task panel from code without the click effect or the wait sprite that ClickTask
	/// adds.
	/// </summary>
	public void OpenTask()
	{
		StartCoroutine (CoClickTask (buttonTask));
	}

	private void ClickTask(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;

		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}

		StartCoroutine(EffectManager.Ins.ClickButton(go));
		SceneManager.Ins.WaitSpr_On_Off (true);
		StartCoroutine(CoClickTask(go));
	}
	
	/// <summary>
	/// Runs the midnight reset, then reloads quests and missions in order before building the
	/// panel, so it shows the current day. The panel grows from scale 0 to 1 over 0.15 s; the wait
	/// sprite is turned off one frame later, without waiting for the tween.
	/// </summary>
	IEnumerator CoClickTask(GameObject go)
	{
		yield return StartCoroutine(DayTaskDataManager.Ins.MidNightOverTodayQuest_Init ());
		yield return StartCoroutine(DayTaskDataManager.Ins.GetDayTaskQuest());
		yield return StartCoroutine(DayTaskDataManager.Ins.GetDayTaskMission());
		
		GameObject PF_DayTask = Instantiate(PrefabManager.Ins.PF_DayTask) as GameObject;
		PF_DayTask.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_DayTask.transform.localPosition = new Vector3(0, 0, 0);
		PF_DayTask.transform.localScale = new Vector3(0, 0, 0);
		PF_DayTask.AddComponent<DayTaskManager>();
		
		TweenScale tween = TweenScale.Begin (PF_DayTask, 0.15f, new Vector3(1,1,1));
		
		yield return null;
		SceneManager.Ins.WaitSpr_On_Off (false);
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// The first tap in messenger-only mode clears both SceneManager flags, removes the pointer and
	/// restores the full handler set, so messenger-only mode ends on that tap.
	/// </summary>
	private void ClickMessenger(GameObject go)
	{
		go.collider.enabled = false;

		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}

		if(SceneManager.Ins.isJustAcitveMessenger || SceneManager.Ins.isJustTutorialOver || MessengerDataManager.Ins.reaminRankupRewardCount > 0)
		{
			if(goSpriteClick != null)
			{
				Destroy(goSpriteClick);
			}
			
			SceneManager.Ins.isJustAcitveMessenger = false;
			SceneManager.Ins.isJustTutorialOver = false;
			
			ButtonEventInjection();
		}
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine (CoClickMessenger(go));
	}
	
	/// <summary>
	/// Shows the dialogue for the lowest-numbered unclaimed messenger at or below the player's
	/// level before opening the messenger panel. Example: level 12 with unclaimed ids 3, 8 and 15 →
	/// 15 is over the level, so 3 is used. Single needs exactly one reference row for that id.
	/// </summary>
	IEnumerator CoClickMessenger(GameObject go)
	{
		//말풍선 처리
		player_messenger currentPlayerMessenger = 
			UserDataManager.Ins.playerMessenger.Where (x => x.get_before_reward == 0 && x.messenger_id <= UserDataManager.Ins.userData.player_level).OrderBy (X => X.messenger_id).FirstOrDefault ();

		if(currentPlayerMessenger != null)
		{
			GameObject goMessengerDialogue = new GameObject();
			MessengerDialogueCtr mdc = goMessengerDialogue.AddComponent<MessengerDialogueCtr>();
			mdc.loadMainpage = this;
			
			yield return StartCoroutine(mdc.createMessengerDialogue(InitGameManager.Ins.refMessengerNeoList.Single(x=>x.messenger_id == currentPlayerMessenger.messenger_id)));
		}
		
		GameObject PF_Messenger = Instantiate(PrefabManager.Ins.PF_Messenger) as GameObject;
		PF_Messenger.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_Messenger.transform.localPosition = Vector3.zero;
		PF_Messenger.transform.localScale = Vector3.one;
		PF_Messenger.AddComponent<MessengerCtr>();
		
		// Scales to 1.1 over 0.15 s, waits that long, then settles to 1 for a small pop effect.
		TweenScale.Begin(PF_Messenger, 0.15f, new Vector3(1.1f , 1.1f , 1));
		
		yield return new WaitForSeconds(0.15f);
		
		TweenScale.Begin(PF_Messenger, 0.1f, new Vector3(1,1,1));
		go.collider.enabled = true;
	}
	
	private void ClickAttendance(GameObject go) {
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine (CoClickAttendance(go));
	}
	
	/// <summary>
	/// Waits 0.3 s before opening the attendance popup with the same pop effect; unlike
	/// ShowAttendance it leaves isShowOfAttendance untouched.
	/// </summary>
	IEnumerator CoClickAttendance(GameObject go)
	{
		yield return new WaitForSeconds(0.3f);
		
		GameObject PF_Attendance = Instantiate(PrefabManager.Ins.PF_Attendance) as GameObject;
		PF_Attendance.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_Attendance.transform.localPosition = Vector3.zero;
		PF_Attendance.transform.localScale = Vector3.one;
		PF_Attendance.AddComponent<AttendanceManager>();
		
		TweenScale.Begin(PF_Attendance, 0.15f, new Vector3(1.1f , 1.1f , 1));
		
		yield return new WaitForSeconds(0.15f);
		
		TweenScale.Begin(PF_Attendance, 0.1f, new Vector3(1,1,1));
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	
	public void Click_BannerEvent(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}

		StartCoroutine(CoClick_BannerEvent(go));

		
		SceneManager.Ins.WaitSpr_On_Off (true);
	}
	
	/// <summary>
	/// Fetches fresh event info before building the event popup, then hides the wait sprite that
	/// Click_BannerEvent turned on and re-enables the button.
	/// </summary>
	IEnumerator CoClick_BannerEvent(GameObject go)
	{
		yield return StartCoroutine(EventDataManager.Ins.Get_Event_Info ());

		GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_EventPopup) as GameObject;
		tmpObj.transform.parent = SceneManager.Ins.topPanel.transform;
		tmpObj.transform.localPosition = Vector3.zero;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.AddComponent<EventPopup_Ctr>().Init_EventPopup ();
		
		SceneManager.Ins.WaitSpr_On_Off (false);
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	
	private void ClickBannerBack(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine (CoClickBannerBack (go));
	}
	
	/// <summary>
	/// Waits for TweenInBanner to bring both banner buttons back before re-enabling the clicked
	/// button.
	/// </summary>
	private IEnumerator CoClickBannerBack(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		yield return StartCoroutine(TweenInBanner());
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// The banner goes to the shop the same way the shop button does.
	/// </summary>
	private void ClickBanner(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;

		StartCoroutine (MoveShopScene(go));
	}

	private void ClickRaidBanner(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine (MoveRaidLobby (go));

		// The collider is re-enabled right after the coroutine starts, not after the scene load.
		go.GetComponent<BoxCollider>().enabled = true;
	}

	private void ClickHungryAppButton(GameObject go)
	{
		go.collider.enabled = false;

		// Opens an external board page in the device browser; the collider is re-enabled at once.
		Application.OpenURL ("http://www.hungryapp.co.kr/bbs/list.php?bcode=changgong");

		go.collider.enabled = true;
	}

	private IEnumerator MoveRaidLobby(GameObject go)
	{
		if(GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		yield return StartCoroutine(EffectManager.Ins.ClickButton(go));

		SceneManager.Ins.LoadScene("RaidLobbyScene");
	}

	/// <summary>
	/// Asks the server for the raid season state. The time and player uid are sent encrypted, and
	/// the reply is Base64-decoded JSON with an "rt" code. On a network error it returns early,
	/// leaving isRaidOpen and the raid button unchanged.
	/// </summary>
	IEnumerator GetRaidSeasonCheckForMainScene()
	{	
		DateTime sendTime = DateTime.UtcNow;
		
		string encrypt_time = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		
		string send_url = Define.Ins.serverPath + "page/Main/getRaidSeasonCheckForMainScene.aspx";
		
		WWWForm form = new WWWForm();
		form.AddField("ti", encrypt_time);
		form.AddField("pl", encrypt_player_uid);
		
		WWW www = new WWW(send_url, form);
		
		
		yield return www;
		
		if (www.error != null) {
			Debug.Log (send_url);
			Debug.Log (www.error);
			yield break;
		}
		
		string serializeString = Common.Base64Decode (www.text);
		
		Dictionary<string, object> reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		
		int rt 		= Convert.ToInt32 (reader["rt"].ToString());

		// rt 1 and 2 mark the raid as open and 0 and 3 as closed; any other code leaves isRaidOpen
		// as it was but still hides the button below.
		if(rt == 0)//현재 레이드가 열리지 않음
		{
			BattleDataManager.Ins.isRaidOpen = false;
		}
		else if(rt == 1 || rt == 2)//레이드 진행 중
		{
			BattleDataManager.Ins.isRaidOpen = true;
		}
		else if(rt == 3)//레이드 종료
		{
			BattleDataManager.Ins.isRaidOpen = false;
		}

		if(rt == 1 || rt == 2)
		{
			StartCoroutine(RaidMapDataManager.Ins.GetRaidBossData());
			
			// Polls each frame until the boss data load sets isGetRaidBossData, so Start does not
			// go on until it is set.
			while(!RaidMapDataManager.Ins.isGetRaidBossData)
			{
				
				yield return null;
			}
			
			// Counts live bosses: discovered less than 90 minutes ago and with hp above zero,
			// where an awakened boss uses wake_boss_hp. Example: one found 30 min ago with 500 hp
			// counts; one found 95 min ago does not.
			int raidBossCount = RaidMapDataManager.Ins.allRaidBossDataWithFriend.Count(delegate(Data_RaidBossData bossData)
			                                                                           {
				TimeSpan currentTime = DateTime.Now - bossData.discoveredTime;
				
				return bossData.isDiscovered && currentTime.TotalMinutes < 90 && (bossData.is_wake ? bossData.wake_boss_hp : bossData.bossHp) > 0;
			});
			
			// The counter only appears when at least one boss is live; it is not hidden again here
			// when the count is zero.
			if(raidBossCount != 0)
			{
				goNoticeRaidBossActive.gameObject.SetActive(true);
				labelRaidBossActive.text = raidBossCount.ToString();
			}
			
			buttonRaid.SetActive(true);
			labelRaidLonfuel.text = UserDataManager.Ins.userData.lonFuel.ToString("N0");
		}
		else
		{
			buttonRaid.SetActive(false);
		}
	}

	/// <summary>
	/// Stores the shown battle uid before opening the confirm popup, so the check in Start keeps
	/// the button hidden for the same battle on later visits, then hides the button.
	/// </summary>
	private void Click_Button_PVPEnemyAttack(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX (SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		PlayerPrefs.SetInt ("lastestAttack_BattleUid", PVPDataManager.Ins.lastestAttack_BattleUid);
		var confirmCmp = Instantiate(PrefabManager.Ins.PF_Confirm) as GameObject; 
		confirmCmp.transform.parent = SceneManager.Ins.topPanel.transform; 
		confirmCmp.transform.localPosition = Vector3.zero; 
		confirmCmp.transform.localScale = Vector3.one;
		confirmCmp.AddComponent<PVPCheckEnemyattack_ConfirmCtr> ();

		go.SetActive (false);
	}

	/// <summary>
	/// Decides the gacha badge. A ticket count above zero turns it on without a request; otherwise
	/// the server is asked and rt 1 turns it on. A network error exits before the final SetActive,
	/// so the badge stays as Awake left it.
	/// </summary>
	IEnumerator NoticeUserCanGachaEnable()
	{
		bool isIconActive = false;
		if (UserDataManager.Ins.userData.gacha_ticket > 0) {
			isIconActive = true;
		} else {



			DateTime sendTime = DateTime.UtcNow;

			string encrypt_time = Common.EncryptString_AES (sendTime.ToString ());
			string encrypt_player_uid = Common.EncryptString_AES (UserDataManager.Ins.player_uid.ToString (), sendTime);

			string send_url = Define.Ins.serverPath + "page/Gacha/summonGachaEnableCheck.aspx";

			WWWForm form = new WWWForm ();

			form.AddField ("st", encrypt_time);
			form.AddField ("player_uid", encrypt_player_uid);

			WWW www = new WWW (send_url, form);

			yield return www;

			if (www.error != null) {
				Debug.Log (send_url);
				Debug.Log (www.error);
				isIconActive = false;
				yield break;
			}

			string serializeString = Common.Base64Decode (www.text);
			Dictionary<string, object> reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>> (serializeString);
			int rt = Convert.ToInt32 (reader ["rt"].ToString ());

			if (rt == 1) {
				isIconActive = true;
			} else {
				isIconActive = false;
			}


		}
		goButtonGachaNoticeIcon.SetActive (isIconActive);
		yield return null;
	}
	
}
