/*
 * Fills a VIP daily reward popup with one item per reward row of a bonus box, laid out five per
 * row under Main. Init_Popup is called with the box id. The close button destroys the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VIPDayReward_ExplainPopup_Ctr : MonoBehaviour
{
	GameObject close_Button;
	
	/// <summary>
	/// Holds up to 15 spawned reward items, which is three rows of five.
	/// </summary>
	GameObject[] reward = new GameObject[15];
	
	void Awake()
	{
		close_Button = transform.FindChild("Main").FindChild("Close_Button").gameObject;
		UIEventListener.Get(close_Button).onClick = this.Click_CloseButton;
	}
		
	public void Init_Popup(int box_id)
	{
		// The rows keep their table order, because every row left after the filter has the same
		// box_id.
		List<Model.ref_vip_bonusbox> boxReward_List = InitGameManager.Ins.data_ref_vip_bonusbox.Where(r => r.box_id == box_id).OrderBy(r=>r.box_id).ToList();
		
		for(int i= 0 ; i < boxReward_List.Count ; i++)
		{
			reward[i] = Instantiate(PrefabManager.Ins.PF_VIPDayReward_Item) as GameObject;
			reward[i].transform.parent = transform.FindChild("Main");
			// The column is i % 5 and the row is i / 5, spaced 140 apart horizontally and 120
			// vertically. For example, i = 7 lands at (0, -20).
			reward[i].transform.localPosition = new Vector3(-280 + 140 * (i % 5) ,100 - 120 * (i / 5));
			
			UISprite rewardSprite = reward[i].transform.FindChild("Sprite").GetComponent<UISprite>();
			UILabel rewardNumLabel = reward[i].transform.FindChild("RewardNum_Label").GetComponent<UILabel>();
			GameObject memoryPieceObject = reward[i].transform.FindChild("PF_Memory_Piece").gameObject;
			
			rewardSprite.spriteName = boxReward_List[i].reward_id.ToString();
			rewardNumLabel.text = "x" + boxReward_List[i].reward_amount;
				
			if (10110000 <= boxReward_List[i].reward_id && boxReward_List[i].reward_id <= 10119999)		//조각리스트의 이미지명이 10110000~10119999의 범위일경우
			{
				// Single needs exactly one memory entry with this piece_id and throws otherwise.
				Model.ref_summongacha_memory temp_Memory_Piece = InitGameManager.Ins.ref_summongacha_memory.Single(x=>x.piece_id == boxReward_List[i].reward_id);
				memoryPieceObject.AddComponent<SummongachaMemoryPiece>().Init(temp_Memory_Piece, boxReward_List[i].reward_amount);
			}                 
			else
			{
				memoryPieceObject.SetActive(false);
			}
		}
	}
	
	void Click_CloseButton(GameObject go)
	{
		go.collider.enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));		
		
		Destroy(gameObject);
	}
}
