using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;

/// <summary>
/// Ranking tab of the raid ranking page. The drop-down picks the view: the rows around the player,
/// the top rows, or the rows at a rank cut-off; each view is loaded from the server and fills the
/// scroll grid.
/// </summary>
public class RaidRankingTap : MonoBehaviour
{
	// Ranking types sent to getRaidRanking.aspx; the friend ranking (type 4) is FriendRankingTap's.
	const string RANKING_TYPE_PLAYER = "1";
	const string RANKING_TYPE_TOP = "2";
	const string RANKING_TYPE_NORMAL = "3";

	public RaidRewardAndRankingCtr raidRewardAndRankingCtr { get; set; }

	GameObject rewardTapButton;
	GameObject friendRankingTapButton;
	UIGrid grid;
	UIScrollView rankingScrollView;
	List<DataRaidRanking> rankingInfoList = new List<DataRaidRanking>();
	List<GameObject> rankingScrollViewItemList = new List<GameObject>();

	void Awake()
	{
		rewardTapButton = transform.FindChild("TabButton").FindChild("Tab_Reward").gameObject;
		friendRankingTapButton = transform.FindChild("TabButton").FindChild("Tab_FriendRanking").gameObject;
		grid = transform.FindChild("PanelScrollView").FindChild("ScrollView").FindChild("Grid").GetComponent<UIGrid>();
		rankingScrollView = transform.FindChild("PanelScrollView").FindChild("ScrollView").GetComponent<UIScrollView>();

		// The drop-down gets a back reference to this tab and its own popup list.
		Transform tranRankOrder = transform.FindChild("GameObjectForSort").FindChild("RaidRankOrder");
		tranRankOrder.GetComponent<RaidRankOrderPopupList>().raidRankingTap = this;
		tranRankOrder.GetComponent<RaidRankOrderPopupList>().popupList = tranRankOrder.GetComponent<UIPopupList>();

		UIEventListener.Get(rewardTapButton).onClick = RewardTapButtonClick;
		UIEventListener.Get(friendRankingTapButton).onClick = FriendRankingTapButtonClick;
	}

	/// <summary>
	/// The page opens on the rows around the player.
	/// </summary>
	void Start()
	{
		StartCoroutine(UpdateScrollViewItemForPlayerRanking());
	}

	void RewardTapButtonClick(GameObject go)
	{
		raidRewardAndRankingCtr.ActiveRewardPage();
	}

	void FriendRankingTapButtonClick(GameObject go)
	{
		raidRewardAndRankingCtr.ActiveFriendRankingPage();
	}

	/// <summary>
	/// Rows around the player's own rank. A player outside the ranking gets a notice instead.
	/// </summary>
	public IEnumerator UpdateScrollViewItemForPlayerRanking()
	{
		yield return StartCoroutine(RankingDataLoadFromWeb(RANKING_TYPE_PLAYER, 1));

		if (0 == rankingInfoList.Count)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RAID_PLAYER_NOT_RANKER, null);
		}

		UpdateScrollView();
	}

	public IEnumerator UpdateScrollViewItemForTopRanking()
	{
		yield return StartCoroutine(RankingDataLoadFromWeb(RANKING_TYPE_TOP, 1));

		if (0 == rankingInfoList.Count)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RAID_RANKER_NOT_FIND, null);
		}

		UpdateScrollView();
	}

	/// <summary>
	/// Rows from the cut-off rank on; the enum value is the rank sent as the reference point.
	/// </summary>
	public IEnumerator UpdateScrollViewItemForNormalRanking(RAID_RANKING_ORDER aRankingOrder)
	{
		yield return StartCoroutine(RankingDataLoadFromWeb(RANKING_TYPE_NORMAL, (int)aRankingOrder));

		if (0 == rankingInfoList.Count)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RAID_RANKER_NOT_FIND, null);
		}

		UpdateScrollView();
	}

	/// <summary>
	/// Rows of the previous view are destroyed and the list is cleared before the new rows are
	/// built.
	/// </summary>
	void UpdateScrollView()
	{
		foreach (GameObject go in rankingScrollViewItemList)
		{
			Destroy(go);
		}
		rankingScrollViewItemList.Clear();

		foreach (DataRaidRanking data in rankingInfoList)
		{
			GameObject go = Instantiate(PrefabManager.Ins.PF_Item_RaidRanking) as GameObject;
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.AddComponent<RaidRankingScrollViewItem>().raidRankingInfo = data;

			rankingScrollViewItemList.Add(go);
		}

		// As in the friend tab, fewer than 5 rows fit the view and are not dragged.
		if (rankingInfoList.Count < 5)
		{
			rankingScrollView.momentumAmount = 0f;
			rankingScrollView.dragEffect = UIScrollView.DragEffect.None;
			rankingScrollView.onDragFinished = rankingScrollView.ResetPosition;
		}
		else
		{
			rankingScrollView.momentumAmount = 35f;
			rankingScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
			rankingScrollView.onDragFinished = null;
		}

		grid.repositionNow = true;
		grid.onReposition = rankingScrollView.ResetPosition;
	}

	/// <summary>
	/// Loads one ranking view into rankingInfoList. The request and answer are those of the friend
	/// tab: the fields are encrypted with the send time, and the answer is plain JSON whose "RT"
	/// entry carries rt (1 when rows follow) and whose "RaidRanking" entry lists the rows.
	/// </summary>
	IEnumerator RankingDataLoadFromWeb(string aRankingType, int aReferencePoint)
	{
		DateTime sendTime = DateTime.UtcNow;

		string encrypt_time = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_ranking_type = Common.EncryptString_AES(aRankingType, sendTime);
		string encrypt_reference_point = Common.EncryptString_AES(aReferencePoint.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Raid/getRaidRanking.aspx";
		WWWForm form = new WWWForm();

		form.AddField("ga", encrypt_time);
		form.AddField("na", encrypt_player_uid);
		form.AddField("da", encrypt_ranking_type);
		form.AddField("ra", encrypt_reference_point);

		WWW www = new WWW(send_url, form);

		yield return www;

		rankingInfoList = new List<DataRaidRanking>();

		// A failed request leaves the view empty.
		if (www.error != null)
		{
			yield break;
		}

		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));

		var data1 = (IList)reader["RT"];
		int rt = Convert.ToInt32(((IDictionary)data1[0])["rt"].ToString());

		if (1 == rt)
		{
			var rankingData = (IList)reader["RaidRanking"];

			foreach (IDictionary data in rankingData)
			{
				DataRaidRanking rr = new DataRaidRanking();

				rr.rank = Convert.ToInt32(data["rank"].ToString());
				rr.playerUid = Convert.ToInt32(data["player_uid"].ToString());
				rr.nickname = Common.Base64Decode(data["nick_name"].ToString());
				rr.playerLevel = Convert.ToInt32(data["player_level"].ToString());
				rr.delegatecard = Convert.ToInt32(data["delegatecard"].ToString());
				rr.cardLevel = Convert.ToInt32(data["card_level"].ToString());
				rr.totalDamage = Convert.ToInt32(data["total_damage"].ToString());
				rr.raidPoint = Convert.ToInt32(data["raid_point"].ToString());

				rankingInfoList.Add(rr);
			}
		}
	}
}
