/*
 * Shows a purchase popup for a collaboration package: it wires its buttons in Awake, loads the
 * player's purchase and bonus records from the server in Start, and sets up four bonus buttons
 * from those records. The popup has two tabs. The shop tab shows the purchase button, and the info
 * tab is a five-page picture viewer paged with arrow buttons. Buying passes a fixed product id to
 * GoogleInAppManager. A "not today" checkbox writes the day of the month to PlayerPrefs. Closing
 * destroys the popup and may open the main page's event banner.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class BlazBlueCollaborPackagePopup_Ctr : MonoBehaviour {
    
    //=============== 2016.11.08 선결제 시스템(BlazBlue_Collabor_Package) ======================
    // BlazBlue_Collabor_Package
    private Model.ref_shop ref_bbcPack1;    // 블레이즈블루 콜라보 데이터 하나만 Select기 위해서     
    
    private GameObject close_Button;

    private GameObject shop_Button;
    private GameObject info_Button;

    /// <summary>
    /// Both arrays have four slots, one per bonus button; slot i holds the button whose bonus id is
    /// i + 1.
    /// </summary>
    private GameObject[] bonus_Button = new GameObject[4];
    private BlazBlueCollaborPackageBonusButton_Ctr[] bonusButton_Ctr 
        = new BlazBlueCollaborPackageBonusButton_Ctr[4];

    private GameObject package_Buy_Button;

    /// <summary>
    /// Built by Get_BlazBlueCollaborPackage_PlayerInfo from the server's Data1 rows; it is null
    /// until the first successful response, and Init_Popup needs it.
    /// </summary>
    private List<Model.player_doubledoublePack> bbcPackBuy_List; // 블레이즈블루 콜라보 상품 구입 리스트
    /// <summary>
    /// Built from the server's Data2 rows; Init_Popup uses it to see which bonus ids were already
    /// claimed.
    /// </summary>
    private List<Model.player_doubledoublePack_bonus> bbcPackBonus_List;

    private UISprite shopMain_Spr;

    private GameObject spriteSelect;
	private UILabel title_Label;
	private UILabel period_Label;

	private GameObject retractionExplainLabel;
	public bool OpenFirst = false;
	
	// 팝업 넘어간것 확인용
	private GameObject today_NotView;
	private GameObject checkBox;
	private GameObject checkSpr;

	private GameObject infoScreen;

	private GameObject right_Arrow;
	private GameObject left_Arrow;
	private UISprite exp_Spr;
	private UILabel page_Label;
    /// <summary>
    /// Current info page, 1-based, kept between 1 and 5 by the arrow handlers. It is not reset when
    /// the info tab is reopened.
    /// </summary>
    private int page_number = 1;

    void Awake() 
    {
        // Single throws unless exactly one shop row has item_id 784502, so a missing or duplicated
        // row makes Awake fail before any button is wired.
        ref_bbcPack1 = InitGameManager.Ins.data_ref_shop.Where(r => r.item_id == 784502).Single();

		Transform mainTransform = transform.FindChild("Main");
        close_Button = mainTransform.FindChild("Close_Button").gameObject;
        UIEventListener.Get(close_Button).onClick = Click_CloseButton;

        shop_Button = mainTransform.FindChild("Shop_Button").gameObject;
        UIEventListener.Get(shop_Button).onClick = Click_ShopButton;

        info_Button = mainTransform.FindChild("Info_Button").gameObject;
        UIEventListener.Get(info_Button).onClick = Click_InfoButton;

        package_Buy_Button = mainTransform.FindChild("784501Buy_Button").gameObject;
        UIEventListener.Get(package_Buy_Button).onClick = Click_BuyButton;

        spriteSelect = mainTransform.FindChild("SpriteSelect").gameObject;
        // N0 gives a whole number with group separators, for example 33000 shown as "33,000" under
        // a culture that uses commas.
        package_Buy_Button.transform.FindChild("Price_Label").GetComponent<UILabel>().text 
            = ref_bbcPack1.won_amount.ToString("N0");
      
        // 보상 버튼
        mainTransform = transform.FindChild("Main").FindChild("Bonus_Reward");
        for (int i = 0; i < 4; i++) {
            // Expects children named Reward1_Button to Reward4_Button. The controller component is
            // added here at runtime, so the prefab does not need it.
            bonus_Button[i] = mainTransform.FindChild("Reward" + (i + 1) + "_Button").gameObject;
            bonusButton_Ctr[i] = bonus_Button[i].AddComponent<BlazBlueCollaborPackageBonusButton_Ctr>();
        }

        mainTransform = transform.FindChild("Main");

        retractionExplainLabel = mainTransform.FindChild("RetractionExplain_Label").gameObject;

        title_Label = mainTransform.FindChild("Title_Label").GetComponent<UILabel>();
        
        shopMain_Spr = mainTransform.FindChild("Explain_Spr").GetComponent<UISprite>();
        // The main banner sprite loads in a coroutine, so it may appear after the popup is already
        // visible.
        StartCoroutine(SceneManager.Ins.LoadSpriteBG(14, "Banner", "package1_BlazBlueCollabor_Main", shopMain_Spr));

        // 오늘 하루 그만 보기
        mainTransform = transform.FindChild("Main").FindChild("Today_NotView");
		today_NotView = mainTransform.gameObject;
		checkBox = mainTransform.FindChild("CheckBox_Spr").gameObject;
		UIEventListener.Get(checkBox).onClick = Check_TodayNotView;
		checkSpr = mainTransform.FindChild("Check_Spr").gameObject;
		// The checkbox always starts unchecked, whatever value is stored in PlayerPrefs.
		checkSpr.SetActive(false);

		// 상세 정보
		mainTransform = transform.FindChild("Main").FindChild("Info_Screen");

        infoScreen = mainTransform.gameObject;

		right_Arrow = mainTransform.FindChild("Right_Arrow").gameObject;
		UIEventListener.Get(right_Arrow).onClick = Click_RightButton;

		left_Arrow = mainTransform.FindChild("Left_Arrow").gameObject;
		UIEventListener.Get(left_Arrow).onClick = Click_LeftButton;

		exp_Spr = mainTransform.FindChild("Exp_Spr").GetComponent<UISprite>();
		page_Label = mainTransform.FindChild("Page_Label").GetComponent<UILabel>();
		page_Label.text = page_number + "/ 5";

		// The info screen starts hidden, so the popup opens on the shop tab.
		infoScreen.SetActive(false);
	}

    void Start() 
    {
        // 블레이즈 블루 콜라보 상품을 초기화 한다.
        StartCoroutine(Get_BlazBlueCollaborPackage_PlayerInfo());
    }

    void Init_Popup() 
    {
        for (int i = 0; i < 4; i++) 
        {
            State.DDPACK_BONUS_BUTTON_TYPE type;

            // Every two purchases unlock one bonus, using integer division. Example: 3 purchases
            // gives 3 / 2 = 1, so only button 1 can be Able or Already_Receive; 4 purchases
            // unlocks buttons 1 and 2. Any count of 8 or more unlocks all four.
            if ( i < bbcPackBuy_List.Count / 2) 
            {
                bool bonusCheck = false;

                // Bonus ids are 1-based to match the button index i + 1. An unlocked bonus with a
                // matching received record shows as already received.
                if (bbcPackBonus_List.Exists(r => r.bonus_id == (i + 1)))
                {
                    bonusCheck = true;
                }

                if (bonusCheck)
                    type = State.DDPACK_BONUS_BUTTON_TYPE.Already_Receive;
                else
                    type = State.DDPACK_BONUS_BUTTON_TYPE.Able;
            }
            else 
            {
                type = State.DDPACK_BONUS_BUTTON_TYPE.Unable;
            }

            bonusButton_Ctr[i].Init_Button(type, i + 1);
        }
    }

	void Init_InfoPage(int page_num) {
		page_Label.text = page_num + " / 5";

		StartCoroutine(SceneManager.Ins.LoadSpriteBG(14, "Banner", "blazblue_collabor_package1_cardexp" + page_num , exp_Spr));
	}

    private void Click_CloseButton(GameObject go) 
    {
		// The collider is turned off so that taps arriving before Destroy takes effect are
		// ignored.
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		// 첫 수락시 => NotYet! 누를시 버튼으로 팝업 생성
		if(EventDataManager.Ins.viewFirsi_EventPopup == false && SceneManager.Ins.s_currentScene == "MainScene" ){
			EventDataManager.Ins.viewFirsi_EventPopup = true;
			csLoadMainPage mainMana = GameObject.Find("mainPageManager").transform.GetComponent<csLoadMainPage>();
			mainMana.Click_BannerEvent(mainMana.buttonBannerEvent);
		}

        Destroy(gameObject);
    }

    // 구매
    private void Click_BuyButton(GameObject go) 
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        string productID = "blazbluecollabor_pack1";
        StartCoroutine(Co_Click_BuyButton(productID));
    }

    private IEnumerator Co_Click_BuyButton(string productID) 
    {
        yield return null;
        // The one-frame delay lets the click effect start before the store request runs.
        GoogleInAppManager.Instance.GetProductDataFromGooglePlay(productID);
    }

    private void Click_ShopButton(GameObject go) 
    {
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		infoScreen.SetActive(false);

		retractionExplainLabel.gameObject.SetActive(true);
		page_Label.gameObject.SetActive(false);

		// Moves the tab highlight under the shop tab; x 298 is the info tab position.
		spriteSelect.transform.localPosition =  new Vector3(108f, 255f);

		go.collider.enabled = true;
    }

	private void Click_InfoButton(GameObject go) 
    {
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		        

        infoScreen.SetActive(true);
		retractionExplainLabel.gameObject.SetActive(false);
		page_Label.gameObject.SetActive(true);
		spriteSelect.transform.localPosition =  new Vector3(298f, 255f);

		// Opens on the stored page_number: page 1 the first time, otherwise the last page viewed.
		Init_InfoPage(page_number);	// page 1 을 기본으로 초기화 한다.

		go.collider.enabled = true;
    }

	private void Click_RightButton(GameObject go) 
    {
		// At the last page the handler returns before the click effect, so the tap does nothing.
		if(page_number >= 5) {
			page_number = 5;
			return;
		}

		page_number++;

		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		Init_InfoPage(page_number);
		go.collider.enabled = true;
	}

	private void Click_LeftButton(GameObject go) 
    {
		// At page 1 the left arrow does nothing, in the same way as the right arrow at page 5.
		if(page_number <= 1) {
			page_number = 1;
			return;
		}
		
		page_number--;

		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		Init_InfoPage(page_number);
		
		go.collider.enabled = true;
	}

    // 블레이즈 블루 콜라보 패키지 상태를 불러온다
    public IEnumerator Get_BlazBlueCollaborPackage_PlayerInfo() 
    {
        yield return null;
        // The wait sprite stays up until the records are parsed or all retries fail.
        SceneManager.Ins.WaitSpr_On_Off(true);

        int reconnect_Count = 0;

        DateTime sendTime = DateTime.UtcNow;

        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        // The uid is encrypted with sendTime as an extra argument; the time string itself is
        // encrypted without it. Both come from the same UtcNow value.
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

        // 블레이즈 블루 콜라보 패키지 구입 하였는지 확인하는 함수
        string send_url = Define.Ins
                        .serverPath + "page/Shop/Get_BlazBlueCollaborPackage1_PlayerInfo.aspx";

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("send_time", encryptTime);
        wwwForm.AddField("player_uid", encrypt_player_uid);

        WWW www = null;

        // Up to three attempts, with a 3-second wait after each failed one. The loop exits on the
        // first response that has no error.
        while (reconnect_Count < 3)
        {
            www = new WWW(send_url, wwwForm);

            yield return www;

            if (www.error != null)
            {
                yield return new WaitForSeconds(3f);

                reconnect_Count++;

                print("reconnect_Count : " + reconnect_Count);

                if (reconnect_Count >= 3)
                {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
                    SceneManager.Ins.WaitSpr_On_Off(false);
                    // The coroutine stops without parsing, so the lists keep their previous
                    // contents (null on first load) and Init_Popup does not run.
                    yield break;
                }
            }
            else
                break;
        }

        // The response body is Base64 text that decodes to JSON with the Data1 and Data2 arrays.
        string serializeString = Common.Base64Decode(www.text);

        // Step 2 Deserialize
        Dictionary<string, object> reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        //첫 번째 Player Column
        IList data1 = (IList)reader["Data1"];

        // A new list is made on every call, so a repeated call does not duplicate records.
        bbcPackBuy_List = new List<Model.player_doubledoublePack>();
        for (int i = 0; i < data1.Count; i++)
        {
            IDictionary data = data1[i] as IDictionary;

            Model.player_doubledoublePack ddp = new Model.player_doubledoublePack();

            ddp.item_id = System.Convert.ToInt32(data["item_id"].ToString());
            ddp.buy_time = System.Convert.ToDateTime(data["buy_time"].ToString());

            bbcPackBuy_List.Add(ddp);
        }

        IList data2 = (IList)reader["Data2"];
        bbcPackBonus_List = new List<Model.player_doubledoublePack_bonus>();

        for (int r = 0; r < data2.Count; r++)
        {
            IDictionary data = data2[r] as IDictionary;

            Model.player_doubledoublePack_bonus dpb = new Model.player_doubledoublePack_bonus();

            dpb.bonus_id = System.Convert.ToInt32(data["bonus_id"].ToString());
            dpb.receive_time = System.Convert.ToDateTime(data["receive_time"].ToString());

            bbcPackBonus_List.Add(dpb);
        }

        // Runs only after both lists are filled, because it reads both.
        Init_Popup();

        SceneManager.Ins.WaitSpr_On_Off(false);
    }

	public void Set_ViewTodayFirst(bool OpenFirst ){
		// The parameter shadows the OpenFirst field; only the argument decides whether the "not
		// today" row is shown.
		today_NotView.SetActive(OpenFirst);
	}
	
	//오늘 하루는 그만 보기
	private void Check_TodayNotView(GameObject go){
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		if(checkSpr.activeSelf == false)
		{
			checkSpr.SetActive(true);
			// 오늘날짜 day만 받아와서 넣자! 기본값은 0
			PlayerPrefs.SetInt("BlazBluePackage1_TodayView", DateTime.Now.Day);
		}
		else if(checkSpr.activeSelf == true)
		{
			checkSpr.SetActive(false);
            // Unchecking stores 0.
            PlayerPrefs.SetInt("BlazBluePackage1_TodayView", 0);
        }
		
	}
	
	
}
