/*
 * Builds and controls the PVP ranking popup, which has three tabs (global ranking, friend ranking
 * and weekly tier rewards) and a summary of the local player's record. Awake resolves children,
 * wires the tab and close buttons, and resets the shared headUser_Num to 0. Init_PVPRanking_Popup
 * then fills every list from PVPDataManager data that must already be loaded.
 * Init_UserRanking_List rebuilds the global list, and paging cells call it again after loading a
 * new page. Tabs switch by toggling list objects and sprite names, while the reward list is moved
 * in and out of place instead of being deactivated.
 */
using UnityEngine;
using System.Linq;

public class PVPRanking_PopupCtr : MonoBehaviour
{
    private GameObject ranking_Button;
    private GameObject friendRanking_Button;
    private GameObject weeklyReward_Button;
    private GameObject close_Button;

    private GameObject record;
    private UISprite recordButton_TierSpr;
    private UILabel recordButton_InfoLabel;

    private GameObject gameObjectForSort;

    private GameObject ranking_List;
    private GameObject rankingList_Grid;
    private GameObject friendRanking_List;
    private GameObject friendRankingList_Grid;

    private GameObject rewardList_Obj;
    private GameObject reward_List;
    private GameObject rewardList_Grid;
    /// <summary>
    /// Centering component on the reward cell matching the player's tier. It stays null when that
    /// tier is master_3 or master_2, or when no reward row matches.
    /// </summary>
    private UICenterOnChild weekRewardCenter_Script;

    void Awake()
    {
        Transform ui_ButtonSet = transform.FindChild("ButtonSet");
        ranking_Button = ui_ButtonSet.FindChild("Ranking_Button").gameObject;
        friendRanking_Button = ui_ButtonSet.FindChild("FriendRanking_Button").gameObject;
        weeklyReward_Button = ui_ButtonSet.FindChild("WeeklyReward_Button").gameObject;

        close_Button = transform.FindChild("Close_Button").gameObject;

        record = transform.FindChild("Record").gameObject;

        UIEventListener.Get(ranking_Button).onClick = Click_RankingButton;
        UIEventListener.Get(friendRanking_Button).onClick = Click_FriendRankingButton;
        UIEventListener.Get(weeklyReward_Button).onClick = Click_WeeklyReward_Button;
        UIEventListener.Get(close_Button).onClick = Click_CloseButton;

        recordButton_TierSpr = record.transform.FindChild("TierIcon").GetComponent<UISprite>();
        recordButton_InfoLabel = record.transform.FindChild("Info_Label").GetComponent<UILabel>();

        ranking_List = transform.FindChild("Ranking_List").gameObject;
        rankingList_Grid = ranking_List.transform.FindChild("Grid").gameObject;

        friendRanking_List = transform.FindChild("FriendRanking_List").gameObject;
        friendRankingList_Grid = friendRanking_List.transform.FindChild("Grid").gameObject;

        rewardList_Obj = transform.FindChild("RewardList_Obj").gameObject;
        reward_List = transform.FindChild("RewardList_Obj").FindChild("Reward_List").gameObject;
        rewardList_Grid = reward_List.transform.FindChild("Grid").gameObject;

        gameObjectForSort = transform.FindChild("GameObjectForSort").gameObject;
        // The sort control receives references back to this popup and to its own UIPopupList; the
        // object must carry a PVPRankingList_SortCtr or this throws.
        transform.FindChild("GameObjectForSort").FindChild("SortPVPRankList").GetComponent<PVPRankingList_SortCtr>().pvpRankingTap = this;
        transform.FindChild("GameObjectForSort").FindChild("SortPVPRankList").GetComponent<PVPRankingList_SortCtr>().popupList = transform.FindChild("GameObjectForSort").FindChild("SortPVPRankList").GetComponent<UIPopupList>();

        // Resets the shared page head, so paging in a newly opened popup is computed from head 0.
        PVPDataManager.Ins.headUser_Num = 0;
        
    }

    /// <summary>
    /// Builds the three lists and the record summary, then shows the global ranking tab as the
    /// selected one.
    /// </summary>
    public void Init_PVPRanking_Popup()
    {
        Init_UserRanking_List();
        Init_FriendRanking_List();
        Init_Reward_List();
        Init_Record();

        ranking_List.SetActive(true);
        friendRanking_List.SetActive(false);
        rewardList_Obj.transform.localPosition = new Vector3(1500, 1000);

        ranking_Button.GetComponent<UISprite>().spriteName = "book_tab_1_on";
        friendRanking_Button.GetComponent<UISprite>().spriteName = "book_tab_1_b";
        weeklyReward_Button.GetComponent<UISprite>().spriteName = "book_tab_1_b";
    }

    /// <summary>
    /// Rebuilds the global ranking rows from RankingInfo_UserList. Existing cells are destroyed,
    /// and an upward paging cell is added only when the first entry is not rank 1. One data cell
    /// per entry follows, and a downward paging cell is added when ten or more entries exist. For
    /// example, entries ranked 11 to 20 give an upward cell, ten data cells and a downward cell,
    /// while entries ranked 1 to 7 give seven data cells only. The list must hold at least one
    /// entry, because index 0 is read unguarded.
    /// </summary>
    public void Init_UserRanking_List()
    {
        PVPRanking_CellCtr[] temp_CellComponent = rankingList_Grid.GetComponentsInChildren<PVPRanking_CellCtr>();
        for (int i = 0; i < temp_CellComponent.Count(); i++)
        {
            GameObject.Destroy(temp_CellComponent[i].gameObject);
        }

        //이전10명 정보 가져오기
        if (PVPDataManager.Ins.RankingInfo_UserList[0].ranking != 1)
        {
            GameObject temp_P_Ins = Instantiate(PrefabManager.Ins.PF_PVPRanking_Cell) as GameObject;
            temp_P_Ins.AddComponent<PVPRanking_CellCtr>().Init_GetInfoMode(false);
            // Hands this method to the paging cell so that a finished page load rebuilds these
            // rows from the new data.
            temp_P_Ins.GetComponent<PVPRanking_CellCtr>().init_UserRanking_List = Init_UserRanking_List;
            temp_P_Ins.transform.parent = rankingList_Grid.transform;
            temp_P_Ins.transform.localPosition = Vector3.zero;
            temp_P_Ins.transform.localScale = Vector3.one;
        }

        for (int i = 0; i < PVPDataManager.Ins.RankingInfo_UserList.Count; i++)
        {
            GameObject temp_P_Ins = Instantiate(PrefabManager.Ins.PF_PVPRanking_Cell) as GameObject;
            temp_P_Ins.AddComponent<PVPRanking_CellCtr>().Init_Data(PVPDataManager.Ins.RankingInfo_UserList[i]);
            temp_P_Ins.transform.parent = rankingList_Grid.transform;
            temp_P_Ins.transform.localPosition = Vector3.zero;
            temp_P_Ins.transform.localScale = Vector3.one;
        }

        //다음10명 정보 가져오기
        if (PVPDataManager.Ins.RankingInfo_UserList.Count >= 10)
        {
            GameObject temp_P_Ins = Instantiate(PrefabManager.Ins.PF_PVPRanking_Cell) as GameObject;
            temp_P_Ins.AddComponent<PVPRanking_CellCtr>().Init_GetInfoMode(true);
            temp_P_Ins.GetComponent<PVPRanking_CellCtr>().init_UserRanking_List = Init_UserRanking_List;
            temp_P_Ins.transform.parent = rankingList_Grid.transform;
            temp_P_Ins.transform.localPosition = Vector3.zero;
            temp_P_Ins.transform.localScale = Vector3.one;
        }   

        // Flags the grid for repositioning and resets the scroll view so the new page is laid out
        // and shown from its start.
        rankingList_Grid.GetComponent<UIGrid>().repositionNow = true;
        ranking_List.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Friend rows are created once per call, with no paging cells and no clearing of earlier rows.
    /// </summary>
    void Init_FriendRanking_List()
    {
        for (int i = 0; i < PVPDataManager.Ins.RankingInfo_FriendList.Count(); i++)
        {
            GameObject temp_P_Ins = Instantiate(PrefabManager.Ins.PF_PVPRanking_Cell) as GameObject;
            temp_P_Ins.AddComponent<PVPRanking_CellCtr>().Init_Data(PVPDataManager.Ins.RankingInfo_FriendList[i]);
            temp_P_Ins.transform.parent = friendRankingList_Grid.transform;
            temp_P_Ins.transform.localPosition = Vector3.zero;
            temp_P_Ins.transform.localScale = Vector3.one;
        }

        friendRanking_List.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Creates one reward cell per reward row. The player's tier string comes from the same
    /// TierIcon_Select used for icons. The row with that tier is flagged for the NowMyTier marker,
    /// and unless the tier is master_3 or master_2 it also gets a UICenterOnChild, which the weekly
    /// tab uses to scroll to it. If several rows matched, the last one keeps the reference.
    /// </summary>
    void Init_Reward_List()
    {
        string temp_Myteir = PVPDataManager.Ins.TierIcon_Select(PVPDataManager.Ins.myPVPInfo.pvp_score, PVPDataManager.Ins.myPVPInfo.ranking);

        for (int i = 0; i < PVPDataManager.Ins.pvpRewardInfo_List.Count; i++)
        {
            GameObject temp_P_Ins;
            bool isDeco = false;

            temp_P_Ins = Instantiate(PrefabManager.Ins.PF_PVPReward_Cell) as GameObject;
            if (PVPDataManager.Ins.pvpRewardInfo_List[i].tier == temp_Myteir)
            {
                isDeco = true;
                if (temp_Myteir == "master_3" || temp_Myteir == "master_2")
                {
                    weekRewardCenter_Script = null;
                }
                else
                {
                    weekRewardCenter_Script = temp_P_Ins.AddComponent<UICenterOnChild>();
                }
            }
            temp_P_Ins.AddComponent<PVPReward_CellCtr>().Init_Data(PVPDataManager.Ins.pvpRewardInfo_List[i], isDeco);

            temp_P_Ins.transform.parent = rewardList_Grid.transform;
            temp_P_Ins.transform.localPosition = Vector3.zero;
            temp_P_Ins.transform.localScale = Vector3.one;
        }

        reward_List.GetComponent<UIScrollView>().ResetPosition();
        // Parks the reward list at (1500, 1000), the same position the other tabs use while it is
        // not shown.
        rewardList_Obj.transform.localPosition = new Vector3(1500, 1000);
    }

    void Init_Record()
    {
        recordButton_TierSpr.spriteName = PVPDataManager.Ins.TierIcon_Select(PVPDataManager.Ins.myPVPInfo.pvp_score, PVPDataManager.Ins.myPVPInfo.ranking);
        // The bracketed hex codes are NGUI colour tags, switching colour between the level,
        // nickname, score and ranking parts.
        recordButton_InfoLabel.text = "[FFFE00]Rank. " + UserDataManager.Ins.userData.player_level + "[FFFFFF] " + UserDataManager.Ins.userData.player_nickName + "[7EC8CA] " + PVPDataManager.Ins.myPVPInfo.pvp_score + "점" +
                            "[48FF00] (" + PVPDataManager.Ins.myPVPInfo.ranking + "위)";
    }


    /// <summary>
    /// Plays the cancel sound and destroys the whole popup object along with all its rows.
    /// </summary>
    public void Click_CloseButton(GameObject go)
    {
		StartCoroutine (SoundManager.Instance.PlaySFX (SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        Destroy( gameObject );
    }

    /// <summary>
    /// Each tab handler sets its own tab sprite to book_tab_1_on and the others to book_tab_1_b,
    /// and the sort control is shown only on the global ranking tab.
    /// </summary>
    void Click_RankingButton(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        ranking_Button.GetComponent<UISprite>().spriteName      = "book_tab_1_on";
        friendRanking_Button.GetComponent<UISprite>().spriteName = "book_tab_1_b";
        weeklyReward_Button.GetComponent<UISprite>().spriteName = "book_tab_1_b";

        ranking_List.SetActive(true);
        friendRanking_List.SetActive(false);
        rewardList_Obj.transform.localPosition = new Vector3(1500, 1000);
        gameObjectForSort.SetActive(true);
    }
    void Click_FriendRankingButton(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        ranking_Button.GetComponent<UISprite>().spriteName      = "book_tab_1_b";
        friendRanking_Button.GetComponent<UISprite>().spriteName = "book_tab_1_on";
        weeklyReward_Button.GetComponent<UISprite>().spriteName = "book_tab_1_b";

        ranking_List.SetActive(false);
        friendRanking_List.SetActive(true);
        rewardList_Obj.transform.localPosition = new Vector3(1500, 1000);
        gameObjectForSort.SetActive(false);
    }
    void Click_WeeklyReward_Button(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        ranking_Button.GetComponent<UISprite>().spriteName      = "book_tab_1_b";
        friendRanking_Button.GetComponent<UISprite>().spriteName = "book_tab_1_b";
        weeklyReward_Button.GetComponent<UISprite>().spriteName = "book_tab_1_on";

        ranking_List.SetActive(false);
        friendRanking_List.SetActive(false);
        // Brings the reward list to the origin, then recentres it on the player's tier cell when
        // one was recorded.
        rewardList_Obj.transform.localPosition = new Vector3(0, 0);
        if (weekRewardCenter_Script != null)
        {
            weekRewardCenter_Script.Recenter();
        }
        gameObjectForSort.SetActive(false);
    }
}
