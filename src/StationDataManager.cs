/*
 * Keeps two server-backed lists of the player's pending rewards: station rewards and station
 * points. Each coroutine posts the encrypted player uid and an encrypted UTC timestamp, plus the
 * target uid or type for claim calls. It then Base64-decodes the reply, parses it as JSON,
 * rebuilds the affected list sorted newest first, and updates the matching count. The claim
 * coroutines also read a return code. Code 1 tells stationRewardCtr to refresh, and -1 shows the
 * server's message in a popup. The Get calls must run before the single-item claims, because those
 * clear the lists without creating them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using JsonFx.Json;
using System.Data;
using Model;


/// <summary>
/// Meant to be used through Ins, which finds or creates one persistent instance. All coroutines
/// here need a running MonoBehaviour to be started on.
/// </summary>
public class StationDataManager : MonoBehaviour
{
    /// <summary>
    /// Cached by Ins and reset in OnApplicationQuit.
    /// </summary>
    private static StationDataManager instance = null;
    /// <summary>
    /// Null until GetStationReward runs. Every successful parse swaps in a new sorted list, so a
    /// reference to this list taken earlier stops seeing updates.
    /// </summary>
    public List<player_station_reward> playerStationRewardList;
    /// <summary>
    /// Same lifecycle as the reward list. GetStationPoint creates it, SetStationPoint clears it
    /// with no null check, and it is likewise replaced on each sort.
    /// </summary>
    public List<player_station_point> playerStationPointList;
    /// <summary>
    /// On success, SetAllStation enables this object's BoxCollider, so it must be assigned and
    /// carry that component.
    /// </summary>
    public GameObject buttonAllGet;
    /// <summary>
    /// Set from the reward list length after each successful parse. A network failure does not
    /// change it.
    /// </summary>
    public int stationRewardCount;
    public int stationPointCount;
    public bool isCheckStation;
    public bool isGettingReward;
    public bool isDoneGetReward;
    private int station_uid;
    private int pointStation_uid;



    /// <summary>
    /// Returns the cached instance, otherwise one found in the loaded scenes, otherwise a new one
    /// on a fresh GameObject.
    /// </summary>
    public static StationDataManager Ins
    {
        get
        {
            if (instance == null)
            {
                // Covers an instance placed in a scene that Ins has not cached yet.
                instance = FindObjectOfType(typeof(StationDataManager)) as StationDataManager;
            }

            if (instance == null)
            {
                // Only reached when no instance exists; Awake on the new component then marks it
                // persistent.
                GameObject obj = new GameObject("_StationDataManager");
                instance = obj.AddComponent(typeof(StationDataManager)) as StationDataManager;
            }

            return instance;
        }
    }

    /// <summary>
    /// Never assigned in this class. The success branches of SetStationReward and SetStationPoint
    /// dereference it, so it must be set from outside before a claim succeeds.
    /// </summary>
    public StationRewardCtr stationRewardCtr
    {
        get;
        set;
    }

    void Awake()
    {
        // Keeps the lists and counts alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationQuit()
    {
        // Dropping the cache at quit makes a later Ins call search or create again instead of
        // returning the old reference.
        instance = null;
    }

    //역참 보상 서버에서 받기 
    public IEnumerator GetStationReward()
    {
        // Creates the list on first use or empties it, then refills it from the server. If the
        // request fails, the list is left empty, but stationRewardCount keeps its old value.
        if (playerStationRewardList == null)
        {
            playerStationRewardList = new List<player_station_reward>();
        }
        else
        {
            playerStationRewardList.Clear();
        }

        // One sendTime feeds both values: the encrypted timestamp, and the second argument used
        // when encrypting the uid.
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());

        //플레이어 번호 암호화 
        int player_uid = UserDataManager.Ins.player_uid;
        string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Station/getStationReward.aspx";
        WWWForm form = new WWWForm();
        form.AddField("pi", encrypt_player_uid);
        // The field names "pi" and "ti" are specific to this page; each page here uses its own
        // name for the timestamp field.
        form.AddField("ti", encryptTime);

        WWW www = new WWW(send_url, form);
        // Suspends the coroutine until the POST completes.
        yield return www;

        // On a transport error the coroutine logs the URL and error and ends, without parsing
        // anything.
        if (www.error != null)
        {
            Debug.Log(send_url);
            Debug.Log(www.error);
            yield break;
        }

        // The reply body is Base64 text; once decoded, it is a JSON object whose "data1" holds one
        // row per reward.
        string serializeString = Common.Base64Decode(www.text);

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        var data1 = (IList)reader["data1"];

        foreach (IDictionary data in data1)
        {
            //구조체 생성해서 초기화
            player_station_reward ps = new player_station_reward();
            // Each value is read as text and converted. ToDateTime uses the current culture, so
            // get_time must be in a format that culture can parse.
            ps.station_uid = System.Convert.ToInt32(data["station_uid"].ToString());
            ps.station_type = data["station_type"].ToString();
            ps.reward_id = System.Convert.ToInt32(data["reward_id"].ToString());
            ps.reward_amount = System.Convert.ToInt32(data["reward_amount"].ToString());
            ps.get_time = System.Convert.ToDateTime(data["get_time"].ToString());
            ps.reward_complete = System.Convert.ToInt32(data["reward_complete"].ToString());
            ps.expiration_day = System.Convert.ToInt32(data["expiration_day"].ToString());

            playerStationRewardList.Add(ps);
        }

        //DateTime 역순 정렬 -> List로 반환해주기 
        playerStationRewardList = playerStationRewardList.OrderByDescending(r => r.get_time).
            ToList();

        // The count is taken after the preceding sort, which orders rows by get_time newest first,
        // for example 10:00, 12:00, 11:00 becomes 12:00, 11:00, 10:00.
        stationRewardCount = playerStationRewardList.Count();
        
    }


    //역참 보상 찾아가기
    public IEnumerator SetStationReward(int stationUID)
    {
        // Claims one station reward. The server answers with the refreshed reward list in "data1"
        // and a return code in "data2".
        station_uid = stationUID;
        // Waits one frame before building the request.
        yield return null;
     

        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());

        //플레이어 번호 암호화 
        int player_uid = UserDataManager.Ins.player_uid;
        string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);

        //찾아갈 역참 번호 암호화 
        string encrypt_station_uid = Common.EncryptString_AES(station_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Station/setStationRewardForResult.aspx";
        WWWForm form = new WWWForm();
        form.AddField("pi", encrypt_player_uid);
        form.AddField("suid", encrypt_station_uid);
        // This page expects the timestamp under "ve".
        form.AddField("ve", encryptTime);

        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(send_url);
            Debug.Log(www.error);
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        //역참 리스트 출력 + 리워드 테이블 출력 
        var data1 = (IList)reader["data1"];
        // Throws if GetStationReward has never created the list. The old rows are replaced only
        // after the reply has been parsed.
        playerStationRewardList.Clear();
        foreach (IDictionary data in data1)
        {
            //구조체 생성해서 초기화
            player_station_reward ps = new player_station_reward();
            ps.station_uid = System.Convert.ToInt32(data["station_uid"].ToString());
            ps.station_type = data["station_type"].ToString();
            ps.reward_id = System.Convert.ToInt32(data["reward_id"].ToString());
            ps.reward_amount = System.Convert.ToInt32(data["reward_amount"].ToString());
            ps.get_time = System.Convert.ToDateTime(data["get_time"].ToString());
            ps.reward_complete = System.Convert.ToInt32(data["reward_complete"].ToString());
            ps.expiration_day = System.Convert.ToInt32(data["expiration_day"].ToString());

            playerStationRewardList.Add(ps);
        }

        //DateTime 역순 정렬 -> List로 반환해주기 
        playerStationRewardList = playerStationRewardList.OrderByDescending(r => r.get_time).
            ToList();
        
        // The list is rebuilt before the return code is read, so it is refreshed even when the
        // code reports failure.
        stationRewardCount = playerStationRewardList.Count();

        //리턴받을 구조채 선언
        Return_status ep = new Model.Return_status();

        // 리턴코드 받아오기
        var data2 = (IList)reader["data2"];
        // If there are several rows, only the last one's values remain. If there are none, ep
        // keeps the values it was constructed with.
        foreach (IDictionary data in data2)
        {
            ep.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
            ep.rt_desc = data["rt_desc"].ToString();
        }

        // 0 and any unlisted code do nothing further; 1 and -1 are the only codes with side
        // effects.
        switch (ep.rt_type)
        {
            //잘못된 접근
            case 0:
                break;

            //성공
            case 1:
                // This goes through Ins rather than this instance, and throws if stationRewardCtr
                // was never assigned.
                Ins.stationRewardCtr.UpdateItemTableForReward();
                break;

            //실패
            case -1:
                // Shows the server's rt_desc text as the popup message.
                PopUpManager.Instance.displayerPopup_ReadyToTouch(ep.rt_desc, null);
                break;

            default:
                break;

        }

    }


    //아이템 온도계만 서버에서 받기
    public IEnumerator GetStationPoint()
    {
        // Zeroed before the request, so an early exit on a network error leaves the count matching
        // the emptied list.
        stationPointCount = 0;
        
        if (playerStationPointList == null)
        {
            playerStationPointList = new List<player_station_point>();
        }
        else
        {
            playerStationPointList.Clear();
        }

        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());

        //플레이어 번호 암호화 
        int player_uid = UserDataManager.Ins.player_uid;
        string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Station/getStationPoint.aspx";
        WWWForm form = new WWWForm();
        form.AddField("pi", encrypt_player_uid);
        form.AddField("et", encryptTime);

        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(send_url);
            Debug.Log(www.error);
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        var data1 = (IList)reader["data1"];

        foreach (IDictionary data in data1)
        {
            //구조체 생성해서 초기화
            player_station_point ps = new player_station_point();
            ps.station_uid = System.Convert.ToInt32(data["station_uid"].ToString());
            ps.station_type = data["station_type"].ToString();
            ps.reward_id = System.Convert.ToInt32(data["reward_id"].ToString());
            ps.reward_amount = System.Convert.ToInt32(data["reward_amount"].ToString());
            ps.get_time = System.Convert.ToDateTime(data["get_time"].ToString());
            // Point rows carry a whoIs field that reward rows lack; otherwise they are parsed like
            // rewards.
            ps.whoIs = data["whoIs"].ToString();
            ps.reward_complete = System.Convert.ToInt32(data["reward_complete"].ToString());
            ps.expiration_day = System.Convert.ToInt32(data["expiration_day"].ToString());

            playerStationPointList.Add(ps);
        }

        //DateTime 역순 정렬 -> List로 반환해주기 
        playerStationPointList = playerStationPointList.OrderByDescending(r => r.get_time).
            ToList();

        stationPointCount = playerStationPointList.Count();

    }


    //아이템 온도계 찾아가기
    public IEnumerator SetStationPoint(int stationUID)
    {
        // Claims one point entry. It mirrors SetStationReward but posts to the point page and
        // rebuilds the point list.
        pointStation_uid = stationUID;

        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());

        //플레이어 번호 암호화 
        int player_uid = UserDataManager.Ins.player_uid;
        string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);

        //찾아갈 온도계 번호 암호화 
        string encrypt_station_uid = Common.EncryptString_AES(pointStation_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Station/setStationPointForResult.aspx";
        WWWForm form = new WWWForm();
        form.AddField("pi", encrypt_player_uid);
        form.AddField("suid", encrypt_station_uid);
        // This page expects the timestamp under "xx".
        form.AddField("xx", encryptTime);

        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(send_url);
            Debug.Log(www.error);
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        //온도계 리스트 출력 + 리워드 테이블 출력 
        var data1 = (IList)reader["data1"];

        // Needs GetStationPoint to have created the list first.
        playerStationPointList.Clear();
        foreach (IDictionary data in data1)
        {
            //구조체 생성해서 초기화
            player_station_point ps = new player_station_point();
            ps.station_uid = System.Convert.ToInt32(data["station_uid"].ToString());
            ps.station_type = data["station_type"].ToString();
            ps.reward_id = System.Convert.ToInt32(data["reward_id"].ToString());
            ps.reward_amount = System.Convert.ToInt32(data["reward_amount"].ToString());
            ps.get_time = System.Convert.ToDateTime(data["get_time"].ToString());
            ps.whoIs = data["whoIs"].ToString();
            ps.reward_complete = System.Convert.ToInt32(data["reward_complete"].ToString());
            ps.expiration_day = System.Convert.ToInt32(data["expiration_day"].ToString());

            playerStationPointList.Add(ps);
        }

        //DateTime 역순 정렬 -> List로 반환해주기 
        playerStationPointList = playerStationPointList.OrderByDescending(r => r.get_time).
            ToList();

        // Reads the List Count property directly; the other methods use LINQ Count(), which gives
        // the same number.
        stationPointCount = playerStationPointList.Count;

        //리턴받을 구조채 선언
        Return_status ep = new Model.Return_status();

        // 리턴코드 받아오기
        var data2 = (IList)reader["data2"];
        foreach (IDictionary data in data2)
        {
            ep.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
            ep.rt_desc = data["rt_desc"].ToString();
        }

        switch (ep.rt_type)
        {
            //잘못된 접근
            case 0:
                break;

            //성공
            case 1:
                // A successful point claim triggers the same controller refresh as a reward claim.
                Ins.stationRewardCtr.UpdateItemTableForReward();
                break;

            //실패
            case -1:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(ep.rt_desc, null);
                break;

            default:
                break;

        }

    }

    /// <summary>
    /// Claims every entry of one STATION_TYPE at once. The enum's integer value is encrypted and
    /// sent, and both lists are rebuilt from the reply only on success.
    /// </summary>
    public IEnumerator SetAllStation(STATION_TYPE stationType)
    {
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());

        //플레이어 번호 암호화 
        int player_uid = UserDataManager.Ins.player_uid;
        string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);

        //역참인지 온도계인지 여부 확인 
        string encrypt_stationType = Common.EncryptString_AES(((int)stationType).ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Station/setAllStationForResult.aspx";
        WWWForm form = new WWWForm();
        form.AddField("pi", encrypt_player_uid);
        // The type goes under "st" and the timestamp under "cr".
        form.AddField("st", encrypt_stationType);
        form.AddField("cr", encryptTime);

        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(send_url);
            Debug.Log(www.error);
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        //리턴받을 구조채 선언
        Return_status ep = new Model.Return_status();

        // 리턴코드 받아오기
        var data1 = (IList)reader["data1"];
        // Unlike the single claims, this reply puts the return code in "data1". The lists arrive
        // under "Reward" and "Point", and those keys are read only on success.
        foreach (IDictionary data in data1)
        {
            ep.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
            ep.rt_desc = data["rt_desc"].ToString();
        }

        switch (ep.rt_type)
        {
            //잘못된 접근
            case 0:
                break;

            //성공
            case 1:
                /* ---------- 역참 리워드 Update ----------*/
                var dataReward = (IList)reader["Reward"];
                // Both lists must already exist. Rewards are refilled from "Reward" before points
                // are refilled from "Point".
                playerStationRewardList.Clear();
                foreach (IDictionary data in dataReward)
                {
                    //구조체 생성해서 초기화
                    player_station_reward ps = new player_station_reward();
                    ps.station_uid = System.Convert.ToInt32(data["station_uid"].ToString());
                    ps.station_type = data["station_type"].ToString();
                    ps.reward_id = System.Convert.ToInt32(data["reward_id"].ToString());
                    ps.reward_amount = System.Convert.ToInt32(data["reward_amount"].ToString());
                    ps.get_time = System.Convert.ToDateTime(data["get_time"].ToString());
                    ps.reward_complete = System.Convert.ToInt32(data["reward_complete"].ToString());
                    ps.expiration_day = System.Convert.ToInt32(data["expiration_day"].ToString());

                    playerStationRewardList.Add(ps);
                }

                /* ---------- 온도계 리워드 Update ----------*/
                var dataPoint = (IList)reader["Point"];

                // Point rows are read with the same field set as GetStationPoint, including whoIs.
                playerStationPointList.Clear();
                foreach (IDictionary data in dataPoint)
                {
                    //구조체 생성해서 초기화
                    player_station_point ps = new player_station_point();
                    ps.station_uid = System.Convert.ToInt32(data["station_uid"].ToString());
                    ps.station_type = data["station_type"].ToString();
                    ps.reward_id = System.Convert.ToInt32(data["reward_id"].ToString());
                    ps.reward_amount = System.Convert.ToInt32(data["reward_amount"].ToString());
                    ps.get_time = System.Convert.ToDateTime(data["get_time"].ToString());
                    ps.whoIs = data["whoIs"].ToString();
                    ps.reward_complete = System.Convert.ToInt32(data["reward_complete"].ToString());
                    ps.expiration_day = System.Convert.ToInt32(data["expiration_day"].ToString());

                    playerStationPointList.Add(ps);
                }

                /* ---------- List로 만들기 ----------*/
                playerStationRewardList = playerStationRewardList.OrderByDescending(r => r.get_time).
                                      ToList();
                // Both lists are sorted newest first and their counts refreshed only after both
                // have been refilled.
                stationRewardCount = playerStationRewardList.Count();
                playerStationPointList = playerStationPointList.OrderByDescending(r => r.get_time).
                                      ToList();
                stationPointCount = playerStationPointList.Count;

                //버튼 다시 풀어주기 
                isGettingReward = false;
                // Only this success branch sets isGettingReward back to false and re-enables the
                // button collider. Codes 0 and -1 and network errors leave both as they were.
                buttonAllGet.GetComponent<BoxCollider>().enabled = true;

                /* ---------- 팡파르 지우기 ----------*/
                if(SceneManager.Ins.topPanel.transform.FindChild("PF_StationAllGet(Clone)") != null)
                {
                    // Instantiated prefabs carry Unity's "(Clone)" suffix in their name. If a
                    // child with that name exists under the top panel, the first match is removed.
                    NGUITools.Destroy(SceneManager.Ins.topPanel.transform.FindChild("PF_StationAllGet(Clone)").gameObject);
                }
                
                break;

            //실패
            case -1:
                // Failure shows the server message and leaves the lists, counts, button and flag
                // untouched.
                PopUpManager.Instance.displayerPopup_ReadyToTouch(ep.rt_desc, null);
                break;

            default:
                break;

        }

    }

    /// <summary>
    /// Refreshes both lists in order, reward first and then points. Each step finishes before the
    /// next begins.
    /// </summary>
    public IEnumerator CheckStation()
    {
        // Yielding the started coroutine suspends CheckStation until GetStationReward ends,
        // including on an early network-error exit.
        yield return StartCoroutine(GetStationReward());
        yield return StartCoroutine(GetStationPoint());
    }


}
