/*
 * Shows the popup for one star-threshold reward and lets the player claim it. StarRewardCtr adds
 * this component, sets the public fields and then calls UpdateStarRewardInfo, which shows the item
 * and decides whether the claim button is usable. A claim sends the request, switches the
 * originating box to its open sprite and reloads MissionDataManager.selectPlayerStarReward so
 * later popups see the claim.
 */
using UnityEngine;
using System.Collections;
using Model;
using System.Linq;

public class StarRewardInfoCtr : MonoBehaviour {
	
	GameObject buttonClose;
	GameObject buttonGet;
	
	UISprite spriteReward;
	UILabel labelReward;
	
	public GameObject rewardBox;
	public int rewardAmount;
	public string rewardID;
	public string boxSpriteName;
	public int countOfStar;
	public int countOfCondition;
	public int stageID;
	public int areaType;
	public int rewardOrder;
	/// <summary>
	/// The player's claim record for the stage, or null if nothing has been claimed there yet.
	/// </summary>
	public player_star_reward playerStarReward;
	
	private void Awake(){
		
		spriteReward = this.gameObject.transform.FindChild("SpriteReward").GetComponent<UISprite>();
		labelReward = spriteReward.gameObject.transform.FindChild("LabelAmount").GetComponent<UILabel>();
		
		buttonGet = this.gameObject.transform.FindChild("buttonGet").gameObject;
		buttonClose = this.gameObject.transform.FindChild("buttonClose").gameObject;
		
		UIEventListener.Get(buttonGet).onClick = ClickGet;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
	}
	
	public void UpdateStarRewardInfo () {
		
		spriteReward.spriteName = rewardID;
		labelReward.text = rewardAmount.ToString();

		int rewardIndex = 0;

		if(playerStarReward != null){
			// rewardOrder 1 to 3 selects the claimed id for this slot. Any other value leaves 0,
			// which reads as unclaimed.
			switch(rewardOrder){
				case 1:
					rewardIndex = playerStarReward.reward1_id;
					break;
				case 2:
					rewardIndex = playerStarReward.reward2_id;
					break;
				case 3:
					rewardIndex = playerStarReward.reward3_id;
					break;
			}
			// The button is usable only when the slot is unclaimed and the stars reach the
			// threshold. For example, 7 stars against a condition of 6 qualifies, and anything
			// else hides the button.
			if( rewardIndex == 0 && countOfStar >= countOfCondition){
				buttonGet.GetComponent<UISprite>().spriteName = "item_get_btn";
				buttonGet.collider.enabled = true;
			}else{
				buttonGet.SetActive(false);
			}
		}else{
			
			// With no record, the button is enabled when the threshold is met. Otherwise it keeps
			// its prefab state.
			if(countOfStar >= countOfCondition){
				buttonGet.GetComponent<UISprite>().spriteName = "item_get_btn";
				buttonGet.collider.enabled = true;
			}
		}
	}
	
	void ClickGet(GameObject go){
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		StartCoroutine(CoClickGet(go));
	}
	
	IEnumerator CoClickGet(GameObject go){

		SceneManager.Ins.WaitSpr_On_Off(true);
		yield return StartCoroutine(MissionDataManager.Ins.SetStarReward(stageID, areaType, rewardOrder));
		SceneManager.Ins.WaitSpr_On_Off(false);
		
		PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STAGE_REWARD_ADD_DONE, null);
	
		rewardBox.GetComponent<UISprite>().spriteName = boxSpriteName;
		rewardBox.transform.FindChild("SpriteNotice").gameObject.SetActive(false);

		// The record is fetched again after the claim so the shared selection matches the updated
		// list. SingleOrDefault throws if duplicates exist.
		MissionDataManager.Ins.selectPlayerStarReward = MissionDataManager.Ins.playerStarRewardList.Where(r=>r.area_type == areaType).Where(x=>x.stage_id == stageID).SingleOrDefault();		
		
		NGUITools.Destroy(this.gameObject);
	}
	
	void ClickClose(GameObject go){
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		NGUITools.Destroy(this.gameObject);
	}
}
