/*
 * Talks to the messenger pages on the game server and keeps the player's messenger progress in
 * UserDataManager. Each request posts the player uid, a rank and the send time, all AES-encrypted.
 * The reply is Base64-decoded JSON whose rt value decides whether anything else happens. The three
 * reward calls refresh state by awaiting SetMessengerMission, which rebuilds the progress list and
 * recomputes the counters and all-clear flag. A network error ends a coroutine without changing
 * any state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using JsonFx.Json;

public class MessengerDataManager : MonoBehaviour
{
    private static MessengerDataManager _instance;

    /// <summary>
    /// Returns the first instance found in the scene, or creates a new GameObject carrying one, and
    /// caches it for later calls.
    /// </summary>
    public static MessengerDataManager Ins
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MessengerDataManager>();
                if (_instance == null)
                {
                    GameObject container = new GameObject("MessengerDataManager");
                    _instance = container.AddComponent<MessengerDataManager>();
                }
            }
            return _instance;
        }
    }
    public int reaminRankupRewardCount { get; set; }
    public int finalRewardCnt { get; set; }
    public GameObject goNoticeIcon { get; set; }
    public bool isAllMissionClear { get; set; }
    
    // 랭크업 보상 받기
    public IEnumerator GiveMessengerRankUpReward(int rank)
    {
        // 암호화 파라미터 셋팅
        DateTime sendTime = DateTime.UtcNow;
        // The send time is encrypted without the extra argument and sent as ti, while the uid and
        // rank below are encrypted with that same sendTime.
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        // The rank is whatever the caller passes, not necessarily the player's level.
        string encrypt_rank = Common.EncryptString_AES(rank.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/MessengerNeo/giveMessengerRankUpRewardNeo.aspx";

        WWWForm form = new WWWForm();
        form.AddField("pl", encrypt_player_uid);
        form.AddField("ra", encrypt_rank);
        form.AddField("ti", encryptTime);

        WWW www = new WWW(send_url, form);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }


        // 데이터 받기
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        int rt = Convert.ToInt32(reader["rt"].ToString());

        // Any nonzero rt counts as success here, whereas the other two reward calls require
        // exactly 1. CheckStation runs alongside without being awaited, while the mission reload
        // is awaited before this coroutine finishes.
        if(rt != 0)
        {
            // 스테이션 및 미션을 재 셋팅
            StartCoroutine(StationDataManager.Ins.CheckStation());
            yield return StartCoroutine(SetMessengerMission());
        }
    }

    // 메신저 미션 세팅
    public IEnumerator SetMessengerMission()
    {
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        // Unlike the reward calls, the rank sent here is always the player's current level.
        string encrypt_rank = Common.EncryptString_AES(UserDataManager.Ins.userData.player_level.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/MessengerNeo/setMessengerMissionNeo.aspx";
        WWWForm form = new WWWForm();
        form.AddField("pl", encrypt_player_uid);
        form.AddField("ra", encrypt_rank);
        form.AddField("ti", encryptTime);

        WWW www = new WWW(send_url, form);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }


        // 데이터 받기
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        System.Collections.IList RT = (System.Collections.IList)reader["RT"];
        int rt = Convert.ToInt32(((System.Collections.IDictionary)RT[0])["rt"].ToString());

        // The list is replaced with a fresh one before parsing, so entries from earlier loads
        // never remain. If a field is missing, the parse throws and the list holds only the
        // entries read so far.
        UserDataManager.Ins.playerMessenger = new List<Model.player_messenger>();
        System.Collections.IList PlayerMessengerData = (System.Collections.IList)reader["PlayerMessengerData"];

        foreach (System.Collections.IDictionary data in PlayerMessengerData)
        {
            Model.player_messenger pm = new Model.player_messenger();
            pm.player_uid = Convert.ToInt32(data["player_uid"].ToString());
            pm.messenger_id = Convert.ToInt32(data["messenger_id"].ToString());
            pm.get_before_reward = Convert.ToInt32(data["get_before_reward"].ToString());
            pm.get_after_reward = Convert.ToInt32(data["get_after_reward"].ToString());

            UserDataManager.Ins.playerMessenger.Add(pm);
        }

        // Both counters count only messenger ids up to the player level. For example, at level 5
        // an entry with id 3 and get_before_reward 0 is counted, while id 7 with the same value is
        // not.
        reaminRankupRewardCount = UserDataManager.Ins.playerMessenger.Count(x => x.get_before_reward == 0 && x.messenger_id <= UserDataManager.Ins.userData.player_level);
        finalRewardCnt = UserDataManager.Ins.playerMessenger.Count(x => x.get_after_reward == 1 && x.messenger_id <= UserDataManager.Ins.userData.player_level);

        // The all-clear check needs exactly 15 entries, with none whose get_after_reward differs
        // from 2 and none whose get_before_reward is 0. A single entry with get_before_reward 0
        // leaves the flag unset. This method only ever sets the flag to true.
        if(UserDataManager.Ins.playerMessenger.Count == 15)
        {
            if(!UserDataManager.Ins.playerMessenger.Exists(x => x.get_after_reward != 2 || x.get_before_reward == 0))
            {
                isAllMissionClear = true;
                UserDataManager.Ins.isAllMissionClear = true;
            }
        }


    }

    // 메신저 미션 클리어하면 보상 주기
    public void GiveMessengerMissionClearReward(int rank)
    {
        StartCoroutine(CoGiveMessengerMissionClearReward(rank));
    }

    public IEnumerator CoGiveMessengerMissionClearReward(int rank)
    {
        // Once the player is marked all clear, no request is sent at all.
        if (UserDataManager.Ins.isAllMissionClear) yield break;

        // 암호화 파라미터 셋팅
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        string encrypt_rank = Common.EncryptString_AES(rank.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/MessengerNeo/giveMessengerMissionClearRewardNeo.aspx";

        WWWForm form = new WWWForm();
        form.AddField("pl", encrypt_player_uid);
        form.AddField("ra", encrypt_rank);
        form.AddField("ti", encryptTime);

        WWW www = new WWW(send_url, form);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }

        // 데이터 받기
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        int rt = Convert.ToInt32(reader["rt"].ToString());

        if (rt == 1)
        {
            // Here the mission reload finishes before CheckStation starts, which is the reverse of
            // the rank-up order.
            yield return StartCoroutine(SetMessengerMission());
            StartCoroutine(StationDataManager.Ins.CheckStation());
        }
     
    }

    // 최종보상 받기
    public IEnumerator GetMessengerFinalReward(int rank)
    {
        // 암호화 파라미터 셋팅
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        string encrypt_rank = Common.EncryptString_AES(rank.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/MessengerNeo/giveMessengerMissionFinalRewardNeo.aspx";

        WWWForm form = new WWWForm();
        form.AddField("pl", encrypt_player_uid);
        form.AddField("ra", encrypt_rank);
        form.AddField("ti", encryptTime);

        WWW www = new WWW(send_url, form);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }

        // 데이터 받기
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        int rt = Convert.ToInt32(reader["rt"].ToString());
        print("최종보상 수령 rt 값 = " + rt);

        if(rt == 1)
        {
            yield return StartCoroutine(SetMessengerMission());
            // Needs the top info panel to exist under this exact clone name. GameObject.Find
            // returns null otherwise, and the GetComponent call then throws.
            GameObject.Find("PF_TopInfoMainScene(Clone)").GetComponent<TopInfoMainSceneCtr>().UpdateTopInfo();
            // Flags the station data for checking instead of starting CheckStation directly, as
            // the other reward calls do.
            StationDataManager.Ins.isCheckStation = true;
        }
    }


}
