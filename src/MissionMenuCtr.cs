/*
 * Wires the mission-select menu's four child buttons to click handlers. Each handler disables the
 * pressed button's collider and plays a click effect. Three of them record state on shared data
 * managers and load another scene; the fourth opens a planet-move panel. Awake must run first to
 * find the children by name and register the listeners.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class MissionMenuCtr : MonoBehaviour {

	
	private GameObject HomeButton;
	private GameObject CardDeckButton;
	private GameObject GachaButton;
	private GameObject PlanetMove;

	private GameObject pf_PlanetMovePanel;
	
	void Awake()
	{
		this.HomeButton = gameObject.transform.FindChild("buttonHome").gameObject;
		this.CardDeckButton = gameObject.transform.FindChild("buttonCardDeck").gameObject;
		this.GachaButton = gameObject.transform.FindChild("buttonGacha").gameObject;
		this.PlanetMove = gameObject.transform.FindChild("buttonPlanetMove").gameObject;

		
		UIEventListener.Get(HomeButton).onClick = this.ClickHomeButton;
		UIEventListener.Get(CardDeckButton).onClick = this.ClickCardDeckButton;
		UIEventListener.Get(GachaButton).onClick = this.ClickGachaButton;
		UIEventListener.Get(PlanetMove).onClick = this.ClickPlanetMove;
	}
	
	private void ClickHomeButton(GameObject go)
	{
		// Disabling the collider ignores further clicks while the scene change runs; this path
		// never re-enables it.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		if(GameObject.Find ("PLAY_BGM") != null)
		{
			// Removes the object named PLAY_BGM, if present, before the main BGM is started below.
			Destroy (GameObject.Find ("PLAY_BGM"));
		}
		CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.NONE;
		SceneManager.Ins.LoadScene("MainScene");
		
		StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.MAIN_BGM));
	}
	
	private void ClickCardDeckButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.MISSION_SCENE;

		MissionDataManager.Ins.isMainMenu = true;
		// The stage id comes from the first six characters of the stageBG sprite name, so a sprite
		// named 100203_bg gives 100203. int.Parse throws if those characters are not digits, and
		// Single throws unless exactly one stage has that id.
		MissionDataManager.Ins.lastPlayerStage = InitGameManager.Ins.data_ref_stage_list.Where(r => r.stage_id == int.Parse(GameObject.Find ("stageBG").GetComponent<UISprite>().spriteName.ToString().Substring(0,6))).Single();
		SceneManager.Ins.LoadScene("CardInvenScene");
		StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.MAIN_BGM));
	}
	
	private void ClickGachaButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		GachaDataManager.Ins.fromSceneToGachaScene = "MissionSelectScene";
		StartCoroutine(MoveGachaScene(go));
	}

	IEnumerator MoveGachaScene(GameObject go)
	{
		// Unlike the other handlers, this waits for the click effect to finish before setting
		// gacha data and loading.
		yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		// 서버로 보낼 파라메터입니당
		// 기본 가챠 :: generalGacha , 미션가챠 :: specialGacha
		GachaDataManager.Ins.whatIsGacha = "generalGacha";
		
		MissionDataManager.Ins.isMainMenu = true;
		MissionDataManager.Ins.lastPlayerStage = InitGameManager.Ins.data_ref_stage_list.Where(r => r.stage_id == int.Parse(GameObject.Find ("stageBG").GetComponent<UISprite>().spriteName.Substring(0,6))).Single();
		SceneManager.Ins.LoadScene("GachaScene");
	}
	

	private void ClickPlanetMove(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		this.pf_PlanetMovePanel = Instantiate(PrefabManager.Ins.PF_PlanetMovePanel) as GameObject;
		// After reparenting, scale and position are reset so the panel shows at unit scale,
		// centred in topPanel.
		this.pf_PlanetMovePanel.transform.parent = SceneManager.Ins.topPanel.transform;
		this.pf_PlanetMovePanel.transform.localScale = Vector3.one;
		this.pf_PlanetMovePanel.transform.localPosition = Vector3.zero;
		
		this.pf_PlanetMovePanel.transform.gameObject.AddComponent<PlanetMovePlanelCtr>();
		// The collider is re-enabled because this path stays in the current scene.
		go.GetComponent<BoxCollider>().enabled = true;
	}
}
