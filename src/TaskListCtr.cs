/*
 * Drives one row of a daily task list, filling it from either a quest or a mission record and
 * handling the reward claim. Awake caches child widgets by fixed hierarchy names and hides the
 * labels. Start runs after the spawner has set dayTaskType and the matching player record; it
 * looks up the reference row, fills text, icons and the progress gauge, then reveals the labels.
 * When progress reaches the target, the reward button gets a click handler. ClickReward locks the
 * button, and CoClickReward checks the friend point cap, records the claim through
 * DayTaskDataManager and spawns a reward popup that carries the reference row.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Model;

public class TaskListCtr : MonoBehaviour {

	GameObject spriteRewardBG;
	GameObject buttonReward;
	GameObject spriteButtonRewardBG;
	GameObject spriteButtonNotComplete;
	GameObject progress;
	GameObject spriteBlackBG;
	UISprite spriteTaskIcon;
	UISprite spriteEvent;
	UISprite spriteReward;
	UISprite spriteRewardIcon;
	UISprite spriteTag;
	UISprite spriteGuage;
	UILabel labelTitle;
	UILabel labelRewardCount;
	UILabel labelComment;
	UILabel labelTarget;
	UILabel labelCurrent;
	ref_dayTask_quest refDayTaskQuest;
	public player_dayTask_quest playerDayTaskQuest;
	ref_dayTask_mission refDayTaskMission;
	public player_dayTask_mission playerDayTaskMission;

	public string dayTaskType;

	private static Dictionary<string, int> dqz;

	private static Dictionary<string, int> dra;

	void Awake(){
		
		// FindChild lookups depend on exact child names, so a renamed child makes the following
		// .gameObject or GetComponent call throw on a null reference.
		progress				= transform.FindChild("Progress").gameObject;
		spriteRewardBG			= transform.FindChild("spriteRewardBG").gameObject;
		buttonReward			= spriteRewardBG.transform.FindChild("buttonReward").gameObject;
		spriteButtonRewardBG	= buttonReward.transform.FindChild("spriteButtonRewardBG").gameObject;
		spriteButtonNotComplete	= buttonReward.transform.FindChild("spriteButtonNotComplete").gameObject;
		spriteBlackBG			= transform.FindChild("spriteBlackBG").gameObject;

		spriteTaskIcon			= transform.FindChild("spriteTaskIcon").GetComponent<UISprite>();
		spriteEvent				= transform.FindChild("spriteTaskIcon").FindChild("spriteEvent").GetComponent<UISprite>();
		spriteReward			= spriteRewardBG.transform.FindChild("spriteReward").GetComponent<UISprite>();
		spriteRewardIcon		= spriteRewardBG.transform.FindChild("spriteRewardIcon").GetComponent<UISprite>();
		spriteTag				= spriteRewardBG.transform.FindChild("spriteTag").GetComponent<UISprite>();
		spriteGuage				= progress.transform.FindChild("Guage").FindChild("Sprite").GetComponent<UISprite>();

		labelTitle				= transform.FindChild("spriteTitleBG").FindChild("labelTitle").GetComponent<UILabel>();
		labelRewardCount		= spriteRewardBG.transform.FindChild("labelRewardCount").GetComponent<UILabel>();
		labelComment			= transform.FindChild("labelComment").GetComponent<UILabel>();
		labelTarget				= progress.transform.FindChild("labelTarget").GetComponent<UILabel>();
		labelCurrent			= progress.transform.FindChild("labelCurrent").GetComponent<UILabel>();

		// Labels start transparent so they stay hidden until Start has filled them, and the gauge
		// starts at zero width.
		labelTitle.alpha		= 0f;
		labelRewardCount.alpha	= 0f;
		labelComment.alpha		= 0f;
		labelTarget.alpha		= 0f;
		labelCurrent.alpha		= 0f;

		spriteGuage.gameObject.transform.localScale =  new Vector3(0f, 1, 1);
	}

	IEnumerator Start () {

		// dayTaskType must be "quest" or "mission". Any other value skips both branches and only
		// reveals the labels with their prefab text.
		switch(dayTaskType)
		{
		case "quest" :
			// Single throws unless exactly one reference row has this task_id.
			refDayTaskQuest = InitGameManager.Ins.data_ref_dayTask_quest.Where(r => r.task_id == playerDayTaskQuest.task_id).Single();
			spriteTaskIcon.spriteName = refDayTaskQuest.image_id.ToString();

			// The rest of the row is filled only after the reward icon coroutine has set the
			// reward sprite and count label.
			yield return StartCoroutine(RewardDataManager.Ins.ShowRewardIcon(refDayTaskQuest.reward_type, spriteReward, labelRewardCount, refDayTaskQuest.reward_count));
			spriteRewardIcon.spriteName = refDayTaskQuest.reward_type + "_icon";
			spriteButtonRewardBG.SetActive(false);
			spriteTag.gameObject.SetActive(false);
			labelTitle.text 	= refDayTaskQuest.task_name;
			labelComment.text	= refDayTaskQuest.comment;
			labelTarget.text	= "/ " + playerDayTaskQuest.target_count.ToString("N0");
			labelCurrent.text	= playerDayTaskQuest.current_count.ToString("N0");

			// Fill ratio example: current 3 of target 5 gives 0.6, scaling the gauge sprite to 60%
			// width, while 7 of 5 gives 1.4, which is clamped to 1 below. A zero target with a
			// positive count gives infinity, and the clamp also turns that into 1.
			float guage = (float)playerDayTaskQuest.current_count / (float)playerDayTaskQuest.target_count;

			// For task 821014, the allDayTaskQuest flag forces the row to show as finished
			// whatever the stored counts are.
			if (playerDayTaskQuest.task_id == 821014 && DayTaskDataManager.Ins.allDayTaskQuest)
			{
				labelCurrent.text = "1";
				guage = 1f;
			}

			// Only a full gauge shows the claim background and tag and registers ClickReward.
			// Otherwise the not-complete button stays visible.
			if(guage >= 1)
			{
				guage = 1;
				spriteButtonRewardBG.SetActive(true);
				spriteButtonNotComplete.SetActive(false);
				spriteTag.gameObject.SetActive(true);
				UIEventListener.Get(buttonReward).onClick =  ClickReward;
			}

			spriteGuage.gameObject.transform.localScale =  new Vector3(guage, 1, 1);

			// An already claimed task overrides the gauge state: the row is darkened and the
			// progress, buttons and tag are hidden.
			if(playerDayTaskQuest.task_complete == 1)
			{
				spriteBlackBG.SetActive(true);
				spriteButtonNotComplete.SetActive(false);
				spriteButtonRewardBG.SetActive(false);
				progress.SetActive(false);
				spriteTag.gameObject.SetActive(false);
			}
			break;

		case "mission" :
			refDayTaskMission = InitGameManager.Ins.data_ref_dayTask_mission.Where(r => r.mission_id == playerDayTaskMission.mission_id).Single();

			labelTitle.text 	= refDayTaskMission.mission_name;
			labelComment.text	= refDayTaskMission.comment;
			spriteTaskIcon.spriteName = refDayTaskMission.image_id.ToString();

			yield return StartCoroutine(RewardDataManager.Ins.ShowRewardIcon(refDayTaskMission.reward_type, spriteReward, labelRewardCount, refDayTaskMission.reward_count));
			spriteRewardIcon.spriteName = refDayTaskMission.reward_type + "_icon";
			
			// mission_type 0 shows the event badge on the icon.
			if(refDayTaskMission.mission_type == 0)
			{
				spriteEvent.gameObject.SetActive(true);
			}

			spriteButtonRewardBG.SetActive(false);
			spriteTag.gameObject.SetActive(false);

			labelTarget.text	= "/ " + playerDayTaskMission.target_count.ToString("N0");
			labelCurrent.text	= playerDayTaskMission.current_count.ToString("N0");
			
			float guageMission = (float)playerDayTaskMission.current_count / (float)playerDayTaskMission.target_count;
			
			if(guageMission >= 1)
			{
				guageMission = 1;
				spriteButtonRewardBG.SetActive(true);
				spriteButtonNotComplete.SetActive(false);
				spriteTag.gameObject.SetActive(true);
				UIEventListener.Get(buttonReward).onClick =  ClickReward;
			}
			spriteGuage.gameObject.transform.localScale =  new Vector3(guageMission, 1, 1);
			
			// Claimed missions also hide the reward sprite and count, which claimed quests keep.
			if(playerDayTaskMission.mission_complete == 1)
			{
				spriteBlackBG.SetActive(true);
				spriteButtonNotComplete.SetActive(false);
				spriteButtonRewardBG.SetActive(false);
				progress.SetActive(false);
				spriteTag.gameObject.SetActive(false);
				spriteReward.gameObject.SetActive(false);
				labelRewardCount.gameObject.SetActive(false);
			}
			break;
		}

		// Labels are revealed only after every branch, including the awaited icon coroutine, has
		// finished.
		labelTitle.alpha		= 1f;
		labelRewardCount.alpha	= 1f;
		labelComment.alpha		= 1f;
		labelTarget.alpha		= 1f;
		labelCurrent.alpha		= 1f;
	}

	void ClickReward(GameObject go)
	{
		// Disabling the collider and hiding the button before the coroutines start keeps a second
		// click from starting another claim.
		go.GetComponent<BoxCollider>().enabled = false;
		go.SetActive(false);
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(CoClickReward(go));
	}

	IEnumerator CoClickReward(GameObject go)
	{
		SceneManager.Ins.WaitSpr_On_Off(true);
		// The wait sprite stays on while the network state is verified and the claim is sent.
		yield return StartCoroutine(SceneManager.Ins.VerifyNetworkState());
		
		//우정 포인트가 꽉 찼으면 WARNING
		int maxFP = InitGameManager.Ins.data_ref_vip_benefit.Single(x => x.vip_level == UserDataManager.Ins.userData.vip_level).fp_max;
		// The cap is fp_max of the single VIP benefit row matching the user's vip_level. A reward
		// of type 710103 is added to friend_point, so going over the cap aborts the claim: for
		// example, 95 points plus a reward of 10 against a cap of 100 shows the warning.
		if(dayTaskType == "quest" && refDayTaskQuest.reward_type == 710103)
		{
			if(UserDataManager.Ins.userData.friend_point + refDayTaskQuest.reward_count > maxFP)
			{
				
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.DAY_TASK_FP_OVER, null);

				// On abort, the wait sprite is cleared and the button and its collider are
				// restored, so the claim can be tried again.
				SceneManager.Ins.WaitSpr_On_Off(false);
				buttonReward.collider.enabled = true;
				go.SetActive(true);
				yield break;
			}
		}
		else if(dayTaskType == "mission" && refDayTaskMission.reward_type == 710103)
		{
			if(UserDataManager.Ins.userData.friend_point + refDayTaskMission.reward_count > maxFP)
			{
				

				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.DAY_TASK_FP_OVER, null);

				SceneManager.Ins.WaitSpr_On_Off(false);
				buttonReward.collider.enabled = true;
				go.SetActive(true);
				yield break;
			}
		}


		switch(dayTaskType)
		{
		case "quest" :
			// The popup is shown only after the claim has been recorded.
			yield return StartCoroutine(DayTaskDataManager.Ins.SetDayTaskQuest(playerDayTaskQuest.task_id));

			// Claiming task 821014 clears the main page's remain_AllClearQuest flag. This needs a
			// scene object named mainPageManager that carries csLoadMainPage.
			if (playerDayTaskQuest.task_id == 821014)
			{
				GameObject.Find("mainPageManager").GetComponent<csLoadMainPage>().remain_AllClearQuest = false;
			}
			break;

		case "mission" :
			yield return StartCoroutine(DayTaskDataManager.Ins.SetDayTaskMission(playerDayTaskMission.mission_id));
			break;
		}
		
		SceneManager.Ins.WaitSpr_On_Off(false);

		// The popup is parented to the top panel and reset to local origin and unit scale, so it
		// appears centered at normal size.
		GameObject PF_RewardGet = (GameObject)Instantiate(PrefabManager.Ins.PF_RewardGet);
		PF_RewardGet.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_RewardGet.transform.localPosition = Vector3.zero;
		PF_RewardGet.transform.localScale = Vector3.one;
		if(dayTaskType == "quest")
		{
			// Each branch adds RewardGetCtr and passes it the reference row it should display.
			PF_RewardGet.AddComponent<RewardGetCtr>().refDayTaskQuest = refDayTaskQuest;
		}
		else if(dayTaskType == "mission")
		{
			PF_RewardGet.AddComponent<RewardGetCtr>().refDayTaskMission = refDayTaskMission;
		}

		PF_RewardGet.GetComponent<RewardGetCtr>().getType = dayTaskType;

		// The button is shown again, but its collider stays disabled from ClickReward.
		go.SetActive(true);
	}
}
