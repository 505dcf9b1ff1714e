/*
 * Shows star progress for one stage and up to three star-threshold reward boxes. Awake finds the
 * child widgets and wires each box button. UpdateStageRewardInfo counts the player's stars, fills
 * the labels, places the first two boxes along the progress bar and sets each box's sprite and
 * notice from the thresholds and from the claim record in MissionDataManager. It also stores that
 * record in MissionDataManager.selectPlayerStarReward. A box click opens a StarRewardInfoCtr popup
 * and hands it this state, so UpdateStageRewardInfo has to run before any box is clicked.
 */
using UnityEngine;
using Model;
using System.Linq;

public class StarRewardCtr : MonoBehaviour {

	UIProgressBar starProgress;
	UILabel starCount;
	/// <summary>
	/// This holds the star total from the last UpdateStageRewardInfo call. ClickRewardBox reuses
	/// it.
	/// </summary>
	int countOfStar;
	ref_reward_stage refRewardStage;

	/// <summary>
	/// There are always three boxes, and Awake expects children named rewardBox0, rewardBox1 and
	/// rewardBox2.
	/// </summary>
	GameObject[] buttonRewardBox = new GameObject[3];
	UILabel[] starCountOfRewardBox = new UILabel[3];
	
	private void Awake(){
		
		for(int i=0; i<3; i++){
			buttonRewardBox[i] = this.transform.FindChild("rewardBox" + i).gameObject;
			UIEventListener.Get(buttonRewardBox[i]).onClick = ClickRewardBox;
			
			starCountOfRewardBox[i] = buttonRewardBox[i].transform.FindChild("Label").GetComponent<UILabel>();
		}
		
		starProgress = this.transform.FindChild("starProgress").GetComponent<UIProgressBar>();
		starCount = this.transform.FindChild("starCount").FindChild("Label").GetComponent<UILabel>();
	}

	public void UpdateStageRewardInfo(ref_reward_stage _refRewardStage){
		refRewardStage = null;
		refRewardStage = _refRewardStage;

		starCountOfRewardBox[0].text = refRewardStage.reward1_condition.ToString();
		starCountOfRewardBox[1].text = refRewardStage.reward2_condition.ToString();

		// Every player area entry that matches both the area_type and the stage_id adds to the
		// count.
		var playerStage = MissionDataManager.Ins.playerAreaInfo.Where(x=>x.area_type == refRewardStage.area_type)
								.Where(r=>r.stage_id == refRewardStage.stage_id).ToList();
		countOfStar = 0;
		// Each matching entry adds up to three stars, one for each flag equal to 1. For example,
		// two entries with victory and all-live set give 4.
		for(var i=0; i<playerStage.Count; i++){
			if(playerStage[i].star_victory.Equals(1)){
				countOfStar++;
			}
			if(playerStage[i].star_my_friend.Equals(1)){
				countOfStar++;
			}
			if(playerStage[i].star_all_live.Equals(1)){
				countOfStar++;
			}
		}
		// NGUI colour codes show the count in yellow and the third threshold in white. The third
		// threshold also counts as the full total.
		starCount.text = "[ffff00]" + countOfStar + "/[ffffff]" + refRewardStage.reward3_condition;
		// x = -144 * (1 - condition / reward3_condition) + 10 places the box along the bar. For
		// example, a condition of 5 out of 10 gives -62, and a condition equal to the total gives
		// 10. The third box keeps its prefab position.
		buttonRewardBox[0].transform.localPosition = new Vector3( -144 * (1- (float)refRewardStage.reward1_condition / (float)refRewardStage.reward3_condition)+10, buttonRewardBox[0].transform.localPosition.y, buttonRewardBox[0].transform.localPosition.z);
		buttonRewardBox[1].transform.localPosition = new Vector3(-144 * (1- (float)refRewardStage.reward2_condition / (float)refRewardStage.reward3_condition)+10, buttonRewardBox[1].transform.localPosition.y, buttonRewardBox[1].transform.localPosition.z);
		starProgress.value = (float)countOfStar / (float)refRewardStage.reward3_condition;
		
		if(refRewardStage != null){
			// The claim record for this area_type and stage, or null if there is none.
			// StarRewardInfoCtr reads this shared field.
			MissionDataManager.Ins.selectPlayerStarReward = MissionDataManager.Ins.playerStarRewardList.Where(r=>r.area_type == refRewardStage.area_type).Where(x=>x.stage_id == refRewardStage.stage_id).SingleOrDefault();			
		}else{
			MissionDataManager.Ins.selectPlayerStarReward = null;
		}
		
		if(MissionDataManager.Ins.selectPlayerStarReward != null){
			
			// A reward id of 0 in the record means that slot is unclaimed. Reached thresholds then
			// show the closed box with a notice, claimed ones show the open "_o" sprite with no
			// notice, and unreached ones show the closed box with no notice.
			if(MissionDataManager.Ins.selectPlayerStarReward.reward1_id == 0 && countOfStar >= refRewardStage.reward1_condition){
				buttonRewardBox[0].GetComponent<UISprite>().spriteName = "stage_reward_box1";
				buttonRewardBox[0].transform.FindChild("SpriteNotice").gameObject.SetActive(true);
			}else if(MissionDataManager.Ins.selectPlayerStarReward.reward1_id != 0 && countOfStar >= refRewardStage.reward1_condition){
				buttonRewardBox[0].transform.FindChild("SpriteNotice").gameObject.SetActive(false);
				buttonRewardBox[0].GetComponent<UISprite>().spriteName = "stage_reward_box1_o";
			}else{
				buttonRewardBox[0].GetComponent<UISprite>().spriteName = "stage_reward_box1";
				buttonRewardBox[0].transform.FindChild("SpriteNotice").gameObject.SetActive(false);
			}
			
			if(MissionDataManager.Ins.selectPlayerStarReward.reward2_id == 0 && countOfStar >= refRewardStage.reward2_condition){
				buttonRewardBox[1].GetComponent<UISprite>().spriteName = "stage_reward_box2";
				buttonRewardBox[1].transform.FindChild("SpriteNotice").gameObject.SetActive(true);
			}else if(MissionDataManager.Ins.selectPlayerStarReward.reward2_id != 0 && countOfStar >= refRewardStage.reward2_condition){
				buttonRewardBox[1].transform.FindChild("SpriteNotice").gameObject.SetActive(false);
				buttonRewardBox[1].GetComponent<UISprite>().spriteName = "stage_reward_box2_o";
			}else{
				buttonRewardBox[1].GetComponent<UISprite>().spriteName = "stage_reward_box2";
				buttonRewardBox[1].transform.FindChild("SpriteNotice").gameObject.SetActive(false);
			}
			
			if(MissionDataManager.Ins.selectPlayerStarReward.reward3_id == 0 && countOfStar >= refRewardStage.reward3_condition){
				buttonRewardBox[2].GetComponent<UISprite>().spriteName = "stage_reward_box3";
				buttonRewardBox[2].transform.FindChild("SpriteNotice").gameObject.SetActive(true);
			}else if(MissionDataManager.Ins.selectPlayerStarReward.reward3_id != 0 && countOfStar >= refRewardStage.reward3_condition){
				buttonRewardBox[2].transform.FindChild("SpriteNotice").gameObject.SetActive(false);
				buttonRewardBox[2].GetComponent<UISprite>().spriteName = "stage_reward_box3_o";
			}else{
				buttonRewardBox[2].GetComponent<UISprite>().spriteName = "stage_reward_box3";
				buttonRewardBox[2].transform.FindChild("SpriteNotice").gameObject.SetActive(false);
			}
			
		}else{
			
			// With no record, nothing counts as claimed, so every threshold that is reached shows
			// its notice.
			if(countOfStar >= refRewardStage.reward1_condition){
				buttonRewardBox[0].GetComponent<UISprite>().spriteName = "stage_reward_box1";
				buttonRewardBox[0].transform.FindChild("SpriteNotice").gameObject.SetActive(true);
			}else{
				buttonRewardBox[0].GetComponent<UISprite>().spriteName = "stage_reward_box1";
				buttonRewardBox[0].transform.FindChild("SpriteNotice").gameObject.SetActive(false);
			}
			
			if(countOfStar >= refRewardStage.reward2_condition){
				buttonRewardBox[1].GetComponent<UISprite>().spriteName = "stage_reward_box2";
				buttonRewardBox[1].transform.FindChild("SpriteNotice").gameObject.SetActive(true);
			}else{
				buttonRewardBox[1].GetComponent<UISprite>().spriteName = "stage_reward_box2";
				buttonRewardBox[1].transform.FindChild("SpriteNotice").gameObject.SetActive(false);
			}
			
			if(countOfStar >= refRewardStage.reward3_condition){
				buttonRewardBox[2].GetComponent<UISprite>().spriteName = "stage_reward_box3";
				buttonRewardBox[2].transform.FindChild("SpriteNotice").gameObject.SetActive(true);
			}else{
				buttonRewardBox[2].GetComponent<UISprite>().spriteName = "stage_reward_box3";
				buttonRewardBox[2].transform.FindChild("SpriteNotice").gameObject.SetActive(false);
			}
		}
	}
	
	void ClickRewardBox(GameObject go){
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		// The popup is added under the top panel and reset to the origin at unit scale.
		GameObject obj = NGUITools.AddChild(SceneManager.Ins.topPanel, PrefabManager.Ins.PF_Star_Reward);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;

		string rewardID = string.Empty;
		int rewardAmount = 0;
		
		GameObject rewardBox = null;
		string boxSpriteName = string.Empty;
		int countOfCondition = 0;
		int rewardOrder = 0;

		// The names set in Awake map each box to its slot. rewardBox0 uses reward1 and order 1,
		// and the other two follow the same pattern.
		switch(go.name){
		case "rewardBox0":
			rewardID = refRewardStage.reward1_id.ToString();
			rewardAmount = refRewardStage.reward1_amount;
			
			rewardBox = buttonRewardBox[0];
			boxSpriteName = "stage_reward_box1_o";
			countOfCondition = refRewardStage.reward1_condition; 
			rewardOrder = 1;
			
			break;
		case "rewardBox1":
			rewardID = refRewardStage.reward2_id.ToString();
			rewardAmount = refRewardStage.reward2_amount;
			
			rewardBox = buttonRewardBox[1];
			boxSpriteName = "stage_reward_box2_o";
			countOfCondition = refRewardStage.reward2_condition;
			rewardOrder = 2;
			break;
		case "rewardBox2":
			rewardID = refRewardStage.reward3_id.ToString();
			rewardAmount = refRewardStage.reward3_amount;
			
			rewardBox = buttonRewardBox[2];
			boxSpriteName = "stage_reward_box3_o";
			countOfCondition = refRewardStage.reward3_condition;
			rewardOrder = 3;
			break;
		}
		
		// AddComponent runs the popup's Awake at once to find its widgets. The fields are set
		// afterwards, and UpdateStarRewardInfo is then called by hand because it reads them all.
		obj.AddComponent<StarRewardInfoCtr>().rewardID = rewardID;
		obj.GetComponent<StarRewardInfoCtr>().rewardAmount = rewardAmount; 
		obj.GetComponent<StarRewardInfoCtr>().rewardBox = rewardBox;
		obj.GetComponent<StarRewardInfoCtr>().rewardBox = rewardBox;
		obj.GetComponent<StarRewardInfoCtr>().countOfStar = countOfStar;
		obj.GetComponent<StarRewardInfoCtr>().countOfCondition = countOfCondition;
		obj.GetComponent<StarRewardInfoCtr>().boxSpriteName = boxSpriteName;
		obj.GetComponent<StarRewardInfoCtr>().rewardOrder = rewardOrder;
		obj.GetComponent<StarRewardInfoCtr>().stageID = refRewardStage.stage_id;
		obj.GetComponent<StarRewardInfoCtr>().areaType = refRewardStage.area_type;
		obj.GetComponent<StarRewardInfoCtr>().playerStarReward = MissionDataManager.Ins.selectPlayerStarReward; 
		obj.GetComponent<StarRewardInfoCtr>().UpdateStarRewardInfo ();
		
		go.collider.enabled = true;
	}
}
