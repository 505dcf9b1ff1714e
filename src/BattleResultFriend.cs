/*
 * Shows a result-screen panel that either introduces a recommended player or advertises a festival
 * draw, depending on the friend type passed in. Awake caches the child widgets and hides the
 * panel. InitPanel fills the widgets and sets isReady, which lets the Start coroutine reveal the
 * panel. The confirm button then either sends a friend request or switches to the gacha scene,
 * picking the scene to come back to from the current battle type. Both buttons destroy the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;
using Model;
using UnityEngine;
using System.Linq;

public class BattleResultFriend : MonoBehaviour
{
    /// <summary>
    /// Set only by InitPanel. Start keeps the panel transparent until it becomes true.
    /// </summary>
    bool isReady = false;

    FRIEND_TYPE friend_Type;

    UIPanel panel;

    UILabel cardCommentLabel;
    UISprite cardImageSprite;

    GameObject goFestivalInfo;
    GameObject goPlayerInfo;

    UILabel labelPlayerName;
    UILabel labelPlayerRank;

    GameObject goCard;
    UILabel panelInfoLabel;

    GameObject goConfirmButton;
    GameObject goCancelButton;

    private ref_stage currentStageInfo;

    private ref_area currentAreaInfo;

    private GameObject goBattleResult;

    void Awake()
    {
        panel = GetComponent<UIPanel>();
        cardImageSprite = transform.FindChild("LeftPanel").FindChild("FriendSprite").GetComponent<UISprite>();
        cardCommentLabel = transform.FindChild("RightPanel").FindChild("Comment").FindChild("Label").GetComponent<UILabel>();
        goFestivalInfo = transform.FindChild("RightPanel").FindChild("FestivalInfo").gameObject;
        goPlayerInfo = transform.FindChild("RightPanel").FindChild("PlayerInfo").gameObject;

        labelPlayerName = goPlayerInfo.transform.FindChild("PlayerNickLabel").GetComponent<UILabel>();
        labelPlayerRank = goPlayerInfo.transform.FindChild("RankLabel").GetComponent<UILabel>();

        goCard = transform.FindChild("RightPanel").FindChild("FriendCardAndInfo").FindChild("FriendCard").FindChild("pf_CardMini").gameObject;
        panelInfoLabel = transform.FindChild("RightPanel").FindChild("FriendCardAndInfo").FindChild("InfoLabel").GetComponent<UILabel>();
        goConfirmButton = transform.FindChild("RightPanel").FindChild("Buttons").FindChild("ConfirmButton").gameObject;
        goCancelButton = transform.FindChild("RightPanel").FindChild("Buttons").FindChild("CancelButton").gameObject;
        panel.alpha = 0;

        UIEventListener.Get(goConfirmButton).onClick = ClickConfirmButton;
        UIEventListener.Get(goCancelButton).onClick = ClickCancelButton;

    }
    
    /// <summary>
    /// Polls once per frame until InitPanel runs. If InitPanel is never called, the panel stays
    /// invisible.
    /// </summary>
    IEnumerator Start()
    {
        while (!isReady) yield return null;

        panel.alpha = 1;
    }

    /// <summary>
    /// aRecommendFriendInfo must be non-null for every type other than DEMO_CARD, because the else
    /// branch reads its fields. The area and stage are only stored here for the festival path of
    /// ClickConfirmButton.
    /// </summary>
    public void InitPanel(GameObject aGoBattleResult, FRIEND_TYPE aFriend_Type, player_card aTargetCard, Data_RecommendfriendListForReadyToBattle aRecommendFriendInfo = null, ref_area aCurrentAreaInfo = null, ref_stage aCurrentStageForStory = null)
    {
        goBattleResult = aGoBattleResult;
        // Single throws unless exactly one reference card matches the card id.
        ref_card friendCardInfo = InitGameManager.Ins.data_ref_card_list.Single(x => x.card_id == aTargetCard.card_id);

        currentAreaInfo = aCurrentAreaInfo;
        currentStageInfo = aCurrentStageForStory;

        friend_Type = aFriend_Type;

        cardCommentLabel.text = friendCardInfo.comment;

        if (aFriend_Type == FRIEND_TYPE.DEMO_CARD)
        {
            goPlayerInfo.SetActive(false);
            goFestivalInfo.SetActive(true);

            panelInfoLabel.text = Message.Ins.BATTLE_RESULT_DEMOCARD_INFO;
        }
        else
        {
            // Measures the time since the friend's last connection. The Abs calls below keep a
            // future timestamp from producing a negative count.
            TimeSpan connecttimespan = (DateTime.Now - aRecommendFriendInfo.connect_date_time);

            // TotalHours is truncated, so 5.9 hours gives 5. Under 1 hour shows the within-an-hour
            // text, 1 to 23 hours shows the Hours part, and 24 or more switches to days. For
            // example, 30 hours ago gives Days = 1 and the one-day text, while more than 30 days
            // gives the over-a-month text.
            int connectHour = Mathf.Abs((int)connecttimespan.TotalHours);

            StringBuilder st = new StringBuilder();

            goPlayerInfo.SetActive(true);
            goFestivalInfo.SetActive(false);

            // NGUI colour tags: the hex tag and the closing [-] colour only the nickname yellow.
            st.Append("[FFFF00]");
            st.Append(aRecommendFriendInfo.nick_name);
            st.Append("[-]");
            st.Append("(");

            if (connectHour < 1)
            {
                st.Append("한시간 이내 접속)");
            }
            else if (connectHour >= 1 && connectHour < 24)
            {
                // Below 24 hours the Days part is zero, so Hours equals the truncated total.
                st.Append(Mathf.Abs(connecttimespan.Hours).ToString());
                st.Append(" 시간전 접속)");
            }
            else if (connectHour >= 24)
            {
                int day = Mathf.Abs(connecttimespan.Days);
                if (day <= 30)
                {
                    st.Append(day.ToString());
                    st.Append(" 일전 접속)");
                }
                else
                {
                    st.Append("1개월 이상 미접속)");
                }
            }


            labelPlayerRank.text = "Rank." + aRecommendFriendInfo.player_level;

            labelPlayerName.text = st.ToString();

            st.Remove(0, st.Length);

            panelInfoLabel.text = Message.Ins.BATTLE_RESULT_RECOMMEND_FRINED_INFO;
        }

        // Loads the card artwork into the left sprite through a coroutine, while the mini card on
        // the right is filled by a direct call.
        StartCoroutine(SceneManager.Ins.LoadSpriteCard_C(2, "Card_C", aTargetCard.card_id.ToString(), cardImageSprite));
        goCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(aTargetCard);

        // Set last, so Start reveals the panel only after every label has been written.
        isReady = true;
    }

    void ClickConfirmButton(GameObject goButton)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(goButton));

        // The friend uid comes from BattleDataManager.recoFriendInfo, not from the data given to
        // InitPanel.
        if (friend_Type == FRIEND_TYPE.RECOMMEND_FRIEND)
        {
            MessengerDataManager.Ins.GiveMessengerMissionClearReward(2);
            FriendDataManager.Ins.RequestFriend(BattleDataManager.Ins.recoFriendInfo.friend_uid, goButton.transform.parent.parent.gameObject, null);
        }
        else
        {
            // Every non-recommend type, DEMO_CARD included, opens the festival gacha. PVE and
            // story battles also copy the area and stage from InitPanel into MissionDataManager
            // and set its backKeyFromShop flag.
            if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.PVE || BattleDataManager.Ins.battleType == State.BATTLE_TYPE.CARDSTORY)
            {
                MissionDataManager.Ins.backKeyFromShop = true;
                GachaDataManager.Ins.fromSceneToGachaScene = "MissionSelectScene";
                MissionDataManager.Ins.lastPlayerArea = currentAreaInfo;
                MissionDataManager.Ins.lastPlayerStage = currentStageInfo;

                GachaDataManager.Ins.whatIsGacha = "festival";

                SceneManager.Ins.LoadScene("GachaScene");
                // The battle result object is destroyed as well, right after the scene load is
                // requested.
                Destroy(goBattleResult);
            }
            else if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.MINE || BattleDataManager.Ins.battleType == State.BATTLE_TYPE.DUNGEON)
            {
                GachaDataManager.Ins.fromSceneToGachaScene = "DungeonScene";
                GachaDataManager.Ins.whatIsGacha = "festival";

                SceneManager.Ins.LoadScene("GachaScene");
                Destroy(goBattleResult);
            }
            else
            {
                GachaDataManager.Ins.fromSceneToGachaScene = "MainScene";
                GachaDataManager.Ins.whatIsGacha = "festival";

                SceneManager.Ins.LoadScene("GachaScene");
                Destroy(goBattleResult);
            }
        }
        // Runs on both the friend-request path and the gacha path.
        Destroy(gameObject);
    }

    void ClickCancelButton(GameObject goButton)
    {
        StartCoroutine(EffectManager.Ins.ClickCancelButton(goButton));

        // Cancel only plays the button effect and closes this panel, leaving goBattleResult in
        // place.
        Destroy(gameObject);
    }
}
