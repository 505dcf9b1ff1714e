/*
 * Keeps the client-side raid state as a scene singleton: the raid level, boss lists, area progress
 * and the card built for the current main boss. Each Get coroutine posts AES-encrypted time and
 * player uid fields to a server page and waits for the reply. It then Base64-decodes the reply,
 * parses the JSON, fills one or two lists and sets its matching isGet flag so waiting code knows
 * the request ended. chechRaidBossBeforeBattle does the same round trip for one boss and stores
 * the yes/no answer in isBattleStartEnable. InitRaidMapDataManager must run before the Get
 * coroutines, because they clear or append to lists it creates. GetRaidBossData must finish before
 * MakeRaidBossCard reads mainRaidBossData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JsonFx.Json;
using Model;
public class RaidMapDataManager : MonoBehaviour {

    private static RaidMapDataManager instance;

    /// <summary>
    /// Returns the single instance, reusing one already in the scene or else creating a new
    /// GameObject with this component; only a newly created instance is initialized here, so one
    /// found in the scene keeps null lists until InitRaidMapDataManager is called on it.
    /// </summary>
    public static RaidMapDataManager Ins
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<RaidMapDataManager>();

                if (instance == null)
                {
                    var instanceObj = new GameObject("RaidMapDataManager");
                    instance = instanceObj.AddComponent<RaidMapDataManager>();
                    instance.InitRaidMapDataManager();                    
                }

            }

            return instance;
        }
    }
    
    public RaidMapManager raidMapManager { get; set; }
    /// <summary>
    /// One-based: MakeRaidBossCard reads mainRaidBossData[raidLevel - 1], so level 1 picks index 0
    /// and level 3 picks index 2.
    /// </summary>
    public int raidLevel {get; set;}  //레이드 단계
    public int planetId {get; set;}
    public int stageId { get; set; }

    public bool isRaidBossCreated { get; set; }     //레이드 보스가 만들어 졌는지      

    /// <summary>
    /// Filled by GetRaidBossData with only the bosses whose owner_player_uid equals the current
    /// player, kept in reply order.
    /// </summary>
    public List<Data_RaidBossData> mainRaidBossData{get; set;}   //메인 레이드 보스리스트
    public List<Data_active_raidboss_list> activeRaidBossData{ get; set; }
    /// <summary>
    /// Every boss from the same reply, the player's own included, so it always holds at least the
    /// entries of mainRaidBossData.
    /// </summary>
    public List<Data_RaidBossData> allRaidBossDataWithFriend {get; set;}   // 전체 레이드보스

    public List<Data_RaidAreaInfo> raidAreaInfo{get; set;}

    public ref_card raidMainBossCard {get;set;}

    public List<Data_PlayerRaidRecord> raidOverList { get; set; }
    public List<Data_RaidBossData> raidTimeOverList { get; set; }
    public List<Data_RaidBossTryCounter> raidBossTryCounter { get; set; }
    
    /// <summary>
    /// Each flag turns true when its coroutine ends, on a network error as well, so it signals
    /// completion rather than success.
    /// </summary>
    public bool isGetRaidBossData { get; set; }
    public bool isGetRiadAreaData { get; set; }
    public bool isGetActiveRaidBossData { get; set; }

    /// <summary>
    /// Written only by chechRaidBossBeforeBattle and not reset when a new check starts, so reading
    /// it mid-request gives the previous answer.
    /// </summary>
    public bool isBattleStartEnable { get; set; }

    public  void InitRaidMapDataManager()
    {
        isGetRaidBossData = false;
        isGetRiadAreaData = false;
        isGetActiveRaidBossData = false;
        planetId = 130100;
        raidLevel = 1;
        isRaidBossCreated = false;
        // The old list is emptied before being replaced, so any code still holding the old
        // reference sees it empty.
        if(mainRaidBossData != null)
        {
            mainRaidBossData.Clear();
        }
        raidAreaInfo = new List<Data_RaidAreaInfo>();
        allRaidBossDataWithFriend = new List<Data_RaidBossData>();
        mainRaidBossData = new List<Data_RaidBossData>();
        activeRaidBossData = new List<Data_active_raidboss_list>();
    }

    public IEnumerator GetRaidAreaInfo()
    {
        // Needs InitRaidMapDataManager to have run, since raidAreaInfo is null until then;
        // emptying it first means a failed request leaves it empty.
        raidAreaInfo.Clear();
        DateTime sendTime = DateTime.UtcNow;
        string encrypt_time = Common.EncryptString_AES(sendTime.ToString());
        // The uid is encrypted with the same sendTime used for the time field, so both form values
        // derive from one timestamp.
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Raid/getRaidAreaInfo.aspx";

        WWWForm form = new WWWForm();
        form.AddField("xa", encrypt_time);
        form.AddField("ja", encrypt_player_uid);

        WWW www = new WWW(send_url, form);

        yield return www;

        if(www.error != null)
        {
            // Setting the flag on failure lets waiting code continue with an empty list instead of
            // waiting forever.
            isGetRiadAreaData = true;
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);


        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        // A reply without this key throws here, which ends the coroutine before the ready flag is
        // set.
        IList raidAreaData = (IList)reader["RaidAreaInfo"];


        
        foreach (IDictionary data in raidAreaData)
        {            
            Data_RaidAreaInfo rai = new Data_RaidAreaInfo();
            // Values pass through ToString before Convert.ToInt32, so numbers sent as JSON strings
            // or as numbers both parse; a missing or non-numeric field throws and stops the loop.
            rai.playerUid = Convert.ToInt32(data["player_uid"].ToString());
            rai.raidLevel = Convert.ToInt32(data["raid_level"].ToString());
            rai.clearArea = Convert.ToInt32(data["clear_area"].ToString());
            raidAreaInfo.Add(rai);
        }
                
        isGetRiadAreaData = true;
    }

    /// <summary>
    /// Unlike the other fetches, this one does not empty activeRaidBossData first, so each call
    /// appends to whatever the list already holds.
    /// </summary>
    public IEnumerator GetActiveRaidBossInfo()
    {
        DateTime sendTime = DateTime.UtcNow;
        string encrypt_time = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Raid/getActiveRaidBossList.aspx";

        WWWForm form = new WWWForm();
        form.AddField("ay", encrypt_player_uid);
        form.AddField("mt", encrypt_time);

        WWW www = new WWW(send_url, form);

        yield return www;

        if (www.error != null)
        {
            isGetActiveRaidBossData = true;
            yield break;
        }

        // Base64 encoded JSON, as every other reply.
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));
        IList activeRaidBoss = (IList)reader["ActiveBossData"];

        foreach (IDictionary data in activeRaidBoss)
        {
            Data_active_raidboss_list arl = new Data_active_raidboss_list();
            arl.raid_boss_uid = Convert.ToInt32(data["raid_boss_uid"].ToString());
            arl.player_uid = Convert.ToInt32(data["player_uid"].ToString());
            // Player names are Base64 inside the already decoded reply, so they are decoded a
            // second time.
            arl.player_name = Common.Base64Decode(data["player_name"].ToString());
            arl.card_id = Convert.ToInt32(data["card_id"].ToString());
            arl.boss_rebirth = Convert.ToInt32(data["boss_rebirth"].ToString());
            arl.boss_hp = Convert.ToInt32(data["boss_hp"].ToString());
            arl.boss_level = Convert.ToInt32(data["boss_level"].ToString());
            // These flag fields stay raw ints here, whereas GetRaidBossData turns the same kind of
            // fields into bools.
            arl.is_main = Convert.ToInt32(data["is_main"].ToString());
            arl.is_discovered = Convert.ToInt32(data["is_discovered"].ToString());
            arl.is_wake = Convert.ToInt32(data["is_wake"].ToString());
            arl.wake_card_id = Convert.ToInt32(data["wake_card_id"].ToString());
            arl.wake_boss_hp = Convert.ToInt32(data["wake_boss_hp"].ToString());
            arl.wake_boss_maxhp = Convert.ToInt32(data["wake_boss_maxhp"].ToString());
            arl.try_counter = Convert.ToInt32(data["try_counter"].ToString());

            activeRaidBossData.Add(arl);
        }

        isGetActiveRaidBossData = true;
    }
    public IEnumerator GetRaidBossData()
    {
        // Both lists are emptied so a new fetch replaces the previous results instead of adding to
        // them.
        mainRaidBossData.Clear();
        allRaidBossDataWithFriend.Clear();
        DateTime sendTime = DateTime.UtcNow;
        string encrypt_time = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Raid/getRaidBossData.aspx";

        WWWForm form = new WWWForm();
        form.AddField("gi", encrypt_time);
        form.AddField("bn", encrypt_player_uid);

        WWW www = new WWW(send_url, form);

        yield return www;

        if(www.error != null)
        {
            Debug.Log(send_url);
            Debug.LogError("레이드 보스 생성로직 실패! " + www.error);    
            // The flag is still set so waiting code moves on; the lists stay empty from the clears
            // above.
            isGetRaidBossData = true;
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);


        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        IList raidBossData = (IList)reader["RaidBossData"];


        foreach (IDictionary data in raidBossData)
        {
            Data_RaidBossData rbd = new Data_RaidBossData();
            rbd.raid_boss_uid = Convert.ToInt32(data["raid_boss_uid"].ToString());
            rbd.player_uid = Convert.ToInt32(data["player_uid"].ToString());
            rbd.player_name = Common.Base64Decode(data["player_name"].ToString());
            rbd.card_id = Convert.ToInt32(data["card_id"].ToString());
            rbd.bossRebirth = Convert.ToInt32(data["boss_rebirth"].ToString());
            rbd.bossHp = Convert.ToInt32(data["boss_hp"].ToString());
            rbd.bossMaxhp = Convert.ToInt32(data["boss_maxhp"].ToString());
            rbd.bossLevel = Convert.ToInt32(data["boss_level"].ToString());
            // Only the value 1 counts as true; 0 or any other number gives false, and the same
            // rule holds for isHelp and is_wake below.
            if(Convert.ToInt32(data["is_discovered"].ToString()) == 1)
            {
                rbd.isDiscovered = true;
            } 
            else
            {
                rbd.isDiscovered = false;
            }
            if (Convert.ToInt32(data["isHelp"].ToString()) == 1)
            {
                rbd.isHelp = true;
            }
            else
            {
                rbd.isHelp = false;
            }
            rbd.owner_player_uid = Convert.ToInt32(data["owner_player_uid"].ToString());
            // Convert.ToDateTime parses with the current culture, so the reply's date format must
            // match the device's settings.
            rbd.discoveredTime = Convert.ToDateTime(data["discovered_time"].ToString());

            
            // Every boss in this reply is marked main, including friends' bosses that go only into
            // allRaidBossDataWithFriend.
            rbd.isMain = true;
            if (Convert.ToInt32(data["is_wake"].ToString()) == 1)
            {
                rbd.is_wake = true;
            }
            else
            {
                rbd.is_wake = false;
            }
            rbd.wake_card_id = Convert.ToInt32(data["wake_card_id"].ToString());
            rbd.wake_boss_hp = Convert.ToInt32(data["wake_boss_hp"].ToString());
            rbd.wake_boss_maxhp = Convert.ToInt32(data["wake_boss_maxhp"].ToString());

            // The owner check decides the split: a boss owned by uid 42 while the player is 42
            // goes into both lists, otherwise only into the full list.
            if(rbd.owner_player_uid == UserDataManager.Ins.player_uid)              
            {
                mainRaidBossData.Add(rbd);
            }

            allRaidBossDataWithFriend.Add(rbd);
        }

        isGetRaidBossData = true;
    }

    /// <summary>
    /// Sends the player uid, boss uid and rebirth count to the server and leaves the verdict in
    /// isBattleStartEnable, which is only valid after this coroutine has finished.
    /// </summary>
    public IEnumerator chechRaidBossBeforeBattle(int aRaidBossUid, int aRaidBossRebirth)
    {       
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        string encrypt_raidboss_uid = Common.EncryptString_AES(aRaidBossUid.ToString(), sendTime);
        string encrypt_raidboss_rebirth = Common.EncryptString_AES(aRaidBossRebirth.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Raid/chechRaidBossBeforeBattle.aspx";

        WWWForm form = new WWWForm();
        form.AddField("ti", encryptTime);
        form.AddField("pu", encrypt_player_uid);
        form.AddField("bu", encrypt_raidboss_uid);
        form.AddField("br", encrypt_raidboss_rebirth);

        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null)
        {
            isBattleStartEnable = false;
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        int rt = Convert.ToInt32(reader["rt"].ToString());
        
        // Only rt equal to 1 allows the battle; a reply of 0 or any other code, like the network
        // error above, leaves it false.
        if(rt != 1)
        {
            isBattleStartEnable = false;
        }
        else
        {
            isBattleStartEnable = true;
        }
    }


    /// <summary>
    /// Builds raidMainBossCard for the player's boss at the current raid level; a raidLevel of 0 or
    /// above mainRaidBossData.Count throws ArgumentOutOfRangeException.
    /// </summary>
    public void MakeRaidBossCard()
    {
        Debug.Log("array_count : " + mainRaidBossData.Count);
        Debug.Log(raidLevel);
        Data_RaidBossData data = mainRaidBossData[raidLevel - 1];
        
        // Stops at the first card whose id matches; if none matches, raidMainBossCard keeps its
        // previous value.
        foreach(var card in InitGameManager.Ins.data_ref_card_list)
        {
            // A woken boss is looked up by wake_card_id and gets the wake maximum hp; otherwise
            // card_id and bossMaxhp are used.
            if(data.is_wake)
            {
                if(card.card_id == data.wake_card_id)
                {
                    raidMainBossCard = new ref_card(card);
                    // The card gets the maximum hp, not the remaining hp: with wake_boss_maxhp
                    // 50000 and wake_boss_hp 12000, the card's hp is 50000.
                    raidMainBossCard.hp = data.wake_boss_maxhp;
                    break;
                }
            }
            else 
            {
                if(card.card_id == data.card_id)
                {
                    raidMainBossCard = new ref_card(card);
                    raidMainBossCard.hp = data.bossMaxhp;
                    break;
                }
            }
            
        }
    }
}
