/*
 * Shows a popup for one bonus reward that has two items, and lets the player claim it. Awake finds
 * the child widgets and wires the two buttons. Start fills the widgets from refRewardAdd and
 * enables or hides the claim button from MissionDataManager's area progress and claimed list. A
 * claim shows a wait sprite, sends the request, switches the caller's rewardBox to its claimed
 * sprite and destroys the popup.
 */
using UnityEngine;
using System.Collections;
using Model;
using System.Linq;

public class StageRewardAddInfoCtr : MonoBehaviour {
	
	GameObject buttonClose;
	GameObject buttonGet;
	
	UISprite spriteReward1;
	UILabel labelReward1;
	UISprite spriteReward2;
	UILabel labelReward2;
	
	public GameObject rewardBox;
	
	/// <summary>
	/// Must be assigned after instantiation and before Start runs, because Start reads it straight
	/// away.
	/// </summary>
	public ref_reward_add refRewardAdd;

	private void Awake(){
		
		spriteReward1 = this.gameObject.transform.FindChild("SpriteReward1").GetComponent<UISprite>();
		labelReward1 = spriteReward1.gameObject.transform.FindChild("LabelAmount").GetComponent<UILabel>();
		
		spriteReward2 = this.gameObject.transform.FindChild("SpriteReward2").GetComponent<UISprite>();
		labelReward2 = spriteReward2.gameObject.transform.FindChild("LabelAmount").GetComponent<UILabel>();
		
		buttonGet = this.gameObject.transform.FindChild("buttonGet").gameObject;
		buttonClose = this.gameObject.transform.FindChild("buttonClose").gameObject;
		
		UIEventListener.Get(buttonGet).onClick = ClickGet;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
	}
	
	// Use this for initialization
	void Start () {
		
		// Item ids are used as sprite names, so each reward item needs a sprite of the same name
		// in the atlas.
		spriteReward1.spriteName = refRewardAdd.reward1_id.ToString();
		labelReward1.text = "x " + refRewardAdd.reward1_amount;
		
		spriteReward2.spriteName = refRewardAdd.reward2_id.ToString();
		labelReward2.text = "x " + refRewardAdd.reward2_amount;

		//구역단위 보상
		if(MissionDataManager.Ins.playerAreaInfo.Where(r=>r.area_id == refRewardAdd.area_id+1).SingleOrDefault() != null &&
		   MissionDataManager.Ins.playerStageRewardAddList.Where(r=>r.area_id == refRewardAdd.area_id).SingleOrDefault() == null){
			// Reached when an area with the next id exists in the player's progress and this
			// area's bonus is not claimed. For example, area_id 3 needs an entry with area_id 4.
			// SingleOrDefault throws if more than one entry matches.
			buttonGet.GetComponent<UISprite>().spriteName = "item_get_btn";	
			buttonGet.collider.enabled = true;
		}else{
			
			//스테이지 단위 보상
			if(MissionDataManager.Ins.playerAreaInfo.Any(r=>r.stage_id == refRewardAdd.stage_id+1) &&
			   !MissionDataManager.Ins.playerStageRewardAddList.Any(r=>r.area_id == refRewardAdd.area_id)){
				// Reached when the next stage exists and no bonus for this area is in the claimed
				// list.
				buttonGet.GetComponent<UISprite>().spriteName = "item_get_btn";	
				buttonGet.collider.enabled = true;
			}else{
				
				//섬 단위 보상
				if(MissionDataManager.Ins.playerAreaInfo.Any(r=>r.planet_id == refRewardAdd.planet_id+1) &&
				   !MissionDataManager.Ins.playerStageRewardAddList.Any(r=>r.area_id == refRewardAdd.area_id)){
					// Reached when the next planet exists and this area's bonus is still
					// unclaimed.
					buttonGet.GetComponent<UISprite>().spriteName = "item_get_btn";	
					buttonGet.collider.enabled = true;
				}else{
					// If the area's bonus is already claimed, the button is hidden. In any other
					// case the button keeps the state it has in the prefab.
					if(MissionDataManager.Ins.playerStageRewardAddList.Where(r=>r.area_id == refRewardAdd.area_id).SingleOrDefault() != null){
						buttonGet.SetActive(false);
					}
				}
			}
		}
		
	}
	
	void ClickGet(GameObject go){
		// Turning off the collider stops a second tap from sending another claim while the request
		// runs.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		StartCoroutine(CoClickGet(go));
	}
	
	IEnumerator CoClickGet(GameObject go){

		SceneManager.Ins.WaitSpr_On_Off(true);
		// The wait sprite covers only the server call, and the steps that follow run only after
		// that call finishes.
		yield return StartCoroutine(MissionDataManager.Ins.SetStageRewardAdd(refRewardAdd.area_id));
		SceneManager.Ins.WaitSpr_On_Off(false);
		
		PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STAGE_REWARD_ADD_DONE, null);
	
		// rewardBox must be set by the caller, and it needs children named SpriteBoxIdle,
		// SpriteBoxReady and SpriteBoxGot.
		rewardBox.transform.FindChild("SpriteBoxIdle").gameObject.SetActive(false);
		rewardBox.transform.FindChild("SpriteBoxReady").gameObject.SetActive(false);
		rewardBox.transform.FindChild("SpriteBoxGot").gameObject.SetActive(true);
		
		OperatorDataManager.Ins.OperatorNoticePopup(null);
		NGUITools.Destroy(this.gameObject);
	}
	
	void ClickClose(GameObject go){
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		NGUITools.Destroy(this.gameObject);
	}
}
