using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

/// <summary>
/// Reward tab of the raid ranking page. It lists the personal raid rewards, lowest raid point
/// first, one RaidPersonalRewardItem row each, once the lobby data manager has loaded them.
/// </summary>
public class RaidRewardTap : MonoBehaviour
{
	const string REWARD_ITEM_PREFAB_PATH = "Prefab/Raid/PF_Item_RaidPersonalReward";

	public RaidRewardAndRankingCtr raidRewardAndRankingCtr { get; set; }

	GameObject rankingTapButton;
	GameObject friendRankingTapButton;
	UIGrid grid;
	UIScrollView rewardScrollView;
	List<GameObject> rewardItemList = new List<GameObject>();

	void Awake()
	{
		rankingTapButton = transform.FindChild("TabButton").FindChild("Tab_RaidRanking").gameObject;
		friendRankingTapButton = transform.FindChild("TabButton").FindChild("Tab_FriendRanking").gameObject;
		grid = transform.FindChild("PanelScrollView").FindChild("ScrollView").FindChild("Grid").GetComponent<UIGrid>();
		rewardScrollView = transform.FindChild("PanelScrollView").FindChild("ScrollView").GetComponent<UIScrollView>();

		UIEventListener.Get(rankingTapButton).onClick = RankingTapButtonClick;
		UIEventListener.Get(friendRankingTapButton).onClick = FriendRankingTapButtonClick;
	}

	/// <summary>
	/// The reward list is loaded by the lobby main page; this waits for it, once per frame.
	/// </summary>
	IEnumerator Start()
	{
		while (false == RaidLobbyDataManager.Ins.isLoadRewardData)
		{
			yield return null;
		}

		UpdateRewardScrollView();
	}

	void RankingTapButtonClick(GameObject go)
	{
		raidRewardAndRankingCtr.ActiveRankingPage();
	}

	void FriendRankingTapButtonClick(GameObject go)
	{
		raidRewardAndRankingCtr.ActiveFriendRankingPage();
	}

	void UpdateRewardScrollView()
	{
		foreach (GameObject go in rewardItemList)
		{
			Destroy(go);
		}
		rewardItemList.Clear();

		GameObject pfRewardItem = Resources.Load(REWARD_ITEM_PREFAB_PATH) as GameObject;

		foreach (Data_RaidRewardPersonal reward in RaidLobbyDataManager.Ins.raidRewardPersonalInfo.OrderBy(r => r.rewardRaidPoint))
		{
			GameObject go = Instantiate(pfRewardItem) as GameObject;
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			// The row waits in its Start for this data.
			go.AddComponent<RaidPersonalRewardItem>().raidRewardPersonalInfo = reward;

			rewardItemList.Add(go);
		}

		grid.repositionNow = true;
		grid.onReposition = rewardScrollView.ResetPosition;
	}
}
