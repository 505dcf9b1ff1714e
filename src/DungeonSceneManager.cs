/*
 * Builds the dungeon scene once the mine play data and the player's area data have loaded. It
 * fills one grid with a list item per mine and a second grid with the areas of one mine, then
 * reports the scene loaded. Back from a battle, the mine that was played is reopened, and if the
 * replay or next-area flag is set the battle ready screen opens for that area or the one after.
 * All three return flags in DungeonDataManager are then cleared. CallLoadMineAreaList is public,
 * so the area grid can be rebuilt for another mine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

/// <summary>
/// The dungeon scene's manager (the object "DungeonSceneManager"): lists the mines (the quests the
/// player digs with shovels, DungeonDataManager.GetShovel) with the shovels used today, and on a
/// mine's click its areas. Back from a battle, it opens the mine played and, for a replay or the
/// next area, the battle ready screen.
/// </summary>
public class DungeonSceneManager : MonoBehaviour
{
	/// <summary>
	/// The prefabs of a mine's and an area's list item, under Resources.
	/// </summary>
	private const string MINE_LIST_PATH = "Prefab/Dungeon/PF_MineList";
	private const string MINE_AREA_LIST_PATH = "Prefab/Dungeon/PF_MineAreaList";

	private Transform uiRoot;
	private UIGrid mineGrid;
	private UIScrollView mineScrollView;
	private UIGrid areaGrid;
	private UIScrollView areaScrollView;
	private UISprite spriteBG;
	private GameObject goTopInfo;

	void Awake()
	{
		uiRoot = GameObject.Find("UIRoot").transform;
		Transform anchorCenter = uiRoot.FindChild("AnchorCenter");

		mineScrollView = anchorCenter.FindChild("MineList").FindChild("ScrollView").GetComponent<UIScrollView>();
		mineGrid = mineScrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
		areaScrollView = anchorCenter.FindChild("MineAreaList").FindChild("ScrollView").GetComponent<UIScrollView>();
		areaGrid = areaScrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
		spriteBG = anchorCenter.FindChild("spriteBG").GetComponent<UISprite>();
	}

	IEnumerator Start()
	{
		SceneManager.Ins.s_currentScene = "DungeonScene";

		if (CardDeckDataManager.Ins.mainSceneType != State.MAIN_SCENE_TYPE.DUNGEON_READY
			&& CardDeckDataManager.Ins.mainSceneType != State.MAIN_SCENE_TYPE.MINE_READY)
		{
			CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.DUNGEON_SCENE;
		}

		// Both loads finish before any list is built, because the shovels and play counts are read
		// from DungeonDataManager while the list items are filled.
		yield return StartCoroutine(DungeonDataManager.Ins.GetMinePlayData());
		yield return StartCoroutine(MissionDataManager.Ins.LoadPlayerAreaData());

		StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.STAGE_BGM));
		StartCoroutine(SceneManager.Ins.LoadSpriteBG(20, "BattleBackground_Add_01", "661040", spriteBG));

		goTopInfo = Instantiate(PrefabManager.Ins.PF_TopInfoDungeon) as GameObject;
		goTopInfo.transform.parent = uiRoot.FindChild("AnchorTopLeft");
		goTopInfo.transform.localPosition = Vector3.zero;
		goTopInfo.transform.localScale = Vector3.one;
		goTopInfo.AddComponent<TopInfoDungeonCtr>();

		List<ref_quest> mineQuests = GetMineQuests();
		LoadMineList(mineQuests);

		// Back from a battle: the mine played is opened again.
		ref_area lastArea = DungeonDataManager.Ins.lastDungeonArea;
		// The Any check reopens the last mine only while it is still listed, that is, while it
		// still has shovels. Otherwise, or when no battle came before, the first mine by quest id
		// is opened. With no mine at all, the area grid stays empty.
		if (lastArea != null && mineQuests.Any(r => r.quest_id == lastArea.quest_id))
		{
			yield return StartCoroutine(CallLoadMineAreaList(lastArea.quest_id));

			if (DungeonDataManager.Ins.isReplay)
			{
				StartCoroutine(MissionDataManager.Ins.CoCreateMissionReady(lastArea));
			}
			else if (DungeonDataManager.Ins.isNextArea)
			{
				// The next area is the lowest area_id above the last one in the same mine. With
				// areas 1, 2 and 3, after area 2 it is 3; after area 3 there is none, and area 3
				// is offered again.
				ref_area nextArea = InitGameManager.Ins.data_ref_area_list
					.Where(r => r.quest_id == lastArea.quest_id && r.area_id > lastArea.area_id)
					.OrderBy(r => r.area_id).FirstOrDefault();
				StartCoroutine(MissionDataManager.Ins.CoCreateMissionReady(nextArea ?? lastArea));
			}
		}
		else if (mineQuests.Count > 0)
		{
			yield return StartCoroutine(CallLoadMineAreaList(mineQuests[0].quest_id));
		}

		// Cleared after use so that the next entry into the scene opens no ready screen by itself.
		DungeonDataManager.Ins.isOK = false;
		DungeonDataManager.Ins.isReplay = false;
		DungeonDataManager.Ins.isNextArea = false;

		SceneManager.Ins.SetScaleScreenSize(uiRoot.FindChild("AnchorCenter").gameObject);
		SceneManager.Ins.SetScaleScreenSize(uiRoot.FindChild("AnchorTopLeft").gameObject);
		SceneManager.Ins.CompleteToLoadScene();

		OperatorDataManager.Ins.OperatorNoticePopup(null);
	}

	/// <summary>
	/// The mines: the quests that have shovels.
	/// </summary>
	private List<ref_quest> GetMineQuests()
	{
		if (InitGameManager.Ins.data_ref_quest_list == null)
		{
			return new List<ref_quest>();
		}
		return InitGameManager.Ins.data_ref_quest_list
			.Where(r => DungeonDataManager.Ins.GetShovel(r.quest_id) > 0)
			.OrderBy(r => r.quest_id)
			.ToList();
	}

	/// <summary>
	/// Plays made in mine aQuestId, read from the player's mine rows; 0 when there are no rows or
	/// none for this quest.
	/// </summary>
	private int GetPlayCount(int aQuestId)
	{
		if (DungeonDataManager.Ins.playerMineInfo == null)
		{
			return 0;
		}
		player_mine mine = DungeonDataManager.Ins.playerMineInfo.FirstOrDefault(r => r.quest_id == aQuestId);
		return mine != null ? mine.play_count : 0;
	}

	private static void ClearGrid(UIGrid aGrid)
	{
		// NGUITools.Destroy takes the child off its parent at once, so childCount drops on each
		// pass. Unity's Destroy alone keeps the child until the frame ends, and the loop would not
		// finish.
		while (aGrid.transform.childCount > 0)
		{
			NGUITools.Destroy(aGrid.transform.GetChild(0).gameObject);
		}
	}

	/// <summary>
	/// Items are named by quest id and each one gets its quest, play count and shovel total. The
	/// grid and scroll view are laid out once, after every item is added.
	/// </summary>
	private void LoadMineList(List<ref_quest> aMineQuests)
	{
		ClearGrid(mineGrid);

		foreach (ref_quest quest in aMineQuests)
		{
			GameObject item = Instantiate(Resources.Load(MINE_LIST_PATH) as GameObject) as GameObject;
			item.transform.parent = mineGrid.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			item.name = quest.quest_id.ToString();

			MineListCtr mineListCtr = item.AddComponent<MineListCtr>();
			mineListCtr.refQuest = quest;
			mineListCtr.playCount = GetPlayCount(quest.quest_id);
			mineListCtr.shovelCountByVIP = DungeonDataManager.Ins.GetShovel(quest.quest_id);
		}

		mineGrid.Reposition();
		mineScrollView.ResetPosition();
	}

	/// <summary>
	/// Lists the areas of mine aQuestId, each with the shovels the player has left there today.
	/// </summary>
	public IEnumerator CallLoadMineAreaList(int aQuestId)
	{
		ClearGrid(areaGrid);

		DungeonDataManager.Ins.selectDungeonID = aQuestId;
		// Shovels left are the mine's shovels less its plays: 5 shovels and 2 plays give 3. Every
		// area item of the mine gets this same number.
		int availableShovel = DungeonDataManager.Ins.GetShovel(aQuestId) - GetPlayCount(aQuestId);

		List<ref_area> areaList = InitGameManager.Ins.data_ref_area_list
			.Where(r => r.quest_id == aQuestId)
			.OrderBy(r => r.area_id)
			.ToList();

		foreach (ref_area area in areaList)
		{
			GameObject item = Instantiate(Resources.Load(MINE_AREA_LIST_PATH) as GameObject) as GameObject;
			item.transform.parent = areaGrid.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			item.name = area.area_id.ToString();

			MineAreaListCtr areaListCtr = item.AddComponent<MineAreaListCtr>();
			areaListCtr.refArea = area;
			areaListCtr.availableShovel = availableShovel;
		}

		// Waiting one frame lets the new items run their Start before the grid positions them and
		// the scroll view resets.
		yield return null;

		areaGrid.Reposition();
		areaScrollView.ResetPosition();
	}
}
