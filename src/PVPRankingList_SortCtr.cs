/*
 * Reloads the ranking list when the player picks a filter in the popup list. The chosen item maps
 * to a rank value, PVPDataManager loads that list, and the owning ranking tab is refreshed.
 * pvpRankingTap must be set before any change after the first is handled.
 */
using UnityEngine;
using System.Collections;

public class PVPRankingList_SortCtr : MonoBehaviour
{
	public UIPopupList popupList;

	public PVPRanking_PopupCtr pvpRankingTap{get;set;}

	bool isfirst=true;
  
   public void OnPopupValueChange(){
		// Item index maps to a rank value: index 0 gives 0, 1 gives 1, 2 gives 100, and so on up
		// to index 10, which gives 30000. A value matching none of the first eleven items does
		// nothing.
		if (popupList.value == popupList.items[0]) {
			StartCoroutine(Co_OnPopupValueChange(0,1));
		} else if (popupList.value == popupList.items[1]) {
			StartCoroutine(Co_OnPopupValueChange(1,1));
		} else if (popupList.value == popupList.items [2]) {
			StartCoroutine (Co_OnPopupValueChange (100,1));
		}else if (popupList.value == popupList.items [3]) {
				StartCoroutine (Co_OnPopupValueChange (300,1));
		}else if (popupList.value == popupList.items [4]) {
				StartCoroutine (Co_OnPopupValueChange (1000,1));
		}else if (popupList.value == popupList.items [5]) {
				StartCoroutine (Co_OnPopupValueChange (2000,1));
		}else if (popupList.value == popupList.items [6]) {
				StartCoroutine (Co_OnPopupValueChange (3000,1));
		}else if (popupList.value == popupList.items [7]) {
				StartCoroutine (Co_OnPopupValueChange (5000,1));
		}else if (popupList.value == popupList.items [8]) {
				StartCoroutine (Co_OnPopupValueChange (10000,1));
		}else if (popupList.value == popupList.items [9]) {
				StartCoroutine (Co_OnPopupValueChange (20000,1));
		}else if (popupList.value == popupList.items [10]) {
				StartCoroutine (Co_OnPopupValueChange (30000,1));
		}
	}

	IEnumerator Co_OnPopupValueChange(int rank,int nogetFriend){
		SceneManager.Ins.WaitSpr_On_Off(true);
		// The first call after creation loads nothing and just turns the wait sprite back off.
		if (isfirst) {
			isfirst=false;
			SceneManager.Ins.WaitSpr_On_Off(false);
			yield break;
		}
		// Rank 0 is requested with a second argument of 0; every other rank uses 1.
		if(rank==0){
			yield return StartCoroutine(PVPDataManager.Ins.Load_Ranking_List(rank,0,nogetFriend));
		}else{
			yield return StartCoroutine(PVPDataManager.Ins.Load_Ranking_List(rank,1,nogetFriend));
		}

		pvpRankingTap.Init_UserRanking_List();
		SceneManager.Ins.WaitSpr_On_Off(false);
	}
}
