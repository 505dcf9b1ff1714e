using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JsonFx.Json;
using Model;

/// <summary>
/// Server data of the raid lobby: the personal rewards by raid point, the player's ranking and the
/// season. InitRaidLobbyDataManager starts both loads; callers poll isLoadRewardData and
/// isLoadRankingData to know the lists are ready.
/// </summary>
public class RaidLobbyDataManager : MonoBehaviour
{
    private static RaidLobbyDataManager instance;

    public static RaidLobbyDataManager Ins
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RaidLobbyDataManager>();

                if (instance == null)
                {
                    var instanceObj = new GameObject("RaidLobbyDataManager");
                    instance = instanceObj.AddComponent<RaidLobbyDataManager>();
                }
            }

            return instance;
        }
    }

    void OnApplicationQuit()
    {
        instance = null;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public RaidLobbyManager raidLobbyManager { get; set; }

    public List<Data_RaidRewardPersonal> raidRewardPersonalInfo { get; set; }  // 개인 보상 (레이드 포인트별)
    public int playerRanking { get; set; }              // 플레이어 랭킹 (0: 순위권 외)
    public int totalRankingJoinPlayerCnt { get; set; }  // 랭킹에 참여한 플레이어 수

    public bool isLoadRewardData { get; set; }
    public bool isLoadRankingData { get; set; }

    /// <summary>
    /// Clears the flags and loads the personal rewards and the player's ranking again.
    /// </summary>
    public void InitRaidLobbyDataManager()
    {
        isLoadRewardData = false;
        isLoadRankingData = false;

        if (raidRewardPersonalInfo == null)
        {
            raidRewardPersonalInfo = new List<Data_RaidRewardPersonal>();
        }

        StartCoroutine(LoadRaidRewardPersonal());
        StartCoroutine(LoadPlayerRaidRanking());
    }

    /// <summary>
    /// The personal rewards: one row each with the raid point that earns it, the item and count.
    /// </summary>
    private IEnumerator LoadRaidRewardPersonal()
    {
        DateTime sendTime = DateTime.UtcNow;
        string encrypt_time = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Raid/getRaidRewardPersonal.aspx";

        WWWForm form = new WWWForm();
        form.AddField("ti", encrypt_time);
        form.AddField("pu", encrypt_player_uid);

        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(send_url);
            Debug.Log(www.error);
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        List<Data_RaidRewardPersonal> rewardList = new List<Data_RaidRewardPersonal>();
        foreach (IDictionary data in (IList)reader["RaidRewardPersonal"])
        {
            Data_RaidRewardPersonal rrp = new Data_RaidRewardPersonal();
            rrp.rewardRaidPoint = Convert.ToInt32(data["reward_raid_point"].ToString());
            rrp.rewardId = (State.ITEM_CODE)Convert.ToInt32(data["reward_id"].ToString());
            rrp.rewardCount = Convert.ToInt32(data["reward_count"].ToString());
            rewardList.Add(rrp);
        }

        raidRewardPersonalInfo = rewardList;
        isLoadRewardData = true;
    }

    /// <summary>
    /// The player's rank in this season's raid ranking and how many players take part.
    /// </summary>
    private IEnumerator LoadPlayerRaidRanking()
    {
        DateTime sendTime = DateTime.UtcNow;
        string encrypt_time = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Raid/getRaidPlayerRanking.aspx";

        WWWForm form = new WWWForm();
        form.AddField("ti", encrypt_time);
        form.AddField("pu", encrypt_player_uid);

        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(send_url);
            Debug.Log(www.error);
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        playerRanking = Convert.ToInt32(reader["player_ranking"].ToString());
        totalRankingJoinPlayerCnt = Convert.ToInt32(reader["total_join_player_cnt"].ToString());

        isLoadRankingData = true;
    }

    /// <summary>
    /// Enters the player in the running raid season. rt 1 or 2: the season runs and the lobby's
    /// map and boss list buttons open; 0: no raid is open; 3: the season has ended.
    /// </summary>
    public IEnumerator SetPlayerRaidSeason()
    {
        DateTime sendTime = DateTime.UtcNow;
        string encrypt_time = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Raid/setPlayerRaidSeason.aspx";

        WWWForm form = new WWWForm();
        form.AddField("ti", encrypt_time);
        form.AddField("pu", encrypt_player_uid);

        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(send_url);
            Debug.Log(www.error);
            SceneManager.Ins.FailToLoadData();
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        int rt = Convert.ToInt32(reader["rt"].ToString());
        if (rt == 1 || rt == 2)
        {
            BattleDataManager.Ins.isRaidOpen = true;
            if (raidLobbyManager != null && raidLobbyManager.goRaidLobbyMain != null)
            {
                RaidLobbyMainPageCtr mainPage = raidLobbyManager.goRaidLobbyMain.GetComponent<RaidLobbyMainPageCtr>();
                if (mainPage != null)
                {
                    mainPage.ActiveEnterRaidMapButton();
                }
            }
        }
        else
        {
            BattleDataManager.Ins.isRaidOpen = false;
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RAID_BOSS_BATTLE_START_FAIL, null);
        }
    }

    /// <summary>
    /// Called when the player takes aGetRp raid points from the station: when they reach one or
    /// more personal rewards not reached before, tells the player those rewards went to the station.
    /// </summary>
    public void NoticeGetRewardByGetRp(int aGetRp)
    {
        if (aGetRp <= 0)
        {
            return;
        }

        // The points held before this gain; the station adds aGetRp after this call.
        StartCoroutine(CoNoticeGetRewardByGetRp(UserDataManager.Ins.userData.raidPoint, aGetRp));
    }

    private IEnumerator CoNoticeGetRewardByGetRp(int aCurrentRp, int aGetRp)
    {
        if (!isLoadRewardData)
        {
            yield return StartCoroutine(LoadRaidRewardPersonal());
        }

        if (raidRewardPersonalInfo == null)
        {
            yield break;
        }

        bool isRewardReached = raidRewardPersonalInfo.Any(reward => aCurrentRp < reward.rewardRaidPoint && reward.rewardRaidPoint <= aCurrentRp + aGetRp);
        if (isRewardReached)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_RP_REWARD, null);
        }
    }
}
