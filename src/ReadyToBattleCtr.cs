/*
 * Runs the ready screen's helper choice. Start loads the player's friends, then recommended
 * players, into the grid as rows. Each row, when chosen, calls one of the UpdateFriendLeaderPanel
 * overloads. All of them go through SetLeader, which stores the helper's uid and card in
 * selectedFriendUid and selectedFriendCard; the overload then sets selectedFriendType.
 * BattleStartButton reads those three fields into BattleDataManager. A null selectedFriendCard at
 * that point means the battle starts without a helper.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;
using JsonFx.Json;

/// <summary>
/// Battle ready screen (PF_ReadyToBattle2): the deck panel (sliding in), then (Next) the helper list panel
/// with a slot for the chosen helper's leader card, then Start. Helper list items call
/// AllScrollViewItemHighlightOff, UpdateFriendLeaderPanel and SetFriendCardToSlot when one is
/// chosen.
/// </summary>
public class ReadyToBattleCtr : MonoBehaviour
{
    /// <summary>
    /// Loaded once per row in AddHelperItem; if the path is wrong, Resources.Load gives null and
    /// Instantiate throws.
    /// </summary>
    private const string FRIEND_ITEM_PATH = "Prefab/Mission/PF_ReadyToBattleFriendListItem";

    public GameObject goNextButton { get; private set; }
    public GameObject gobattleStartButton { get; private set; }

    private GameObject goDeckInfo;
    private GameObject goFriendListPanel;
    private GameObject goFriendGrid;
    private GameObject goFriendSlotCard;
    private UILabel friendNameLabel;
    private UILabel friendLevelLabel;

    /// <summary>
    /// These three fields are written only through the UpdateFriendLeaderPanel overloads and read
    /// by BattleStartButton and SetFriendCardToSlot. The dummy and demo overloads leave
    /// selectedFriendUid at 0.
    /// </summary>
    private player_card selectedFriendCard;
    private int selectedFriendUid;
    private FRIEND_TYPE selectedFriendType;

    void Awake()
    {
        // The paths must match the prefab. A missing child makes FindChild return null, and the
        // following .gameObject or GetComponent throws.
        Transform root = transform.FindChild("ReadyToBattle");
        goDeckInfo = root.FindChild("DeckInfo").gameObject;
        goFriendListPanel = root.FindChild("FriendListPanel").gameObject;
        goFriendGrid = goFriendListPanel.transform.FindChild("ScrollView").FindChild("Grid").gameObject;
        goNextButton = goDeckInfo.transform.FindChild("NextButton").gameObject;
        gobattleStartButton = goFriendListPanel.transform.FindChild("Button").FindChild("StartButton").gameObject;

        Transform leader = goFriendListPanel.transform.FindChild("FriendLeaderPanel");
        goFriendSlotCard = leader.FindChild("pf_CardMini").gameObject;
        friendNameLabel = leader.FindChild("NickNameLabel").GetComponent<UILabel>();
        friendLevelLabel = leader.FindChild("RankLabel").GetComponent<UILabel>();
        // SetFriendCardToSlot relies on this component, so it must be added before any helper is
        // shown.
        goFriendSlotCard.AddComponent<CardMiniInfoCtr>();

        UIEventListener.Get(goNextButton).onClick = NextButton;
        UIEventListener.Get(gobattleStartButton).onClick = BattleStartButton;
    }

    /// <summary>
    /// Lists the player's friends as helpers (page/Friend/getFriendList.aspx), each with the time it
    /// last helped (combined_force_date), from which its item counts the helper's cooldown.
    /// </summary>
    IEnumerator Start()
    {
        // The deck panel slides in to its place (x -250) as the screen opens.
        TweenPosition.Begin(goDeckInfo, 0.2f, new Vector3(-250f, goDeckInfo.transform.localPosition.y, 0f));
        // The same form, with the uid sent unencrypted, is reused for the recommend request, so
        // both requests carry the same player_uid field.
        WWWForm form = new WWWForm();
        form.AddField("player_uid", UserDataManager.Ins.player_uid.ToString());
        WWW www = new WWW(Define.Ins.serverPath + "page/Friend/getFriendList.aspx", form);
        yield return www;
        // A failed friend request ends the coroutine here, so the recommended players are not
        // loaded and the grid is not repositioned.
        if (www.error != null)
        {
            yield break;
        }

        // A missing key throws and stops the coroutine. Rows added before that stay in the grid
        // unpositioned.
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));
        foreach (IDictionary data in (IList)reader["FriendList"])
        {
            Data_friendListForReadyToBattle friend = new Data_friendListForReadyToBattle();
            friend.player_uid = Convert.ToInt32(data["player_uid"].ToString());
            friend.nick_name = Common.Base64Decode(data["nick_name"].ToString());
            friend.player_level = Convert.ToInt32(data["player_level"].ToString());
            friend.delegatecard = Convert.ToInt32(data["delegatecard"].ToString());
            friend.card_level = Convert.ToInt32(data["card_level"].ToString());
            friend.closeness = Convert.ToInt32(data["closeness"].ToString());
            // DateTime.Parse uses the current culture; text it cannot read throws and stops the
            // listing the same way.
            friend.combined_force_date = DateTime.Parse(data["combined_force_date"].ToString());
            // Row names follow aName + uid, e.g. uid 42 gives "Friend42".
            AddHelperItem("Friend", friend.player_uid, friend.delegatecard, friend.card_level, FRIEND_TYPE.CURRENT_FRIEND).friendInfo = friend;
        }

        // Players who are not friends yet, offered as helpers too.
        www = new WWW(Define.Ins.serverPath + "page/Friend/getRecommendFriend.aspx", form);
        yield return www;
        // Unlike the friend list, a failed recommend request is skipped, so the friend rows still
        // get laid out below.
        if (www.error == null)
        {
            reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));
            foreach (IDictionary data in (IList)reader["RecommendFriend"])
            {
                Data_RecommendfriendListForReadyToBattle reco = new Data_RecommendfriendListForReadyToBattle();
                reco.friend_uid = Convert.ToInt32(data["player_uid"].ToString());
                reco.nick_name = Common.Base64Decode(data["nick_name"].ToString());
                reco.player_level = Convert.ToInt32(data["player_level"].ToString());
                reco.delegateCard = Convert.ToInt32(data["delegatecard"].ToString());
                reco.card_level = Convert.ToInt32(data["card_level"].ToString());
                reco.curFriend = Convert.ToInt32(data["curFriend"].ToString());
                reco.connect_date_time = Convert.ToDateTime(data["login_time"].ToString());
                AddHelperItem("Recommend", reco.friend_uid, reco.delegateCard, reco.card_level, FRIEND_TYPE.RECOMMEND_FRIEND).recoFriendInfo = reco;
            }
        }
        // Called once after both lists, so all rows are placed in the order they were added.
        goFriendGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// A helper's row in the list (named aName + its uid), with its leader card made from the
    /// reference card at the helper's card level.
    /// </summary>
    private ReadyToBattleFriendListItem AddHelperItem(string aName, int aUid, int aDelegateCard, int aCardLevel, FRIEND_TYPE aFriendType)
    {
        Data_friendCardUid cardInfo = new Data_friendCardUid();
        cardInfo.friend_uid = aUid;
        // SingleOrDefault throws if two reference cards share a card_id. No match leaves
        // friend_card null, so choosing that row selects no helper card.
        ref_card refCard = InitGameManager.Ins.data_ref_card_list.SingleOrDefault(r => r.card_id == aDelegateCard);
        if (refCard != null)
        {
            cardInfo.friend_card = CardDataManager.Ins.ConvertRefCardToPlCard(refCard);
            // Set after the conversion, so the helper's own level replaces whatever level the
            // converted card had.
            cardInfo.friend_card.card_level = aCardLevel;
        }

        GameObject go = Instantiate(Resources.Load(FRIEND_ITEM_PATH) as GameObject) as GameObject;
        go.name = aName + aUid;
        go.transform.parent = goFriendGrid.transform;
        // Reparenting through transform.parent keeps world scale, hence the reset. Position is
        // left to the grid's Reposition.
        go.transform.localScale = Vector3.one;
        ReadyToBattleFriendListItem item = go.AddComponent<ReadyToBattleFriendListItem>();
        item.readyToBattleCtr = this;
        item.cardInfo = cardInfo;
        item.friendType = aFriendType;
        return item;
    }

    /// <summary>
    /// Brings the helper list in (to y -30).
    /// </summary>
    public void NextButton(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        TweenPosition.Begin(goFriendListPanel, 0.2f, new Vector3(goFriendListPanel.transform.localPosition.x, -30f, 0f));
    }

    /// <summary>
    /// Hands the chosen helper to the battle data and loads the battle; too few power capsules for
    /// the area offer the shop's capsules instead.
    /// </summary>
    public void BattleStartButton(GameObject go)
    {
        // With no area set, the capsule check is skipped.
        ref_area area = MissionDataManager.Ins.refAreaForReadyToBattle;
        if (area != null && UserDataManager.Ins.userData.curPowerCapsule < area.area_capsule)
        {
            PopUpManager.Instance.PopUp_YesORNo(Message.Ins.CAPSULE_ALERT, ShopDataManager.Ins.LoadShopForPowerCapsule);
            return;
        }
        // Disabled only after the capsule check, so the button still works after the shop popup.
        // It stays off so a second tap cannot load the scene again.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        BattleDataManager.Ins.friendCard = selectedFriendCard;
        // The helper's card takes the deck's helper slot (3) in a copy of the chosen deck; its uid
        // (not one of the player's cards) is the helper's uid made negative.
        pl_carddeck deck = CardDeckDataManager.Ins.cardDeckInfoList.Single(r => r.deck_no == CardDeckDataManager.Ins.selectedCardDeckNo);
        // Without a helper card, the chosen deck itself is handed over.
        BattleDataManager.Ins.carddeckWithFriend = deck;
        // A chosen row whose card could not be built still yields NONE here, because the type
        // follows the card.
        BattleDataManager.Ins.isFriendWith = selectedFriendCard != null ? selectedFriendType : FRIEND_TYPE.NONE;
        if (selectedFriendCard != null)
        {
            BattleDataManager.Ins.carddeckWithFriend = new pl_carddeck(deck);
            // This changes the same object held in BattleDataManager.friendCard. For example, uid
            // 57 gives -57, and uid 0 (dummy or demo helper) gives -1.
            selectedFriendCard.card_uid = -Math.Max(1, selectedFriendUid);
            BattleDataManager.Ins.carddeckWithFriend.ps_cardUid[3] = selectedFriendCard.card_uid;
            BattleDataManager.Ins.friendSlotNumber = 3;
        }
        SceneManager.Ins.LoadScene("BattleScene");
    }

    public void AllScrollViewItemHighlightOff()
    {
        // GetComponentsInChildren without an argument finds only active rows.
        foreach (ReadyToBattleFriendListItem item in goFriendGrid.GetComponentsInChildren<ReadyToBattleFriendListItem>())
        {
            item.SetHighlightOFF();
        }
    }

    public void UpdateFriendLeaderPanel(Data_friendListForReadyToBattle friendInfo, Data_friendCardUid cardInfo)
    {
        // With a null cardInfo, the card is null and the battle starts without a helper.
        SetLeader(friendInfo.player_uid, friendInfo.nick_name, friendInfo.player_level, cardInfo != null ? cardInfo.friend_card : null);
        selectedFriendType = FRIEND_TYPE.CURRENT_FRIEND;
    }

    public void UpdateFriendLeaderPanel(Data_RecommendfriendListForReadyToBattle friendInfo, Data_friendCardUid cardInfo)
    {
        SetLeader(friendInfo.friend_uid, friendInfo.nick_name, friendInfo.player_level, cardInfo != null ? cardInfo.friend_card : null);
        selectedFriendType = FRIEND_TYPE.RECOMMEND_FRIEND;
        // Stored when the helper is chosen, not at Start. It is not cleared if another helper is
        // chosen afterwards.
        BattleDataManager.Ins.recoFriendInfo = friendInfo;
    }

    public void UpdateFriendLeaderPanel(Data_DummyFriendListForReadyToBattle friendInfo)
    {
        // A dummy helper has no uid, so 0 is stored and its rank fills the level label.
        SetLeader(0, friendInfo.nick_name, friendInfo.rank, friendInfo.dummyCard);
        selectedFriendType = FRIEND_TYPE.DUMMY_FRIEND;
    }

    public void UpdateFriendLeaderPanel(Data_DemoFriendCard demoCard, Data_friendCardUid cardInfo)
    {
        player_card card = cardInfo != null ? cardInfo.friend_card : null;
        // With no card from cardInfo, the card is rebuilt from the reference card with the demo's
        // level and enhance count.
        if (card == null)
        {
            ref_card refCard = InitGameManager.Ins.data_ref_card_list.SingleOrDefault(r => r.card_id == demoCard.card_id);
            card = refCard != null ? CardDataManager.Ins.ConvertRefCardToPlCard(refCard) : null;
            if (card != null)
            {
                card.card_level = demoCard.card_level;
                card.enhance_cnt = demoCard.enhance_count;
            }
        }
        // An empty name and level 0 leave both labels blank.
        SetLeader(0, string.Empty, 0, card);
        selectedFriendType = FRIEND_TYPE.DEMO_CARD;
    }

    private void SetLeader(int friendUid, string nickName, int level, player_card card)
    {
        selectedFriendUid = friendUid;
        selectedFriendCard = card;
        friendNameLabel.text = nickName;
        // A level of 0 or below shows an empty label, not "0".
        friendLevelLabel.text = level > 0 ? level.ToString() : string.Empty;
    }

    /// <summary>
    /// Shows the chosen helper's leader card in the helper slot.
    /// </summary>
    public void SetFriendCardToSlot()
    {
        // This shows the current selection, so it must follow an UpdateFriendLeaderPanel call;
        // otherwise the earlier or null card is shown.
        goFriendSlotCard.GetComponent<CardMiniInfoCtr>().UpdateCardInfo(selectedFriendCard);
    }
}
