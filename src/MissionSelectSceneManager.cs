using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

/// <summary>
/// The mission scene's manager (the object "MissionSelectSceneManager"): loads the player's cleared
/// areas and quests, takes the planet, the area and the stage the player is at from the quest data
/// (the newest quest of the planet), lays the stage's main areas out (MissionStageManager), fills
/// the stage's star rewards (StarRewardCtr) and area reward boxes (StageRewardAddCtr), and opens the
/// popup of what the data opens new: a planet, a stage, a difficulty or a side story; coming
/// from a card's details, it opens the card story's next area, and from a battle result's Replay
/// or Next, that area's ready screen.
/// </summary>
public class MissionSelectSceneManager : MonoBehaviour
{
	/// <summary>
	/// The prefabs of the area reward box and the unlock popups, under Resources.
	/// </summary>
	private const string PREFAB_PATH = "Prefab/Mission/";

	IEnumerator Start()
	{
		MissionDataManager mission = MissionDataManager.Ins;
		yield return StartCoroutine(mission.LoadPlayerAreaData());
		yield return StartCoroutine(QuestDataManager.Ins.getQuestData());

		// The newest quest of the planet chosen (of any planet when none is) is where the player is.
		player_quest quest = QuestDataManager.Ins.myQuestList
			.Where(r => mission.currentPlanet == 0 || r.planet_id == mission.currentPlanet)
			.OrderBy(r => r.area_id).LastOrDefault();
		ref_area area = quest == null ? null : InitGameManager.Ins.data_ref_area_list.SingleOrDefault(r => r.area_id == quest.area_id);
		if (area == null)
		{
			area = InitGameManager.Ins.data_ref_area_list.Where(r => r.planet_id == mission.currentPlanet).OrderBy(r => r.area_id).First();
		}
		mission.currentPlanet = area.planet_id;
		mission.lastPlayerArea = area;
		mission.lastPlayerStage = InitGameManager.Ins.data_ref_stage_list.Single(r => r.stage_id == area.stage_id);

		List<ref_area> stageAreas = InitGameManager.Ins.data_ref_area_list
			.Where(r => r.stage_id == area.stage_id && r.area_type == (int)State.STORY_TYPE.MAIN).OrderBy(r => r.area_id).ToList();
		MissionStageManager stageManager = gameObject.AddComponent<MissionStageManager>();
		stageManager.UpdateMissionStage(mission.lastPlayerStage, stageAreas);

		ref_reward_stage rewardStage = InitGameManager.Ins.data_ref_reward_stage
			.SingleOrDefault(r => r.stage_id == area.stage_id && r.area_type == (int)State.STORY_TYPE.MAIN);
		StarRewardCtr starReward = FindObjectOfType(typeof(StarRewardCtr)) as StarRewardCtr;
		if (rewardStage != null && starReward != null)
		{
			starReward.UpdateStageRewardInfo(rewardStage);
		}

		Transform areaPanel = GameObject.Find("AnchorTop").transform.FindChild("NORMAL" + area.stage_id);
		foreach (ref_reward_add rewardAdd in mission.addRewardListForStage)
		{
			GameObject box = AddPrefab("PF_StageRewardAdd", areaPanel);
			box.name = "RewardAdd" + rewardAdd.area_id;
			// The ready and the opened box start hidden, as the box's Start shows the one that applies.
			box.transform.FindChild("SpriteBoxReady").gameObject.SetActive(false);
			box.transform.FindChild("SpriteBoxGot").gameObject.SetActive(false);
			box.AddComponent<StageRewardAddCtr>().refRewardAdd = rewardAdd;
		}

		OpenNew(area);

		// From a card's details (BookDetailCtr): the area select opens on the card story's next
		// area, the one after the areas its quest has cleared (as CardStoryCtr.OnClick picks it).
		if (mission.cardStoryFromCardDetail)
		{
			mission.cardStoryFromCardDetail = false;
			int questId = mission.refQuestForCardStory.quest_id;
			int cleared = QuestDataManager.Ins.myQuestList.Count(r => r.quest_id == questId && r.clear_count == 1);
			StartCoroutine(mission.CreateAreaSelect(InitGameManager.Ins.data_ref_area_list.Where(r => r.quest_id == questId).OrderBy(r => r.area_id).ElementAt(cleared)));
		}

		// Replay and Next of a battle result open the ready screen of their area (nextAreaID).
		if (mission.replayFromBattleResult || mission.nextFromBattleResult)
		{
			StartCoroutine(mission.CoCreateMissionReady(InitGameManager.Ins.data_ref_area_list.SingleOrDefault(r => r.area_id == mission.nextAreaID)));
		}

		SceneManager.Ins.CompleteToLoadScene();

		// The popups opened above read the flags in their Start; then they are used.
		yield return null;
		mission.replayFromBattleResult = false;
		mission.nextFromBattleResult = false;
	}

	/// <summary>
	/// Opens the popup of what reaching aArea opens: its planet or its stage when the player has
	/// cleared nothing there yet, the hard difficulty when every main area of its stage is cleared,
	/// and a side story of the planet whose opening area is cleared and that is not cleared itself.
	/// </summary>
	private void OpenNew(ref_area aArea)
	{
		MissionDataManager mission = MissionDataManager.Ins;
		Transform center = GameObject.Find("UIRoot").transform.FindChild("AnchorCenter");
		bool isPlanetNew = !mission.playerAreaInfo.Exists(r => r.planet_id == aArea.planet_id);
		if (isPlanetNew)
		{
			mission.isOpenStage = State.OPEN_TYPE_STORY.PLANET;
			AddPrefab("PF_OpenPlanet", center).AddComponent<OpenPlanetCtr>();
		}
		else if (!mission.playerAreaInfo.Exists(r => r.stage_id == aArea.stage_id))
		{
			mission.isOpenStage = State.OPEN_TYPE_STORY.STAGE;
			AddPrefab("PF_OpenStage", center).AddComponent<OpenStageCtr>();
		}

		bool isStageClear = InitGameManager.Ins.data_ref_area_list
			.Where(r => r.stage_id == aArea.stage_id && r.area_type == (int)State.STORY_TYPE.MAIN)
			.All(r => mission.playerAreaInfo.Exists(x => x.area_id == r.area_id));
		if (isStageClear)
		{
			mission.openTypeForDifficult = State.OPEN_TYPE_DIFFICULT.HARD;
			AddPrefab("PF_OpenDifficult", center).AddComponent<OpenDifficultCtr>()._refArea = aArea;
		}

		ref_area subStory = InitGameManager.Ins.data_ref_area_list.FirstOrDefault(r => r.planet_id == aArea.planet_id
			&& r.area_type == (int)State.STORY_TYPE.SUB
			&& mission.playerAreaInfo.Exists(x => x.area_id == r.area_level)
			&& !mission.playerAreaInfo.Exists(x => x.area_id == r.area_id));
		if (subStory != null)
		{
			AddPrefab("PF_OpenSubStory", center).AddComponent<OpenSubStoryCtr>()._refArea = subStory;
		}
	}

	private GameObject AddPrefab(string aName, Transform aParent)
	{
		GameObject go = Instantiate(Resources.Load(PREFAB_PATH + aName) as GameObject) as GameObject;
		go.name = aName + "(Clone)";
		go.transform.parent = aParent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
