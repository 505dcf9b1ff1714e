/*
 * Runs gacha purchases against the server and shows their results, from a singleton that survives
 * scene loads. Callers write moneyType and moneyAmount, then call a Buy method. Each Buy method
 * starts a coroutine that posts a form, Base64-decodes the reply and parses its JSON lists into
 * returnStatus and the card lists. The coroutine then registers the new cards with CardDataManager
 * and branches on rt_type. Every purchase coroutine shares these fields and resets them when it
 * starts. UseDemocardInfo holds a one-shot popup request, and the Load methods fit sprites from an
 * asset-bundle atlas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;

public class GachaDataManager : MonoBehaviour {
    /// <summary>
    /// Armed by SetUseDemocardInfo and consumed by ShowPanel, so the popup appears once per arming.
    /// targetCard stays set until Init.
    /// </summary>
    public class UseDemocardInfo
    {
        private bool isUseDemoCard;
        private Model.ref_card targetCard;

        public UseDemocardInfo()
        {
            Init();
        }
        public void SetUseDemocardInfo(Model.ref_card aTargetCard)
        {
            isUseDemoCard = true;
            targetCard = aTargetCard;
        }
        public void Init()
        {
            isUseDemoCard = false;
            targetCard = null;
        }
        /// <summary>
        /// Does nothing unless armed, and clears the flag before building the popup, so a second
        /// call shows nothing.
        /// </summary>
        public void ShowPanel(System.Action aClickYesAction, System.Action aClickNoAction)
        {
            if (isUseDemoCard)
            {
                isUseDemoCard = false;

                var aPopupMessage = new System.Text.StringBuilder();
                aPopupMessage.Append(Message.Ins.GACHA_DEMOCARD_BUY1);
                GameObject aTempPopup = null;
                aTempPopup = NGUITools.AddChild(SceneManager.Ins.topPanel, PrefabManager.Ins.PF_DemocardGetPopup);
                aTempPopup.AddComponent<DemocardGetPopup>().InitPanel(targetCard, aPopupMessage.ToString(), aClickYesAction, aClickNoAction);
            }
        }
    }
    public UseDemocardInfo useDemocardInfo = new UseDemocardInfo();

    /// <summary>
    /// Checked and cleared only when CoNewBuyGacha gets a server reply. Slot rejections and network
    /// errors leave it set.
    /// </summary>
    public bool get4StarCard;
	
	Model.Return_status returnStatus;
	
	List<Model.player_card> gachaCardList;
	List<Model.ref_card> gachaRefCardList;
	
	GameObject PF_GaChaResult;
	GameObject PF_RewardCardResult;
	
	public string fromSceneToGachaScene;

	/// <summary>
	/// Set by the popup callback in CoNewBuyGacha to end its wait loop, then reset so the next wait
	/// starts false.
	/// </summary>
	bool tempflag;

	static GachaDataManager instance = null;
	public static GachaDataManager Ins {
		get {
			if( instance == null )
			{
				instance = FindObjectOfType( typeof( GachaDataManager ) ) as GachaDataManager;
			}
		
			if( instance == null )
			{
				GameObject container = new GameObject( "_GachaDataManager" );
				instance = container.AddComponent( typeof( GachaDataManager ) ) as GachaDataManager;
			}
			
			return instance;
		}
	}

	void OnApplicationQuit() {
		instance = null;
	}
	
	/// <summary>
	/// Keeps the manager and its running purchase coroutines alive across scene loads, such as the
	/// one LoadCardDeck starts.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	public void BuyGacha(Model.ref_gacha ref_gacha) {
		Model.ref_gacha param = ref_gacha;
		
		StartCoroutine(CoNewBuyGacha(param));
	}
    
    /// <summary>
    /// Starts the purchase and a watcher side by side; neither waits for the other. From the next
    /// frame, the watcher polls isDoneGetReward every frame and resets it once it is set.
    /// </summary>
    public void BuyGachaForStation(Model.ref_gacha ref_gacha)
    {
        Model.ref_gacha param = ref_gacha;

        StartCoroutine(CoNewBuyGacha(param));
        StartCoroutine(CheckItemGetComplite());
    }
    IEnumerator CheckItemGetComplite()
    {
        yield return null;

        while (true)
        {
            if (StationDataManager.Ins.isDoneGetReward)
            {
                StationDataManager.Ins.isDoneGetReward = false;
                break;
            }
            yield return null;
        }

    }
	/// <summary>
	/// Sent as "ri" by CoNewBuyGacha. CoBuyGachaForReward sends its own parameter of the same name
	/// instead.
	/// </summary>
	public int rewardCardID { get; set; }
    public string whatIsGacha = string.Empty;
    
	/// <summary>
	/// Before contacting the server, checks card slots against nowStationCount, the sum of station
	/// rewards and points, with 200 as the bound. The need is 11 for 791003 and 793002, and 1
	/// otherwise. When there is room, 791005 needs moneyAmount / 100.
	/// </summary>
	public IEnumerator CoNewBuyGacha(Model.ref_gacha ref_gacha) {
        int nowStationCount = StationDataManager.Ins.stationRewardCount + StationDataManager.Ins.stationPointCount; 
        Model.ref_gacha refGacha = ref_gacha;
		
		returnStatus 	= new Model.Return_status();
		gachaCardList 	= new List<Model.player_card>();
		gachaRefCardList = new List<Model.ref_card>();
		
        // 뽑으려는 카드장수와 카드슬롯 개수 비교
        if (UserDataManager.Ins.userData.maxCardCnt <= UserDataManager.Ins.userData.curCardCnt && nowStationCount >= 200)
        {
            // With a full inventory and a station count of 200 or more, every draw is refused.
            returnStatus.rt_type = 0;
            returnStatus.rt_desc = Message.Ins.GACHA_NOT_ENOUGH_SLOT;
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_NOT_ENOUGH_SLOT, null);
            yield break;
        }
        else if (UserDataManager.Ins.userData.maxCardCnt <= UserDataManager.Ins.userData.curCardCnt && nowStationCount < 200) // 남은 슬롯이 없을때
        {
            int needCardSlot = 0;
            switch (ref_gacha.gacha_id)
            {
                case 791003:
                    needCardSlot += 11;
				break;
			// With a full inventory, these two ids are refused whatever the station count.
			case 791004:
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_NOT_ENOUGH_CARDSLOT);
					yield break;
				}
			case 791005:
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_NOT_ENOUGH_CARDSLOT);
					yield break;
				}
                case 793002:
                    needCardSlot += 11;
				break;
                default:
				needCardSlot += 1;
				break;
            }

            // Nothing is subtracted here, so the whole need must fit. For example, a station count
            // of 195 and an 11-card draw give 5 < 11, so the draw is refused.
            int remainCardSlot = 0;
            needCardSlot -= remainCardSlot;
            
			if ((200 - nowStationCount) < needCardSlot)
			{
				returnStatus.rt_type = 0;
				returnStatus.rt_desc = Message.Ins.GACHA_NOT_ENOUGH_SLOT;
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_NOT_ENOUGH_SLOT2, null);
                yield break;
			}

			// The coroutine then yields frame by frame until this callback sets tempflag.
			UIEventListener.VoidDelegate trueCallBack = (GameObject go) =>
			{
				tempflag = true;
			};
			
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_CARD_GO_STATION2, trueCallBack);
			while(!tempflag)
			{
				yield return null;
			}
			tempflag = false;
        }
        else if (UserDataManager.Ins.userData.maxCardCnt > UserDataManager.Ins.userData.curCardCnt)
        {
            int needCardSlot = 0;
            switch (ref_gacha.gacha_id)
            {
                case 791003:
                    needCardSlot += 11;
                    break;
                case 791005: //우정포인트
                    needCardSlot += Ins.moneyAmount / 100;
                    break;
                case 793002:
                    needCardSlot += 11;
                    break;
                default:
                    needCardSlot += 1;
                    break;
            }

            // Only the overflow goes to the station. For example, max 100, current 95 and an
            // 11-card draw leave 5 free slots and an overflow of 6. A station count of 196 leaves
            // 4 and refuses; 190 proceeds after the popup. A draw that fits skips the popup.
            if (UserDataManager.Ins.userData.maxCardCnt < (UserDataManager.Ins.userData.curCardCnt + needCardSlot))
            {
                int remainCardSlot = UserDataManager.Ins.userData.maxCardCnt - UserDataManager.Ins.userData.curCardCnt;
				if(ref_gacha.gacha_id == 791004 || ref_gacha.gacha_id == 791005)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_NOT_ENOUGH_CARDSLOT);
					yield break;
				}
				else
				{
					needCardSlot -= remainCardSlot;

					if ((200 - nowStationCount) < needCardSlot)
					{
						returnStatus.rt_type = 0;
						returnStatus.rt_desc = Message.Ins.GACHA_NOT_ENOUGH_SLOT;
						PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_NOT_ENOUGH_SLOT, null);
						yield break;
					}
					
					UIEventListener.VoidDelegate trueCallBack = (GameObject go) =>
					{
						tempflag = true;
					};
					
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_CARD_GO_STATION, trueCallBack);
					while(!tempflag)
					{
						yield return null;
					}
					tempflag = false;
				}
			}
        }

		// Turned off again on a network error, by BuyGachaResult when rt_type is not 1, or by
		// PlayMovie after success.
		SceneManager.Ins.WaitSpr_On_Off(true);

		// mt and ma come from the stored fields, so the confirm dialog must have set them first.
		string send_url  = Define.Ins.serverPath + "page/Gacha/BuyCard.aspx";
        WWWForm form     = new WWWForm();
		form.AddField("pid", UserDataManager.Ins.player_uid);
		form.AddField("gi", refGacha.gacha_id);
		form.AddField("mt", moneyType);
		form.AddField("ma", moneyAmount);
        form.AddField("ri", rewardCardID);

        WWW www = new WWW(send_url, form);		
        yield return www;
        
		// On a network error nothing is parsed, no cards are added and BuyGachaResult never runs.
		if (www.error != null) {
            SceneManager.Ins.WaitSpr_On_Off(false);
            SceneManager.Ins.FailToLoadData();
            yield break;
		}
		
        // The reply is Base64 text holding a JSON object with lists under data1, data2 and data3.
        // A missing key makes the Dictionary indexer throw KeyNotFoundException.
        string serializeString = Common.Base64Decode(www.text);
        var reader = JsonReader.Deserialize<System.Collections.Generic.Dictionary<string, object>>(serializeString);

		returnStatus 	= FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
		gachaCardList 	= FromWeb.GetPlCardInfoFromIlist((IList)reader["data2"]);
        gachaRefCardList = FromWeb.GetRefCardInfoFromIList((IList)reader["data3"]);
		
		// Cards are registered before rt_type is examined.
		foreach (Model.player_card _pl_card in gachaCardList) {
			CardDataManager.Ins.AddCardInfoData(_pl_card);
		}
		
		yield return StartCoroutine(BuyGachaResult(refGacha));

        // The top-info object is found by clone name, chosen by the scene name. If it is absent,
        // GetComponent on the null result throws.
        if (SceneManager.Ins.s_currentScene != "MainScene")
        {
            GameObject.Find("PF_TopInfoGacha(Clone)").GetComponent<TopInfoGachaCtr>().UpdateTopInfo();
        }
        else
        {
            GameObject.Find("PF_TopInfoMainScene(Clone)").GetComponent<TopInfoMainSceneCtr>().UpdateTopInfo();
        }
        if (get4StarCard)
        {
            PopupShopManager.Ins.ShowPopupShop_AfterGet4StarCard_id200();
            PopupShopManager.Ins.PopupShop_AnimationStart();
            get4StarCard = false;
        }
	}
    #region 정령의 여신 단장내 챕터
    public void BuyGachaForReward(Model.ref_gacha ref_gacha, int rewardID)
    {
        Model.ref_gacha param = ref_gacha;
        StartCoroutine(CoBuyGachaForReward(param,rewardID));
    }

    /// <summary>
    /// Posts to the same endpoint but skips the slot and station logic. It refuses only when
    /// curCardCnt already exceeds maxCardCnt, so an exactly full inventory passes. It shows no
    /// spinner, and a network error ends it with no popup.
    /// </summary>
    IEnumerator CoBuyGachaForReward(Model.ref_gacha ref_gacha,int rewardCardID)
    {
        Model.ref_gacha refGacha = ref_gacha;

        returnStatus = new Model.Return_status();
        gachaCardList = new List<Model.player_card>();
        gachaRefCardList = new List<Model.ref_card>();

        if (UserDataManager.Ins.userData.curCardCnt > UserDataManager.Ins.userData.maxCardCnt)
        {
            returnStatus.rt_type = 0;
            returnStatus.rt_desc = Message.Ins.GACHA_DECK_OVER;
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_DECK_OVER, null);
            yield break;
        }

        string send_url = Define.Ins.serverPath + "page/Gacha/BuyCard.aspx";
        WWWForm form = new WWWForm();
        form.AddField("pid", UserDataManager.Ins.player_uid);
        form.AddField("gi", refGacha.gacha_id);
        form.AddField("mt", moneyType);
        form.AddField("ma", moneyAmount);
        form.AddField("ri", rewardCardID);
        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null)
        {
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);

        var reader = JsonReader.Deserialize<System.Collections.Generic.Dictionary<string, object>>(serializeString);

        returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
        gachaCardList = FromWeb.GetPlCardInfoFromIlist((IList)reader["data2"]);
        gachaRefCardList = FromWeb.GetRefCardInfoFromIList((IList)reader["data3"]);

        for (int i = 0; i < gachaCardList.Count; ++i)
        {
            CardDataManager.Ins.AddCardInfoData(gachaCardList[i]);
        }
        // Shows the player-card list from data2, whereas BuyGachaResult shows the reference-card
        // list from data3.
        yield return StartCoroutine(RewardCardResult(refGacha));
    }
	#endregion
	
    public void BuyGachaForMC(Model.ref_mc ref_mc) {
        Model.ref_mc param = ref_mc;
		
        StartCoroutine(CoBuyGachaForMC(param));
    }
	
    /// <summary>
    /// Sends sell_amount and sell_id instead of the stored money fields. It parses only data1 and
    /// data2, so gachaRefCardList keeps what an earlier purchase left.
    /// </summary>
    IEnumerator CoBuyGachaForMC(Model.ref_mc ref_mc) {
        Model.ref_mc _refMC = ref_mc;
        returnStatus        = new Model.Return_status();
        gachaCardList       = new List<Model.player_card>();
		
        string send_url     = Define.Ins.serverPath + "page/Gacha/BuyMCCard.aspx";
        
        WWWForm form        = new WWWForm();
        
        form.AddField("pid", UserDataManager.Ins.player_uid);
		form.AddField("sa", ref_mc.sell_amount);
		form.AddField("si", ref_mc.sell_id);
		
        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null) {
        	SceneManager.Ins.FailToLoadData();
            yield break;
        }

		string serializeString = Common.Base64Decode(www.text);
        var reader = JsonReader.Deserialize<System.Collections.Generic.Dictionary<string, object>>(serializeString);
        
        returnStatus    = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);
        gachaCardList   = FromWeb.GetPlCardInfoFromIlist((IList)reader["data2"]);
		
		foreach (Model.player_card _pl_card in gachaCardList) {
			CardDataManager.Ins.AddCardInfoData(_pl_card);
		}

		switch (Ins.returnStatus.rt_type) {
		case -1:
				
			PopUpManager.Instance.displayPopUp_OneShot(Ins.returnStatus.rt_desc);
			
			yield break;
		case 0:
				
			PopUpManager.Instance.displayPopUp_OneShot(Ins.returnStatus.rt_desc);
			
			yield break;
		// Success runs a quest lookup for sell_id, refreshes the gacha top info, shows a popup and
		// grants messenger mission 12. A sell_id below 120000 also opens the shop popup. Any
		// rt_type outside -1 to 1 does nothing.
		case 1:
			StartCoroutine(QuestDataManager.Ins.FindQuestForRefcardID(ref_mc.sell_id));

			GameObject.Find("PF_TopInfoGacha(Clone)").GetComponent<TopInfoGachaCtr>().UpdateTopInfo();
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_MC_BUY_SUCCESS, null);

            if (ref_mc.sell_id < 120000)
            {
                PopupShopManager.Ins.ShowPopupShop_AfterGet4StarCard_id200();
                PopupShopManager.Ins.PopupShop_AnimationStart();
            }

            MessengerDataManager.Ins.GiveMessengerMissionClearReward(12);
			break;
		}
    }
    #region 영상

    IEnumerator PlayMovie()
    {
        Handheld.PlayFullScreenMovie("gacha.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);

        yield return new WaitForEndOfFrame();
        SceneManager.Ins.WaitSpr_On_Off(false);
    }
    #endregion
	/// <summary>
	/// For 791005, mission 3 is granted before rt_type is checked, so it also runs for failed
	/// replies. Any rt_type other than 1 turns the spinner off here, and -1 and 0 also show
	/// rt_desc.
	/// </summary>
	IEnumerator BuyGachaResult(Model.ref_gacha ref_gacha ) {
        if (ref_gacha.gacha_id == 791005)
        {
            MessengerDataManager.Ins.GiveMessengerMissionClearReward(3);
        }
		if (Ins.returnStatus.rt_type != 1) {
			SceneManager.Ins.WaitSpr_On_Off(false);
		}
		switch (Ins.returnStatus.rt_type) {
		case -1:
				
			PopUpManager.Instance.displayPopUp_OneShot(Ins.returnStatus.rt_desc);
			Debug.Log(Ins.returnStatus.rt_type);
			
			yield break;
		case 0:
				
			PopUpManager.Instance.displayPopUp_OneShot(Ins.returnStatus.rt_desc);
			Debug.Log(Ins.returnStatus.rt_type);
			
			yield break;
		case 1:
            yield return StartCoroutine(this.PlayMovie());
			
            // The result prefab is created once and reused. Unity's overloaded null check treats a
            // destroyed instance as null, so a destroyed prefab is rebuilt.
            if (PF_GaChaResult == null) {
                PF_GaChaResult              = Instantiate(PrefabManager.Ins.PF_GaChaResult) as GameObject;
                PF_GaChaResult.transform.parent      = SceneManager.Ins.topPanel.transform;
                PF_GaChaResult.transform.localScale  = new Vector3(1, 1, 1);
                PF_GaChaResult.transform.localPosition   = Vector3.zero;
				
                GachaResultCtr _gachaResultCtr       = PF_GaChaResult.AddComponent<GachaResultCtr>();
                _gachaResultCtr.InitGachaResult(ref_gacha, gachaRefCardList);

            } else {
                PF_GaChaResult.GetComponent<GachaResultCtr>().InitGachaResult(ref_gacha, gachaRefCardList);
            }

            // Takes the third decimal digit of gacha_id: 794001 gives "4" and sets the flag, while
            // 793002 gives "3" and does not. An id with fewer than three digits makes Substring
            // throw.
            if (ref_gacha.gacha_id.ToString().Substring(2, 1) == "4")
            {
                RewardDataManager.Ins.isDoneRewardGet = true;
            }

			break;
		}
	}
	
    /// <summary>
    /// Unlike BuyGachaResult, instantiates a new prefab on every success and never touches the
    /// spinner.
    /// </summary>
    IEnumerator RewardCardResult(Model.ref_gacha ref_gacha ) {
        switch (Ins.returnStatus.rt_type) {
		case -1:
				
			PopUpManager.Instance.displayPopUp_OneShot(Ins.returnStatus.rt_desc);
			
			yield break;
		case 0:
				
			PopUpManager.Instance.displayPopUp_OneShot(Ins.returnStatus.rt_desc);
			
			yield break;
		case 1:
		
			PF_RewardCardResult              		 = Instantiate(PrefabManager.Ins.PF_RewardCardResult) as GameObject;
			PF_RewardCardResult.transform.parent      = SceneManager.Ins.topPanel.transform;
			PF_RewardCardResult.transform.localScale  = Vector3.one;
			PF_RewardCardResult.transform.localPosition   = Vector3.zero;
			
			RewardCardResultCtr _rewardCardResultCtr    = PF_RewardCardResult.AddComponent<RewardCardResultCtr>();
			_rewardCardResultCtr.InitGachaResult(ref_gacha, gachaCardList);
		
			yield break;
		}
    }

	/// <summary>
	/// Written by GachaConfirmCtr and read by the purchase forms. moneyAmount also sizes the 791005
	/// slot need, so 700 means 7 slots.
	/// </summary>
	public int moneyType;
	public int moneyAmount;
	
	#region 카드뽑기 결과 BG
	/// <summary>
	/// Selects the asset-bundle entry numbered 11 and named "Etc". SingleOrDefault returns null
	/// when none matches and throws when several do. The single yield lets callers run it as a
	/// coroutine.
	/// </summary>
	public IEnumerator LoadSpriteBG(UISprite spriteBG) {
		UISprite _spriteBG 		= spriteBG;

		Model.bl_assetbundle dba	= LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 11).Where(r => r.assetbundle_name == "Etc").SingleOrDefault();
		UIAtlas spriteBGAtlas 		= LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, "gachaResult_bgAtlas");
		
		_spriteBG.atlas = spriteBGAtlas;
		_spriteBG.spriteName	= "gachaResult_bg";
		_spriteBG.MakePixelPerfect();

		yield return null;
	}
	#endregion
	
	#region 유료 배경 효과
	/// <summary>
	/// Same lookup as LoadSpriteBG, with the effect atlas and sprite.
	/// </summary>
	public IEnumerator LoadSpriteEffect(UISprite spriteEffect) {
		UISprite _spriteEffect 		= spriteEffect;

		Model.bl_assetbundle dba	= LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 11).Where(r => r.assetbundle_name == "Etc").SingleOrDefault();
		UIAtlas spriteEffectAtlas 		= LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, "reinforce_effectAtlas");
		
		_spriteEffect.atlas = spriteEffectAtlas;
		_spriteEffect.spriteName		= "reinforce_effect";
		_spriteEffect.MakePixelPerfect();

		yield return null;
	}
	#endregion
}
