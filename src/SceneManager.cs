using System;
using System.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using Model;

public class SceneManager : MonoBehaviour
{

	#region SceneName
	public const string S_START_SCENE 		= "StartScene";
	public const string S_CARDDECK_SCENE 	= "CardDeckScene";
	public const string S_BATTLE_SCENE 		= "BattleScene";
	public const string S_MAIN_SCENE 		= "MainScene";
	public const string S_MISSION_SCENE  	= "MissionSelectScene";
	public const string S_FRIEND_SCENE 		= "FriendScene";
	public const string S_GUILD_SCENE 		= "GuildScene";
	public const string S_RAID_LOBBY_SCENE 	= "RaidLobbyScene";
	public const string S_RAID_MAP_SCENE 	= "RaidMapScene";
	public const string S_GACHA_SCENE 		= "GachaScene";
	public const string S_SHOP_SCENE 		= "ShopScene";
	public const string S_DUNGEON_SCENE 	= "DungeonScene";
	public const string S_LAB_SCENE 		= "LabScene";
	public const string S_CARDINVEN_SCENE 	= "CardInvenScene";
	public const string S_PVP_SCENE 		= "PVPScene";
	public const string S_OPERATOR_SCENE 	= "OperatorScene";
	#endregion

	const int FIXED_HEIGHT = 576;
	const int FIXED_WIDTH = 1024;

	static SceneManager instance = null;

	public static SceneManager Ins{
		get {

			if(instance == null)
			{
				instance = FindObjectOfType(typeof(SceneManager)) as SceneManager;
			}
			if(instance == null)
			{
				GameObject container = new GameObject(@"_SceneManager");
				instance = container.AddComponent<SceneManager>();
			}
			return instance;	}
	}

	UILabel labelEmergencyNotice;

	public List<bl_loading_image> loadingImageInfo;

	public bool isPrologueDone, isPrivacyAndTermDone;
	public bool isWifiUseConfirm;


	public string s_beforeScene;

	GameObject NormalLoading, LoadPanel;
	bl_assetbundle tipBundleData;
	bool isLoadingImageLoaded = false;
	UISprite sprLoadingImage;
	UIAtlas nextLoadingAtlas;
	string loadingImageNumber;
	List<bl_assetbundle> tipBundleDataList = new List<bl_assetbundle>();
	List<string> sceneMoveList;
	int lastIdx;

	public State.SCENEMANAGER_TYPE smstate;
	public GameObject topPanel{ get; set; }
	public GameObject chattingPanel{ get; set; }
	public GameObject go_SceneManagerRoot;
	public string s_currentScene{ get; set; }
	public string s_nextScene{ get; set; }
	string sceneNameForLTE = "";
	public bool isConnectNetwork;
	public int networkState;
	public int serverState = 1;
	public string cafe_url;

	public bool isJustTutorialOver{ get; set; }
	public bool isJustAcitveMessenger{ get; set; }
	
	Vector3 screenSizeRate;
	Ray ray;

	GameObject PF_TouchEffect ;
	public GameObject connectionWait;
	GameObject connectionWait_WaitSpr;
	float waitSpr_rotateZ = 0f;

	bool isMoveBack;

	//For Tutorial
	GameObject dialogueObject;
	bool isCallFromTutorial;
	//For PlanetSelect
	GameObject planetSelectObject;
	bool isCallFromPlanetSelect;

	void Awake()
	{
		Input.multiTouchEnabled = false;

		if(instance == null)
		{
			if(go_SceneManagerRoot == null)
			{
				go_SceneManagerRoot = GameObject.Find("pf_SceneManagerRoot(Clone)");
				go_SceneManagerRoot = Instantiate (PrefabManager.Ins.PF_SceneManagerRoot , Vector3.zero , Quaternion.identity) as GameObject;
				go_SceneManagerRoot.transform.parent = this.transform;
			}

			isLoadingImageLoaded = false;

			topPanel = go_SceneManagerRoot.transform.FindChild ("AnchorCenter/TopPanel").gameObject;
			chattingPanel = go_SceneManagerRoot.transform.FindChild ("AnchorCenter/ChattingPanel").gameObject;
			LoadPanel = go_SceneManagerRoot.transform.FindChild("AnchorCenter/LoadPanel").gameObject;

			labelEmergencyNotice = go_SceneManagerRoot.transform.FindChild("AnchorCenter/LabelEmergencyNotice").GetComponent<UILabel>();
			labelEmergencyNotice.gameObject.layer = LayerMask.NameToLayer("TOP");

			NormalLoading = go_SceneManagerRoot.transform.FindChild ("AnchorCenter/NormalLoading").gameObject;

			connectionWait = go_SceneManagerRoot.transform.FindChild("AnchorCenter/ConnectionWait").gameObject;

			connectionWait_WaitSpr = connectionWait.transform.FindChild ("Wait_Spr").gameObject;

			sprLoadingImage = NormalLoading.transform.FindChild("LoadingImage").FindChild("ImageSprite").GetComponent<UISprite>();
			InitList();

			smstate = State.SCENEMANAGER_TYPE.DONE;
		}

		isJustAcitveMessenger = false;
		isJustTutorialOver = false;

		sprLoadingImage.alpha = 0f;
		DontDestroyOnLoad(this.gameObject);
	}

	public void ShowInAppNotice()
	{
		if( InitGameManager.Ins.data_bl_inApp_notice.Count > 0 && DateTime.Now <= InitGameManager.Ins.data_bl_inApp_notice[0].endDate)
		{
			labelEmergencyNotice.gameObject.SetActive(true);
			labelEmergencyNotice.text = InitGameManager.Ins.data_bl_inApp_notice[0].content;
		}

		StartCoroutine(RefreshInAppNotice());
	}

	IEnumerator RefreshInAppNotice()
	{
		yield return new WaitForSeconds(20f);
		labelEmergencyNotice.gameObject.SetActive(false);

		yield return new WaitForSeconds(120f);
		yield return StartCoroutine(InitGameManager.Ins.GetInAppNotice());

		ShowInAppNotice();
	}

	void Start()
	{
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	public IEnumerator InitLoadingTip(){
		Dictionary<int,string> dictionary = new Dictionary<int, string>();
		List<IGrouping<int,bl_loading_image>> groupList = loadingImageInfo.GroupBy(x => x.assetbundle_no).ToList();
		for (int i = 0; i < groupList.Count; i++) {
			IGrouping<int,bl_loading_image> group = groupList[i];
			dictionary.Add(group.First().assetbundle_no, group.First().assetbundle_name);
		}
		foreach (var item in dictionary){
			tipBundleDataList.Add( LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == item.Key).Where(r => r.assetbundle_name == item.Value ).SingleOrDefault() );
		}
		yield return null;
	}

	void SetLoadingImage()
	{
		sprLoadingImage.atlas = nextLoadingAtlas;
		sprLoadingImage.spriteName = tipBundleData.assetbundle_name + "_" + loadingImageNumber;
		sprLoadingImage.MakePixelPerfect();
	}

	public IEnumerator LoadLoadingNextScreen()
	{
		if( UserDataManager.Ins.userData != null && UserDataManager.Ins.userData.tutorial2 == 0 && s_nextScene == SceneManager.S_BATTLE_SCENE ){
			bl_loading_image targetLoadingImageInfo = loadingImageInfo.Single(x => x.scene_id == 0 && x.image_id == 2);
			loadingImageNumber = targetLoadingImageInfo.image_id.ToString();
			tipBundleData = tipBundleDataList.Single(x => x.assetbundle_no == targetLoadingImageInfo.assetbundle_no);
			nextLoadingAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (tipBundleData, tipBundleData.assetbundle_name + "_" + loadingImageNumber + "Atlas");
			Debug.Log(6);
		}else{
			List<bl_loading_image> nextSceneLoadingImageList = loadingImageInfo.Where(x => x.scene_name == s_nextScene).ToList();
			if (nextSceneLoadingImageList.Count == 0) {
				nextSceneLoadingImageList = loadingImageInfo;
			}
			int totalCount = nextSceneLoadingImageList.Count;
			int targetNumber = UnityEngine.Random.Range (0, totalCount);
			bl_loading_image targetLoadingImageInfo = nextSceneLoadingImageList [targetNumber];
			loadingImageNumber = targetLoadingImageInfo.image_id.ToString ();
			tipBundleData = tipBundleDataList.Single (x => x.assetbundle_no == targetLoadingImageInfo.assetbundle_no);
			nextLoadingAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (tipBundleData, tipBundleData.assetbundle_name + "_" + loadingImageNumber + "Atlas");
		}
		isLoadingImageLoaded = true;

		PopupShopManager.Ins.PopupShop_AnimationStart ();

		yield return null;
	}

	void InitList(){
		sceneMoveList = new List<string> ();
		StartCoroutine (LoadPanelOnOff (false));
		sceneMoveList.Add (S_MAIN_SCENE);
	}

	public void MoveBack(){
		isMoveBack = true;
		if (smstate == State.SCENEMANAGER_TYPE.LOADING) {
			return;
		}
		lastIdx = sceneMoveList.Count - 1;
		if( lastIdx > 0 ){
			LoadScene (sceneMoveList[lastIdx - 1]);
			sceneMoveList.RemoveAt (lastIdx );
		}else if( lastIdx == 0){
			LoadScene (S_MAIN_SCENE);
		}
	}

	public void LoadSceneInTutorial(string sceneName, GameObject dialogue, bool _isCallFromTutorial)
	{
		dialogueObject = dialogue;
		isCallFromTutorial = _isCallFromTutorial;

		StartCoroutine (SceneLoading(sceneName));
	}

	public void LoadSceneInPlanetSelect(string sceneName, GameObject planetSelect, bool _isCallFromPlanetSelect)
	{
		planetSelectObject = planetSelect;
		isCallFromPlanetSelect = _isCallFromPlanetSelect;

		StartCoroutine (SceneLoading(sceneName));
	}

	public IEnumerator SceneLoading(string sceneName)
	{
		if(smstate == State.SCENEMANAGER_TYPE.LOADING)
		{
			yield break;
		}
		smstate = State.SCENEMANAGER_TYPE.LOADING;

		yield return StartCoroutine (coLoadScene (sceneName));
	}

	public void LoadScene(string sceneName)
	{
		sceneNameForLTE = sceneName;
		if(smstate == State.SCENEMANAGER_TYPE.LOADING)
		{
			return;
		}
		smstate = State.SCENEMANAGER_TYPE.LOADING;

		StartCoroutine (coLoadScene (sceneNameForLTE));   
	}
	IEnumerator coLoadScene(string sceneName)
	{
		serverState = 1;
		if( isMoveBack == false && sceneName != S_BATTLE_SCENE && sceneMoveList[ sceneMoveList.Count - 1] != sceneName){
			sceneMoveList.Add (sceneName);
		}
		s_beforeScene = s_currentScene;
		s_nextScene = sceneName;

		if( s_beforeScene == S_BATTLE_SCENE)
		{
			PrefabManager.Ins.UnLoadSkillBuffPrefab();
			PrefabManager.Ins.UnLoadBulletPrefab();
		}else if ( s_beforeScene == S_FRIEND_SCENE ){
			PrefabManager.Ins.UnLoadFriendScenePrefab();
		}else if ( s_beforeScene == S_CARDINVEN_SCENE ){
			PrefabManager.Ins.UnLoadCardInvenScenePrefab();
		}else if ( s_beforeScene == S_MISSION_SCENE  || s_beforeScene == S_RAID_MAP_SCENE ){
			PrefabManager.Ins.UnLoadMissionScenePrefab();
		}else if ( s_beforeScene == S_PVP_SCENE ){
			PrefabManager.Ins.UnLoadPVPScenePrefab();
		}else if ( s_beforeScene == S_MAIN_SCENE ){
			PrefabManager.Ins.UnLoadMainScenePrefab();
		}else if ( s_beforeScene == S_GACHA_SCENE ){
			PrefabManager.Ins.UnLoadGachaScenePrefab();		
		}else if ( s_beforeScene == S_DUNGEON_SCENE ){
			PrefabManager.Ins.UnLoadDungeonScenePrefab();		
		}else if ( s_beforeScene == S_LAB_SCENE ){
			PrefabManager.Ins.UnLoadLabScenePrefab();		
		}else if ( s_beforeScene == S_OPERATOR_SCENE ){
			PrefabManager.Ins.UnLoadOperatorPrefab();
		}

		StartCoroutine (LoadLoadingNextScreen ());

		NormalLoading.SetActive (true);
		if(isLoadingImageLoaded == true){
			SetLoadingImage();
			sprLoadingImage.alpha = 1f;
		}

		TweenAlpha ta1 = TweenAlpha.Begin (NormalLoading, 0.25f, 1);
		while (ta1.enabled) {
			yield return null;
		}

		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
		yield return new WaitForEndOfFrame();

		//For Tutorial
		if(UserDataManager.Ins.userData.tutorial2 < 7 && isCallFromTutorial == true)
		{
			NGUITools.Destroy(dialogueObject);
			isCallFromTutorial = false;
		}
		//For PlanetSelect
		if(isCallFromPlanetSelect == true)
		{
			NGUITools.Destroy(planetSelectObject);
			isCallFromPlanetSelect = false;
		}

		yield return StartCoroutine(VerifyNetworkState());
		yield return StartCoroutine(CheckServerState());
		yield return StartCoroutine(CheckNewVersion());

		if(serverState.Equals(0))
		{
				GameObject goNotice = Instantiate (PrefabManager.Ins.PF_GameStop_Maintenance) as GameObject;
				goNotice.transform.parent = topPanel.transform;
				goNotice.transform.localPosition = Vector3.zero;
				goNotice.transform.localScale = Vector3.one;
				goNotice.AddComponent<NoticeMaintenance>().cafe_url = cafe_url;

				bool isEnableDevice = false;
				for (int i = 0; i < enableDeviceID.Length; i++) {
					if (SystemInfo.deviceUniqueIdentifier.Substring (1, 10) == enableDeviceID [i]) {
						isEnableDevice = true;
						break;
					}
				}
				if (isEnableDevice == false) {
					yield break;
				}
		}

		if( minor_version != Define.Ins.client_minor_version &&
		    minor_version_ex != Define.Ins.client_minor_version)
		{
			GameObject goNotice = Instantiate (PrefabManager.Ins.PF_GameStop_NewVersionArrive) as GameObject;
			goNotice.transform.parent = topPanel.transform;
			goNotice.transform.localPosition = Vector3.zero;
			goNotice.transform.localScale = Vector3.one;
			goNotice.AddComponent<NoticeNewVersionArrive>().appstore_url = appstore_url;
			yield break;
		}

		if( Ins.s_currentScene != SceneManager.S_START_SCENE && serverState.Equals(-1) )
		{
			PopUpManager.Instance.PopUp_YesORNoForPlayService(Message.Ins.GOOGLE_ACCOUNT_MULTI_DEVICE, ClickEixt);
			yield break;
		}

		Application.LoadLevel (s_nextScene);

		if(PlayerPrefs.GetInt("changeDevice") == 1){
			yield return StartCoroutine( UserDataManager.Ins.GetPlayerUID ());
		}

		if(UserDataManager.Ins.userData.curPowerCapsule < UserDataManager.Ins.userData.maxPowerCapsule || UserDataManager.Ins.userData.curBattery < UserDataManager.Ins.userData.maxBattery) {
			yield return StartCoroutine (PowerCapsuleCtr.Ins.CalculatorPowerCapsule ());
		}

		while (smstate == State.SCENEMANAGER_TYPE.LOADING)
		{
			yield return null;
		}

		TweenAlpha ta2= TweenAlpha.Begin (NormalLoading, 0.25f, 0);
		while (ta2.enabled) {
			yield return null;
		}
		NormalLoading.SetActive (false);
		sprLoadingImage.alpha = 0f;

		isMoveBack = false;
	}
	public void CompleteToLoadScene()
	{
		s_currentScene = s_nextScene;
		s_nextScene = string.Empty;
		smstate = State.SCENEMANAGER_TYPE.DONE;
	}

	void ClickEixt(GameObject go)
	{
		#if UNITY_EDITOR
		#elif UNITY_ANDROID	
		GooglePlayGameManager.Ins.signOut();
		#elif UNITY_IPHONE
		#endif

		Application.Quit();
		Destroy (go.transform.parent.parent.gameObject);
	} 

	public void FailToLoadData()
	{
		PopUpManager.Instance.GameServerError(Message.Ins.SERVER_STATUS_PROBLEM, null);
	}

	public IEnumerator LoadPanelOnOff(bool isOn){
		if (isOn) {
			LoadPanel.GetComponent<BoxCollider> ().enabled = true;
			TweenAlpha ta1 = TweenAlpha.Begin (LoadPanel , 0.5f , 0.7f);
			while (ta1.enabled) {
				yield return null;
			}
		} else {
			LoadPanel.GetComponent<BoxCollider> ().enabled = false;
			TweenAlpha ta1 = TweenAlpha.Begin (LoadPanel , 0.3f , 0f);
			while (ta1.enabled) {
				yield return null;
			}
		}
	}

	public void SetScaleScreenSize(GameObject go)
	{
		switch( Define.Ins.SCREENSIZERATE )
		{
		case State.SCREENSIZERATE.FIVE_FOUR:
			screenSizeRate = new Vector3 (0.7f, 0.7f, 0.7f);
			break;
		case State.SCREENSIZERATE.FOUR_TREE:
			screenSizeRate = new Vector3 (0.75f, 0.75f, 0.75f);
			break;
		case State.SCREENSIZERATE.THREE_TWO:
			screenSizeRate = new Vector3 (0.84f, 0.84f, 0.84f);
			break;
		case State.SCREENSIZERATE.SIXTEEN_TEN:
			screenSizeRate = new Vector3 (0.9f, 0.9f, 0.9f);
			break;
		case State.SCREENSIZERATE.FIVE_TREE:
			screenSizeRate = new Vector3 (0.94f, 0.94f, 0.94f);
			break;
		case State.SCREENSIZERATE.SEVENTEEN_TEN:
			screenSizeRate = new Vector3 (0.96f, 0.96f, 0.96f);
			break;
		case State.SCREENSIZERATE.SIXTEEN_NINE:
			screenSizeRate = new Vector3 (1.00f, 1.00f, 1.00f);
			break;
		default:
				screenSizeRate = new Vector3 (1.0f, 1.0f, 1.0f);
			break;
		}

		if(Define.Ins.SCREENSIZERATE == State.SCREENSIZERATE.SIXTEEN_NINE_OVER)
		{
			if(go.transform.localPosition.x > 512f)
			{
				go.transform.localPosition = new Vector3(512f, go.transform.localPosition.y, 0);
			}else if (go.transform.localPosition.x < -512f)
			{
				go.transform.localPosition = new Vector3(-512f, go.transform.localPosition.y, 0);
			}
		}

		go.transform.localScale = screenSizeRate;
	}

	IEnumerator GetNetworkState()
	{
		yield return null;

		#if UNITY_EDITOR
		isConnectNetwork = true;
		#else
		using(AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				networkState = activity.CallStatic<int>("getConnectivityStatus", activity);

				if(networkState == 1 || networkState == 2)
				{
					isConnectNetwork = true;
				}else{
					isConnectNetwork = false;
				}
			}
		}
		#endif
	}

	public IEnumerator VerifyNetworkState()
	{
		yield return StartCoroutine(GetNetworkState());
		while(isConnectNetwork == false)
		{
			if (GameObject.Find("pfCommonPopup(Clone)") == null) {
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CONNECT_STATUS_PROBLEM, null);

				yield return StartCoroutine(GetNetworkState());
			}
			yield return new WaitForSeconds(3f);
		}


		String send_url = Define.Ins.serverPath + "page/Common/verifyNetworkState.aspx";
		WWW www = new WWW(send_url);

		float waitingTime = 0f;
		while (!www.isDone)
		{
			waitingTime += RealTime.deltaTime;
			
			if(waitingTime >= 5f)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CONNECT_STATUS_PROBLEM, null);

				waitingTime = 0f;
			}
			yield return null;
		}


	}

	public IEnumerator CheckServerState()
	{
		string send_url = Define.Ins.serverPath + "page/Common/getServerStateInSceneManager.aspx"
			+ "?pi=" + UserDataManager.Ins.player_uid
				+ "&pw=" + Ins.deviceID;

		WWW www = new WWW(send_url);
		yield return www;

		if(www.error != null) {
			Debug.Log(Define.Ins.serverPath + "page/Common/getServerStateInSceneManager.aspx");
			Debug.Log(www.error);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		IList result = (IList)reader["server_state"];

		foreach (IDictionary data in result) 
		{
			serverState = Convert.ToInt32 (data["rt"].ToString ());
		}

		result = (IList)reader["cafe_url"];

		foreach (IDictionary data in result) 
		{
			cafe_url = data["rt_desc"].ToString ();
		}

	}

	public string[] enableDeviceID = {"a6a9e7e8ca","c5cfaa5b9b","9c6079cd07", "63323d3422", "75bd7c74dc"};


	public string deviceID;
	int minor_version;
	int minor_version_ex;
	string appstore_url;
	public IEnumerator CheckNewVersion()
	{
		string send_url = Define.Ins.loginPath + "page/Start/getClientVersion.aspx";

		WWW www = new WWW(send_url);
		yield return www;

		if(www.error != null) {
			minor_version = Define.Ins.client_minor_version;
			yield break;
		}

		var serializeString = Common.Base64Decode(www.text);
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		var result = reader["result"] as IList;
		
		for(int i=0; i< result.Count; i++)
		{
			var data = result[i] as IDictionary;
			minor_version = Convert.ToInt32(data["minor"].ToString());
			minor_version_ex = Convert.ToInt32(data["minor_ex"].ToString());
		}

		appstore_url = null;
		result = reader ["appstore_url"] as IList;

		for (int i = 0; i < result.Count; i++) {
			var data = result [i] as IDictionary;
			appstore_url =  data ["rt_desc"].ToString ();
		}
	}

	public void WaitSpr_On_Off(bool on)
	{
		if(on)
		{
			connectionWait.transform.localPosition = Vector3.zero;
		}else if (!on)
		{
			connectionWait.transform.localPosition = new Vector3(0f, 1200f);
		}
	}

	IEnumerator Rotate_WaitSpr()
	{
		yield return new WaitForSeconds(0.1f);
		waitSpr_rotateZ += 30f;
		connectionWait_WaitSpr.transform.localRotation = Quaternion.Euler (new Vector3 (0,0,waitSpr_rotateZ));
		StartCoroutine (Rotate_WaitSpr());
	}

	public void SetGoogleAchievement(string achievementType, int value)
	{
		switch (achievementType) 
		{
		case "mainStory":
			SetGoogleAchievementForMainStory (value);
			break;
		case "cardStory":
			SetGoogleAchievementForCardStory(value);
			break;
		case "powerCapsule":
			SetGoogleAchievementForPowerCapsule (value);
			break;
		case "gacha":
			SetGoogleAchievementForGacha (value);
			break;
		case "lon":
			SetGoogleAchievementForLon (value);
			break;
		}
	}

	void SetGoogleAchievementForMainStory(int value)
	{
		switch (value) 
		{
		case 130101:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-story-130101>");
			break;
		case 130102:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-story-130102>");
			break;
		case 130103:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-story-130103>");
			break;
		case 130104:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-story-130104>");
			break;
		case 130105:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-story-130105>");
			break;
		}
	}

	void SetGoogleAchievementForCardStory(int value)
	{
		int beforeValue = PlayerPrefs.GetInt ("googleAchievementCardStory");
		int afterValue = beforeValue + value;
		PlayerPrefs.SetInt ("googleAchievementCardStory", afterValue);

		switch (afterValue) 
		{
		case 10:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-card-story-10>");
			break;
		case 20:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-card-story-20>");
			break;
		case 30:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-card-story-30>");
			break;
		case 50:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-card-story-50>");
			break;
		case 70:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-card-story-70>");
			break;
		}
	}

	void SetGoogleAchievementForPowerCapsule(int value)
	{
		int beforeValue = PlayerPrefs.GetInt ("googleAchievementPowerCapsule");
		int CompareValue = 0;
		int afterValue = beforeValue + value;
		PlayerPrefs.SetInt ("googleAchievementPowerCapsule", afterValue);

		if (beforeValue < 100 && afterValue >= 100) {
			CompareValue = 100;
		} else if (beforeValue < 300 && afterValue >= 300) {
			CompareValue = 300;
		} else if (beforeValue < 600 && afterValue >= 600) {
			CompareValue = 600;
		} else if (beforeValue < 1000 && afterValue >= 1000) {
			CompareValue = 1000;
		} else if (beforeValue < 1500 && afterValue >= 1500) {
			CompareValue = 1500;
		}

		switch (CompareValue) 
		{
		case 100:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-power-capsule-100>");
			break;
		case 300:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-power-capsule-300>");
			break;
		case 600:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-power-capsule-600>");
			break;
		case 1000:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-power-capsule-1000>");
			break;
		case 1500:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-power-capsule-1500>");
			break;
		}
	}

	void SetGoogleAchievementForGacha(int value)
	{
		switch (value) 
		{
		case 20:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-gacha-20>");
			break;
		case 40:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-gacha-40>");
			break;
		case 60:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-gacha-60>");
			break;
		case 80:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-gacha-80>");
			break;
		case 100:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-gacha-100>");
			break;
		}
	}

	void SetGoogleAchievementForLon(int value)
	{
		int beforeValue = PlayerPrefs.GetInt ("googleAchievementLon");
		int CompareValue = 0;
		int afterValue = beforeValue;
		PlayerPrefs.SetInt ("googleAchievementLon", afterValue);
		
		if (beforeValue < 100 && afterValue >= 50) {
			CompareValue = 50;
		} else if (beforeValue < 150 && afterValue >= 150) {
			CompareValue = 150;
		} else if (beforeValue < 280 && afterValue >= 280) {
			CompareValue = 280;
		} else if (beforeValue < 500 && afterValue >= 500) {
			CompareValue = 500;
		} else if (beforeValue < 1000 && afterValue >= 1000) {
			CompareValue = 1000;
		} 

		switch (CompareValue) 
		{
		case 50:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-lon-50>");
			break;
		case 150:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-lon-150>");
			break;
		case 280:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-lon-280>");
			break;
		case 500:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-lon-500>");
			break;
		case 1000:
			GooglePlayGameManager.Ins.postAchievement ("<achievement-id-lon-1000>");
			break;
		}

	}

	public IEnumerator LoadSpriteBG(int bundleNumber, string bundleName, string spriteName, UISprite loadSprite) 
	{
		bl_assetbundle dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber).Where (r => r.assetbundle_name == bundleName).SingleOrDefault ();
		UIAtlas spriteBGAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "Atlas");


		loadSprite.atlas = spriteBGAtlas;
		loadSprite.spriteName = spriteName;
		loadSprite.MakePixelPerfect ();
		yield return null;
	}

	public IEnumerator LoadSpriteCard_C(int bundleNumber, string bundleName, string spriteName, UISprite loadSpriteCard_C) 
	{
		bl_assetbundle dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber).Where (r => r.assetbundle_name == bundleName).SingleOrDefault ();
		UIAtlas atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName +"_CAtlas");

		if (atlas == null) {
			dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 26).Where (r => r.assetbundle_name == bundleName + "_01").SingleOrDefault ();
			atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_CAtlas");

			if (atlas == null) {
				dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 27).Where (r => r.assetbundle_name == bundleName + "_02").SingleOrDefault ();
				atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_CAtlas");


				if (atlas == null) {
					dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 28).Where (r => r.assetbundle_name == bundleName + "_03").SingleOrDefault ();
					atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_CAtlas");

					if (atlas == null) {
						dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 29).Where (r => r.assetbundle_name == bundleName + "_04").SingleOrDefault ();
						atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_CAtlas");

						if (atlas == null) {
							dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 30).Where (r => r.assetbundle_name == bundleName + "_05").SingleOrDefault ();
							atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_CAtlas");

							if (atlas == null) {
								dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 17).Where (r => r.assetbundle_name == "Card_Add_01").SingleOrDefault ();
								atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_CAtlas");

								if (atlas == null) {
									dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 21).Where (r => r.assetbundle_name == "Card_Add_02").SingleOrDefault ();
									atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_CAtlas");

								}
							}
						}
					}
				}
			}
		}

		loadSpriteCard_C.atlas = atlas;
		loadSpriteCard_C.spriteName = spriteName + "_C";
		loadSpriteCard_C.MakePixelPerfect ();
		yield return null;
	}

	public IEnumerator LoadSpriteCard_L(int bundleNumber, string bundleName, string spriteName, UISprite loadSpriteCard_L) 
	{
		bl_assetbundle dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber).Where (r => r.assetbundle_name == bundleName).SingleOrDefault ();
		UIAtlas atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName +"_LAtlas");
		if(atlas == null){
			dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 30).Where (r => r.assetbundle_name == bundleName + "_01").SingleOrDefault ();
			atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_LAtlas");

			if (atlas == null) {
				dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 31).Where (r => r.assetbundle_name == bundleName + "_02").SingleOrDefault ();
				atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_LAtlas");
				if (atlas == null) {
					dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 32).Where (r => r.assetbundle_name == bundleName + "_03").SingleOrDefault ();
					atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_LAtlas");

					if (atlas == null) {
						dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 33).Where (r => r.assetbundle_name == bundleName + "_04").SingleOrDefault ();
						atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_LAtlas");

						if (atlas == null) {
							dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 16).Where (r => r.assetbundle_name == "Card_Add_01").SingleOrDefault ();
							atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_LAtlas");

							if (atlas == null) {
								dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == bundleNumber + 20).Where (r => r.assetbundle_name == "Card_Add_02").SingleOrDefault ();
								atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, spriteName + "_LAtlas");
							}
						}
					}
				}
			}
		}

		loadSpriteCard_L.atlas = atlas;
		loadSpriteCard_L.spriteName = spriteName + "_L";
		yield return null;
	}
}
