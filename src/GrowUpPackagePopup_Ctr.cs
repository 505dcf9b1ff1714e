/*
 * Drives a level-tiered "grow up" package shop popup with four tiers. Awake caches the child
 * widgets, wires click handlers, picks the starting tier from the player's level and calls
 * Init_Popup. Init_Popup redraws the banner, price, buy-button state, notice text and ten reward
 * cells for whichever tier GrowUP_PackType holds. Tier buttons change that field and redraw. The
 * buy flow re-checks the level band before passing a store product ID to GoogleInAppManager.
 * Closing may open a flat package popup once per day.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GrowUpPackagePopup_Ctr : MonoBehaviour {
	
	/// <summary>
	/// Selected tier; read by Init_Popup to choose what to draw and by Co_Click_BuyButton to choose
	/// the product ID.
	/// </summary>
	State.GROWUP_PACKAGE_TYPE GrowUP_PackType;
	
	/// <summary>
	/// Shop rows for the four tiers, filled once in Awake; only won_amount is read, for the price
	/// label.
	/// </summary>
	Model.ref_shop intro_refShop;
	Model.ref_shop begin_refShop;
	Model.ref_shop middle_refShop;
	Model.ref_shop high_refShop;
	
	GameObject close_Button;
	
	GameObject introLv_Button;
	GameObject beginnerLv_Button;
	GameObject middleLv_Button;
	GameObject highLv_Button;
	GameObject button_Effect;
	
	/// <summary>
	/// Ten reward slots, index i bound to child "Reward(i+1)", each with its own cell controller at
	/// the same index.
	/// </summary>
	GameObject[] reward_Cell;
	GrowUpPackageRewardCell_Ctr[] rewardCell_Ctr;
	
	UISprite explain_Spr;
	
	GameObject buy_Button;
	UILabel buyButton_Label;
	UILabel explain_Label1;
	GameObject retractionExplain_Button;
	
	List<Model.ref_growup_pack_reward> reward_List;
	
	bool OpenFirst = false;
	
	GameObject today_NotView;
	GameObject checkBox;
	GameObject checkSpr;
	
	/// <summary>
	/// Set by each Init_Popup case from the purchase list and passed to every reward cell.
	/// </summary>
	bool buyThisPackage = false;
	
	void Awake()
	{
		// Every later lookup hangs off "Main", so a renamed child fails at the first dereference
		// of the missing Transform.
		Transform tran = this.transform.FindChild("Main");
		
		close_Button = tran.FindChild("Close_Button").gameObject;
		UIEventListener.Get(close_Button).onClick = Click_CloseButton;
		
		explain_Spr = tran.FindChild("Explain_Spr").GetComponent<UISprite>();
		
		buy_Button = tran.FindChild("Buy_Button").gameObject;
		UIEventListener.Get(buy_Button).onClick = Click_BuyButton;
		buyButton_Label = buy_Button.transform.FindChild("Price_Label").GetComponent<UILabel>();
		
		retractionExplain_Button = tran.FindChild("RetractionExplain_Button").gameObject;
		UIEventListener.Get(retractionExplain_Button).onClick = Click_RetractionExplainButton;
		
		tran = this.transform.FindChild("Main").FindChild("Explain");
		explain_Label1 = tran.Find("Explain_Label1").GetComponent<UILabel>();
		
		tran = this.transform.FindChild("Main").FindChild("PackageButton_Set");
		
		
		introLv_Button = tran.FindChild("IntroLv_Button").gameObject;
		beginnerLv_Button = tran.FindChild("BeginnerLv_Button").gameObject;
		middleLv_Button = tran.FindChild("MiddleLv_Button").gameObject;
		highLv_Button = tran.FindChild("HighLv_Button").gameObject;
		
		UIEventListener.Get(introLv_Button).onClick = Click_PackageButton;
		UIEventListener.Get(beginnerLv_Button).onClick = Click_PackageButton;
		UIEventListener.Get(middleLv_Button).onClick = Click_PackageButton;
		UIEventListener.Get(highLv_Button).onClick = Click_PackageButton;
		
		button_Effect = tran.transform.FindChild("Effect_Spr").gameObject;
		
		tran = this.transform.FindChild("Main").FindChild("Reward_Set");
		reward_Cell = new GameObject[10];
		rewardCell_Ctr = new GrowUpPackageRewardCell_Ctr[10];
		
		// Adds a fresh GrowUpPackageRewardCell_Ctr to each slot at runtime rather than reading one
		// from the prefab.
		for(int i = 0;i < 10;i++)
		{
			reward_Cell[i] = tran.FindChild ("Reward"+(i+1)).gameObject; 
			rewardCell_Ctr[i] = reward_Cell[i].AddComponent<GrowUpPackageRewardCell_Ctr>();
		}

		// Starting tier from level bands: 19 or below is Intro, 20–29 Begin, 30–39 Middle, 40–49
		// High; for example level 34 opens on Middle_Lv.
		if(UserDataManager.Ins.userData.player_level <= 19)
		{
			GrowUP_PackType = State.GROWUP_PACKAGE_TYPE.Intro_Lv;
		}
		else if(UserDataManager.Ins.userData.player_level >= 20 && UserDataManager.Ins.userData.player_level <= 29)
		{
			GrowUP_PackType = State.GROWUP_PACKAGE_TYPE.Begin_Lv;
		}
		else if(UserDataManager.Ins.userData.player_level >= 30 && UserDataManager.Ins.userData.player_level <= 39)
		{
			GrowUP_PackType = State.GROWUP_PACKAGE_TYPE.Middle_Lv;
		}
		else if(UserDataManager.Ins.userData.player_level >= 40 && UserDataManager.Ins.userData.player_level <= 49)
		{
			GrowUP_PackType = State.GROWUP_PACKAGE_TYPE.High_Lv;
		}
		
		// Single throws unless exactly one shop row carries each item id, so all four rows must
		// exist before this popup is built.
		intro_refShop = InitGameManager.Ins.data_ref_shop
			.Where (r => r.item_id == 784301).Single();
		begin_refShop = InitGameManager.Ins.data_ref_shop
			.Where (r => r.item_id == 784302).Single();
		middle_refShop = InitGameManager.Ins.data_ref_shop
			.Where (r => r.item_id == 784303).Single();
		high_refShop = InitGameManager.Ins.data_ref_shop
			.Where (r => r.item_id == 784304).Single();

		tran = this.transform.FindChild("Main").FindChild("Today_NotView");
		today_NotView = tran.gameObject;
		checkBox = tran.FindChild("CheckBox_Spr").gameObject;
		
		UIEventListener.Get(checkBox).onClick = Check_TodayNotView;
		
		checkSpr = tran.FindChild ("Check_Spr").gameObject;
		// The check mark starts hidden, so its visible state alone tracks whether the box is
		// ticked.
		checkSpr.SetActive(false);
		
		// Needs every widget, tier and shop row above in place, which is why it comes last in
		// Awake.
		Init_Popup();
	}
	
	/// <summary>
	/// Public, so callers can redraw after the tier or the purchase list changes; all four cases
	/// follow the same steps with tier-specific values.
	/// </summary>
	public void Init_Popup()
	{
		switch(GrowUP_PackType)
		{
		
		case State.GROWUP_PACKAGE_TYPE.Intro_Lv:

			// Marks the tier's toggle and moves the highlight sprite to that button's x at a fixed
			// y of 250.
			introLv_Button.GetComponent<UIToggle>().value = true;
			button_Effect.transform.localPosition = new Vector3(introLv_Button.transform.localPosition.x, 250f, 0f);
			
			// Reward bands use need_level, which is offset from the purchase bands: Intro takes
			// need_level up to 20, Begin 21–30, Middle 31–40, High 41–50, sorted ascending so cell
			// 0 gets the lowest level.
			reward_List = ShopDataManager.Ins.ref_GrowUpPackReward_List.Where (
					r => r.need_level <= 20).OrderBy (
					r => r.need_level).ToList ();

			string na = "package_banner_3";
			// The banner atlas comes from the asset bundle record numbered 14 and named "Banner".
			// The atlas name is the sprite name plus "Atlas", for example "package_banner_3Atlas".
			Model.bl_assetbundle ways = LoadAssetManager.Ins.assetInfoList.Where(
					n => n.assetbundle_no == 14).Where (
					r => r.assetbundle_name == "Banner").SingleOrDefault();
			UIAtlas atlas_na = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(ways, na + "Atlas");
			
			explain_Spr.atlas = atlas_na;
			explain_Spr.spriteName = na;
			
			// Check Buyed
			buyThisPackage = ShopDataManager.Ins.growUpPack_BuyList.Exists(r => r == 784301);
			
			// "N0" gives whole numbers with group separators, for example 33000 becomes "33,000"
			// under a comma-grouping culture.
			buyButton_Label.text = intro_refShop.won_amount.ToString("N0");
			
			// Disabling the collider makes the button ignore clicks, and the "_b" sprite shows
			// that state. For Intro it is off once bought or once level passes 19.
			if(buyThisPackage || UserDataManager.Ins.userData.player_level > 19)
			{
				buy_Button.collider.enabled = false;
				buy_Button.GetComponent<UISprite>().spriteName = "buy_btn_b";
			}
			else
			{
				buy_Button.collider.enabled = true;
				buy_Button.GetComponent<UISprite>().spriteName = "buy_btn";
			}

			explain_Label1.text = "· Rank.19 이하일때만 구매 가능합니다.";
			
			Init_RewardCells();
			
			break;
			
		case State.GROWUP_PACKAGE_TYPE.Begin_Lv:
			
			beginnerLv_Button.GetComponent<UIToggle>().value = true;
			button_Effect.transform.localPosition = new Vector3(beginnerLv_Button.transform.localPosition.x, 250f, 0f);

			reward_List = ShopDataManager.Ins.ref_GrowUpPackReward_List.Where (
				r => r.need_level >= 21 && r.need_level <= 30).OrderBy (
				r => r.need_level).ToList ();

			string nb = "package_banner_4";
			Model.bl_assetbundle waylist = LoadAssetManager.Ins.assetInfoList.Where(
				n => n.assetbundle_no == 14).Where (
				r => r.assetbundle_name == "Banner").SingleOrDefault();;
			UIAtlas atlas_nb = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(waylist, nb + "Atlas");
			
			explain_Spr.atlas = atlas_nb;
			explain_Spr.spriteName = nb;
			
			// Check Buyed
			buyThisPackage = ShopDataManager.Ins.growUpPack_BuyList.Exists(r => r == 784302);

			buyButton_Label.text = begin_refShop.won_amount.ToString("N0");
			
			// Enabled only when not yet bought and level is 20–29; for example level 25 passes
			// both bounds, while level 30 greys the button out.
			if(buyThisPackage || UserDataManager.Ins.userData.player_level < 20 || UserDataManager.Ins.userData.player_level > 29)
			{
				buy_Button.collider.enabled = false;
				buy_Button.GetComponent<UISprite>().spriteName = "buy_btn_b";
			}
			else
			{
				buy_Button.collider.enabled = true;
				buy_Button.GetComponent<UISprite>().spriteName = "buy_btn";
			}

			explain_Label1.text = "· Rank.20~29일때만 구매 가능합니다.";
			
			Init_RewardCells();
			
			break;
			
		case State.GROWUP_PACKAGE_TYPE.Middle_Lv:
			
			middleLv_Button.GetComponent<UIToggle>().value = true;
			button_Effect.transform.localPosition = new Vector3(middleLv_Button.transform.localPosition.x, 250f, 0f);
			
			
			reward_List = ShopDataManager.Ins.ref_GrowUpPackReward_List.Where (
				r => r.need_level >= 31 && r.need_level <= 40).OrderBy (
				r => r.need_level).ToList ();

			string nc = "package_banner_5";
			Model.bl_assetbundle wayz = LoadAssetManager.Ins.assetInfoList.Where(
				n => n.assetbundle_no == 14).Where (
				r => r.assetbundle_name == "Banner").SingleOrDefault();;
			UIAtlas atlas_nc = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(wayz, nc + "Atlas");
			
			explain_Spr.atlas = atlas_nc;
			explain_Spr.spriteName = nc;
			
			// Check Buyed
			buyThisPackage = ShopDataManager.Ins.growUpPack_BuyList.Exists(r => r == 784303);

			buyButton_Label.text = middle_refShop.won_amount.ToString("N0");
			
			// Same rule for the 30–39 band.
			if(buyThisPackage || UserDataManager.Ins.userData.player_level < 30 || UserDataManager.Ins.userData.player_level > 39)
			{
				buy_Button.collider.enabled = false;
				buy_Button.GetComponent<UISprite>().spriteName = "buy_btn_b";
			}
			else
			{
				buy_Button.collider.enabled = true;
				buy_Button.GetComponent<UISprite>().spriteName = "buy_btn";
			}

			explain_Label1.text = "· Rank.30~39일때만 구매 가능합니다.";
			
			Init_RewardCells();
			
			break;
			
		case State.GROWUP_PACKAGE_TYPE.High_Lv:
			
			highLv_Button.GetComponent<UIToggle>().value = true;
			button_Effect.transform.localPosition = new Vector3(highLv_Button.transform.localPosition.x, 250f, 0f);
			
			reward_List = ShopDataManager.Ins.ref_GrowUpPackReward_List.Where (
				r => r.need_level >= 41 && r.need_level <= 50).OrderBy (
				r => r.need_level).ToList ();

			string nd = "package_banner_6";
			Model.bl_assetbundle way = LoadAssetManager.Ins.assetInfoList.Where(
				n => n.assetbundle_no == 
				14).Where (
				r => r.assetbundle_name == "Banner").SingleOrDefault();;
			UIAtlas atlas_nd = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(way, nd + "Atlas");
			
			explain_Spr.atlas = atlas_nd;
			explain_Spr.spriteName = nd;
			
			// Check Buyed
			buyThisPackage = ShopDataManager.Ins.growUpPack_BuyList.Exists(r => r == 784304);

			buyButton_Label.text = high_refShop.won_amount.ToString("N0");
			
			// Same rule for the 40–49 band.
			if(buyThisPackage || UserDataManager.Ins.userData.player_level < 40 || UserDataManager.Ins.userData.player_level > 49)
			{
				buy_Button.collider.enabled = false;
				buy_Button.GetComponent<UISprite>().spriteName = "buy_btn_b";
			}
			else
			{
				buy_Button.collider.enabled = true;
				buy_Button.GetComponent<UISprite>().spriteName = "buy_btn";
			}

			explain_Label1.text = "· Rank.40~49일때만 구매 가능합니다.";
			
			Init_RewardCells();
			
			break;
		}
	}
	
	/// <summary>
	/// Expects reward_List to hold at least ten entries for the current band; fewer makes the
	/// indexer throw before all cells are filled.
	/// </summary>
	void Init_RewardCells()
	{
		for(int i = 0;i < 10;i++)
		{
			rewardCell_Ctr[i].Init_Cell(reward_List[i], buyThisPackage);
		}
	}
	
	/// <summary>
	/// Shows the "don't show today" row only when the caller opens this popup as the day's first
	/// showing.
	/// </summary>
	public void Set_ViewTodayFirst(bool OpenFirst)
	{
		today_NotView.SetActive(OpenFirst);
	}
	
	void Click_CloseButton(GameObject go)
	{
		// Disables the close button at once so a second tap cannot queue another close before
		// Destroy runs.
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		
		if(UserDataManager.Ins.userData.player_level >= 2)
		{
			// The flat package popup opens only when its stored day differs from today's day of
			// month and it has not been shown this session. The flag set below blocks a second
			// showing in the same session.
			if(PlayerPrefs.GetInt("FlatPackage_TodayView", 0) != System.DateTime.Now.Day && !ShopDataManager.Ins.view_flatPack)
			{
				GameObject package = Instantiate(PrefabManager.Ins.PF_FlatPackage_Popup) as GameObject;
				package.transform.parent = SceneManager.Ins.topPanel.transform;
				package.transform.localPosition = new Vector3(0f, 0f, 0f);
				package.transform.localScale = Vector3.one;
				package.AddComponent<FlatPackagePopup_Ctr>();
				package.GetComponent<FlatPackagePopup_Ctr>().Set_ViewTodayFirst(true);
				ShopDataManager.Ins.view_flatPack = true;
			}
		}
		
		// Destroying the popup removes it from the scene; any follow-up popup is parented to
		// topPanel and lives on.
		Destroy(this.gameObject);
	}
	
	void Click_RetractionExplainButton(GameObject go)
	{
		// Disabling and re-enabling happen in the same frame, so only the click effect coroutine
		// is started here.
		go.collider.enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		go.collider.enabled = true;
	}
	
	void Click_BuyButton(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		// The purchase runs as a coroutine, so the collider is re-enabled before the level check
		// and store call take place.
		StartCoroutine(Co_Click_BuyButton(go));
		go.collider.enabled = true;
	}
	
	IEnumerator Co_Click_BuyButton(GameObject go)
	{
		// Waits one frame before acting, which lets the click effect coroutine start first.
		yield return null;
		
		string productID = null;
		
		// Repeats the level band check against the current tier, because the greyed-out sprite
		// alone does not stop a call from reaching this point.
		if(GrowUP_PackType == State.GROWUP_PACKAGE_TYPE.Intro_Lv)
		{
			if(UserDataManager.Ins.userData.player_level > 19)
			{
				yield break;
			}
			
			productID = "growup_pack1_intro";
		}
		else if(GrowUP_PackType == State.GROWUP_PACKAGE_TYPE.Begin_Lv)
		{
			if(UserDataManager.Ins.userData.player_level < 20 || UserDataManager.Ins.userData.player_level > 29)
			{
				yield break;
			}
			
			productID = "growup_pack2_beginner";
		}
		else if(GrowUP_PackType == State.GROWUP_PACKAGE_TYPE.Middle_Lv)
		{
			if(UserDataManager.Ins.userData.player_level < 30 || UserDataManager.Ins.userData.player_level > 39)
			{
				yield break;
			}
			
			productID = "growup_pack3_middle";
		}
		else if(GrowUP_PackType == State.GROWUP_PACKAGE_TYPE.High_Lv)
		{
			if(UserDataManager.Ins.userData.player_level < 40 || UserDataManager.Ins.userData.player_level > 49)
			{
				yield break;
			}
			
			productID = "growup_pack4_high";
		}
		
		// Hands the tier's store product ID to GoogleInAppManager.
		GoogleInAppManager.Instance.GetProductDataFromGooglePlay(productID);
	}
	
	void Click_PackageButton(GameObject go)
	{
		// Blocks repeat taps on this tier button while the popup redraws, then re-enables it at
		// the end.
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		// Maps the button's GameObject name to a tier, so these cases must match the hierarchy
		// names looked up in Awake.
		switch(go.name)
		{
		case "IntroLv_Button":
			
			GrowUP_PackType = State.GROWUP_PACKAGE_TYPE.Intro_Lv;
			
			break;
			
		case "BeginnerLv_Button":
			
			GrowUP_PackType = State.GROWUP_PACKAGE_TYPE.Begin_Lv;
			
			break;
			
		case "MiddleLv_Button":
			
			GrowUP_PackType = State.GROWUP_PACKAGE_TYPE.Middle_Lv;
			
			break;
			
		case "HighLv_Button":
			
			GrowUP_PackType = State.GROWUP_PACKAGE_TYPE.High_Lv;
			
			break;
		}
		Init_Popup();
		
		go.collider.enabled = true;
	}
	
	void Check_TodayNotView(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		// Ticking stores today's day of month under "GrowUpPackage_TodayView", and unticking
		// stores 0. Another part of the game can then compare this value with the current day to
		// skip the popup.
		if(!checkSpr.activeSelf)
		{
			checkSpr.SetActive(true);
			PlayerPrefs.SetInt("GrowUpPackage_TodayView", System.DateTime.Now.Day);
		}
		else if(checkSpr.activeSelf)
		{
			checkSpr.SetActive(false);
			PlayerPrefs.SetInt("GrowUpPackage_TodayView", 0);
		}
	}
}
