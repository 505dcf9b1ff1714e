/*
 * Loads the player's friend raid ranking from the server and fills a scrolling grid with one row
 * per entry, while two tab buttons hand page switching to the owning controller. Start launches
 * the web load and polls the isLoadRankingData flag every frame until the load coroutine sets it,
 * so the rows are only built once friendRankingInfoList exists. How the grid scrolls depends on
 * how many rows arrived.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;


public class FriendRankingTap : MonoBehaviour 
{
    /// <summary>
    /// Must be assigned by whoever creates this component before a tab is clicked, because both
    /// click handlers dereference it without a check.
    /// </summary>
    public RaidRewardAndRankingCtr raidRewardAndRankingCtr { get; set; }
    public List<DataRaidRanking> friendRankingInfoList;

    GameObject rewardTapButton;
    GameObject rankingTapButton;
    UIGrid grid;
    UIScrollView rankingScrollView;
    /// <summary>
    /// Set only as the last step of FriendRankingDataLoadFromWeb; Start waits on it before building
    /// rows.
    /// </summary>
    bool isLoadRankingData = false;
    List<GameObject> rankingScrollViewItemList = new List<GameObject>();

	void Awake () 
    {
        rewardTapButton = transform.FindChild("TabButton").FindChild("Tab_Reward").gameObject;
        rankingTapButton = transform.FindChild("TabButton").FindChild("Tab_RaidRanking").gameObject;
        grid = transform.FindChild("PanelScrollView").FindChild("ScrollView").FindChild("Grid").GetComponent<UIGrid>();
        rankingScrollView = transform.FindChild("PanelScrollView").FindChild("ScrollView").GetComponent<UIScrollView>();

        UIEventListener.Get(rewardTapButton).onClick = RewardTapButtonClick;
        UIEventListener.Get(rankingTapButton).onClick = RankingTapButtonClick;
	}

    IEnumerator Start()
    {
        StartCoroutine(FriendRankingDataLoadFromWeb());

        // Yields one frame per pass, so Start stays suspended until the load coroutine finishes.
        while(false == isLoadRankingData)
        {
            yield return null;
        }

        StartCoroutine(UpdateScrollViewItemForFriendRanking());
    }

    public void RewardTapButtonClick(GameObject go)
    {
        raidRewardAndRankingCtr.ActiveRewardPage();
    }

    void RankingTapButtonClick(GameObject go)
    {
        raidRewardAndRankingCtr.ActiveRankingPage();
    }

    IEnumerator UpdateScrollViewItemForFriendRanking()
    {
        // Each row gets its own RaidRankingScrollViewItem that carries the ranking record for that
        // row.
        foreach (DataRaidRanking data in this.friendRankingInfoList)
        {
            GameObject go = Instantiate(PrefabManager.Ins.PF_Item_RaidRanking) as GameObject;
            // Setting transform.parent keeps the world transform, so local scale and position are
            // reset afterwards to place the row in the grid's local space.
            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.AddComponent<RaidRankingScrollViewItem>().raidRankingInfo = data;
        }

        // With fewer than five rows, momentum and drag effect are turned off and the view snaps
        // back when a drag ends; for example, 3 rows cannot be flung. With five or more rows,
        // momentum is 35 with a spring.
        if (this.friendRankingInfoList.Count < 5)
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

        // The grid lays out the new rows on its next update, and onReposition then resets the
        // scroll view to its start position.
        grid.repositionNow = true;
        grid.onReposition = rankingScrollView.ResetPosition;

        yield return null;
    }

    #region Load Friend RaidRanking

    public IEnumerator FriendRankingDataLoadFromWeb()
    {
        // One UTC timestamp is encrypted as the time field and is also passed to each of the other
        // field encryptions, so all four values share it.
        DateTime sendTime = DateTime.UtcNow;

        string encrypt_time = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        string encrypt_ranking_type = Common.EncryptString_AES("4", sendTime);
        string encrypt_reference_point = Common.EncryptString_AES(1.ToString(), sendTime);


        string send_url = Define.Ins.serverPath + "page/Raid/getRaidRanking.aspx";
        WWWForm form = new WWWForm();

        form.AddField("ga", encrypt_time);
        form.AddField("na", encrypt_player_uid);
        form.AddField("da", encrypt_ranking_type);
        form.AddField("ra", encrypt_reference_point);

        WWW www = new WWW(send_url, form);

        yield return www;

        if (www.error != null)
        {
        }

        // The response body is Base64 text of a JSON object, and its "RT" list holds the status
        // code "rt" in its first entry.
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));

        var data1 = (IList)reader["RT"];
        int rt = Convert.ToInt32(((IDictionary)data1[0])["rt"].ToString());

        // The list is recreated before the status check, so any status other than 1 leaves it
        // empty and no rows are built.
        friendRankingInfoList = new List<DataRaidRanking>();

        if (1 == rt)
        {
            var rankingData = (IList)reader["RaidRanking"];

            foreach (IDictionary data in rankingData)
            {
                DataRaidRanking rr = new DataRaidRanking();

                // Each numeric field goes through ToString and then Convert.ToInt32, which throws
                // on a missing key or non-numeric text; the nickname is Base64-decoded.
                rr.rank = Convert.ToInt32(data["rank"].ToString());
                rr.playerUid = Convert.ToInt32(data["player_uid"].ToString());
                rr.nickname = Common.Base64Decode(data["nick_name"].ToString());
                rr.playerLevel = Convert.ToInt32(data["player_level"].ToString());
                rr.delegatecard = Convert.ToInt32(data["delegatecard"].ToString());
                rr.cardLevel = Convert.ToInt32(data["card_level"].ToString());
                rr.totalDamage = Convert.ToInt32(data["total_damage"].ToString());
                rr.raidPoint = Convert.ToInt32(data["raid_point"].ToString());

                friendRankingInfoList.Add(rr);
            }
        }
        else
        {
            // no friend list;
            friendRankingInfoList.Clear();
        }

        // Releases the wait loop in Start.
        isLoadRankingData = true;
    }

    #endregion
}
