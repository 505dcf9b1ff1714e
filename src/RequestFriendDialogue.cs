/*
 * Shows a friend-request dialog for the recommended player stored in BattleDataManager, filling in
 * the mini card, nickname, level and last-connection text. The owner must call Init with a
 * callback, and Start waits for it before filling the widgets and raising the panel alpha. Confirm
 * sends the request through FriendDataManager and hands the callback on, while Reject calls the
 * callback directly.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Model;

public class RequestFriendDialogue : MonoBehaviour
{
    bool isInit = false;
    UIPanel panel;

    Model.player_card friendCard { get; set; }
    Model.Data_RecommendfriendListForReadyToBattle recoFriendInfo { get; set; }

    Transform _tran;

    GameObject goIdentificationCard;

    UILabel nameLabel;
    UILabel levelLabel;
    UILabel connectTimeLabel;

    GameObject confirmButton;
    GameObject rejectButton;

    /// <summary>
    /// Reject invokes this callback, so Init must have been called before either button is used.
    /// </summary>
    System.Action OnClickButton;

    void Awake()
    {
        _tran = transform;

        panel = GetComponent<UIPanel>();
        goIdentificationCard = _tran.FindChild("IdentificationCard").FindChild("pf_CardMini").gameObject;
        nameLabel = _tran.FindChild("RankAndNickName").FindChild("NickNameLabel").GetComponent<UILabel>();
        levelLabel = _tran.FindChild("RankAndNickName").FindChild("RankLabel").FindChild("Count").GetComponent<UILabel>();
        connectTimeLabel = _tran.FindChild("LastAcceptTime").FindChild("TimeLabel").GetComponent<UILabel>();
        confirmButton = _tran.FindChild("Button").FindChild("Confirm").gameObject;
        rejectButton = _tran.FindChild("Button").FindChild("Reject").gameObject;

        UIEventListener.Get(confirmButton).onClick = Confirm;
        UIEventListener.Get(rejectButton).onClick = Reject;

        friendCard = BattleDataManager.Ins.friendCard;
        recoFriendInfo = BattleDataManager.Ins.recoFriendInfo;
    }

    /// <summary>
    /// The widgets stay unfilled until Init sets isInit. The panel alpha is raised only at the end
    /// of SetFrinedInfo.
    /// </summary>
    IEnumerator Start()
    {
        while (!isInit) yield return null;

        SetFrinedInfo();

        yield return null;
    }

    public void Init(System.Action aOnClickButton)
    {
        OnClickButton = aOnClickButton;
        isInit = true;
    }

    void SetFrinedInfo()
    {
        goIdentificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(friendCard);
        nameLabel.text = recoFriendInfo.nick_name;
        levelLabel.text = recoFriendInfo.player_level.ToString();

        // The difference is negative for a past connection, so Abs turns it into hours elapsed.
        // For example, 5.9 hours truncates to 5 and gets the 1-23 hour text, 48 hours gets the
        // two-day text, and anything beyond 30 days gets the over-a-month text.
        int connectHour = Mathf.Abs((int)(recoFriendInfo.connect_date_time - DateTime.Now).TotalHours);

        if (connectHour < 1)
        {
            connectTimeLabel.text = "(한시간 이내 접속)";
        }
        else if (connectHour >= 1 && connectHour < 24)
        {
            connectTimeLabel.text = "(" + Mathf.Abs((recoFriendInfo.connect_date_time - DateTime.Now).Hours).ToString() + " 시간전 접속)";
        }
        else if (connectHour >= 24)
        {
            int day = Mathf.Abs((recoFriendInfo.connect_date_time - DateTime.Now).Days);
            if (day <= 30)
            {
                connectTimeLabel.text = "(" + day.ToString() + " 일전 접속)";
            }
            else
            {
                connectTimeLabel.text = "(1개월 이상 미접속)";
            }
        }

        panel.alpha = 1f;
    }

    void Confirm(GameObject go)
    {
        // Disabling the collider stops further clicks from sending a second request.
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(FriendDataManager.Ins.CoRequestFriend(BattleDataManager.Ins.recoFriendInfo.friend_uid, go.transform.parent.parent.gameObject, OnClickButton));

        // The messenger mission reward is granted as soon as the request coroutine has been
        // started.
        MessengerDataManager.Ins.GiveMessengerMissionClearReward(2);
    }

    void Reject(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
        OnClickButton.Invoke();
    }
}
