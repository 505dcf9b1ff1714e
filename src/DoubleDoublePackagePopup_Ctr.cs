/*
 * Builds the double-double package popup: four buy buttons for four shop items, four bonus slots,
 * a tab row that picks which buy button is visible, and a not-today check box. Awake finds the
 * child objects, reads the prices from the shop table and adds a bonus controller to each slot.
 * Start then runs Get_DoubleDoublePackage_PlayerInfo, which fetches the player's purchases and
 * received bonuses and passes them to Init_Popup. Init_Popup locks bought packages and sets each
 * bonus slot's state, and the bonus controllers rerun the same fetch after a claim. Buy buttons
 * hand a product id to the in-app purchase manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Linq;
using JsonFx.Json;
using JsonFx.IO;

public class DoubleDoublePackagePopup_Ctr : MonoBehaviour {

	GameObject retractionExplain_Button;
	GameObject close_Button;

	/// <summary>
	/// Shop rows for the four packages, read in Awake for their prices; Single throws there unless
	/// the shop table holds exactly one row per id.
	/// </summary>
	Model.ref_shop ddPack1;
	Model.ref_shop ddPack2;
	Model.ref_shop ddPack3;
	Model.ref_shop ddPack4;

	/// <summary>
	/// Rebuilt on each server fetch, with purchases coming from Data1 and received bonuses from
	/// Data2. Init_Popup reads both lists, so it must not run before the first fetch completes.
	/// </summary>
	List<Model.player_doubledoublePack> ddPackBuy_List;
	List<Model.player_doubledoublePack_bonus> ddPackBonus_List;

	/// <summary>
	/// In each four-element array here, and in bonusButton_Ctr, index i holds package or slot i+1.
	/// </summary>
	GameObject[] package_Buy_Button = new GameObject[4];
	GameObject[] bonus_Button = new GameObject[4];

	UISprite explain_Spr;

	Model.ref_shop package1_refShop;
	Model.ref_shop package2_refShop;
	Model.ref_shop package3_refShop;
	Model.ref_shop package4_refShop;

	GameObject[] buttonPackage = new GameObject[4];
	GameObject buttonSelect;

	UILabel sellPeriod;

	public bool OpenFirst;

	DoubleDoublePackageBonusButton_Ctr[] bonusButton_Ctr = new DoubleDoublePackageBonusButton_Ctr[4];

	GameObject today_NotView;
	GameObject checkBox;
	GameObject checkSpr;

	void Awake()
	{


		Transform main_T = transform.FindChild("Main");

		sellPeriod = main_T.FindChild("LabelPeriod").GetComponent<UILabel>();

		close_Button = main_T.FindChild("Close_Button").gameObject;
		UIEventListener.Get(close_Button).onClick = Click_CloseButton;

		retractionExplain_Button = main_T.FindChild("RetractionExplain_Button").gameObject;
		UIEventListener.Get(retractionExplain_Button).onClick = Click_RetractionExplainButton;

		explain_Spr = main_T.FindChild("Explain_Spr").GetComponent<UISprite>();
		LoadPackageImage("package_banner_10");

		ddPack1 = InitGameManager.Ins.data_ref_shop.Where(r => r.item_id == 784401).Single();
		ddPack2 = InitGameManager.Ins.data_ref_shop.Where(r => r.item_id == 784402).Single();
		ddPack3 = InitGameManager.Ins.data_ref_shop.Where(r => r.item_id == 784403).Single();
		ddPack4 = InitGameManager.Ins.data_ref_shop.Where(r => r.item_id == 784404).Single();

		Transform bonus_T = transform.FindChild("Main").FindChild("Bonus_Reward");

		for(int i = 0; i < 4; i++)
		{
			// Buy buttons are found by a name built from the item id, so i = 2 gives
			// "784403Buy_Button". Bonus slots are "Reward1_Button" to "Reward4_Button".
			package_Buy_Button[i] = main_T.FindChild((784401 + i) + "Buy_Button").gameObject;
			bonus_Button[i] = bonus_T.FindChild("Reward" + (i+1) + "_Button").gameObject;

			// The bonus controller is added at runtime, so the slot object needs no component of
			// its own beforehand; Init_Popup drives it later through bonusButton_Ctr.
			bonusButton_Ctr[i] = bonus_Button[i].AddComponent<DoubleDoublePackageBonusButton_Ctr>();

			switch(i)
			{
			case 0:
				UIEventListener.Get(package_Buy_Button[i]).onClick = Click_Package1Button;
				// N0 formats with group separators and no decimals, so 33000 shows as 33,000 under
				// a culture that groups digits with commas.
				package_Buy_Button[i].transform.FindChild("Price_Label").GetComponent<UILabel>().text = ddPack1.won_amount.ToString("N0");
				break;

			case 1:
				UIEventListener.Get(package_Buy_Button[i]).onClick = Click_Package2Button;
				package_Buy_Button[i].transform.FindChild("Price_Label").GetComponent<UILabel>().text = ddPack2.won_amount.ToString("N0");
				break;

			case 2:
				UIEventListener.Get(package_Buy_Button[i]).onClick = Click_Package3Button;
				package_Buy_Button[i].transform.FindChild("Price_Label").GetComponent<UILabel>().text = ddPack3.won_amount.ToString("N0");
				break;

			case 3:
				UIEventListener.Get(package_Buy_Button[i]).onClick = Click_Package4Button;
				package_Buy_Button[i].transform.FindChild("Price_Label").GetComponent<UILabel>().text = ddPack4.won_amount.ToString("N0");
				break;
			}
		}


		for(int i = 0; i < 4; i++)
		{
			// Every tab shares ClickPackage, which tells the tabs apart by the digit at the end of
			// their object names.
			buttonPackage[i] = transform.FindChild("Main").FindChild("Package").FindChild("buttonPackage" + (i+1)).gameObject;
			UIEventListener.Get(buttonPackage[i]).onClick = ClickPackage;
		}
		
		buttonSelect = transform.FindChild("Main").FindChild("Package").FindChild("SpriteSelect").gameObject;
		
		// Package 4 starts selected: its toggle is on and the select sprite sits at its x. The
		// banner loaded above is package_banner_10, which matches ClickPackage's rule of 4 + 6,
		// and SetBuyButton(4) shows only its buy button.
		buttonPackage[3].GetComponent<UIToggle>().value = true;
		buttonSelect.transform.localPosition = new Vector3(buttonPackage[3].transform.localPosition.x, 0, 0);

		today_NotView = main_T.FindChild("Today_NotView").gameObject;
		checkBox = today_NotView.transform.FindChild("CheckBox_Spr").gameObject;
		UIEventListener.Get(checkBox).onClick = Check_TodayNotView;
		checkSpr = today_NotView.transform.FindChild("Check_Spr").gameObject;
		// The check mark starts off each time the popup opens, whatever preference is stored.
		checkSpr.SetActive(false);


		SetBuyButton(4);
	}

	void Start()
	{
		// The sale-period text is fixed in code rather than read from data.
		sellPeriod.text = "판매기간 : " + "2016년 3월 30일 0시" + " ~ " + "2016년 4월 6일 0시";
		// Fills both lists from the server and then calls Init_Popup.
		StartCoroutine(Get_DoubleDoublePackage_PlayerInfo());
	}

	void LoadPackageImage(string bgID)
	{
		// Takes asset bundle 14 named Banner; SingleOrDefault gives null if none matches and
		// throws if several do. The atlas name is the sprite name plus "Atlas", so
		// package_banner_9 loads package_banner_9Atlas.
		Model.bl_assetbundle assetbundle_info = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 14)
															 		.Where(r => r.assetbundle_name == "Banner").SingleOrDefault();
		
		UIAtlas atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetbundle_info, bgID + "Atlas");
		
		explain_Spr.atlas = atlas;
		explain_Spr.spriteName = bgID;
	}
	
	void ClickPackage(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		// "buttonPackage" is 13 characters long, so index 13 is the tab digit. buttonPackage3
		// gives 3, which selects buttonPackage[2], shows the third buy button and loads
		// package_banner_9. Tab names must therefore end in a single digit from 1 to 4.
		int pacakgeNumber = int.Parse(go.name.ToString().Substring(13, 1));


		buttonSelect.transform.localPosition = new Vector3(buttonPackage[pacakgeNumber-1].transform.localPosition.x, 0, 0);

		SetBuyButton(pacakgeNumber);

		LoadPackageImage("package_banner_" + (pacakgeNumber + 6));

		go.collider.enabled = true;
	}


	/// <summary>
	/// Shows only the buy button for packageNumber (1 to 4) and hides the rest; a value outside 1
	/// to 4 hides all four.
	/// </summary>
	void SetBuyButton(int packageNumber)
	{
		for(int i = 0; i < 4; i++)
		{
			if(packageNumber - 1 == i)
			{
				package_Buy_Button[i].SetActive(true);
			}
			
			else
			{
				package_Buy_Button[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Public so that the bonus slots can rerun it after a claim. The wait sprite covers the whole
	/// exchange and is hidden on both the error path and the success path.
	/// </summary>
	public IEnumerator Get_DoubleDoublePackage_PlayerInfo()
	{
		yield return null;

		SceneManager.Ins.WaitSpr_On_Off(true);
		
		int reconnect_Count = 0;
		DateTime sendTime = DateTime.UtcNow;
		
		// The send time is encrypted alone, and the same sendTime value is passed to the
		// encryption of the player uid.
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		
		
		string send_url = Define.Ins.serverPath + "page/Shop/Get_DoubleDoublePackage_PlayerInfo.aspx";
		
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime);
		wwwForm.AddField("player_uid", encrypt_player_uid);
		
		WWW www = null;
		
		//서버에서 보낸 데이터가 error가 나면 움직임을 멈춤 3초 있다가 다시 서버에 요청을 보냄  3번 할 시 '접속 에러' 출력
		
		while(reconnect_Count < 3)
		{
			www = new WWW(send_url, wwwForm);	
			yield return www;
			
			if(www.error != null)
			{
				yield return new WaitForSeconds(3.0f);
				reconnect_Count++;
				print ("reconnect_Count : " + reconnect_Count);
				
				if(3 <= reconnect_Count)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					SceneManager.Ins.WaitSpr_On_Off(false);
					yield break;
				}		
			}
			
			else
			{
				break;
			}
		}
		
		
		
		// The reply body is Base64. Decoded, it is a JSON object whose Data1 list holds purchases
		// (item_id, buy_time) and whose Data2 list holds received bonuses (bonus_id,
		// receive_time).
		string serializeString = Common.Base64Decode(www.text); 
		IDictionary reader = JsonFx.Json.JsonReader.Deserialize(serializeString) as IDictionary;


		IList data1 = reader["Data1"] as IList;
		// A fresh list is made on each call, so entries from an earlier fetch do not linger.
		ddPackBuy_List = new List<Model.player_doubledoublePack>();

		for(int i = 0; i < data1.Count; i++)
		{
			IDictionary data = data1[i] as IDictionary;
			Model.player_doubledoublePack ddp = new Model.player_doubledoublePack();


			ddp.item_id = Convert.ToInt32(data["item_id"].ToString());
			DateTime time = Convert.ToDateTime(data["buy_time"].ToString());
			ddp.buy_time = time;
        
			ddPackBuy_List.Add(ddp);
		}


		IList data2 = reader["Data2"] as IList;
		ddPackBonus_List = new List<Model.player_doubledoublePack_bonus>();

		for(int i = 0; i < data2.Count; i++)
		{
			IDictionary data = data2[i] as IDictionary;
			Model.player_doubledoublePack_bonus dpb = new Model.player_doubledoublePack_bonus();


			dpb.bonus_id = Convert.ToInt32(data["bonus_id"].ToString());
			DateTime time = Convert.ToDateTime(data["receive_time"].ToString());
			dpb.receive_time = time;
        
			ddPackBonus_List.Add(dpb);
		}

		// The buttons are set from the new lists before the wait sprite is hidden.
		Init_Popup();
		SceneManager.Ins.WaitSpr_On_Off(false);

	}

	private void Init_Popup()
	{
		// A bought package's buy button loses its collider and takes the buy_btn_b sprite. An
		// unbought one only gets its collider back; its sprite is not reset.
		if(ddPackBuy_List.Exists(r => r.item_id == 784401))
		{
			package_Buy_Button[0].collider.enabled = false;
			package_Buy_Button[0].GetComponent<UISprite>().spriteName = "buy_btn_b";
		}
		
		else
		{
			package_Buy_Button[0].collider.enabled = true;
		}
		
		
		if(ddPackBuy_List.Exists(r => r.item_id == 784402))
		{
			package_Buy_Button[1].collider.enabled = false;
			package_Buy_Button[1].GetComponent<UISprite>().spriteName = "buy_btn_b";
		}
		
		else
		{
			package_Buy_Button[1].collider.enabled = true;
		}
		
		
		if(ddPackBuy_List.Exists(r => r.item_id == 784403))
		{
			package_Buy_Button[2].collider.enabled = false;
			package_Buy_Button[2].GetComponent<UISprite>().spriteName = "buy_btn_b";
		}
		
		else
		{
			package_Buy_Button[2].collider.enabled = true;
		}
		
		
		if(ddPackBuy_List.Exists(r => r.item_id == 784404))
		{
			package_Buy_Button[3].collider.enabled = false;
			package_Buy_Button[3].GetComponent<UISprite>().spriteName = "buy_btn_b";
		}
		
		else
		{
			package_Buy_Button[3].collider.enabled = true;
		}
		


		// Bonus slot i+1 opens once the player has more than i purchase records, whichever
		// packages they are. With two purchases, slots 1 and 2 are Able, or Already_Receive if a
		// record with that bonus_id exists, and slots 3 and 4 are Unable.
		for(int i = 0; i < 4; i++)
		{
			State.DDPACK_BONUS_BUTTON_TYPE button_type;

			if(i < ddPackBuy_List.Count)
			{

				if(ddPackBonus_List.Exists(r => r.bonus_id == i + 1))
				{
					button_type = State.DDPACK_BONUS_BUTTON_TYPE.Already_Receive;
				}
				
				else 
				{
					button_type = State.DDPACK_BONUS_BUTTON_TYPE.Able;
				}
			}
			
			else
			{
				button_type = State.DDPACK_BONUS_BUTTON_TYPE.Unable;
			}

			bonusButton_Ctr[i].Init_Button(button_type, i + 1);
		}
	
	
	}

	/// <summary>
	/// Shows or hides the not-today row. The parameter shadows the public OpenFirst field, so that
	/// field is left unchanged.
	/// </summary>
	public void Set_ViewTodayFirst(bool OpenFirst)
	{
		today_NotView.SetActive(OpenFirst);
	}

	private void Click_CloseButton(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));


		// Only a close in MainScene while the flag is still unset opens the event banner through
		// the main page manager. Setting the flag first keeps later closes from opening it again.
		if(!EventDataManager.Ins.viewFirsi_EventPopup && SceneManager.Ins.s_currentScene == "MainScene")
		{
			EventDataManager.Ins.viewFirsi_EventPopup = true;	
			csLoadMainPage MainPage_Load = GameObject.Find("mainPageManager").transform.GetComponent<csLoadMainPage>();
			MainPage_Load.Click_BannerEvent(MainPage_Load.buttonBannerEvent);

		}

		// The popup is destroyed on every close, after any banner has been opened.
		Destroy(gameObject);
	}

	/// <summary>
	/// Plays the click effect only and opens nothing.
	/// </summary>
	private void Click_RetractionExplainButton(GameObject go)
	{	
		go.collider.enabled = false;

		StartCoroutine(EffectManager.Ins.ClickButton(go));

		go.collider.enabled = true;
	}

	
	/// <summary>
	/// The four package handlers differ only in the product id they pass to Co_Click_PackageButton.
	/// </summary>
	private void Click_Package1Button(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		string productID = "doubledouble_pack1";
		
		StartCoroutine(Co_Click_PackageButton(productID));
	}
	
	private void Click_Package2Button(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		string productID = "doubledouble_pack2";
		
		StartCoroutine(Co_Click_PackageButton(productID));
	}
	
	private void Click_Package3Button(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		string productID = "doubledouble_pack3";
		
		StartCoroutine(Co_Click_PackageButton(productID));
	}
	
	private void Click_Package4Button(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		string productID = "doubledouble_pack4";
		
		StartCoroutine(Co_Click_PackageButton(productID));
	}
	
	/// <summary>
	/// Waits one frame, then asks the in-app purchase manager for the product data of the given id.
	/// </summary>
	private IEnumerator Co_Click_PackageButton(string productID)
	{
		yield return null;

		GoogleInAppManager.Instance.GetProductDataFromGooglePlay(productID);
	}


	//오늘 더이상 팝업창 보지 않기 기능
	private void Check_TodayNotView(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		if(!checkSpr.activeSelf)
		{
			checkSpr.SetActive(true);
			// Stores the day of the month (1 to 31) when the box is checked and 0 when it is
			// unchecked, both under the same key. Because activeSelf is either true or false,
			// exactly one branch runs on each click.
			PlayerPrefs.SetInt("DoubleDoublePackage_TodayView", DateTime.Now.Day);
		}
		
		else if(checkSpr.activeSelf)
		{
			checkSpr.SetActive(false);
			PlayerPrefs.SetInt("DoubleDoublePackage_TodayView", 0);
		}	
	}
}
