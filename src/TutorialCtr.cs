/*
 * Runs a step-by-step guided tutorial in which one clickable sprite is laid over whichever control
 * the player must press next, with progress kept in TutorialDataManager's currentChapter and
 * subIndex. UpdateTutorial starts a chapter's dialogue and places the sprite. Each click on the
 * sprite goes to ClickTutorial, which picks a chapter coroutine. That coroutine raises subIndex,
 * does the work the covered control would do, waits for the resulting UI and then moves the sprite
 * onto the next target. A chapter's last sub-step sets the next chapter, resets subIndex to 0 and
 * loads MainScene, and SetTutorial saves stages along the way; the close button saves stage 7 and
 * destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Must share its GameObject with a TutorialDialogueCtr, which every dialogue step fetches with
/// GetComponent, and must have children named spriteClick and buttonClose.
/// </summary>
public class TutorialCtr : MonoBehaviour {

	/// <summary>
	/// Replaced in Awake by the child named spriteClick, so any value set in the inspector is lost.
	/// The sprite needs a BoxCollider for the click handling and a UIPanel for chapter 4's depth
	/// changes.
	/// </summary>
	public UISprite spriteClick;
	private GameObject buttonClose;
	/// <summary>
	/// Parent recorded in Awake. ClickTutorial puts the sprite back here before every step, so the
	/// local positions in tutorial_0_click and tutorial_4_click are measured against this parent.
	/// </summary>
	private Transform originParentOfSpriteClick;
	
	/// <summary>
	/// Local position of the sprite under its original parent, applied once the demo battle has
	/// been saved as stage 1.
	/// </summary>
	private Vector2 tutorial_0_click = new Vector2(0, -240);
	private Vector2[] tutorial_2_click = new Vector2[]{new Vector2(106, -254),	//-카드뽑기 버튼
															new Vector2(350, -100),	//-3개 뽑기 버튼
															new Vector2(100, -90),	//-3개 뽑기 버튼 OK
															new Vector2(80, -250),	//-뽑기 결과 OK
															new Vector2(-450, 250)	//-뽑기 닫기
	};
	private Vector2[] tutorial_3_click = new Vector2[]{new Vector2(-205, -254),	//-덱-설 버튼
														new Vector2(-450, 250)		//-덱 닫기
	};
	/// <summary>
	/// Only entries 0 and 6 are read: entry 0 when chapter 4 opens, and entry 6, (0, 0), for the
	/// two battle-screen clicks in CoTutorial_4.
	/// </summary>
	private Vector2[] tutorial_4_click = new Vector2[]{new Vector2(30, 0),			//-메인 스토리 버튼
														new Vector2(429, -217),		//-아레스 버튼
														new Vector2(-140, 120),		//-노말 모드 버튼
														new Vector2(-420, 70),		//-스쿨-34-1-1 버튼
														new Vector2(390, -230),		//-다음 버튼
														new Vector2(400, -230),		//-전투 시작 버튼
														new Vector2(0, 0),			//-35-1-1 튜토리얼 완료 UI 클릭
														new Vector2(150, -240),		//-전투 결과 다음 버튼
														new Vector2(454, -255)		//-튜토리얼 종료 확인 버튼
	};
	private Vector2[] tutorial_5_click = new Vector2[]{new Vector2(106, -254),	//-카드뽑기 버튼
														new Vector2(350, 110),	//-1개 뽑기 버튼
														new Vector2(100, -90),	//-1개 뽑기 버튼 OK
														new Vector2(80, -250),	//-뽑기 결과 OK
														new Vector2(-450, 250)	//-뽑기 닫기
	};
	private Vector2[] tutorial_6_click = new Vector2[]{new Vector2(-205, -254),	//-덱-설 버튼
														new Vector2(-450, 250)		//-덱 닫기
	};

	/// <summary>
	/// Lookups and click handlers are set up here, before Start registers this instance, so the
	/// sprite and close button already respond by the time any chapter is shown.
	/// </summary>
	void Awake()
	{
		spriteClick = transform.FindChild("spriteClick").GetComponent<UISprite>();
		// The highlight sprite is itself the button the player presses. It is laid over the real
		// control, and its clicks go to ClickTutorial rather than to that control.
		UIEventListener.Get(spriteClick.gameObject).onClick = ClickTutorial;
		originParentOfSpriteClick = spriteClick.transform.parent;

		buttonClose = transform.FindChild("buttonClose").gameObject;
		UIEventListener.Get(buttonClose).onClick = ClickSkip;
	}

	void Start ()
	{
		// CoTutorial_0 calls UpdateTutorial through this reference, so registration must happen
		// before chapter 0's click.
		TutorialDataManager.Ins.tutorialCtr = this;
	}

	/// <summary>
	/// Starts the dialogue for the current chapter from the single row of data_ref_tutorial_list
	/// with the given tutorial_id. Single throws if no row, or more than one row, has that id.
	/// Chapters 2, 3, 5 and 6 also parent the sprite onto a main-menu button found by name.
	/// Chapters 0, 0_1 and 1 only show dialogue, and chapter values with no case here do nothing.
	/// </summary>
	public void UpdateTutorial()
	{
		switch(TutorialDataManager.Ins.currentChapter)
		{
		case State.TUTORIAL_CHAPTER.TUTORIAL_0:
			//-1-0 대화
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440301).Single()));
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_0_1:
			//-1-1 대화
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440302).Single()));
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_1:
			//-2-1 대화
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440305).Single()));
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_2:
			//-3-1 대화 + 화살표
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440306).Single()));
			// GameObject.Find only sees active objects, so buttonGacha must be active in the
			// current scene. A zero local position and unit scale centre the sprite on its new
			// parent at normal size.
			spriteClick.transform.parent = GameObject.Find("buttonGacha").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_3:
			//-4-1 대화 + 화살표
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440307).Single()));
			spriteClick.transform.parent = GameObject.Find("buttonCardDeck").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_4:
			//-8-1 대화 + 화살표
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440310).Single()));
			// Chapter 4 leaves the sprite under its current parent. It raises the sprite's UIPanel
			// depth to 200 so it draws above lower panels, and places it at tutorial_4_click[0],
			// (30, 0).
			spriteClick.GetComponent<UIPanel>().depth = 200;
			spriteClick.transform.localPosition = tutorial_4_click[0];
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_5:
			//-9-4 대화 + 화살표
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440314).Single()));
			spriteClick.transform.parent = GameObject.Find("buttonGacha").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_6:
			//-10-1 대화 + 화살표
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440315).Single()));
			spriteClick.transform.parent = GameObject.Find("buttonCardDeck").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			break;
		}
	}

	/// <summary>
	/// The collider is switched off at once, so a second click cannot start another step coroutine
	/// while one is running. Each chapter coroutine switches it back on when its sub-step finishes.
	/// </summary>
	void ClickTutorial(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		// Returning the sprite to its original parent first means that when a step Destroys the
		// popup holding the covered button (the gacha confirm or result screens), the sprite is
		// not destroyed with it.
		spriteClick.transform.parent = originParentOfSpriteClick;
		switch(TutorialDataManager.Ins.currentChapter)
		{
		case State.TUTORIAL_CHAPTER.TUTORIAL_0:
			StartCoroutine(CoTutorial_0());
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_2:
			StartCoroutine(CoTutorial_2());
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_3:
			StartCoroutine(CoTutorial_3());
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_4:
			StartCoroutine(CoTutorial_4());
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_5:
			StartCoroutine(CoTutorial_5());
			break;
		case State.TUTORIAL_CHAPTER.TUTORIAL_6:
		// TUTORIAL_6_1 also goes to CoTutorial_6 because that coroutine switches to 6_1 in its
		// second sub-step and still expects the clicks that follow.
		case State.TUTORIAL_CHAPTER.TUTORIAL_6_1:
			StartCoroutine(CoTutorial_6());
			break;
		}
	}

	/// <summary>
	/// Public wrapper that starts the coroutine on this MonoBehaviour, so the coroutine stops if
	/// this object is destroyed.
	/// </summary>
	public void ButtonSetTutorialDemoBattleOver()
	{
		StartCoroutine(CoButtonSetTutorialDemoBattleOver());
	}

	IEnumerator CoButtonSetTutorialDemoBattleOver()
	{
		// The flag is set before stage 1 is saved. Because the yield waits for the nested
		// SetTutorial coroutine, the sprite moves to tutorial_0_click only after the save
		// finishes.
		TutorialDataManager.Ins.isJustDemoBattleFinish = true;
		yield return StartCoroutine(TutorialDataManager.Ins.SetTutorial(1));
		spriteClick.transform.localPosition = tutorial_0_click;
	}

	/// <summary>
	/// Stands in for the battle result's confirm button, then switches to chapter 0_1 and shows its
	/// dialogue at once. CoConfirmButton is started but not awaited, so the chapter changes while
	/// the result screen is still being handled.
	/// </summary>
	IEnumerator CoTutorial_0()
	{
		// Unity names an instantiated prefab with a (Clone) suffix. If no result screen exists,
		// Find returns null and GetComponent throws.
		BattleResultManager battleResultManager = GameObject.Find("PF_BattleResult(Clone)").GetComponent<BattleResultManager>();
		StartCoroutine(battleResultManager.CoConfirmButton(GameObject.Find("PF_BattleResult(Clone)").gameObject.transform.FindChild("spriteBG").FindChild("Btn_Confirm").gameObject));
		TutorialDataManager.Ins.currentChapter = State.TUTORIAL_CHAPTER.TUTORIAL_0_1;
		TutorialDataManager.Ins.tutorialCtr.UpdateTutorial();
		yield return null;
	}

	/// <summary>
	/// The raised subIndex selects the sub-step. Sub-step 1 opens GachaScene and marks side-menu
	/// entry 2. Sub-step 2 builds the confirm popup for gacha 791004. Sub-step 3 buys it, waits for
	/// the result and saves stage 3. Sub-step 4 closes the result and marks the back button.
	/// Sub-step 5 moves to chapter 3 and loads MainScene.
	/// </summary>
	IEnumerator CoTutorial_2()
	{
		// subIndex lives on TutorialDataManager, so it survives scene loads while this coroutine
		// starts fresh on each click. Every chapter change resets it to 0, so the first click of a
		// chapter runs case 1.
		TutorialDataManager.Ins.subIndex ++;

		GameObject PF_GachaConfirm = null;
		// Single throws unless exactly one gacha row has this id.
		Model.ref_gacha refGacha = InitGameManager.Ins.data_ref_gacha.Where( r => r.gacha_id == 791004).Single<Model.ref_gacha>();
		switch(TutorialDataManager.Ins.subIndex)
		{
		case 1:
			// Hidden while the scene loads, so it is not drawn over the loading screen at its old
			// position.
			spriteClick.gameObject.SetActive(false);
			SceneManager.Ins.LoadScene("GachaScene");
			while(SceneManager.Ins.smstate == State.SCENEMANAGER_TYPE.LOADING)
				yield return null;
			// Checks once per frame and goes on only when the side-menu container's local x is
			// exactly 355. A float that settles anywhere else keeps this loop waiting.
			while(GameObject.Find("GachaScene").transform.FindChild("UIRoot").FindChild("AnchorCenter").transform.FindChild("GameObjectForSideMenu").gameObject.transform.localPosition.x != 355)
				yield return null;
			// GetChild(2) is the third child of the grid, so the grid's child order decides which
			// entry gets marked. CoTutorial_5 uses child 0.
			spriteClick.transform.parent = GameObject.Find("GameObjectForSideMenu").transform.FindChild("SideMenu").FindChild("Grid").GetChild(2).gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 2:
			spriteClick.gameObject.SetActive(false);
			// The tutorial creates the confirm popup itself under topPanel and fills it with the
			// gacha row looked up above.
			PF_GachaConfirm = Instantiate(PrefabManager.Ins.PF_GachaConfirm) as GameObject;
			PF_GachaConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
			PF_GachaConfirm.transform.localPosition = Vector3.zero;
			PF_GachaConfirm.transform.localScale = Vector3.one;
			GachaConfirmCtr gachaConfirmCtr = PF_GachaConfirm.AddComponent<GachaConfirmCtr>();
			gachaConfirmCtr.UpdateConfirm(refGacha);

			// Find by clone name returns one matching active object, so this expects the popup
			// just created to be the only one.
			spriteClick.transform.parent = GameObject.Find("PF_GachaConfirm(Clone)").transform.FindChild("Confirm").FindChild("ButtonOk").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 3:
			spriteClick.gameObject.SetActive(false);
			// The popup is removed before the purchase. The sprite was under its ButtonOk but
			// survives, because ClickTutorial already moved it back to its original parent.
			Destroy(GameObject.Find("PF_GachaConfirm(Clone)").gameObject);
			GachaDataManager.Ins.BuyGacha(refGacha);
			// Waits first for the result prefab to exist and then for its OK button to be active.
			// The FindChild chain in the second loop would throw if the result were still missing.
			while(SceneManager.Ins.topPanel.transform.FindChild("PF_GaChaResult(Clone)") == null)
				yield return null;
			while(!SceneManager.Ins.topPanel.transform.FindChild("PF_GaChaResult(Clone)").FindChild("Gacha").FindChild("Button_Ok").gameObject.activeInHierarchy)
				yield return null;
			// Stage 3 is saved only once the result's OK button is showing, and this object's
			// layer changes to EFFECT before the sprite is moved there.
			yield return StartCoroutine(TutorialDataManager.Ins.SetTutorial(3));
			gameObject.layer = LayerMask.NameToLayer("EFFECT");
			spriteClick.transform.parent = SceneManager.Ins.topPanel.transform.FindChild("PF_GaChaResult(Clone)").FindChild("Gacha").FindChild("Button_Ok").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 4:
			spriteClick.gameObject.SetActive(false);
			Destroy(GameObject.Find("PF_GaChaResult(Clone)").gameObject);
			spriteClick.transform.parent = GameObject.Find("PF_TopInfoGacha(Clone)").transform.FindChild("buttonBack").gameObject.transform;
			spriteClick.transform.localPosition = new Vector3(50, -30, 0);
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 5:
			spriteClick.gameObject.SetActive(false);
			// Chapter and subIndex are reset before MainScene loads, so the next click on the
			// sprite enters CoTutorial_3 at sub-step 1.
			TutorialDataManager.Ins.currentChapter = State.TUTORIAL_CHAPTER.TUTORIAL_3;
			TutorialDataManager.Ins.subIndex = 0;
			SceneManager.Ins.LoadScene("MainScene");
			break;
		}
		// Reached at the end of every sub-step that does not exit early. Sub-steps that wait reach
		// it only after their waits end, so clicks made during loading are ignored.
		spriteClick.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Sub-step 1 loads CardInvenScene, shows dialogue and lays the TutorialCardDeck overlay over
	/// topPanel. Sub-step 2 goes on only when isDoneDeck is true, and then marks the card-deck back
	/// button. Sub-step 3 saves deck slot 0, saves stage 4, switches to chapter 4 and loads
	/// MainScene.
	/// </summary>
	public IEnumerator CoTutorial_3()
	{
		TutorialDataManager.Ins.subIndex ++;

		GameObject PF_TutorialCardDeck = null;
		switch(TutorialDataManager.Ins.subIndex)
		{
		case 1:
			SceneManager.Ins.LoadScene("CardInvenScene");
			while(SceneManager.Ins.smstate == State.SCENEMANAGER_TYPE.LOADING)
				yield return null;
			//-5-1 대화
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440308).Single()));

			spriteClick.gameObject.SetActive(false);
			PF_TutorialCardDeck = Instantiate(PrefabManager.Ins.PF_TutorialCardDeck) as GameObject;
			PF_TutorialCardDeck.transform.parent = SceneManager.Ins.topPanel.transform;
			PF_TutorialCardDeck.transform.localPosition = Vector3.zero;
			PF_TutorialCardDeck.transform.localScale = Vector3.one;
			PF_TutorialCardDeck.AddComponent<TutorialCardDeckCtr>();
			break;
		case 2:
			// Example: a click while isDoneDeck is false raises subIndex from 1 to 2, and the else
			// branch lowers it back to 1, so the next click lands in case 2 again.
			if(TutorialDataManager.Ins.isDoneDeck)
			{
				//-5-2 대화
				StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440309).Single()));

				spriteClick.transform.parent = GameObject.Find("PF_TopInfoMain(Clone)").transform.FindChild("ButtonCardDeckBack").gameObject.transform;
				spriteClick.transform.localPosition = new Vector3(50, -30, 0);
				spriteClick.transform.localScale = Vector3.one;
				spriteClick.gameObject.SetActive(true);

				// Cleared after use, so any later check needs the flag set again.
				TutorialDataManager.Ins.isDoneDeck = false;
			}
			else
			{
				// Needed here because yield break skips the shared re-enable line at the end of
				// the method.
				spriteClick.gameObject.GetComponent<BoxCollider>().enabled = true;
				TutorialDataManager.Ins.subIndex --;
				yield break;
			}
			break;
		case 3:
			spriteClick.gameObject.SetActive(false);
			// Both saves are awaited in order, the deck save with slot 0 and null and then stage
			// 4, before the chapter changes and the scene loads.
			yield return StartCoroutine(CardDeckDataManager.Ins.SaveCardDeckInfo(0, null));
			yield return StartCoroutine(TutorialDataManager.Ins.SetTutorial(4));
			TutorialDataManager.Ins.currentChapter = State.TUTORIAL_CHAPTER.TUTORIAL_4;
			TutorialDataManager.Ins.subIndex = 0;
			SceneManager.Ins.LoadScene("MainScene");
			break;
		}
		spriteClick.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Eleven sub-steps move through the main story button, the planet view, the area, the mission,
	/// the ready screen's next and start buttons, an in-battle prompt, the reward and result
	/// screens, and home. Each step calls the handler of the covered control itself (ShowPlanet,
	/// ClickAres, OnClick, NextButton, ShowBattleResult, CoConfirmButton), then waits for the next
	/// UI before moving the sprite.
	/// </summary>
	public IEnumerator CoTutorial_4()
	{
		TutorialDataManager.Ins.subIndex ++;

		switch(TutorialDataManager.Ins.subIndex)
		{
		case 1:
			// Removes the common popup and puts the sprite on buttonMainStory. The sprite is never
			// hidden in this sub-step, so it stays visible.
			Destroy(GameObject.Find("pfCommonPopup(Clone)").gameObject);
			spriteClick.transform.parent = GameObject.Find("buttonMainStory").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			break;
		case 2:
			spriteClick.gameObject.SetActive(false);
			yield return StartCoroutine(GameObject.Find("MainScene").transform.FindChild("mainPageManager").GetComponent<csLoadMainPage>().ShowPlanet(false));
			while(SceneManager.Ins.topPanel.transform.FindChild("PF_Planet(Clone)") == null)
				yield return null;
			// A fixed half-second wait after the planet prefab appears, before ButtonAres is
			// looked up.
			yield return new WaitForSeconds(0.5f);
			spriteClick.transform.parent = GameObject.Find("ButtonAres").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 3:
			spriteClick.gameObject.SetActive(false);
			PlanetCtr planetCtr =  GameObject.Find("PF_Planet(Clone)").GetComponent<PlanetCtr>();
			planetCtr.ClickAres(planetCtr.ares);
			while(SceneManager.Ins.smstate == State.SCENEMANAGER_TYPE.LOADING)
				yield return null;
			// The sprite goes onto the object named 341101, the same node whose OnClick sub-step 4
			// calls under AnchorTop/NORMAL310101.
			spriteClick.transform.parent = GameObject.Find("341101").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 4:
			spriteClick.gameObject.SetActive(false);
			GameObject.Find("AnchorTop").transform.FindChild("NORMAL310101").FindChild("341101").GetComponent<MissionAreaCtr>().OnClick();
			while(GameObject.Find("PF_ReadyToBattle2(Clone)") == null)
				yield return null;
			// Waits until DeckInfo's local x is exactly -250 before looking up NextButton.
			while(GameObject.Find("PF_ReadyToBattle2(Clone)").transform.FindChild("ReadyToBattle").FindChild("DeckInfo").gameObject.transform.localPosition.x != -250)
				yield return null;
			spriteClick.transform.parent = GameObject.Find("PF_ReadyToBattle2(Clone)").transform.FindChild("ReadyToBattle").FindChild("EnemyInfoPanel").FindChild("Button").FindChild("NextButton").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 5:
			spriteClick.gameObject.SetActive(false);
			ReadyToBattleCtr readyToBattleCtr = GameObject.Find("PF_ReadyToBattle2(Clone)").GetComponent<ReadyToBattleCtr>();
			readyToBattleCtr.NextButton(readyToBattleCtr.goNextButton);
			// Checks FriendListPanel every frame until its local y is exactly -30. The whole path
			// from MissionSelectScene must resolve on each check, or this throws.
			while(GameObject.Find("MissionSelectScene").transform.FindChild("UIRoot").FindChild("AnchorCenter").transform.FindChild("PF_ReadyToBattle2(Clone)").FindChild("ReadyToBattle").FindChild("FriendListPanel").localPosition.y != -30)
				yield return null;
			spriteClick.transform.parent = GameObject.Find("PF_ReadyToBattle2(Clone)").transform.FindChild("ReadyToBattle").FindChild("FriendListPanel").FindChild("Button").FindChild("StartButton").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 6:
			// Sub-step 6 hides the sprite and starts dialogue 440312. It calls no battle method
			// itself; the next click enters sub-step 7.
			spriteClick.gameObject.SetActive(false);
			//-8-2 대화
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440312).Single()));
			break;
		case 7:
			gameObject.layer = LayerMask.NameToLayer("EFFECT");
			// Depth drops from the 200 set in UpdateTutorial to 110, and the sprite returns to
			// tutorial_4_click[6], (0, 0), under its original parent.
			spriteClick.GetComponent<UIPanel>().depth = 110;
			spriteClick.transform.localPosition = tutorial_4_click[6];
			spriteClick.gameObject.SetActive(true);
			break;
		case 8:
			spriteClick.gameObject.SetActive(false);
			// ShowBattleResult is called here for the reward card screen, and again in sub-step 9
			// with the same reward box object to reach the battle result screen.
			BattleDataManager.Ins.battleManager.battleFieldManager.ShowBattleResult(GameObject.Find("PF_ShowRewardBox(Clone)").gameObject);
			while(SceneManager.Ins.topPanel.transform.FindChild("PF_RewardCardResult(Clone)") == null)
				yield return null;
			// Pauses for one second after the reward card result exists, then shows the sprite
			// again at the same (0, 0) spot.
			yield return new WaitForSeconds(1f);
			spriteClick.transform.localPosition = tutorial_4_click[6];
			spriteClick.gameObject.SetActive(true);
			break;
		case 9:
			spriteClick.gameObject.SetActive(false);
			Destroy(GameObject.Find("PF_RewardCardResult(Clone)").gameObject);
			BattleDataManager.Ins.battleManager.battleFieldManager.ShowBattleResult(GameObject.Find("PF_ShowRewardBox(Clone)").gameObject);
			// Waits until Btn_Confirm's x scale is exactly 1 before the sprite is parented to it.
			while(SceneManager.Ins.topPanel.transform.FindChild("PF_BattleResult(Clone)").FindChild("spriteBG").FindChild("Btn_Confirm").gameObject.transform.localScale.x != 1)
				yield return null;
			spriteClick.transform.parent = GameObject.Find("PF_BattleResult(Clone)").transform.FindChild("spriteBG").FindChild("Btn_Confirm").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 10:
			spriteClick.gameObject.SetActive(false);
			// Stage 5 is saved before confirming. Here CoConfirmButton is awaited, unlike in
			// CoTutorial_0. The 9-1 dialogue then runs while the loop waits for MissionSelectScene
			// to become the current scene.
			yield return StartCoroutine(TutorialDataManager.Ins.SetTutorial(5));
			BattleResultManager battleResultManager = GameObject.Find("PF_BattleResult(Clone)").GetComponent<BattleResultManager>();
			yield return StartCoroutine(battleResultManager.CoConfirmButton(GameObject.Find("PF_BattleResult(Clone)").gameObject.transform.FindChild("spriteBG").FindChild("Btn_Confirm").gameObject));
			//-9-1 대화
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440313).Single()));
			while(SceneManager.Ins.s_currentScene != "MissionSelectScene")
				yield return null;
			spriteClick.transform.parent = GameObject.Find("buttonHome").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			break;
		case 11:
			// Clicking home moves to chapter 5 and loads MainScene. The sprite's active state is
			// left as it is.
			TutorialDataManager.Ins.currentChapter = State.TUTORIAL_CHAPTER.TUTORIAL_5;
			TutorialDataManager.Ins.subIndex = 0;
			SceneManager.Ins.LoadScene("MainScene");
			break;
		}
		spriteClick.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Follows the same five sub-steps as CoTutorial_2, but with gacha 791001, side-menu child 0
	/// and stage 6, and ends by moving to chapter 6.
	/// </summary>
	IEnumerator CoTutorial_5()
	{
		TutorialDataManager.Ins.subIndex ++;

		GameObject PF_GachaConfirm = null;
		Model.ref_gacha refGacha = InitGameManager.Ins.data_ref_gacha.Where( r => r.gacha_id == 791001).Single<Model.ref_gacha>();
		switch(TutorialDataManager.Ins.subIndex)
		{
		case 1:
			spriteClick.gameObject.SetActive(false);
			SceneManager.Ins.LoadScene("GachaScene");
			while(SceneManager.Ins.smstate == State.SCENEMANAGER_TYPE.LOADING)
				yield return null;
			while(GameObject.Find("GachaScene").transform.FindChild("UIRoot").FindChild("AnchorCenter").transform.FindChild("GameObjectForSideMenu").gameObject.transform.localPosition.x != 355)
				yield return null;
			spriteClick.transform.parent = GameObject.Find("GameObjectForSideMenu").transform.FindChild("SideMenu").FindChild("Grid").GetChild(0).gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 2:
			spriteClick.gameObject.SetActive(false);
			PF_GachaConfirm = Instantiate(PrefabManager.Ins.PF_GachaConfirm) as GameObject;
			PF_GachaConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
			PF_GachaConfirm.transform.localPosition = Vector3.zero;
			PF_GachaConfirm.transform.localScale = Vector3.one;
			GachaConfirmCtr gachaConfirmCtr = PF_GachaConfirm.AddComponent<GachaConfirmCtr>();
			gachaConfirmCtr.UpdateConfirm(refGacha);

			spriteClick.transform.parent = GameObject.Find("PF_GachaConfirm(Clone)").transform.FindChild("Confirm").FindChild("ButtonOk").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 3:
			spriteClick.gameObject.SetActive(false);
			Destroy(GameObject.Find("PF_GachaConfirm(Clone)").gameObject);
			GachaDataManager.Ins.BuyGacha(refGacha);
			while(SceneManager.Ins.topPanel.transform.FindChild("PF_GaChaResult(Clone)") == null)
				yield return null;
			while(!SceneManager.Ins.topPanel.transform.FindChild("PF_GaChaResult(Clone)").FindChild("Gacha").FindChild("Button_Ok").gameObject.activeInHierarchy)
				yield return null;
			yield return StartCoroutine(TutorialDataManager.Ins.SetTutorial(6));
			gameObject.layer = LayerMask.NameToLayer("EFFECT");
			spriteClick.transform.parent = SceneManager.Ins.topPanel.transform.FindChild("PF_GaChaResult(Clone)").FindChild("Gacha").FindChild("Button_Ok").gameObject.transform;
			spriteClick.transform.localPosition = Vector3.zero;
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 4:
			spriteClick.gameObject.SetActive(false);
			Destroy(GameObject.Find("PF_GaChaResult(Clone)").gameObject);
			spriteClick.transform.parent = GameObject.Find("PF_TopInfoGacha(Clone)").transform.FindChild("buttonBack").gameObject.transform;
			spriteClick.transform.localPosition = new Vector3(50, -30, 0);
			spriteClick.transform.localScale = Vector3.one;
			spriteClick.gameObject.SetActive(true);
			break;
		case 5:
			TutorialDataManager.Ins.currentChapter = State.TUTORIAL_CHAPTER.TUTORIAL_6;
			TutorialDataManager.Ins.subIndex = 0;
			SceneManager.Ins.LoadScene("MainScene");
			break;
		}
		spriteClick.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Sub-step 1 loads CardInvenScene, shows dialogue and adds the deck overlay. Sub-step 2 needs
	/// isDoneDeck, then switches to chapter 6_1. Sub-step 3 needs isDoneDeck again, then marks the
	/// back button. Sub-step 4 saves deck slot 0 and stage 7, marks the tutorial COMPLETE and shows
	/// the closing dialogue. A guarded sub-step that finds the flag false undoes the subIndex
	/// increment and exits.
	/// </summary>
	public IEnumerator CoTutorial_6()
	{
		TutorialDataManager.Ins.subIndex ++;

		GameObject PF_TutorialCardDeck = null;
		switch(TutorialDataManager.Ins.subIndex)
		{
		case 1:
			spriteClick.gameObject.SetActive(false);
			SceneManager.Ins.LoadScene("CardInvenScene");
			while(SceneManager.Ins.smstate == State.SCENEMANAGER_TYPE.LOADING)
				yield return null;
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440316).Single()));

			PF_TutorialCardDeck = Instantiate(PrefabManager.Ins.PF_TutorialCardDeck) as GameObject;
			PF_TutorialCardDeck.transform.parent = SceneManager.Ins.topPanel.transform;
			PF_TutorialCardDeck.transform.localPosition = Vector3.zero;
			PF_TutorialCardDeck.transform.localScale = Vector3.one;
			PF_TutorialCardDeck.AddComponent<TutorialCardDeckCtr>();
			break;
		case 2:
			if(TutorialDataManager.Ins.isDoneDeck)
			{
				TutorialDataManager.Ins.currentChapter = State.TUTORIAL_CHAPTER.TUTORIAL_6_1;
				if(PF_TutorialCardDeck != null)
				{
					Destroy(PF_TutorialCardDeck);
				}
				else
				{
					PF_TutorialCardDeck = Instantiate(PrefabManager.Ins.PF_TutorialCardDeck) as GameObject;
					PF_TutorialCardDeck.transform.parent = SceneManager.Ins.topPanel.transform;
					PF_TutorialCardDeck.transform.localPosition = Vector3.zero;
					PF_TutorialCardDeck.transform.localScale = Vector3.one;
					PF_TutorialCardDeck.AddComponent<TutorialCardDeckCtr>();
				}				
				// Cleared here, so sub-step 3 waits for isDoneDeck to be set again before placing
				// the back-button marker.
				TutorialDataManager.Ins.isDoneDeck = false;
			}
			else
			{
				spriteClick.gameObject.GetComponent<BoxCollider>().enabled = true;
				TutorialDataManager.Ins.subIndex --;
				yield break;
			}
			break;
		case 3:
			if(TutorialDataManager.Ins.isDoneDeck)
			{
				spriteClick.transform.parent = GameObject.Find("PF_TopInfoMain(Clone)").transform.FindChild("ButtonCardDeckBack").gameObject.transform;
				spriteClick.transform.localPosition = new Vector3(50, -30, 0);
				spriteClick.transform.localScale = Vector3.one;
				spriteClick.gameObject.SetActive(true);

				TutorialDataManager.Ins.isDoneDeck = false;
			}
			else
			{
				spriteClick.gameObject.GetComponent<BoxCollider>().enabled = true;
				TutorialDataManager.Ins.subIndex --;
				yield break;
			}
			break;
		case 4:
			// No scene load follows. COMPLETE matches no case in UpdateTutorial or ClickTutorial,
			// so later clicks on the sprite start no step.
			yield return StartCoroutine(CardDeckDataManager.Ins.SaveCardDeckInfo(0, null));
			yield return StartCoroutine(TutorialDataManager.Ins.SetTutorial(7));
			TutorialDataManager.Ins.currentChapter = State.TUTORIAL_CHAPTER.COMPLETE;
			TutorialDataManager.Ins.subIndex = 0;
			//-10-2 대화
			StartCoroutine(gameObject.GetComponent<TutorialDialogueCtr>().createTutorial(InitGameManager.Ins.data_ref_tutorial_list.Where(r => r.tutorial_id == 440317).Single()));
			break;
		// Reached only when subIndex is above 4; it just re-enables the collider.
		default:
			spriteClick.gameObject.GetComponent<BoxCollider>().enabled = true;
			break;
		}
		spriteClick.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// The close button ends the tutorial: after the button's click effect, stage 7, the same value
	/// CoTutorial_6 saves on completion, is recorded and this controller's GameObject is destroyed.
	/// </summary>
	void ClickSkip(GameObject go)
	{
		StartCoroutine(CoClickSkip(go));
	}

	IEnumerator CoClickSkip(GameObject go)
	{
		// Disabled first, so the skip cannot run twice while the effect and the save are pending.
		go.GetComponent<BoxCollider>().enabled = false;
		yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
		yield return StartCoroutine(TutorialDataManager.Ins.SetTutorial(7));
		// Destroying the GameObject also stops any step coroutine still running on this
		// MonoBehaviour.
		Destroy(gameObject);
	}
}
