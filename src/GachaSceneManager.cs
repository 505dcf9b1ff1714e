/*
 * Builds and runs an NGUI gacha screen. Awake finds scene objects under the sibling "UIRoot" by
 * fixed child paths and wires the tab buttons. The Start coroutine loads data and prefabs in
 * order, fills the banner, side-menu, summon and MC grids, and then opens the tab named by
 * GachaDataManager.whatIsGacha. Each tab switch tweens the other panels off-screen, waits 0.2
 * seconds, then tweens its own panels in, with the clicked button's collider disabled in between.
 * A coroutine that restarts itself cycles the three main banners, with autoScrollIndex as its
 * shared state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GachaSceneManager : MonoBehaviour
{
	// GameObject들 GetComponetn
	GameObject uiRoot;
	GameObject gameObjectForMainBanner;
	GameObject gameObjectForSideMenu;
	GameObject gameObjectForSummonGachaSideMenu;
	UIScrollView summonGachaSideMenuScrollView;
	UIGrid gameObjectForSummonGacharSideMenuGrid;
	GameObject gameObjectForAttributeBanner;
	GameObject gameObjectForSideFestivalMenu;
	GameObject gameObjectForMCCard;
	GameObject gameObjectForMCItem;
	GameObject gameObjectForSummonLegend;
	GameObject gameObjectForSummonHero;
	GameObject gameObjectForMemory;

	GameObject mainBanner;
	GameObject sideMenu;
	UISprite spriteAttributeBanner;
	GameObject sideFestivalMenu;
	GameObject MCBanner;
	GameObject sideMCMenu;
	GameObject mileage;
	GameObject fever;

	GameObject buttonGacha;
	GameObject buttonFestival;
	GameObject buttonSummonGacha;
	GameObject buttonMC;

	GameObject bannerOrder;
	GameObject bannerOrderEnable1;
	GameObject bannerOrderEnable2;
	GameObject bannerOrderEnable3;
	UISprite spriteBG;

	/// <summary>
	/// Target sprite for LoadBannerSprite when the id is below 4. LoadMainBanner reassigns it
	/// before each call, so each banner's sprite is whichever object this points to when that call
	/// runs.
	/// </summary>
	UISprite bannerSprite;
	UIScrollView mainBannerScrollView;
	UIGrid mainBannerGrid;
	UIGrid sideMenuGrid;
	UIGrid sideFestivalMenuGrid;
	UIGrid mcCardGrid;
	UIGrid mcItemGrid;
	/// <summary>
	/// Index of the main banner currently shown, normally 0 to 2. AutoScrollTimer advances it and
	/// wraps it back to 0 after 2. Its int default of 0 matches the first order indicator that
	/// Start enables.
	/// </summary>
	public int autoScrollIndex;
	TopInfoGachaCtr _topInfoGachaCtr;
	GameObject help_Button;

	//MC
	UILabel labelMCShopTime;

	/// <summary>
	/// Hidden in Awake. Start then hands it to FriendDataManager, which receives the object to act
	/// on.
	/// </summary>
	GameObject goDemocardInfo;

	void Awake ()
	{
		// Every lookup below assumes this exact hierarchy. FindChild returns null for a missing
		// name, so a renamed child makes the following .gameObject or GetComponent call throw in
		// Awake.
		uiRoot = transform.parent.FindChild ("UIRoot").gameObject;

		gameObjectForMainBanner = uiRoot.transform.FindChild ("AnchorCenter").FindChild ("GameObjectForMainBanner").gameObject;
		mainBanner = gameObjectForMainBanner.transform.FindChild ("MainBanner").gameObject;

		gameObjectForSideMenu = uiRoot.transform.FindChild ("AnchorCenter").FindChild ("GameObjectForSideMenu").gameObject;
		sideMenu = gameObjectForSideMenu.transform.FindChild ("SideMenu").gameObject;

		gameObjectForSummonGachaSideMenu = uiRoot.transform.FindChild ("AnchorCenter").FindChild ("GameObjectForSummonGachaSideMenu").gameObject;
		summonGachaSideMenuScrollView = gameObjectForSummonGachaSideMenu.transform.FindChild ("SideMenu").GetComponent<UIScrollView> ();
		gameObjectForSummonGacharSideMenuGrid = gameObjectForSummonGachaSideMenu.transform.FindChild("SideMenu").FindChild("Grid").GetComponent<UIGrid>();

		spriteBG = uiRoot.transform.FindChild ("AnchorTop").FindChild ("spriteBG").GetComponent<UISprite> ();

		bannerOrder = uiRoot.transform.FindChild ("AnchorCenter").FindChild ("BannerOrder").gameObject;
		bannerOrderEnable1 = bannerOrder.transform.FindChild ("BannerOrder1").FindChild ("enable").gameObject;
		bannerOrderEnable2 = bannerOrder.transform.FindChild ("BannerOrder2").FindChild ("enable").gameObject;
		bannerOrderEnable3 = bannerOrder.transform.FindChild ("BannerOrder3").FindChild ("enable").gameObject;

		mainBannerScrollView = mainBanner.GetComponent<UIScrollView> ();
		mainBannerGrid = mainBanner.transform.FindChild ("Grid").GetComponent<UIGrid> ();
		sideMenuGrid = sideMenu.transform.FindChild ("Grid").GetComponent<UIGrid> ();

		buttonGacha = uiRoot.transform.FindChild ("AnchorTopLeft").FindChild ("GachaType").FindChild ("buttonGacha").gameObject;
		buttonFestival = uiRoot.transform.FindChild ("AnchorTopLeft").FindChild ("GachaType").FindChild ("buttonFestival").gameObject;
		buttonSummonGacha = uiRoot.transform.FindChild ("AnchorTopLeft").FindChild ("GachaType").FindChild ("buttonSummon").gameObject;
		buttonMC = uiRoot.transform.FindChild ("AnchorTopLeft").FindChild ("GachaType").FindChild ("buttonMC").gameObject;

		gameObjectForMemory = uiRoot.transform.FindChild ("AnchorCenter").FindChild ("GameObejctForSummonGacha").FindChild ("Memory").gameObject;
		gameObjectForSummonHero = uiRoot.transform.FindChild ("AnchorCenter").FindChild ("GameObejctForSummonGacha").FindChild ("Normal_Hero").gameObject;
		gameObjectForSummonLegend = uiRoot.transform.FindChild ("AnchorCenter").FindChild ("GameObejctForSummonGacha").FindChild ("Normal_Legend").gameObject;

		// The tab handlers are attached here. The coroutines they start also use mileage and
		// fever, which are assigned only partway through Start.
		UIEventListener.Get (buttonGacha).onClick = ClickGacha;
		UIEventListener.Get (buttonFestival).onClick = ClickFestival;
		UIEventListener.Get (buttonSummonGacha).onClick = ClickSummongacha;
		UIEventListener.Get (buttonMC).onClick = ClickMC;

		gameObjectForAttributeBanner = uiRoot.transform.FindChild ("AnchorCenter").FindChild ("GameObjectForPropertyBanner").gameObject;
		spriteAttributeBanner = gameObjectForAttributeBanner.transform.FindChild ("PropertyBanner").FindChild ("attribute_banner").GetComponent<UISprite> ();
		goDemocardInfo = spriteAttributeBanner.transform.FindChild ("DemocardInfoLabel").gameObject;

		gameObjectForSideFestivalMenu = uiRoot.transform.FindChild ("AnchorCenter").FindChild ("GameObjectForSidePropertyMenu").gameObject;
		sideFestivalMenu = gameObjectForSideFestivalMenu.transform.FindChild ("SidePropertyMenu").gameObject;
		sideFestivalMenuGrid = sideFestivalMenu.transform.FindChild ("Grid").GetComponent<UIGrid> ();

		gameObjectForMCCard = uiRoot.transform.FindChild ("AnchorCenter").FindChild ("GameObjectForMCCard").gameObject;
		mcCardGrid = gameObjectForMCCard.transform.FindChild ("MCCard").FindChild ("Grid").GetComponent<UIGrid> ();

		gameObjectForMCItem = uiRoot.transform.FindChild ("AnchorCenter").FindChild ("GameObjectForMCItem").gameObject;
		mcItemGrid = gameObjectForMCItem.transform.FindChild ("MCItem").FindChild ("Grid").GetComponent<UIGrid> ();

		// Reaches the help button through transform.parent again rather than through uiRoot. It
		// resolves to the same UIRoot child.
		help_Button = transform.parent.FindChild("UIRoot").FindChild("AnchorCenter").FindChild("GameObjectForSummonGachaSideMenu").FindChild("buttonCommonHelp").gameObject;
		UIEventListener.Get(help_Button).onClick = Click_HelpButton;

		labelMCShopTime = gameObjectForMCItem.transform.FindChild ("spriteBuyTime").FindChild ("labelTime").GetComponent<UILabel> ();

		// The demo card label starts hidden; only Start's call to FriendDataManager can change it
		// afterwards.
		goDemocardInfo.SetActive (false);


		DisableSystemUI.DisableNavUI ();
	}

	IEnumerator Start ()
	{
		// Started without waiting, so prefab loading runs alongside the steps below.
		StartCoroutine (PrefabManager.Ins.LoadGachaScenePrefab ());

		FriendDataManager.Ins.GetDemocardActiveInfo (goDemocardInfo);

		StartCoroutine (SceneManager.Ins.LoadSpriteBG (11, "Etc", "main_bg", spriteBG));

		// An id of 4 takes the attribute-banner branch of LoadBannerSprite, so the
		// still-unassigned bannerSprite is not touched here. The work runs at once, because that
		// coroutine yields only at its end.
		StartCoroutine (LoadBannerSprite (4));

		// The summon panels below are created only after this init data has finished loading.
		yield return StartCoroutine (SummongachaDataManager.Ins.GetsummonGachaInitData ());

		// Each panel controller is added to its scene object and also stored on
		// SummongachaDataManager, so other code can reach it through that singleton.
		SummongachaDataManager.Ins.summongachaLegendPanelCtr = gameObjectForSummonLegend.AddComponent<SummongachaNomalPanelCtr> ();
		SummongachaDataManager.Ins.summongachaLegendPanelCtr.InitPanel (SUMMONGACHA_TYPE.LEGEND);

		SummongachaDataManager.Ins.summongachaHeroPanelCtr = gameObjectForSummonHero.AddComponent<SummongachaNomalPanelCtr> ();
		SummongachaDataManager.Ins.summongachaHeroPanelCtr.InitPanel (SUMMONGACHA_TYPE.HERO);

		SummongachaDataManager.Ins.summongachaMemoryPanelCtr = gameObjectForMemory.AddComponent<SummongachaMemoryPanelCtr> ();
		SummongachaDataManager.Ins.summongachaMemoryPanelCtr.InitPanel ();



		yield return StartCoroutine (UserDataManager.Ins.CoGetPlayerCardHistory ());

		// The top info bar is placed 120 units above its anchor. The TweenPosition to the origin
		// near the end of Start slides it into view.
		GameObject PF_TopInfoGacha = Instantiate (PrefabManager.Ins.PF_TopInfoGacha) as GameObject;
		PF_TopInfoGacha.transform.parent = uiRoot.transform.FindChild ("AnchorTopLeft").transform;
		PF_TopInfoGacha.transform.localPosition = new Vector3 (0, 120, 0);
		PF_TopInfoGacha.transform.localScale = Vector3.one;
		_topInfoGachaCtr = PF_TopInfoGacha.AddComponent<TopInfoGachaCtr> ();

		// mileage and fever are assigned only here. The tab coroutines toggle them, so those
		// coroutines depend on Start having reached this point.
		mileage = PF_TopInfoGacha.transform.FindChild ("Mileage").gameObject;
		fever = PF_TopInfoGacha.transform.FindChild ("Fever").gameObject;
		UIEventListener.Get (mileage).onClick = ToolTipManager.Ins.ClickMileageHelp;
		UIEventListener.Get (fever).onClick = ToolTipManager.Ins.ClickFeverHelp;

		bannerOrderEnable1.SetActive (true);
		bannerOrderEnable2.SetActive (false);
		bannerOrderEnable3.SetActive (false);

		// LoadGachaButton reads _topInfoGachaCtr.getBackButton, so it must run after the
		// controller is added above. The three loaders run one after another.
		yield return StartCoroutine (LoadMainBanner ());
		yield return StartCoroutine (LoadGachaButton ());
		yield return StartCoroutine (LoadMC ());

		// An unrecognized or empty value falls through to the general gacha tab, the same as
		// "generalGacha". The toggle is set first so the button's visual state matches the opened
		// tab.
		switch (GachaDataManager.Ins.whatIsGacha) {
		case "generalGacha":
			buttonGacha.GetComponent<UIToggle> ().value = true;
			StartCoroutine (CoClickGacha (buttonGacha));
			break;
		case "mc":
			buttonMC.GetComponent<UIToggle> ().value = true;
			StartCoroutine (CoClickMC (buttonMC));
			break;
		case "festival":
			buttonFestival.GetComponent<UIToggle> ().value = true;
			StartCoroutine (CoClickFestival (buttonFestival));
			break;
		default:
			buttonGacha.GetComponent<UIToggle> ().value = true;
			StartCoroutine (CoClickGacha (buttonGacha));
			break;
		}

		labelMCShopTime.text = "5월 4일";
		TweenPosition.Begin(PF_TopInfoGacha,0.2f,new Vector3(0,0,0));
		SceneManager.Ins.SetScaleScreenSize (uiRoot.transform.FindChild ("AnchorCenter").gameObject);
		SceneManager.Ins.SetScaleScreenSize (uiRoot.transform.FindChild ("AnchorTopLeft").gameObject);

		// The scene is reported as loaded only after the station check completes. Banner
		// auto-scroll starts last.
		yield return StartCoroutine (StationDataManager.Ins.CheckStation ());
		SceneManager.Ins.CompleteToLoadScene ();

		AutoScrollBanner ();
	}

	/// <summary>
	/// Each call starts a fresh AutoScrollTimer, which calls this again when it ends, so cycling
	/// continues for the lifetime of this component.
	/// </summary>
	void AutoScrollBanner ()
	{
		StartCoroutine (AutoScrollTimer ());
	}

	/// <summary>
	/// After a 5-second pause, the banner strip slides one banner width of 712 units, 8 units per
	/// frame. The panel moves left while its clipOffset moves right by the same amount, which keeps
	/// the clip window over the next banner. For index 1, the position goes from -712 to -1416 over
	/// 89 frames, then indicator 3 is lit. The loop exits with tempTime at 712 but last applies
	/// 704, so the strip stops 8 units short of the full width.
	/// </summary>
	IEnumerator AutoScrollTimer ()
	{
		yield return new WaitForSeconds (5);
		float tempTime = 0;

		// Any index other than 2 slides. Only 0 and 1 update the order indicators, so values above
		// 2 or below 0 keep sliding and growing with no indicator change.
		if (autoScrollIndex != 2) {
			while (tempTime < 712) {
				mainBanner.transform.localPosition = new Vector3 (-tempTime - 712 * autoScrollIndex, 0, 0);
				mainBanner.GetComponent<UIPanel> ().clipOffset = new Vector2 (tempTime + 712 * autoScrollIndex, 0);
				tempTime += 8;

				yield return null;
			}
			if (autoScrollIndex == 0) {
				bannerOrderEnable1.SetActive (false);
				bannerOrderEnable2.SetActive (true);
				bannerOrderEnable3.SetActive (false);
			} else if (autoScrollIndex == 1) {
				bannerOrderEnable1.SetActive (false);
				bannerOrderEnable2.SetActive (false);
				bannerOrderEnable3.SetActive (true);
			} 
		} else if (autoScrollIndex == 2) {
			mainBanner.transform.localPosition = new Vector3 (0, 0, 0);
			mainBanner.GetComponent<UIPanel> ().clipOffset = new Vector2 (-5, 0);
			bannerOrderEnable1.SetActive (true);
			bannerOrderEnable2.SetActive (false);
			bannerOrderEnable3.SetActive (false);
			autoScrollIndex = -1;
		}
		autoScrollIndex++;
		AutoScrollBanner ();
	}

	IEnumerator LoadMainBanner ()
	{
		// Three banners are added. The ids passed are 1 to 3, all below 4, so each call writes
		// into the bannerSprite just taken from the new banner.
		for (int i = 0; i < 3; i++) {
			GameObject PF_MainBanner = NGUITools.AddChild (mainBannerGrid.gameObject, PrefabManager.Ins.PF_MainBanner);
			PF_MainBanner.transform.localPosition = Vector3.zero;
			PF_MainBanner.transform.localScale = Vector3.one;
			PF_MainBanner.AddComponent<GachaBannerCtr> ();

			bannerSprite = PF_MainBanner.transform.FindChild ("Sprite").GetComponent<UISprite> ();

			yield return StartCoroutine (LoadBannerSprite (i + 1));
		}

		// The layout runs once, after all three banners exist.
		mainBannerGrid.Reposition ();
	}

	IEnumerator LoadGachaButton ()
	{
		yield return null;

		// Rows with gacha_type 4, 5 or 6 are skipped, and the rest are ordered by gacha_id.
		// Property 0 with type 3 goes to the festival grid. Property 0 with type 1 or 2 goes to
		// the main side menu. Any other row gets no parent, sits at the scene origin, and still
		// receives a SideMenuCtr.
		foreach (Model.ref_gacha temp in InitGameManager.Ins.data_ref_gacha.Where(r=>r.gacha_type != 4 && r.gacha_type !=5 && r.gacha_type != 6).OrderBy(r=>r.gacha_id)) {
			GameObject PF_SideMenu = Instantiate (PrefabManager.Ins.PF_SideMenu) as GameObject;
			//0은 일반가챠, 1은 속성가챠
			if (temp.gacha_property == 0 && temp.gacha_type == 3) {
				PF_SideMenu.transform.parent = sideFestivalMenuGrid.gameObject.transform;
			} else if (temp.gacha_property == 0) {
				if (temp.gacha_type == 2 || temp.gacha_type == 1) {
					PF_SideMenu.transform.parent = sideMenuGrid.gameObject.transform;
				}
			}
			PF_SideMenu.transform.localPosition = Vector3.zero;
			PF_SideMenu.transform.localScale = Vector3.one;

			SideMenuCtr sideMenuCtr = PF_SideMenu.AddComponent<SideMenuCtr> ();
			sideMenuCtr.refGacha = temp;

			// Every side menu shares the back button exposed by the top info bar created in Start.
			sideMenuCtr.goGachaBackButton = _topInfoGachaCtr.getBackButton;
		}
		sideMenuGrid.Reposition ();
		sideFestivalMenuGrid.Reposition ();

		// Adds one summon side menu for each of SUMMONGACHA_TYPE values 0, 1 and 2, passing this
		// manager along.
		for(int i = 0 ; i < 3 ; i ++)
		{
			GameObject goSummongachaSidemenu = NGUITools.AddChild (gameObjectForSummonGacharSideMenuGrid.gameObject, PrefabManager.Ins.PF_SideMenu_Summon);
			goSummongachaSidemenu.transform.localPosition = Vector3.zero;
			goSummongachaSidemenu.transform.localScale = Vector3.one;
			goSummongachaSidemenu.AddComponent<SummongachaSideMenu> ().InitSideMemu ((SUMMONGACHA_TYPE)i,this);
		}
		// repositionNow lays the grid out on its next update rather than immediately. onReposition
		// then resets the scroll view once that layout is done.
		gameObjectForSummonGacharSideMenuGrid.repositionNow = true;
		gameObjectForSummonGacharSideMenuGrid.onReposition = summonGachaSideMenuScrollView.ResetPosition;
	}

	IEnumerator LoadMC ()
	{
		yield return null;

		// mc_type 1 goes to the card grid and 2 to the item grid; other types are ignored.
		for (int i = 0; i < InitGameManager.Ins.data_ref_mc.Count; i++) {
			if (InitGameManager.Ins.data_ref_mc [i].mc_type == 1) {
				GameObject PF_MC_Card = NGUITools.AddChild (mcCardGrid.gameObject, PrefabManager.Ins.PF_MC_Card);
				PF_MC_Card.transform.localPosition = Vector3.zero;
				PF_MC_Card.transform.localScale = Vector3.one;

				PF_MC_Card.AddComponent<MCCardCtr> ().refMC = InitGameManager.Ins.data_ref_mc [i];
			} else if (InitGameManager.Ins.data_ref_mc [i].mc_type == 2) {
				GameObject PF_MC_Item = NGUITools.AddChild (mcItemGrid.gameObject, PrefabManager.Ins.PF_MC_Item);
				PF_MC_Item.transform.localPosition = Vector3.zero;
				PF_MC_Item.transform.localScale = Vector3.one;

				PF_MC_Item.AddComponent<MCItemCtr> ().refMC = InitGameManager.Ins.data_ref_mc [i];
			}
		}
		mcCardGrid.Reposition ();
		mcItemGrid.Reposition ();
	}

	/// <summary>
	/// Shows one summon panel at x = -150 and parks the other two at fixed off-screen spots: -1800
	/// for legend, -2700 for hero and -3600 for memory. The two methods below use the same
	/// positions.
	/// </summary>
	public void ClickSideMenuSummongachaLegend()
	{
		TweenPosition.Begin (gameObjectForSummonLegend,0.2f,new Vector3(-150f,0,0));
		TweenPosition.Begin (gameObjectForSummonHero,0.2f,new Vector3(-2700f,0,0));
		TweenPosition.Begin (gameObjectForMemory,0.2f,new Vector3(-3600f,0,0));
	}
	public void ClickSideMenuSummongachaHero()
	{
		TweenPosition.Begin (gameObjectForSummonLegend,0.2f,new Vector3(-1800f,0,0));
		TweenPosition.Begin (gameObjectForSummonHero, 0.2f, new Vector3 (-150f, 0, 0));
		TweenPosition.Begin (gameObjectForMemory,0.2f,new Vector3(-3600f,0,0));
	}

	public void ClickSideMenuSummongachaMemory()
	{
		TweenPosition.Begin (gameObjectForSummonLegend,0.2f,new Vector3(-1800f,0,0));
		TweenPosition.Begin (gameObjectForSummonHero, 0.2f, new Vector3 (-2700f, 0, 0));
		TweenPosition.Begin (gameObjectForMemory, 0.2f, new Vector3 (-150f, 0, 0));
	}

	void ClickSummongacha(GameObject goButton)
	{
		// Uses the legacy collider property, while the other tab handlers use
		// GetComponent<BoxCollider>.
		goButton.collider.enabled = false;
		StartCoroutine (EffectManager.Ins.ClickButton (goButton));
		StartCoroutine (CoClickSummongacha (goButton));
	}

	/// <summary>
	/// Hides mileage and fever and tweens every non-summon panel to its off-screen spot. After the
	/// 0.2-second tween it brings in the legend panel and the summon side menu, then re-enables the
	/// button.
	/// </summary>
	IEnumerator CoClickSummongacha(GameObject goButton)
	{
		mileage.SetActive(false);
		fever.SetActive(false);
		TweenPosition.Begin (gameObjectForMainBanner, 0.2f, new Vector3 (-900, -50, 0));
		TweenPosition.Begin (gameObjectForSideMenu, 0.2f, new Vector3 (700, -55, 0));
		TweenPosition.Begin (bannerOrder, 0.2f, new Vector3 (-625,-240,0));
		TweenPosition.Begin (gameObjectForAttributeBanner, 0.2f, new Vector3 (-900,-50,0));
		TweenPosition.Begin (gameObjectForSideFestivalMenu, 0.2f, new Vector3 (700,-55,0));
		TweenPosition.Begin (gameObjectForMCCard, 0.2f, new Vector3 (-800, -63, 0));
		TweenPosition.Begin (gameObjectForMCItem, 0.2f, new Vector3 (750, -63, 0));

		yield return new WaitForSeconds (0.2f);

		TweenPosition.Begin (gameObjectForSummonLegend, 0.2f, new Vector3 (-150f, 0, 0));

		TweenPosition.Begin (gameObjectForSummonGachaSideMenu, 0.2f, new Vector3 (355f, -0, 0));

		goButton.collider.enabled = true;
	}

	/// <summary>
	/// Parks all three summon panels and the summon side menu. Every non-summon tab calls this
	/// before showing its own panels.
	/// </summary>
	void OutSummongachaPanel()
	{
		TweenPosition.Begin (gameObjectForMemory, 0.2f, new Vector3 (-3600f, 0, 0));
		TweenPosition.Begin (gameObjectForSummonLegend, 0.2f, new Vector3 (-1800f, 0, 0));
		TweenPosition.Begin (gameObjectForSummonHero, 0.2f, new Vector3 (-2700f, 0, 0));
		TweenPosition.Begin (gameObjectForSummonGachaSideMenu, 0.2f, new Vector3 (700f, 0, 0));
	}

	void ClickGacha (GameObject go)
	{
       	go.GetComponent<BoxCollider> ().enabled = false;
		StartCoroutine (EffectManager.Ins.ClickButton (go));
		StartCoroutine (CoClickGacha (go));
	}

	/// <summary>
	/// Snaps the main banner scroll back to its start before the slide-in. autoScrollIndex is left
	/// unchanged, so the next auto-scroll step starts from its current value.
	/// </summary>
	IEnumerator CoClickGacha (GameObject go)
	{
		mainBannerScrollView.transform.localPosition = new Vector3 (0, 0, 0);
		mainBannerScrollView.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2 (0, 0);
		mileage.SetActive(true);
		fever.SetActive(true);

		OutSummongachaPanel ();
		TweenPosition.Begin (gameObjectForAttributeBanner, 0.2f, new Vector3 (-900, -50, 0));
		TweenPosition.Begin (gameObjectForSideFestivalMenu, 0.2f, new Vector3 (700, -55, 0));
		TweenPosition.Begin (gameObjectForMCCard, 0.2f, new Vector3 (-800, -63, 0));
		TweenPosition.Begin (gameObjectForMCItem, 0.2f, new Vector3 (750, -63, 0));
		yield return new WaitForSeconds (0.2f);
		TweenPosition.Begin (gameObjectForMainBanner, 0.2f, new Vector3 (-150, -50, 0));
		TweenPosition.Begin (gameObjectForSideMenu, 0.2f, new Vector3 (355, -55, 0));
		TweenPosition.Begin (bannerOrder, 0.2f, new Vector3 (120,-240,0));
		go.GetComponent<BoxCollider> ().enabled = true;
	}

	void ClickFestival (GameObject go)
	{
        go.GetComponent<BoxCollider> ().enabled = false;
		StartCoroutine (EffectManager.Ins.ClickButton (go));
		StartCoroutine (CoClickFestival (go));
	}

	/// <summary>
	/// Keeps mileage and fever visible. After the tweens out, it brings in the attribute banner and
	/// the festival side menu.
	/// </summary>
	IEnumerator CoClickFestival (GameObject go)
	{
		mileage.SetActive(true);
		fever.SetActive(true);

		OutSummongachaPanel ();
		TweenPosition.Begin (gameObjectForMainBanner, 0.2f, new Vector3 (-900, -50, 0));
		TweenPosition.Begin (gameObjectForSideMenu, 0.2f, new Vector3 (700, -55, 0));
		TweenPosition.Begin (bannerOrder, 0.2f, new Vector3 (-625,-240,0));
		TweenPosition.Begin (gameObjectForMCCard, 0.2f, new Vector3 (-800, -63, 0));
		TweenPosition.Begin (gameObjectForMCItem, 0.2f, new Vector3 (750, -63, 0));
		yield return new WaitForSeconds (0.2f);
		TweenPosition.Begin (gameObjectForAttributeBanner, 0.2f, new Vector3 (-150, -50, 0));
		TweenPosition.Begin (gameObjectForSideFestivalMenu, 0.2f, new Vector3 (355, -55, 0));
        go.GetComponent<BoxCollider> ().enabled = true;
	}

	void ClickMC (GameObject go)
	{
        go.GetComponent<BoxCollider> ().enabled = false;
		StartCoroutine (EffectManager.Ins.ClickButton (go));
		StartCoroutine (CoClickMC (go));
	}

	/// <summary>
	/// Hides mileage and fever. After the 0.2-second wait it slides the MC card and item panels in
	/// from opposite sides.
	/// </summary>
	IEnumerator CoClickMC (GameObject go)
	{
		mileage.SetActive(false);
		fever.SetActive(false);

		OutSummongachaPanel ();
		TweenPosition.Begin (gameObjectForMainBanner, 0.2f, new Vector3 (-900, -50, 0));
		TweenPosition.Begin (gameObjectForSideMenu, 0.2f, new Vector3 (700, -55, 0));
		TweenPosition.Begin (bannerOrder, 0.2f, new Vector3 (-625,-240,0));
		TweenPosition.Begin (gameObjectForAttributeBanner, 0.2f, new Vector3 (-900,-50,0));
		TweenPosition.Begin (gameObjectForSideFestivalMenu, 0.2f, new Vector3 (700,-55,0));
		yield return new WaitForSeconds (0.2f);
		TweenPosition.Begin (gameObjectForMCCard, 0.2f, new Vector3 (-230, -63, 0));
		TweenPosition.Begin (gameObjectForMCItem, 0.2f, new Vector3 (280, -63, 0));
        go.GetComponent<BoxCollider> ().enabled = true;
	}

	/// <summary>
	/// Opens a web view notice under SceneManager's top panel. The collider is re-enabled in the
	/// same frame, so unlike the tab coroutines it gives no 0.2-second lockout.
	/// </summary>
	void ClickButtonAttributeBanner (GameObject go)
	{
        go.GetComponent<BoxCollider> ().enabled = false;
		StartCoroutine (EffectManager.Ins.ClickButton (go));
		GameObject PF_WebViewNotice = Instantiate (PrefabManager.Ins.PF_WebViewNotice) as GameObject;
		PF_WebViewNotice.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_WebViewNotice.transform.localPosition = Vector3.zero;
		PF_WebViewNotice.transform.localScale = Vector3.one;
        go.GetComponent<BoxCollider> ().enabled = true;
	}

	/// <summary>
	/// Opens the common help prefab set to HelpType.PIECE under the top panel, disabling the
	/// button's collider only for the duration of this call.
	/// </summary>
	void Click_HelpButton(GameObject go)
	{

		go.collider.enabled = false;
		StartCoroutine (EffectManager.Ins.ClickButton (go));
	GameObject goHelp = Instantiate(PrefabManager.Ins.PF_HelpCommon) as GameObject;
		goHelp.transform.parent = SceneManager.Ins.topPanel.transform;
		goHelp.transform.localPosition = Vector3.zero;
		goHelp.transform.localScale = Vector3.one;

		goHelp.AddComponent<HelpCommon>().InitHelp(HelpType.PIECE);
		go.collider.enabled = true;
}

	/// <summary>
	/// Names come from the id. For example, an id of 2 gives "gachaMainBanner2Atlas" and
	/// "gachaMainBanner2". The bundle must be the only entry with number 14 and name "Banner":
	/// SingleOrDefault throws if more than one matches and returns null if none does. Ids of 4 or
	/// more set the attribute banner to the fixed "2" atlas and sprite instead.
	/// </summary>
	IEnumerator LoadBannerSprite (int atlasID)
	{
		string atlasName = "gachaMainBanner" + atlasID + "Atlas";
		string spriteName = "gachaMainBanner" + atlasID;

		Model.bl_assetbundle dba = LoadAssetManager.Ins.assetInfoList.Where (r => r.assetbundle_no == 14)
			.Where (r => r.assetbundle_name == "Banner")
			.SingleOrDefault ();

		UIAtlas bannerAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, atlasName);


		if (atlasID < 4) {
			bannerSprite.atlas = bannerAtlas;
			bannerSprite.spriteName = spriteName;
		} else {
			spriteAttributeBanner.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (dba, "gachaMainBanner2Atlas");
			spriteAttributeBanner.spriteName = "gachaMainBanner2";
		}

		// The only yield is here, so all of the work above happens within the StartCoroutine call
		// itself.
		yield return null;
	}
}
