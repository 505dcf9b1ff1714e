/*
 * Builds the shop screen. Awake looks up the UI under a sibling UIRoot and wires four tab buttons.
 * Start loads the background, music and top info bar, waits for two ShopDataManager fetches, then
 * opens the tab named by ShopDataManager.Ins.whatToBuy. Tab clicks set whatToBuy and the title
 * label, then run LoadShop with a server shop type (1 item, 2 luna, 3 lon, 4 package, 5 VIP).
 * LoadShop syncs the tab toggles through SetButtonState, which also records lastShopType, then
 * clears the grid and refills it from InitGameManager's shop table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

//상점 페이지 Monobehaviour
//상점의 각 버튼 및 아이템 리스트 구성
public class ShopSceneManager : MonoBehaviour
{
	Transform 					uiRoot;
	GameObject					gameObjectForShop;		//ScrollView전체담아놓은 UI
	GameObject				shopMenu;			
	GameObject					buttonItem;
	GameObject					buttonLuna;
	GameObject					buttonLon;
	GameObject					buttonVIP;
	UILabel						labelShopTitle;
	UIScrollView				shopScrollView;
	UIGrid						shopGrid;
	UISprite					spriteBG;
	GameObject PF_TopInfoShop;
	/// <summary>
	/// Holds the tab last synced by SetButtonState, and ClickVIP falls back to it when the VIP tab
	/// is refused. It starts empty, which SetButtonState treats like "item".
	/// </summary>
	private string lastShopType = "";
	
	void Awake()
	{
		// UIRoot is looked up as a sibling of this object, so the manager must sit beside it under
		// one parent. A missing path anywhere in Awake ends in a null reference here.
		uiRoot				= transform.parent.FindChild("UIRoot").gameObject.transform;
		spriteBG			= uiRoot.FindChild("AnchorTop").FindChild("spriteBG").GetComponent<UISprite>();
		
		//Find GameObject for ScrollView
		gameObjectForShop	= uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForShop").gameObject;

		shopMenu			= uiRoot.FindChild("AnchorBottom").FindChild("ShopMenu").gameObject;
		buttonItem			= shopMenu.transform.FindChild("buttonItem").gameObject;
		UIEventListener.Get (buttonItem).onClick			= this.ClickItem;
		buttonLuna			= shopMenu.transform.FindChild("buttonLuna").gameObject;
		UIEventListener.Get (buttonLuna).onClick			= this.ClickLuna;
		buttonLon			= shopMenu.transform.FindChild("buttonLon").gameObject;
		UIEventListener.Get (buttonLon).onClick			= this.ClickLon;
		buttonVIP			= shopMenu.transform.FindChild("buttonVIP").gameObject;
		UIEventListener.Get (buttonVIP).onClick			= this.ClickVIP;
		
		//Find ScrollView
		shopScrollView		= uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForShop").FindChild("Shop").GetComponent<UIScrollView>();
		shopGrid			= shopScrollView.gameObject.transform.FindChild("Grid").GetComponent<UIGrid>();
		
		//Set Label for Shop SubMenu
		labelShopTitle 		= gameObjectForShop.transform.FindChild("labelShopTitle").GetComponent<UILabel>();

		//Navigation Bar 및 StatusBar의 비활성화
		//(일시적인 조치,네비게이션바 활성화되는 중에 터치시버그)
		DisableSystemUI.DisableNavUI();
	}

	IEnumerator Start()
	{
		//날짜에 의해 변경되는 배경이미지 로드
		StartCoroutine(SceneManager.Ins.LoadSpriteBG(11, "Etc" , "main_bg",  spriteBG));

		StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.MAIN_BGM));
		
		// The top info bar is spawned under AnchorTopLeft at y 120 and is tweened to the origin at
		// the end of Start, which makes it slide in.
		PF_TopInfoShop = Instantiate(PrefabManager.Ins.PF_TopInfoShop) as GameObject;
		PF_TopInfoShop.transform.parent = uiRoot.FindChild("AnchorTopLeft").transform;
		PF_TopInfoShop.transform.localPosition = new Vector3(0,120,0);
		PF_TopInfoShop.transform.localScale = Vector3.one;
		
		PF_TopInfoShop.AddComponent<TopInfoShopCtr>();
		
		// Both fetches finish before the tab is chosen, so the first list is built only after
		// them.
		yield return StartCoroutine(ShopDataManager.Ins.GetBuyFirst());
		yield return StartCoroutine(ShopDataManager.Ins.GetVIPBuy());

		//테이블 이동에 따른 상점 타입별 표시
		switch(ShopDataManager.Ins.whatToBuy)
		{
		case "luna":
			StartCoroutine(LoadShop(2));
			labelShopTitle.text = "루나";
			break;
		case "lon":
			StartCoroutine(LoadShop(3));
			labelShopTitle.text = "론";
			break;
		// Any other value, including "vip" and "item", opens the item shop, so Start never opens
		// the VIP tab directly.
		default:
			StartCoroutine (LoadShop(1));
			labelShopTitle.text = "아이템";
			break;
		}

		//각 Anchor 디바이스 해상도 적용
		SceneManager.Ins.SetScaleScreenSize(uiRoot.FindChild("AnchorCenter").gameObject);
		SceneManager.Ins.SetScaleScreenSize(uiRoot.FindChild("AnchorTopLeft").gameObject);
		SceneManager.Ins.SetScaleScreenSize(uiRoot.FindChild("AnchorBottom").gameObject);

		SceneManager.Ins.CompleteToLoadScene();
		
		TweenPosition.Begin(PF_TopInfoShop, 0.15f, new Vector3(0f,0f,0f));
		TweenPosition.Begin(gameObjectForShop, 0.15f, new Vector3(0f,0f,0f));
	}
	
	void ClickItem(GameObject go)
	{
		// The button's collider is off while the handler runs and on again at its end. LoadShop is
		// only started here, so the list rebuild itself runs on later frames.
		go.GetComponent<BoxCollider>().enabled = false;	
		
		ShopDataManager.Ins.whatToBuy = "item";
		
		// The remaining-VIP marker on the top bar is turned on only by the VIP tab, so the other
		// tabs hide it.
		PF_TopInfoShop.transform.FindChild("spriteRemainVIP").gameObject.SetActive(false);
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		labelShopTitle.text = "아이템";
		
		StartCoroutine(LoadShop(1));
		
		go.GetComponent<BoxCollider>().enabled = true;				
	}
	
	public void ClickLuna(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;	
		
		ShopDataManager.Ins.whatToBuy = "luna";
		
		PF_TopInfoShop.transform.FindChild("spriteRemainVIP").gameObject.SetActive(false);
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		// Any open common popup is destroyed before the list switches.
		if(GameObject.Find("pfCommonPopup(Clone)") != null)
		{	
			Destroy(GameObject.Find("pfCommonPopup(Clone)").gameObject);
		}	
		
		labelShopTitle.text = "루나";
		
		StartCoroutine(LoadShop(2));
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	public void ClickLon(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;	
		
		ShopDataManager.Ins.whatToBuy = "lon";
		
		PF_TopInfoShop.transform.FindChild("spriteRemainVIP").gameObject.SetActive(false);
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		if(GameObject.Find("pfCommonPopup(Clone)") != null)
		{	
			Destroy(GameObject.Find("pfCommonPopup(Clone)").gameObject);
		}	
		
		labelShopTitle.text = "론";
		
		StartCoroutine(LoadShop(3));
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Opens shop type 4 but leaves whatToBuy unchanged, so SetButtonState highlights whichever tab
	/// whatToBuy already names.
	/// </summary>
	void ClickPackage(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;	
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));		
		
		labelShopTitle.text = "패키지";
		
		StartCoroutine(LoadShop(4));
		
		go.GetComponent<BoxCollider>().enabled = true;
	}

	void ClickVIP(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;

		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		// A user at VIP level 0 gets a notice instead of a list. whatToBuy returns to the last
		// synced tab and SetButtonState turns that tab's toggle back on. The grid is not reloaded.
		if(UserDataManager.Ins.userData.vip_level == 0)
		{
			string tempText = Message.Ins.SHOP_VIP_ZERO;
			PopUpManager.Instance.displayerPopup_ReadyToTouch(tempText, null);
			ShopDataManager.Ins.whatToBuy = lastShopType;
			SetButtonState();
		}
		else
		{
			ShopDataManager.Ins.whatToBuy = "vip";

			PF_TopInfoShop.transform.FindChild("spriteRemainVIP").gameObject.SetActive(true);

			labelShopTitle.text = "VIP";
		
			StartCoroutine(LoadShop(5));
		}
		
		go.GetComponent<BoxCollider>().enabled = true;	
	}

	/// <summary>
	/// Turns on the toggle that matches whatToBuy, with "item" and any unknown value mapping to
	/// buttonItem. It then stores whatToBuy as lastShopType.
	/// </summary>
	private void SetButtonState()
	{
		switch(ShopDataManager.Ins.whatToBuy)
		{
		case "luna":
			buttonLuna.GetComponent<UIToggle>().value = true;
			break;
		case "lon":
			buttonLon.GetComponent<UIToggle>().value = true;
			break;
		case "vip":
			buttonVIP.GetComponent<UIToggle>().value = true;
			break;
		default:
			buttonItem.GetComponent<UIToggle>().value = true;
			break;
		}
		
		lastShopType = ShopDataManager.Ins.whatToBuy;
	}

	/// <summary>
	/// Rebuilds the shop grid for one server shop type. It syncs the tabs, clears the grid, resets
	/// the scroll, waits one frame, adds one PF_ShopItem with a ShopItemCtr per matching shop row,
	/// then lays the grid out.
	/// </summary>
	public IEnumerator LoadShop(int shopType)	//shopType 1~5는 서버 상점타입
	{
		SetButtonState();
		
		// The loop ends because NGUITools.Destroy detaches the child at once. Unity's Destroy
		// alone would wait until the end of the frame, so childCount would not drop.
		while(shopGrid.transform.childCount > 0)
		{
			NGUITools.Destroy(shopGrid.transform.GetChild(0).gameObject);
		}

		// Position x -340 and clip offset x +340 are a pair that puts the view at the grid's
		// start, so change them together.
		shopScrollView.transform.localPosition = new Vector3 (-340f,-17f,0f);
		shopScrollView.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(340f,0);

		int _shopType = shopType;
		
		yield return null;
		
		for(int i = 0 ; i < InitGameManager.Ins.data_ref_shop.Count; i++)
		{
			// The VIP tab lists only type-5 rows whose vip_type equals the user's current VIP
			// level.
			if(_shopType == 5)	//VIP 탭
			{
				if( InitGameManager.Ins.data_ref_shop[i].shop_type == _shopType && InitGameManager.Ins.data_ref_shop[i].vip_type == UserDataManager.Ins.userData.vip_level) 	//VIP 등급별
				{
					GameObject PF_ShopItem = NGUITools.AddChild(shopGrid.gameObject, PrefabManager.Ins.PF_ShopItem);
					PF_ShopItem.transform.localPosition = Vector3.zero;
					PF_ShopItem.transform.localScale = Vector3.one;
					PF_ShopItem.AddComponent<ShopItemCtr>().refShop = InitGameManager.Ins.data_ref_shop[i];				
				}
			}
			else if(InitGameManager.Ins.data_ref_shop[i].shop_type == _shopType)	
			{
				//인벤확장 구매가능 횟수 처리
				if(InitGameManager.Ins.data_ref_shop[i].image_id.Equals(760003) )	//카드 인벤토리 확장 구매가능 횟수
				{
					// Expansion rows appear only when cardDeck_count equals the user's current
					// maxCardCnt. For example, with maxCardCnt 40, only the row whose
					// cardDeck_count is 40 is listed.
					if(InitGameManager.Ins.data_ref_shop[i].cardDeck_count == UserDataManager.Ins.userData.maxCardCnt)
					{
						GameObject PF_ShopItem = NGUITools.AddChild(shopGrid.gameObject, PrefabManager.Ins.PF_ShopItem);
						PF_ShopItem.transform.localPosition = Vector3.zero;
						PF_ShopItem.transform.localScale = Vector3.one;
						PF_ShopItem.AddComponent<ShopItemCtr>().refShop = InitGameManager.Ins.data_ref_shop[i];
					}
				}
				else if(InitGameManager.Ins.data_ref_shop[i].image_id.Equals(760029))	//장비 인벤토리 확장 구매가능 횟수
				{
					// Same rule for equipment expansion rows, compared with equInvenCnt.
					if(InitGameManager.Ins.data_ref_shop[i].cardDeck_count == UserDataManager.Ins.userData.equInvenCnt)
					{
						GameObject PF_ShopItem = NGUITools.AddChild(shopGrid.gameObject, PrefabManager.Ins.PF_ShopItem);
						PF_ShopItem.transform.localPosition = Vector3.zero;
						PF_ShopItem.transform.localScale = Vector3.one;
						PF_ShopItem.AddComponent<ShopItemCtr>().refShop = InitGameManager.Ins.data_ref_shop[i];
					}
				}
				else
				{
					GameObject PF_ShopItem = NGUITools.AddChild(shopGrid.gameObject, PrefabManager.Ins.PF_ShopItem);
					PF_ShopItem.transform.localPosition = Vector3.zero;
					PF_ShopItem.transform.localScale = Vector3.one;
					PF_ShopItem.AddComponent<ShopItemCtr>().refShop = InitGameManager.Ins.data_ref_shop[i];				
				}
			}
		}
		
		// Lays out all newly added children in grid order once they are in place.
		shopGrid.Reposition();
	}
}
