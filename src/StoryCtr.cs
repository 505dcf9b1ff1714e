/*
 * Runs the story replay screen: a planet list, general and raid tabs, and main and sub story
 * buttons that fill a table with the dialogues of the chosen planet and chapter. Awake caches
 * widgets and wires click handlers. Start first fetches the player's dialogue records from the
 * server into MissionDataManager, then builds the main story list for planet 130101. LoadStory
 * marks entries as read when their dialogue_id appears in those records, and StoryReplayCtr only
 * replays read entries. The handlers share planetID and clickMain, so switching planet keeps the
 * current main or sub choice. ClickBack brings back the main page and destroys this screen.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;

public class StoryCtr : MonoBehaviour {
	private UILabel labelPlanetName;
	private UILabel labelComment;
	private UISprite spritePlanet;

	private UISprite tabGeneralStory;
	private UISprite tabRaidStory;

	/// <summary>
	/// Must be assigned before ClickBack runs, because ClickBack calls ReActiveInviteButton on it.
	/// </summary>
	public csLoadMainPage mainPage{ get; set; }

	private GameObject buttonGeneralStory;
	private GameObject buttonRaidStory;
	private GameObject buttonMainStory;
	private GameObject buttonMainStoryDisable;
	private GameObject buttonSubStory;
	private GameObject buttonSubStoryDisable;
	private GameObject buttonAres;
	private GameObject buttonMercuria;
	private GameObject buttonAphrodite;
	private GameObject buttonCronos;
	private GameObject buttonJupiter;
	private GameObject buttonBack;

	private GameObject help;
	private GameObject planetList;
	private GameObject storyDetail;
	private GameObject storyListTable;

	/// <summary>
	/// The current title and the last title added in LoadStory, used to skip consecutive repeats.
	/// </summary>
	string inDialogueName;
	string outDialogueName;
	List<Model.ref_dialogue> refDialogueList;

	/// <summary>
	/// clickMain is 1 while Main Story is selected and 0 after Sub Story, and the planet handlers
	/// read it to pick the chapter. planetID is the planet whose list is shown.
	/// </summary>
	int clickMain;
	int clickSub;
	int planetID;

	void Awake(){
		planetList = transform.FindChild("PlanetList").gameObject;
		storyDetail = transform.FindChild("StoryDetail").gameObject;
		storyListTable = storyDetail.transform.FindChild("StoryReplay").FindChild("spriteBG").FindChild("storyList").FindChild("storyTable").gameObject;

		spritePlanet = storyDetail.transform.FindChild("planetDetail").FindChild("spritePlanetBG").FindChild("spritePlanet").gameObject.GetComponent<UISprite>();
		labelPlanetName = storyDetail.transform.FindChild("planetDetail").FindChild("labelPlanetName").gameObject.GetComponent<UILabel>();
		labelComment = storyDetail.transform.FindChild("planetDetail").FindChild("spriteCommentBG").FindChild("labelComment").gameObject.GetComponent<UILabel>();

		// The coroutine waits one frame before touching tabGeneralStory and tabRaidStory, which
		// are only assigned at the end of Awake.
		StartCoroutine(CoClickGeneralStory());

		// Needs an instantiated, active PF_TopInfoMainScene clone at Awake time; GameObject.Find
		// does not return inactive objects.
		help = GameObject.Find("PF_TopInfoMainScene(Clone)").transform.FindChild("help").gameObject;

		buttonGeneralStory = transform.FindChild("buttonGeneralStory").gameObject;
		buttonRaidStory = transform.FindChild("buttonRaidStory").gameObject;
		buttonMainStory = storyDetail.transform.FindChild("StoryReplay").FindChild("buttonMainStory").gameObject;
		buttonMainStoryDisable = storyDetail.transform.FindChild("StoryReplay").FindChild("buttonMainStory").FindChild("disable").gameObject;
		buttonSubStory = storyDetail.transform.FindChild("StoryReplay").FindChild("buttonSubStory").gameObject;
		buttonSubStoryDisable = storyDetail.transform.FindChild("StoryReplay").FindChild("buttonSubStory").FindChild("disable").gameObject;
		buttonAres = planetList.transform.FindChild("ButtonAres").gameObject;
		buttonMercuria = planetList.transform.FindChild("ButtonMercuria").gameObject;
		buttonAphrodite = planetList.transform.FindChild("ButtonAphrodite").gameObject;
		buttonCronos = planetList.transform.FindChild("ButtonCronos").gameObject;
		buttonJupiter = planetList.transform.FindChild("ButtonJupiter").gameObject;

		UIEventListener.Get(buttonGeneralStory).onClick = ClickGeneralStory;
		UIEventListener.Get(buttonRaidStory).onClick = ClickRaidStory;
		UIEventListener.Get(buttonMainStory).onClick = ClickMainStory;
		UIEventListener.Get(buttonSubStory).onClick = ClickSubStory;
		UIEventListener.Get(buttonAres).onClick = ClickAres;
		UIEventListener.Get(buttonMercuria).onClick = ClickMercuria;
		UIEventListener.Get(buttonAphrodite).onClick = ClickAphrodite;
		UIEventListener.Get(buttonCronos).onClick = ClickCronos;
		UIEventListener.Get(buttonJupiter).onClick = ClickJupiter;

		tabGeneralStory = buttonGeneralStory.GetComponent<UISprite>();
		tabRaidStory = buttonRaidStory.GetComponent<UISprite>();
	}

	IEnumerator Start(){
		// The player records must load before the first list is built, because LoadStory marks
		// read entries from them.
		yield return StartCoroutine(LoadPlayerDialogueData());

		buttonBack = GameObject.Find("UIRoot").transform.FindChild("AnchorTopLeft").FindChild("PF_TopInfoMainScene(Clone)").FindChild("ButtonCardDeckBack").gameObject;
		UIEventListener.Get(buttonBack).onClick = ClickBack;
		// This is the same id that ClickAres sets, so the first list matches the Ares text written
		// by CoClickGeneralStory.
		planetID = 130101;
		StartCoroutine(LoadStory(planetID, "Main Story"));
		clickMain = 1;
	}

	void ClickGeneralStory(GameObject go){
		StartCoroutine(CoClickGeneralStory());
	}

	IEnumerator LoadStory(int planetID, string storyType){
		yield return null;

		// The loop depends on NGUITools.Destroy taking each child off storyListTable right away;
		// otherwise childCount would never drop.
		while(storyListTable.transform.childCount > 0) {
			NGUITools.Destroy(storyListTable.transform.GetChild(0).gameObject);
		}

		// Resetting the scroll panel's position and clip offset brings the list back to its top
		// for the new contents.
		storyListTable.transform.parent.gameObject.transform.localPosition = Vector3.zero;
		storyListTable.transform.parent.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0f, -25f);
		
		refDialogueList = null;
		outDialogueName = null;
		// Records keep their data_ref_dialogue_list order. Among those of the given chapter, an
		// entry is added only when its title differs from the last one added, so titles A, A, B, A
		// give three entries: A, B, A.
		refDialogueList = InitGameManager.Ins.data_ref_dialogue_list.Where(r => r.planet_id == planetID).ToList();
		foreach(Model.ref_dialogue temp in refDialogueList){
			if(temp.dialogue_chapter == storyType){
				inDialogueName = temp.dialogue_title;
				if(inDialogueName != outDialogueName){
					GameObject PF_StoryReplay = null;
					// Main and raid stories share one prefab, and sub stories use another.
					if(storyType == "Main Story" || storyType == "Raid Story"){
						PF_StoryReplay = Instantiate(PrefabManager.Ins.PF_MainStoryReplay) as GameObject;
					}else if(storyType == "Sub Story"){
						PF_StoryReplay = Instantiate(PrefabManager.Ins.PF_SubStoryReplay) as GameObject;
					}
					PF_StoryReplay.transform.parent = storyListTable.transform;
					PF_StoryReplay.transform.localPosition = Vector3.zero;
					PF_StoryReplay.transform.localScale =  new Vector3(1.0f, 1.0f, 1.0f);	
					// The entry is named by its dialogue_id. Its title and areaID go to
					// StoryReplayCtr, whose Start shows the title.
					PF_StoryReplay.name = temp.dialogue_id.ToString();
					StoryReplayCtr storyReplayCtr = PF_StoryReplay.AddComponent<StoryReplayCtr>();
					storyReplayCtr.title = temp.dialogue_title;
					storyReplayCtr.areaID = temp.area_id;
					outDialogueName = temp.dialogue_title;
					foreach(pl_dialogue item in MissionDataManager.Ins.playerDialogueInfo){
						
						// A match in the player's records turns the background and title opaque
						// white and flags the entry as read. Without a match, the prefab's own
						// colours stay and the entry cannot be replayed.
						if(item.dialogue_id == temp.dialogue_id){
							PF_StoryReplay.transform.FindChild("spriteBG").GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
							PF_StoryReplay.transform.FindChild("labelTitle").GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
							storyReplayCtr.isRead = true;
						}
					}
				}
			}
		}

		// Lays out all the new children once they have been added.
		storyListTable.GetComponent<UITable>().Reposition();
	}

	IEnumerator LoadPlayerDialogueData(){
		WWWForm form = new WWWForm();
		// The server identifies the player through the "pi" field.
		form.AddField("pi", UserDataManager.Ins.player_uid);
		string send_url = Define.Ins.serverPath + "page/Dialogue/getPlayerDialogueData.aspx";
		WWW www = new WWW(send_url, form);
		yield return www;
		// A network error is logged; parsing is skipped and the records already held are kept.
		if (www.error != null) {
			Debug.Log (send_url);
			Debug.LogError ("Player DialogueData Lode sequence failded! " + www.error);
			yield break;
		}
		// The body is Base64-decoded before JSON parsing. "data1" must be a list of objects with
		// player_uid, dialogue_id and read_count.
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));
		// Replaces the earlier records. A value that is not an integer string makes
		// Convert.ToInt32 throw, which ends the coroutine and leaves the list partly filled.
		MissionDataManager.Ins.playerDialogueInfo = new List<pl_dialogue>();
		IList DataList = (IList)reader["data1"];
		foreach(IDictionary data in DataList){
			pl_dialogue pdlog = new pl_dialogue();
			pdlog.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			pdlog.dialogue_id = Convert.ToInt32(data["dialogue_id"].ToString());
			pdlog.read_count = Convert.ToInt32(data["read_count"].ToString());
			MissionDataManager.Ins.playerDialogueInfo.Add(pdlog);
		}
	}

	/// <summary>
	/// Only changes the tab styling: the raid tab is widened to 930 and put at depth 2 over the
	/// 221-wide general tab. The list and planet stay as they are.
	/// </summary>
	void ClickRaidStory(GameObject go){
		tabGeneralStory.spriteName = "tab_general_story";
		tabRaidStory.spriteName = "tab_raid_story_over";
		tabGeneralStory.transform.localPosition = new Vector3(-357, 256, 0);
		tabGeneralStory.GetComponent<BoxCollider>().center = new Vector3(-25, 0, 0);
		tabRaidStory.transform.localPosition = new Vector3(-3, 255, 0);
		tabRaidStory.GetComponent<BoxCollider>().center = new Vector3(-210, 0, 0);
		tabGeneralStory.SetDimensions(221, 42);
		tabRaidStory.SetDimensions(930, 42);

		tabGeneralStory.depth = 1;
		tabRaidStory.depth = 2;
	}

	/// <summary>
	/// Mirrors ClickRaidStory for the general tab and also resets the planet text and icon to Ares.
	/// planetID and the list are left unchanged.
	/// </summary>
	IEnumerator CoClickGeneralStory(){
		yield return null;
		tabGeneralStory.spriteName = "tab_general_story_over";
		tabRaidStory.spriteName = "tab_raid_story";
		tabGeneralStory.transform.localPosition = new Vector3(-4, 255, 0);
		tabGeneralStory.GetComponent<BoxCollider>().center = new Vector3(-380, 0, 0);
		tabRaidStory.transform.localPosition = new Vector3(-210, 256, 0);
		tabRaidStory.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
		tabGeneralStory.SetDimensions(930, 42);
		tabRaidStory.SetDimensions(221, 42);
		
		tabGeneralStory.depth = 2;
		tabRaidStory.depth = 1;

		labelPlanetName.text = Message.Ins.PLANET_ARES;
		labelComment.text = Message.Ins.ARES_COMMENT;
		SetPlanetSprite("planet_icon_ares");
	}

	void ClickMainStory(GameObject go){
		go.GetComponent<BoxCollider>().enabled = false;
		
		// The planet handlers read this pair later. The disable overlay is shown on the button
		// that is not selected.
		clickMain = 1;
		clickSub = 0;
		buttonMainStoryDisable.SetActive(false);
		buttonSubStoryDisable.SetActive(true);
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(LoadStory(planetID, "Main Story"));
		go.GetComponent<BoxCollider>().enabled = true;
	}

	void ClickSubStory(GameObject go){
		go.GetComponent<BoxCollider>().enabled = false;

		clickMain = 0;
		clickSub = 1;
		buttonMainStoryDisable.SetActive(true);
		buttonSubStoryDisable.SetActive(false);	
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(LoadStory(planetID, "Sub Story"));
		go.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Each planet handler shows both story buttons, marks Main as selected, sets the text and
	/// icon, sets planetID, and reloads the chapter given by clickMain, marking Sub again if Sub is
	/// the current choice.
	/// </summary>
	void ClickAres(GameObject go){
		buttonMainStory.SetActive(true);
		buttonSubStory.SetActive(true);
		buttonMainStoryDisable.SetActive(false);
		buttonSubStoryDisable.SetActive(true);
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		labelPlanetName.text = Message.Ins.PLANET_ARES;
		labelComment.text = Message.Ins.ARES_COMMENT;
		SetPlanetSprite("planet_icon_ares");
		planetID = 130101;

		// Example: after ClickSubStory sets clickMain to 0, pressing a planet loads its Sub Story
		// list and greys out the Main button.
		if(clickMain == 1){
			StartCoroutine(LoadStory(planetID, "Main Story"));
		}else{
			buttonMainStoryDisable.SetActive(true);
			buttonSubStoryDisable.SetActive(false);
			StartCoroutine(LoadStory(planetID, "Sub Story"));
		}
	}

	/// <summary>
	/// Same steps as ClickAres, with the Mercuria text, sprite planet_icon_mercury and planetID
	/// 130102.
	/// </summary>
	void ClickMercuria(GameObject go){
		buttonMainStory.SetActive(true);
		buttonSubStory.SetActive(true);
		buttonMainStoryDisable.SetActive(false);
		buttonSubStoryDisable.SetActive(true);
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		labelPlanetName.text = Message.Ins.PLANET_MERCURIA;
		labelComment.text = Message.Ins.MERCURIA_COMMENT;
		SetPlanetSprite("planet_icon_mercury");
		planetID = 130102;

		if(clickMain == 1){
			StartCoroutine(LoadStory(planetID, "Main Story"));
		}else{
			buttonMainStoryDisable.SetActive(true);
			buttonSubStoryDisable.SetActive(false);
			StartCoroutine(LoadStory(planetID, "Sub Story"));
		}
	}

	/// <summary>
	/// Same steps as ClickAres, with the Aphrodite text and planetID 130103.
	/// </summary>
	void ClickAphrodite(GameObject go){
		buttonMainStory.SetActive(true);
		buttonSubStory.SetActive(true);
		buttonMainStoryDisable.SetActive(false);
		buttonSubStoryDisable.SetActive(true);
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		labelPlanetName.text = Message.Ins.PLANET_APHRODITE;
		labelComment.text = Message.Ins.APHRODITE_COMMENT;
		SetPlanetSprite("planet_icon_aphrodite");
		planetID = 130103;

		if(clickMain == 1){
			StartCoroutine(LoadStory(planetID, "Main Story"));
		}else{
			buttonMainStoryDisable.SetActive(true);
			buttonSubStoryDisable.SetActive(false);
			StartCoroutine(LoadStory(planetID, "Sub Story"));
		}
	}

	/// <summary>
	/// Same steps as ClickAres, with the Cronos text and planetID 130104.
	/// </summary>
	void ClickCronos(GameObject go){
		buttonMainStory.SetActive(true);
		buttonSubStory.SetActive(true);
		buttonMainStoryDisable.SetActive(false);
		buttonSubStoryDisable.SetActive(true);
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		labelPlanetName.text = Message.Ins.PLANET_CRONOS;
		labelComment.text = Message.Ins.CRONOS_COMMENT;
		SetPlanetSprite("planet_icon_cronos");
		planetID = 130104;

		if(clickMain == 1){
			StartCoroutine(LoadStory(planetID, "Main Story"));
		}else{
			buttonMainStoryDisable.SetActive(true);
			buttonSubStoryDisable.SetActive(false);
			StartCoroutine(LoadStory(planetID, "Sub Story"));
		}
	}

	/// <summary>
	/// Same steps as ClickAres, with the Jupiter text and planetID 130105.
	/// </summary>
	void ClickJupiter(GameObject go){
		buttonMainStory.SetActive(true);
		buttonSubStory.SetActive(true);
		buttonMainStoryDisable.SetActive(false);
		buttonSubStoryDisable.SetActive(true);
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		labelPlanetName.text = Message.Ins.PLANET_JUPITER;
		labelComment.text = Message.Ins.JUPITER_COMMENT;
		SetPlanetSprite("planet_icon_jupiter");
		planetID = 130105;

		if(clickMain == 1){
			StartCoroutine(LoadStory(planetID, "Main Story"));
		}else{
			buttonMainStoryDisable.SetActive(true);
			buttonSubStoryDisable.SetActive(false);
			StartCoroutine(LoadStory(planetID, "Sub Story"));
		}
	}

	/// <summary>
	/// Hides all four story buttons and lists the Raid Story chapter for planetID 130100.
	/// </summary>
	void ClickRaid(GameObject go){
		buttonMainStory.SetActive(false);
		buttonMainStoryDisable.SetActive(false);
		buttonSubStory.SetActive(false);
		buttonSubStoryDisable.SetActive(false);
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		labelPlanetName.text = Message.Ins.PLANET_RAID;
		labelComment.text = Message.Ins.RAID_COMMENT;
		SetPlanetSprite("raid");
		planetID = 130100;
		StartCoroutine(LoadStory(planetID, "Raid Story"));
	}

	/// <summary>
	/// MakePixelPerfect sets the sprite to its native size, and the 0.8 scale is applied after it,
	/// so each icon ends at 80 percent of native size.
	/// </summary>
	void SetPlanetSprite(string planetName){
		spritePlanet.spriteName = planetName;
		spritePlanet.MakePixelPerfect();
		spritePlanet.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
	}

	/// <summary>
	/// go may be null when this is called from code; the collider toggling is then skipped.
	/// </summary>
	public void ClickBack(GameObject go){
		if(go != null){
			go.GetComponent<BoxCollider>().enabled = false;
		}
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		// Needs an object named mainPageManager that has a csLoadMainPage component.
		GameObject.Find("mainPageManager").GetComponent<csLoadMainPage>().MainSceneOnOff(true);
		help.SetActive(true);
		mainPage.ReActiveInviteButton();

		// Destroy takes effect at the end of the frame, so the lines after it still run and
		// re-enable the button's collider.
		Destroy(gameObject);
		if(go != null){
			go.GetComponent<BoxCollider>().enabled = true;
		}
	}
}
