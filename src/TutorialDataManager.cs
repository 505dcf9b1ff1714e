/*
 * Keeps one tutorial manager alive across scenes. It holds chapter and progress state plus a fixed
 * demo deck and mission built in Awake. It starts the demo battle, reports tutorial progress to
 * the server and loads dialogue backgrounds. Starting the demo battle primes the battle, mission,
 * dungeon, lab and deck managers around a request for the battle scene. SetTutorial and
 * LoadDialogueBG are coroutines that callers run with StartCoroutine, and the battle start needs
 * tutorialCtr assigned first.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

using JsonFx.Json;

public class TutorialDataManager : MonoBehaviour {

	private static TutorialDataManager instance = null;
	/// <summary>
	/// Returns the cached instance, else one found in the scene, else a new component on a fresh
	/// GameObject, so the getter always yields an instance.
	/// </summary>
	public static TutorialDataManager Ins
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType( typeof(TutorialDataManager) ) as TutorialDataManager;
			}
			
			if(instance == null)
			{
				GameObject container;
				container = new GameObject("_TutorialDataManager");
				instance = container.AddComponent(typeof(TutorialDataManager)) as TutorialDataManager;
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Clearing the cache at quit makes a later Ins call search or build again instead of reusing
	/// this object.
	/// </summary>
	void OnApplicationQuit()
	{
		instance = null;
	}

	public bool isTutorial;
	public TutorialCtr tutorialCtr 				{ get; set; }
	public State.TUTORIAL_CHAPTER currentChapter{ get; set; }

	public int subIndex							{ get; set; }

	public bool isDoneDeck;
	public bool isJustDemoBattleFinish			{ get; set; }

	public int _tutorialID;

	public int tutorialDamoAreaId				{ get; set; }	// 어떤 node_group에서 실행해야 튜토리얼이 시작될지 지정.

	public int backgroundImageId				= 661033;		// base.startTutorial 안에서도 사용중이라서 여기서 지정함.
	public int tutorialdDemoBGM_id				= 920503;		// demo_tutorial 데모전투중의 bgm. bl_sound에서 나오는 asset으로 지정해준다.

	public Model.pl_carddeck demoPlayerCardDeck 		= new Model.pl_carddeck();
	public Model.SelectMissionInfo demoMissionInfo 		= new Model.SelectMissionInfo();

	/// <summary>
	/// Builds the demo data once per instance; the deck's player uid is copied from UserDataManager
	/// at this moment, not when the battle starts.
	/// </summary>
	void Awake()
	{
		isJustDemoBattleFinish = false;		// 솔직히 전투가 여러개 이어지니까 전투를 시작하자마자는 false가 맞다.
		SetDemoBattleDataSetup();
		
		DontDestroyOnLoad(gameObject);
	}

	// 데모전투에 사용하는 카드덱, 미션 id , 에어리어 명 등등...
	private void SetDemoBattleDataSetup()
	{
		tutorialDamoAreaId = 341101;

		demoPlayerCardDeck.player_uid		= UserDataManager.Ins.player_uid;
		// Slots 0 to 6 are written in order; slot 3 is set to 0 and slots 0 and 1 share one uid.
		demoPlayerCardDeck.ps_cardUid[0]	= 116146;		// 절망의 기사
		demoPlayerCardDeck.ps_cardUid[1]	= 116146;		// 절망의 기사
		demoPlayerCardDeck.ps_cardUid[2]	= 116163;		// 죽음의 기사
		demoPlayerCardDeck.ps_cardUid[3]	= 0;
		demoPlayerCardDeck.ps_cardUid[4]	= 116065;		// 빈사의 괴수
		demoPlayerCardDeck.ps_cardUid[5]	= 116162;		// 절망의 기사
		demoPlayerCardDeck.ps_cardUid[6]	= 116161;		// 멍석말이
		demoPlayerCardDeck.deck_no			= 3;
		demoPlayerCardDeck.deck_rank			= 1;
		demoPlayerCardDeck.active_deck		= 3;

		// Ties the mission to tutorialDamoAreaId, so that property must be set above first.
		demoMissionInfo.area_id				= tutorialDamoAreaId;
		demoMissionInfo.area_name			= "절망의 퇴각";
		demoMissionInfo.planet_id			= 130101;
		demoMissionInfo.stage_id			= 310101;
		demoMissionInfo.area_type			= 1;
	}

	public void TutorialBattleStart(GameObject goDialgoueObject)
	{
		StartCoroutine(CoTutorialBattleStart(goDialgoueObject));
	}

	/// <summary>
	/// Waits one frame before changing the other managers' shared state.
	/// </summary>
	IEnumerator CoTutorialBattleStart(GameObject goDialgoueObject)
	{
		yield return null;
		BattleDataManager.Ins.battleType								= State.BATTLE_TYPE.TUTORIAL_DEMO;		

		// tutorialCtr is dereferenced here, so it must be assigned before this coroutine runs.
		this.tutorialCtr.gameObject.collider.enabled					= false;	

		// Resets every friend field so no friend data left from earlier play reaches the demo
		// battle.
		BattleDataManager.Ins.currentFriend								= 0;
		BattleDataManager.Ins.friendCard								= null;
		BattleDataManager.Ins.carddeckWithFriend						= null;
		BattleDataManager.Ins.friendSlotNumber							= 0;
		BattleDataManager.Ins.isFriendWith								= FRIEND_TYPE.NONE;

		MissionDataManager.Ins.selectMissonInfo 						= demoMissionInfo;

		SceneManager.Ins.LoadSceneInTutorial("BattleScene", goDialgoueObject, true);

		// battlescene 생성 조건 만들어놓기.
		MissionDataManager.Ins.okFromBattleResult 						= false;
		MissionDataManager.Ins.replayFromBattleResult 					= false;
		MissionDataManager.Ins.nextFromBattleResult 					= false;
		MissionDataManager.Ins.cardStoryFromCardDetail 					= false;
		MissionDataManager.Ins.pauseFromBattle 							= false;
		MissionDataManager.Ins.enterFromPlanet							= false;
		
		DungeonDataManager.Ins.isOK 									= false;
		DungeonDataManager.Ins.isNextArea 								= false;
		DungeonDataManager.Ins.isReplay 								= false;
		
		LabDataManager.Ins.isOK 										= false;
		LabDataManager.Ins.isNext 										= false;
		LabDataManager.Ins.isReplay 									= false;
		
		CardDeckDataManager.Ins.mainSceneType 							= State.MAIN_SCENE_TYPE.NONE;
	}

	/// <summary>
	/// Waits for the network check, then posts the player uid as pi and the tutorial id as ti.
	/// </summary>
	public IEnumerator SetTutorial(int tutorialID)
	{
		yield return StartCoroutine( SceneManager.Ins.VerifyNetworkState() );

		_tutorialID 											= tutorialID;

		// server
		var send_url												= Define.Ins.serverPath + "page/Tutorial/setTutorial.aspx";
		WWWForm form												= new WWWForm();
		form.AddField("pi", UserDataManager.Ins.player_uid);
		form.AddField("ti", tutorialID);
		
		WWW www 													= new WWW(send_url, form);
		yield return www;
		// On a transport error it logs and stops without reading a reply, though _tutorialID is
		// already updated.
		if (www.error != null) {
			Debug.Log ( send_url );
			Debug.Log(www.error);
			
			yield break;
		}
		
		// final
		string serializeString 										= Common.Base64Decode (www.text);
		
		var reader 													= JsonReader.Deserialize<System.Collections.Generic.Dictionary<string, object>>(serializeString);
		
		Model.Return_status ep				    					= new Model.Return_status();
		
		var data1 													= (System.Collections.IList)reader["data1"];		
		// Each row overwrites ep, so with several rows only the last one counts.
		foreach(System.Collections.IDictionary data in data1){
			ep.rt_type												= System.Convert.ToInt32 ( data["rt_type"].ToString() );
			ep.rt_desc												= data["rt_desc"].ToString();
		}

		// Only RT_EXIT acts, showing the server's rt_desc in a popup; RT_OK, RT_NG and any other
		// code change nothing.
		switch(ep.rt_type){
			case Define.RT_OK:					// 0 : 정상
				break;
			case Define.RT_NG: 					// 1 : 비정상
				break;
			case Define.RT_EXIT: 				// -1 : 다른 기기에서 로그인 된 경우
				PopUpManager.Instance.displayerPopup_ReadyToTouch(ep.rt_desc, null);
				break;
		}
	}

	public IEnumerator LoadDialogueBG(int bundleNumber, string bundleName, int backgroundID, UISprite dialogueBackground)
	{
		// Matches bundle info on both number and name; SingleOrDefault gives null for no match and
		// throws for more than one.
		Model.bl_assetbundle dialogueBGAssetBundle 	= LoadAssetManager.Ins.assetInfoList.Where( r => r.assetbundle_no == bundleNumber )
																							.Where( r => r.assetbundle_name == bundleName ).SingleOrDefault();

		// The atlas name comes from the id, so 661033 looks for 661033Atlas.
		UIAtlas dialogueBGAtlas 					= LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dialogueBGAssetBundle, backgroundID + "Atlas");

		// 튜토리얼 데모에 사용하는 배경을 패치정보에서 삭제해버렸다. 그래서 여기서 따로 처리한다. 원래 번들을 받으면 없어지는데 없으면 그냥 데모에서 사용하는 로컬 파일을 넣어서 처리해준다.
		if (dialogueBGAtlas == null)
		{
			// Retries with bundle 25 and the same atlas name.
			dialogueBGAssetBundle 					= LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 25)
																						.Where(r => r.assetbundle_name == "StoryBackground_Add_01").SingleOrDefault();

			dialogueBGAtlas 						= LoadAssetManager.Ins.GetUIAtlasFromAssetBundle( dialogueBGAssetBundle, backgroundID + "Atlas" );
		}

		// If both lookups fail, the sprite is given a null atlas.
		dialogueBackground.atlas 					= dialogueBGAtlas;
		dialogueBackground.spriteName 				= "" + backgroundID;
		// Resizes the sprite to the chosen image's native pixel size.
		dialogueBackground.MakePixelPerfect();

		// Yields one frame so the method can be run as a coroutine.
		yield return null;
	}
}
