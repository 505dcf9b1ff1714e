/*
 * Drives the lab screen. On load it makes the first reference lab the active lab, fetches player
 * lab data, builds the sector panel through LabSectorCtr, shows the reward and fills the
 * scrollable lab list. Each list item carries a LabListCtr and is named by its lab_id, so later
 * lookups find items with GameObject.Find on that id. LoadSector is public and refreshes the
 * title, reward icon and story label for another lab. The start button opens mission preparation
 * for LabDataManager.Ins.sectorArea, which LabSectorCtr.UpdateSector sets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LabSceneManager :MonoBehaviour
{
	
	private Transform uiRoot;
	
	private UIScrollView listScrollView;
	private UIGrid listGrid;
	
	private UISprite spriteBG;
	
	private UILabel labelLabTitle;
	private UILabel labelLabStory;
	private UILabel labelPowerCapsule;
	
	private GameObject gameObjectForLabSector;
	
	private GameObject rewardList;
	private GameObject buttonStart;
	private GameObject buttonClose;
	
	private UISprite spriteReward;
	private UILabel labelResetDate;
	private UILabel labelRewardAmount;
	
	private GameObject help_Button;
	
	
	
	private GameObject PF_TopInfoLab;


	
	
	
	void Awake()
	{
		// All UI references below are found by fixed child paths under a sibling UIRoot; renaming
		// any node in that hierarchy makes FindChild return null and Awake throw.
		uiRoot = gameObject.transform.parent.FindChild("UIRoot").transform;
		

		listScrollView = uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForLabList").FindChild("List").GetComponent<UIScrollView>();
		listGrid = listScrollView.gameObject.transform.FindChild("Grid").GetComponent<UIGrid>();
		
		spriteBG = uiRoot.FindChild("AnchorCenter").FindChild("spriteBG").GetComponent<UISprite>();
		
		labelLabTitle = uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForLabSector").FindChild("labelLabTitle").GetComponent<UILabel>();
		labelLabStory = uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForReward").FindChild("labelStory").GetComponent<UILabel>();
		labelPowerCapsule = uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForReward").FindChild("buttonStart").FindChild("powerCapsule").FindChild("labelPowerCapsule").GetComponent<UILabel>();
		
		gameObjectForLabSector = uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForLabSector").gameObject;
		
		labelResetDate = uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForReward").FindChild("labelResetDate").GetComponent<UILabel>();
		
		buttonStart = uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForReward").FindChild("buttonStart").gameObject;
		UIEventListener.Get(buttonStart).onClick = ClickStart;
		
		rewardList = uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForLabSector").FindChild("rewardList").gameObject;
		buttonClose = rewardList.transform.FindChild("buttonClose").gameObject;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
		
		spriteReward = uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForReward").FindChild("spriteReward").GetComponent<UISprite>();
		labelRewardAmount = uiRoot.FindChild("AnchorCenter").FindChild("GameObjectForReward").FindChild("labelRewardAmount").GetComponent<UILabel>();
		
		help_Button = uiRoot.FindChild("AnchorCenter").FindChild("buttonCommonHelp").gameObject;
		UIEventListener.Get(help_Button).onClick = Click_HelpButton;
		
		// Sets the active lab before Start runs, because LabSectorCtr.UpdateSector reads
		// labInfo.lab_id to choose which areas and player records to show.
		LabDataManager.Ins.labInfo = InitGameManager.Ins.data_ref_lab_list.First();
	}
	
	
	IEnumerator Start()
	{
		SceneManager.Ins.s_currentScene = "LabScene";
		
		StartCoroutine(PrefabManager.Ins.LoadLabScenePrefab());
		
		if(CardDeckDataManager.Ins.mainSceneType != State.MAIN_SCENE_TYPE.LAB_READY)
		{
			CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.LAB_SCENE;
		}
		
		//Load Data
		yield return StartCoroutine( LabDataManager.Ins.LoadLabDataFromWeb() );
		
		
		// Player lab data was awaited just above, so the sector panel and list built after this
		// point see the fetched records.
		StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.STAGE_BGM));
		
		rewardList.SetActive(false);
	
		labelResetDate.text = "갱신일 : 5월 1일";
		
		
		// On an active object AddComponent runs LabSectorCtr.Awake at once, which caches the five
		// sector children; UpdateSectorFromScene then lights the sectors and fills the capsule
		// label.
		gameObjectForLabSector.AddComponent<LabSectorCtr>().UpdateSectorFromScene(labelPowerCapsule);

		labelLabTitle.text = InitGameManager.Ins.data_ref_lab_list.First().lab_name;
		
		Model.ref_lab refLab = InitGameManager.Ins.data_ref_lab_list.First();
		// Waits until the first lab's reward icon is shown before the background and list are
		// built.
		yield return StartCoroutine(RewardDataManager.Ins.ShowRewardIcon(refLab.reward_type, spriteReward, labelRewardAmount, refLab.reward_amount));

		StartCoroutine( SceneManager.Ins.LoadSpriteBG(20, "BattleBackground_Add_01","661040", spriteBG));
		
		LoadLabList();
		
		
		// The top info bar is spawned 120 units up and slides down to 0 once the scene is reported
		// loaded.
		PF_TopInfoLab = Instantiate(PrefabManager.Ins.PF_TopInfoDungeon) as GameObject;
		PF_TopInfoLab.transform.parent = uiRoot.FindChild("AnchorTopLeft").transform;
		PF_TopInfoLab.transform.localPosition = new Vector3(0.0f, 120.0f, 0.0f);
		PF_TopInfoLab.transform.localScale = Vector3.one;
		
		PF_TopInfoLab.AddComponent<TopInfoDungeonCtr>();



		//창 비율 맞추기.
		GameObject anchorCenter = uiRoot.FindChild("AnchorCenter").gameObject;
		SceneManager.Ins.SetScaleScreenSize(anchorCenter);
		if(anchorCenter.transform.localScale != new Vector3(1,1,1))
		{
			// Counter-scales the background by the reciprocal of the anchor scale so it keeps its
			// own size; with an anchor scale of 0.8 the background gets 1.25, and 0.8 × 1.25 = 1.
			anchorCenter.transform.FindChild("spriteBG").gameObject.transform.localScale = new Vector3 (1/anchorCenter.transform.localScale.x, 1/anchorCenter.transform.localScale.y, 1/anchorCenter.transform.localScale.z);
		}
		
		SceneManager.Ins.SetScaleScreenSize(uiRoot.FindChild("AnchorTopLeft").gameObject);
		
		// Each of these branches nudges the top bar to 90 and opens mission preparation for an
		// area; the replay and next branches use lastLabArea or nextLabArea.
		if(CardDeckDataManager.Ins.mainSceneType == State.MAIN_SCENE_TYPE.LAB_READY)
		{
			StartCoroutine(MissionDataManager.Ins.CoCreateMissionReady(MissionDataManager.Ins.refAreaForReadyToBattle));
			TweenPosition.Begin(PF_TopInfoLab, 0.2f, new Vector3(0.0f, 90.0f, 0.0f));
		}

		if(LabDataManager.Ins.isReplay)
		{
			TweenPosition.Begin(PF_TopInfoLab, 0.2f, new Vector3(0.0f, 90.0f, 0.0f));
			StartCoroutine(MissionDataManager.Ins.CoCreateMissionReady(LabDataManager.Ins.lastLabArea));
		}
		else if(LabDataManager.Ins.isNext)
		{
			TweenPosition.Begin(PF_TopInfoLab, 0.2f, new Vector3(0.0f, 90.0f, 0.0f));
			StartCoroutine(MissionDataManager.Ins.CoCreateMissionReady(LabDataManager.Ins.nextLabArea));
		}
		
		

		SceneManager.Ins.CompleteToLoadScene();

		TweenPosition.Begin(PF_TopInfoLab, 0.5f, new Vector3(0.0f, 0.0f, 0.0f));
		
		OperatorDataManager.Ins.OperatorNoticePopup(null);

	}
	
	
	
	
	
	
	void ClickClose(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		rewardList.SetActive(false);
		go.GetComponent<BoxCollider>().enabled = true;
		
	}

	/// <summary>
	/// Opens mission preparation for the sector area chosen by LabSectorCtr.UpdateSector; when no
	/// sector is open, UpdateButtonStart(false) has disabled this button's collider, so this is not
	/// reached.
	/// </summary>
	void ClickStart(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		TweenPosition.Begin(PF_TopInfoLab, 0.2f, new Vector3(0.0f, 90.0f, 0.0f));
		
		StartCoroutine(MissionDataManager.Ins.CoCreateMissionReady(LabDataManager.Ins.sectorArea));
		go.GetComponent<BoxCollider>().enabled = true;
		
	}
	

	/// <summary>
	/// Rebuilds the grid with one item per reference lab, then picks an item to scroll to and
	/// select: with isOK false it follows the player's highest lab_id, with isOK true it follows
	/// selectLabID.
	/// </summary>
	void LoadLabList()
	{
		// Each pass destroys the current first child; NGUITools.Destroy also detaches it, so
		// childCount drops and the loop ends.
		while (listGrid.transform.childCount > 0)
		{
			NGUITools.Destroy(listGrid.transform.GetChild(0).gameObject);
		}
		
		int c = 0;
		
		for (int i = 0; i < InitGameManager.Ins.data_ref_lab_list.Count; i++)
		{
			GameObject _TempItem = Instantiate(PrefabManager.Ins.PF_LabList) as GameObject;
			
			_TempItem.transform.parent = listGrid.gameObject.transform;
			_TempItem.transform.localPosition = Vector3.zero;
			_TempItem.transform.localScale = Vector3.one;
			
			// Naming the item by lab_id is what lets the GameObject.Find calls below locate it.
			_TempItem.name = InitGameManager.Ins.data_ref_lab_list[i].lab_id.ToString();
			_TempItem.AddComponent<LabListCtr>().refLab = InitGameManager.Ins.data_ref_lab_list[i];
			
			c++;
			
			if(LabDataManager.Ins.isOK == false)
			{
				// c equals 1 only on the first item, so when isOK is false only the first lab gets
				// the PF_LabSelect marker.
				if(c == 1)
				{
					GameObject _TempItem2 = Instantiate(PrefabManager.Ins.PF_LabSelect) as GameObject;
					
					_TempItem2.transform.parent = _TempItem.transform;
					_TempItem2.transform.localPosition = Vector3.zero;
					_TempItem2.transform.localScale = Vector3.one;
					
				}
				
			}

		}
		
		if(LabDataManager.Ins.isOK == false)
		{
			if(LabDataManager.Ins.playerLabInfo.Count() > 0)
			{

				// The highest recorded lab_id decides the target: below 353020 the item for the
				// next id (highest + 1) is chosen, at exactly 353020 that item itself, and above
				// it none, which skips both calls below.
				GameObject _TempItem2 = null;
				
				
				//시재련장이 아닌 경우
				if(LabDataManager.Ins.playerLabInfo.OrderBy(r => r.lab_id).Last().lab_id < 353020)
				{
					_TempItem2 = GameObject.Find((LabDataManager.Ins.playerLabInfo.OrderBy(r => r.lab_id).Last().lab_id + 1).ToString());
				}
				else if( LabDataManager.Ins.playerLabInfo.OrderBy(r => r.lab_id).Last().lab_id == 353020 )
				{
					_TempItem2 = GameObject.Find(LabDataManager.Ins.playerLabInfo.OrderBy(r=>r.lab_id).Last().lab_id.ToString());
				}
				
				
				
				if(_TempItem2 != null)
					AdjustScrollView(_TempItem2);
				
				if(_TempItem2 != null)
					StartCoroutine( _TempItem2.GetComponent<LabListCtr>().CoClickList(_TempItem2) );

			}
		}
		
		if(LabDataManager.Ins.isOK == true)
		{
			GameObject _TempItem2 = null;
			
			// The sixth character of lastLabArea's id decides: when it is '5' the item for
			// selectLabID + 1 is preferred if it exists, otherwise the item for selectLabID is
			// used.
			if((LabDataManager.Ins.lastLabArea.area_id.ToString().Substring(5,1) == "5"))
			{
				if(GameObject.Find((LabDataManager.Ins.selectLabID + 1).ToString()) != null)
					_TempItem2 = GameObject.Find((LabDataManager.Ins.selectLabID + 1).ToString()).gameObject;
				else
					_TempItem2 = GameObject.Find((LabDataManager.Ins.selectLabID).ToString()).gameObject;
			}
			else
			{
				_TempItem2 = GameObject.Find(LabDataManager.Ins.selectLabID.ToString()).gameObject;
			}
			
			

			AdjustScrollView(_TempItem2);
			
			StartCoroutine(_TempItem2.GetComponent<LabListCtr>().CoClickList(_TempItem2));
		}
		
		listGrid.Reposition();
	}

	
	
	// ScrollView의 일정 위치로 이동 함수
	void AdjustScrollView( GameObject go)
	{
		// Characters at index 4 and 5 of the item name give the list number; a name whose fifth
		// and sixth characters are "07" gives 7, so the list moves to 80 × 7 = 560.
		int labListNumber = int.Parse( go.name.Substring(4,2) );
		
		if(labListNumber > 3)
		{
			// List의 아이템 위치로 List의 Y 축 포지션 변경.
			int listPosition = 80 * labListNumber;
			
			// Capped at 1400, which applies from list number 18 upward (80 × 18 = 1440); numbers 3
			// and below leave the list where it is.
			if(listPosition > 1400)
			{
				listPosition = 1400;
			}
			
			listScrollView.transform.localPosition = new Vector3(0.0f, listPosition, 0.0f);
			
			//마스크 포지션도 변경. 안변경시 마스크를 변경안함.
			listScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, (listPosition *-1));
		}
	}
	
	
	// 실험실 포지션 변경(UI)
	public IEnumerator LoadSector(Model.ref_lab refLab)
	{
		// Removes icons that an earlier ShowRewardIcon left under spriteReward, found by their
		// clone names, before the new icon is added.
		if( spriteReward.transform.FindChild("PF_EquipmentIcon(Clone)") != null )
		{
			Destroy( spriteReward.transform.FindChild("PF_EquipmentIcon(Clone)").gameObject);
		}
		
		if( spriteReward.transform.FindChild("pf_CardMini(Clone)") != null )
		{
			Destroy( spriteReward.transform.FindChild("pf_CardMini(Clone)").gameObject );
		}
		
		Model.ref_lab _refLab = refLab;
		
		labelLabTitle.text = _refLab.lab_name;

		
		yield return StartCoroutine (RewardDataManager.Ins.ShowRewardIcon (_refLab.reward_type, spriteReward, labelRewardAmount, refLab.reward_amount));
		
		// Reward types whose decimal form starts with 11, 12, 74 or 75 shrink the reward sprite to
		// 85%; other types leave whatever scale it already has.
		if(_refLab.reward_type.ToString().Substring(0,2) == "11" ||
		   _refLab.reward_type.ToString().Substring(0,2) == "12" ||
		   _refLab.reward_type.ToString().Substring(0,2) == "74" ||
		   _refLab.reward_type.ToString().Substring(0,2) == "75" )
		{
			spriteReward.gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 1.0f);
		}
		
		// The story label shows one digit of lab_id (index 5) below 353010 and two digits (index 4
		// and 5) from 353010 up.
		if( _refLab.lab_id < 353010  )
		{
			labelLabStory.text = _refLab.lab_id.ToString().Substring(5,1);
		}
		else if( _refLab.lab_id >= 353010)
		{
			labelLabStory.text = _refLab.lab_id.ToString().Substring(4,2);
		}

	}

	/// <summary>
	/// Spawns the common help popup under the top panel and sets it up for the lab help type.
	/// </summary>
	private void Click_HelpButton(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		GameObject _HelpPopup = Instantiate(PrefabManager.Ins.PF_HelpCommon) as GameObject;
		
		_HelpPopup.transform.parent = SceneManager.Ins.topPanel.transform;
		_HelpPopup.transform.localPosition = Vector3.zero;
		_HelpPopup.transform.localScale = Vector3.one;
		
		_HelpPopup.AddComponent<HelpCommon>().InitHelp(HelpType.LAB);
		
		go.collider.enabled = true;
	}


	


}
