/*
 * Fills one row of the weekly reward list from a reward record. It sets the tier icon and display
 * name, the score and ranking needed for that tier from the reference tier table, up to two reward
 * icons with amounts, and a marker for the player's current tier.
 */
using UnityEngine;
using System.Linq;

public class PVPReward_CellCtr : MonoBehaviour
{
    private UISprite tierIcon_Spr;
    private UILabel tierTitle_Label;
    private UILabel rankPoint_Label;
    private UILabel rankNumber_Label;
    private UISprite rewardIcon1;
    private UISprite rewardIcon2;
    private UILabel reward1Amount_Label;
    private UILabel reward2Amount_Label;
    private UISprite nowMyTier_Spr;

    /// <summary>
    /// The NowMyTier marker starts hidden, and only Init_Data with isMyTier true turns it on.
    /// </summary>
    void Awake()
    {
        tierIcon_Spr = transform.FindChild("TierIcon_Spr").GetComponent<UISprite>();
        tierTitle_Label = transform.FindChild("TierTitle").FindChild("Label").GetComponent<UILabel>();
        rankPoint_Label = transform.FindChild("RankPoint_Label").GetComponent<UILabel>();
        rankNumber_Label = transform.FindChild("RankNumber_Label").GetComponent<UILabel>();
        rewardIcon1 = transform.FindChild("RewardIcon1").GetComponent<UISprite>();
        rewardIcon2 = transform.FindChild("RewardIcon2").GetComponent<UISprite>();
        reward1Amount_Label = rewardIcon1.transform.FindChild("Label").GetComponent<UILabel>();
        reward2Amount_Label = rewardIcon2.transform.FindChild("Label").GetComponent<UILabel>();
        nowMyTier_Spr = transform.FindChild("NowMyTier").GetComponent<UISprite>();

        nowMyTier_Spr.gameObject.SetActive(false);
    }

    /// <summary>
    /// rewardInfo.tier serves both as the sprite name and as the key into data_ref_pvptier, and
    /// both Single lookups throw unless exactly one tier row matches.
    /// </summary>
    public void Init_Data(Model.pvpRewardInfo rewardInfo, bool isMyTier)
    {
        tierIcon_Spr.spriteName = rewardInfo.tier;
        tierTitle_Label.text = Change_TierName(rewardInfo.tier);

        rankPoint_Label.text = InitGameManager.Ins.data_ref_pvptier.Where(r => r.tier == rewardInfo.tier).Single().need_score.ToString() + "점";

        int temp_NeedRanking = InitGameManager.Ins.data_ref_pvptier.Where(r => r.tier == rewardInfo.tier).Single().need_ranking;
        // A need_ranking of 999999 or more leaves the label empty; smaller values get the ranking
        // suffix, so 100 becomes "100위".
        if (999999 <= temp_NeedRanking)
        {
            rankNumber_Label.text = string.Empty;
        }
        else
        {
            rankNumber_Label.text = temp_NeedRanking.ToString() + "위";
        }

        // The reward ids double as sprite names. An id of 0 blanks its amount label; otherwise the
        // count is shown with grouping, for example 2500 as "x2,500" under an English culture.
        rewardIcon1.spriteName = rewardInfo.reward1.ToString();
        rewardIcon2.spriteName = rewardInfo.reward2.ToString();

        if (rewardInfo.reward1 == 0)
        {
            reward1Amount_Label.text = string.Empty;
        }
        else
        {
            reward1Amount_Label.text = "x" + rewardInfo.reward1_count.ToString("N0");
        }

        if (rewardInfo.reward2 == 0)
        {
            reward2Amount_Label.text = string.Empty;
        }
        else
        {
            reward2Amount_Label.text = "x" + rewardInfo.reward2_count.ToString("N0");
        }

        nowMyTier_Spr.gameObject.SetActive(isMyTier);
    }

    /// <summary>
    /// Maps a tier id such as gold_2 to its display name, "Gold 2". introduction_1 becomes
    /// "Beginner", and any unknown id returns null.
    /// </summary>
    string Change_TierName(string tier)   //현재 티어 이름 리턴
    {
        string tierName = null;
        if (tier == "master_3")
        { return tierName = "Master 3"; }
        else if (tier == "master_2")
        { return tierName = "Master 2"; }
        else if (tier == "master_1")
        { return tierName = "Master 1"; }
        else if (tier == "platinum_3")
        { return tierName = "Platinum 3"; }
        else if (tier == "platinum_2")
        { return tierName = "Platinum 2"; }
        else if (tier == "platinum_1")
        { return tierName = "Platinum 1"; }
        else if (tier == "gold_3")
        { return tierName = "Gold 3"; }
        else if (tier == "gold_2")
        { return tierName = "Gold 2"; }
        else if (tier == "gold_1")
        { return tierName = "Gold 1"; }
        else if (tier == "silver_3")
        { return tierName = "Silver 3"; }
        else if (tier == "silver_2")
        { return tierName = "Silver 2"; }
        else if (tier == "silver_1")
        { return tierName = "Silver 1"; }
        else if (tier == "bronze_3")
        { return tierName = "Bronze 3"; }
        else if (tier == "bronze_2")
        { return tierName = "Bronze 2"; }
        else if (tier == "bronze_1")
        { return tierName = "Bronze 1"; }
        else if (tier == "introduction_1")
        { return tierName = "Beginner"; }
        else
        { return tierName; }
    }
}
