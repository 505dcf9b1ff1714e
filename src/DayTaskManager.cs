/*
 * Runs a daily task window with two tabs, quests and missions, each a scroll view whose grid is
 * filled with task rows built from the shared DayTaskDataManager lists. Awake caches child objects
 * by name and wires the three buttons, and Start picks the opening tab from the completion counts
 * and lights the notice icons. A tab click switches the visible view, waits for a fetch coroutine
 * on DayTaskDataManager, then rebuilds that list while the button's collider stays off. Closing
 * shrinks and fades the window, clears the task button's notice icon when no completions remain,
 * then destroys the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DayTaskManager : MonoBehaviour
{
    GameObject buttons;
    GameObject buttonQuest;
    GameObject buttonMission;
    GameObject buttonClose;

    UIScrollView questScrollView;
    UIGrid questGrid;
    UIScrollView missionScrollView;
    UIGrid missionGrid;

    GameObject buttonQuest_Background;
    GameObject buttonMission_Background;

    /// <summary>
    /// Number of quest rows from the last LoadQuestList whose current count reached the target,
    /// task id 821014 excluded; reset at the start of each rebuild.
    /// </summary>
    int completeIndex = 0;

    void Awake()
    {
        // Registers this instance in the data manager singleton; this runs in Awake, before any
        // Start.
        DayTaskDataManager.Ins.dayTaskManager = this;

        // Lookups go by exact object names, so renaming objects in the prefab hierarchy breaks
        // these paths.
        buttons = transform.FindChild("Buttons").gameObject;
        buttonQuest = buttons.transform.FindChild("buttonQuest").gameObject;
        buttonMission = buttons.transform.FindChild("buttonMission").gameObject;
        buttonClose = transform.FindChild("buttonClose").gameObject;

        buttonQuest_Background = buttonQuest.transform.FindChild("Background").gameObject;
        buttonMission_Background = buttonMission.transform.FindChild("Background").gameObject;

        // Each NGUI click callback receives the clicked button object, which the handlers use to
        // switch its collider off and on.
        UIEventListener.Get(buttonQuest).onClick = ClickQuest;
        UIEventListener.Get(buttonMission).onClick = ClickMission;
        UIEventListener.Get(buttonClose).onClick = ClickClose;

        questScrollView = transform.FindChild("spriteListBG").FindChild("QuestList").GetComponent<UIScrollView>();
        questGrid = questScrollView.gameObject.transform.FindChild("Grid").GetComponent<UIGrid>();

        missionScrollView = transform.FindChild("spriteListBG").FindChild("MissionList").GetComponent<UIScrollView>();
        missionGrid = missionScrollView.gameObject.transform.FindChild("Grid").GetComponent<UIGrid>();

    }

    IEnumerator Start()
    {
        // Defers the rest by one frame, so the Awake and Start of objects already in the scene
        // have run before the shared counts are read.
        yield return null;

        // Only the first window to open stores its tab buttons in the data manager; later windows
        // leave the stored references unchanged.
        if (DayTaskDataManager.Ins.buttonQuestInDayTask == null)
        {
            DayTaskDataManager.Ins.buttonQuestInDayTask = buttonQuest;
            DayTaskDataManager.Ins.buttonMissionInDayTask = buttonMission;
        }

        if (DayTaskDataManager.Ins.completeCountOfDayTaskMission > 0)
        {
            buttonMission.transform.FindChild("PF_NoticeIcon").gameObject.SetActive(true);
        }
        if (DayTaskDataManager.Ins.completeCountOfDayTaskQuest > 0)
        {
            buttonQuest.transform.FindChild("PF_NoticeIcon").gameObject.SetActive(true);
        }

        // The quest tab opens when any quest is complete, the mission tab only when no quest but
        // some mission is complete, and the quest tab is the default otherwise. For example quests
        // 0 and missions 2 selects missions, while quests 1 and missions 3 selects quests.
        if (DayTaskDataManager.Ins.completeCountOfDayTaskQuest > 0 && DayTaskDataManager.Ins.completeCountOfDayTaskMission >= 0)
        {
            LoadQuestList();

            buttonQuest_Background.SetActive(true) ;
            buttonMission_Background.SetActive(false);

            questScrollView.gameObject.SetActive(true);
            missionScrollView.gameObject.SetActive(false);
        }
        else if (DayTaskDataManager.Ins.completeCountOfDayTaskQuest == 0 && DayTaskDataManager.Ins.completeCountOfDayTaskMission > 0)
        {
            LoadMissionList();

            buttonQuest_Background.SetActive(false);
            buttonMission_Background.SetActive(true);

            questScrollView.gameObject.SetActive(false);
            missionScrollView.gameObject.SetActive(true);
        }
        else
        {
            LoadQuestList();

            buttonQuest_Background.SetActive(true);
            buttonMission_Background.SetActive(false);

            questScrollView.gameObject.SetActive(true);
            missionScrollView.gameObject.SetActive(false);
        }
    }


    void ClickQuest(GameObject go)
    {
        // The collider stays off until Co_ClickQuest finishes, so repeated clicks cannot start
        // overlapping fetches and rebuilds.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        // The wait sprite is turned off by Co_ClickQuest after the list is rebuilt.
        SceneManager.Ins.WaitSpr_On_Off(true);

        buttonQuest_Background.SetActive(true);
        buttonMission_Background.SetActive(false);

        questScrollView.gameObject.SetActive(true);
        missionScrollView.gameObject.SetActive(false);

        StartCoroutine(Co_ClickQuest(go));
    }


    IEnumerator Co_ClickQuest(GameObject go)
    {
        // Blocks until the fetch coroutine ends, so LoadQuestList reads the refreshed list.
        yield return StartCoroutine(DayTaskDataManager.Ins.GetDayTaskQuest());

        LoadQuestList();
        SceneManager.Ins.WaitSpr_On_Off(false);

        go.collider.enabled = true;
    }


    void ClickMission(GameObject go)
    {
        // Same pattern as ClickQuest: the collider and wait sprite are restored by
        // Co_ClickMission.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        SceneManager.Ins.WaitSpr_On_Off(true);

        buttonQuest_Background.SetActive(false);
        buttonMission_Background.SetActive(true);

        questScrollView.gameObject.SetActive(false);
        missionScrollView.gameObject.SetActive(true);

        StartCoroutine(Co_ClickMission(go));
    }

    IEnumerator Co_ClickMission(GameObject go)
    {
        yield return StartCoroutine(DayTaskDataManager.Ins.GetDayTaskMission());

        LoadMissionList();
        SceneManager.Ins.WaitSpr_On_Off(false);

        go.collider.enabled = true;
    }


    void ClickClose(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        
        StartCoroutine(CoClickClose());
    }


    IEnumerator CoClickClose()
    {
        // Scales and fades to zero over 0.2 seconds, then waits frame by frame until the scale
        // tween switches itself off on finishing.
        TweenScale ts = TweenScale.Begin(gameObject, 0.2f, new Vector3(0, 0, 0));
        TweenAlpha.Begin(gameObject, 0.2f, 0);

        while (ts.enabled)
        {
            yield return null;
        }

        // The notice clone on the task button is removed only when quest and mission completion
        // counts sum to zero and the icon exists.
        if (DayTaskDataManager.Ins.completeCountOfDayTaskQuest + DayTaskDataManager.Ins.completeCountOfDayTaskMission == 0
            && GameObject.Find("UIRoot").transform.FindChild("AnchorBottomRight").FindChild("buttonTask").FindChild("PF_NoticeIcon(Clone)") != null)
        {
            Destroy(GameObject.Find("UIRoot").transform.FindChild("AnchorBottomRight").FindChild("buttonTask").FindChild("PF_NoticeIcon(Clone)").gameObject);
        }

        // Destroying the window also stops the coroutines running on it.
        Destroy(this.gameObject);
    }



    public void LoadQuestList()
    {
        completeIndex = 0;

        // NGUITools.Destroy detaches each child as it destroys it, so childCount drops every pass
        // and the loop ends once the grid is empty.
        while (questGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(questGrid.transform.GetChild(0).gameObject);
        }

        // Resets scroll position and panel clip offset so the rebuilt list starts from its top.
        questScrollView.transform.localPosition = new Vector3(0, 0, 0);
        questScrollView.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);

		List<Model.player_dayTask_quest> listResult = DayTaskDataManager.Ins.playerDayTaskQuestList;
		List<Model.player_dayTask_quest> orderedListResult = new List<Model.player_dayTask_quest>();

		// LINQ sorts are stable, so each later key keeps the earlier order within ties: highest
		// current_count first, then rows at their target, and rows with task_complete 1 last. For
		// example 2/5, 5/5 done and 3/3 not done end up as 3/3, 2/5, 5/5.
		listResult = listResult.OrderByDescending(
			r => r.current_count).ToList();
		listResult = listResult.OrderByDescending(
			r => r.current_count == r.target_count).ToList();
		orderedListResult = listResult.OrderBy(
			r => r.task_complete == 1).ToList();

		for (int i = 0; i < orderedListResult.Count; i++) {

            // Each row is a PF_TaskList instance given a new TaskListCtr holding its record and
            // the type string.
            GameObject child = NGUITools.AddChild(questGrid.gameObject, PrefabManager.Ins.PF_TaskList);
            child.transform.localPosition = Vector3.zero;
            child.transform.localScale = Vector3.one;
			child.AddComponent<TaskListCtr>().playerDayTaskQuest = orderedListResult[i];
            child.GetComponent<TaskListCtr>().dayTaskType = "quest";

            // Rows with task id 821014 never add to completeIndex.
            if (orderedListResult[i].task_id != 821014 && orderedListResult[i].current_count >= orderedListResult[i].target_count)
            {
                completeIndex++;
            }
        }

		// This method only ever sets allDayTaskQuest to true, when completeIndex equals one less
		// than the list count.
		if (completeIndex == listResult.Count - 1)
        {
            DayTaskDataManager.Ins.allDayTaskQuest = true;
        }

        // Reposition lays the freshly added rows out in the grid.
        questGrid.Reposition();
    }

    public void LoadMissionList()
    {
        while (missionGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(missionGrid.transform.GetChild(0).gameObject);
        }

        missionScrollView.transform.localPosition = new Vector3(0, 0, 0);
        missionScrollView.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);

		List<Model.player_dayTask_mission> listResult = DayTaskDataManager.Ins.playerDayTaskMissionList;
		List<Model.player_dayTask_mission> orderedListResult = new List<Model.player_dayTask_mission>();

		// Sorts by current_count / target_count descending, then the stable OrderBy moves rows
		// with mission_complete 1 after the rest while keeping that order.
		listResult = listResult.OrderByDescending(
			r => r.current_count / r.target_count).ToList();
		if (listResult.Where (r => r.mission_complete == 1).ToList () != null) {
			orderedListResult = listResult.OrderBy(
				r => r.mission_complete == 1).ToList();
		}

        for (int i = 0; i < orderedListResult.Count; i++)
        {
            GameObject child = NGUITools.AddChild(missionGrid.gameObject, PrefabManager.Ins.PF_TaskList);
            child.transform.localPosition = Vector3.zero;
            child.transform.localScale = Vector3.one;
			// Mission rows use the same prefab and controller, carrying the mission record and the
			// type "mission".
			child.AddComponent<TaskListCtr>().playerDayTaskMission = orderedListResult[i];
            child.GetComponent<TaskListCtr>().dayTaskType = "mission";
        }

        missionGrid.Reposition();
    }
}
