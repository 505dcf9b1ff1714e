/*
 * Builds the PVP reward list popup. Awake finds the close button and the list grid, and works out
 * the player's tier icon from their PVP score and ranking. It then creates one reward cell per
 * entry in the reward list and parents each cell to the grid. The cell whose tier matches the
 * player's is flagged for centering. The close handler plays a cancel sound and destroys the
 * popup.
 */
using UnityEngine;

public class PVPReward_PopupCtr : MonoBehaviour 
{
	GameObject Close_Button;
	GameObject reward_List;
	GameObject rewardList_Grid;
	
	public UICenterOnChild tmpCenterScr;

	void Awake()
	{
		Close_Button = transform.FindChild("Close_Button").gameObject;
		UIEventListener.Get( Close_Button ).onClick = Click_CloseButton;

		reward_List = transform.FindChild("Reward_List").gameObject;
		rewardList_Grid = reward_List.transform.FindChild("Grid").gameObject;
		
		// Each reward entry's tier string is compared against this value to find the player's own
		// row.
		string myTierIcon = PVPDataManager.Ins.TierIcon_Select(PVPDataManager.Ins.myPVPInfo.pvp_score,PVPDataManager.Ins.myPVPInfo.ranking);

		for(int i=0; i<PVPDataManager.Ins.pvpRewardInfo_List.Count;i++)
		{
			GameObject cell_Go;
			bool isCenterTrue = false;
			cell_Go = Instantiate(PrefabManager.Ins.PF_PVPReward_Cell) as GameObject;
			
			// If several entries match, tmpCenterScr ends up holding the component from the last
			// one.
			if(PVPDataManager.Ins.pvpRewardInfo_List[i].tier == myTierIcon)
			{
				isCenterTrue = true;
				if(myTierIcon == "master_3" || myTierIcon == "master_2")
					tmpCenterScr = null;
				else
					tmpCenterScr = cell_Go.AddComponent<UICenterOnChild>();
			}
			
			cell_Go.AddComponent<PVPReward_CellCtr>().Init_Data(PVPDataManager.Ins.pvpRewardInfo_List[i],isCenterTrue);

			// Local position and scale are set after parenting because they are relative to the
			// new parent, so the cell starts at the grid origin with unit scale.
			cell_Go.transform.parent = rewardList_Grid.transform;
			cell_Go.transform.localPosition = Vector3.zero;
			cell_Go.transform.localScale = Vector3.one;
		}

		// Runs after every cell is parented, so the scroll view is reset with the full content in
		// place.
		reward_List.GetComponent<UIScrollView>().ResetPosition();
	}
	
	public void Click_CloseButton(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy(this.gameObject);
	}
}
