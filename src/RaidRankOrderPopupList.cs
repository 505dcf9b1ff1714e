/*
 * Routes the ranking popup's selection to the ranking tab: the first two entries load the
 * player-centred and top rankings, and later entries load normal rankings of growing size, each as
 * a coroutine started on this component.
 */
using UnityEngine;

public class RaidRankOrderPopupList : MonoBehaviour
{
	public UIPopupList popupList;

	public RaidRankingTap raidRankingTap { get; set;}

	/// <summary>
	/// Comparisons go by index, so the popup's items must keep this order and hold at least eight
	/// entries, and a value matching none of them selects RANK_10000; raidRankingTap must be set
	/// before the first change.
	/// </summary>
	public void OnPopupValueChange()
	{
		if(popupList.value == popupList.items[0])
			StartCoroutine(raidRankingTap.UpdateScrollViewItemForPlayerRanking());
		else if(popupList.value == popupList.items[1])
			StartCoroutine(raidRankingTap.UpdateScrollViewItemForTopRanking());
		else if(popupList.value == popupList.items[2])
			StartCoroutine(raidRankingTap.UpdateScrollViewItemForNormalRanking(RAID_RANKING_ORDER.RANK_100));
		else if(popupList.value == popupList.items[3])
			StartCoroutine(raidRankingTap.UpdateScrollViewItemForNormalRanking(RAID_RANKING_ORDER.RANK_300));
		else if(popupList.value == popupList.items[4])
			StartCoroutine(raidRankingTap.UpdateScrollViewItemForNormalRanking(RAID_RANKING_ORDER.RANK_500));
		else if(popupList.value == popupList.items[5])
			StartCoroutine(raidRankingTap.UpdateScrollViewItemForNormalRanking(RAID_RANKING_ORDER.RANK_1000));
		else if(popupList.value == popupList.items[6])
			StartCoroutine(raidRankingTap.UpdateScrollViewItemForNormalRanking(RAID_RANKING_ORDER.RANK_2000));
		else if(popupList.value == popupList.items[7])
			StartCoroutine(raidRankingTap.UpdateScrollViewItemForNormalRanking(RAID_RANKING_ORDER.RANK_3000));
		else
			StartCoroutine(raidRankingTap.UpdateScrollViewItemForNormalRanking(RAID_RANKING_ORDER.RANK_10000));
	}
}
