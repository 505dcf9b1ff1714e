using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JsonFx.Json;
using Model;

/// <summary>
/// Raid boss state of the running raid battle: the boss's lines (from the local database), how hurt
/// the boss looks, and what the server answered to the damage the player dealt.
/// </summary>
public class RaidBossDataManager : MonoBehaviour
{
    private static RaidBossDataManager instance;

    public static RaidBossDataManager Ins
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RaidBossDataManager>();

                if (instance == null)
                {
                    var instanceObj = new GameObject("RaidBossDataManager");
                    instance = instanceObj.AddComponent<RaidBossDataManager>();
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

    public List<Data_RefRaidBossDialogue> raidBossDialogue { get; set; }

    /// <summary>
    /// The server's answer to the last RaidBossDamageUpdate: the boss was already dead, is still
    /// alive, or was killed by this player.
    /// </summary>
    public State.RAID_BOSS_BATTLE_RESULT raidBossBattleResult { get; set; }

    /// <summary>
    /// How hurt the boss of the battle looks: 0 above two thirds of its hp, 1 above one third, 2 at
    /// or below one third. The hp are those of BattleDataManager.
    /// </summary>
    public int raidBossDamageLevel
    {
        get
        {
            int maxHp = BattleDataManager.Ins.raidBossMaxhp;
            if (maxHp <= 0)
            {
                return 0;
            }

            float rate = (float)BattleDataManager.Ins.raidBossHp / (float)maxHp;
            if (rate > 2f / 3f)
            {
                return 0;
            }
            if (rate > 1f / 3f)
            {
                return 1;
            }
            return 2;
        }
    }

    /// <summary>
    /// Sends the damage dealt to the raid boss (BattleDataManager.totalDamage) and whether friends
    /// were asked for help (aHelpFlag: 1 asked, 0 not, -1 the boss fell in this battle). The answer's
    /// rt sets raidBossBattleResult (-1 already dead, 0 alive, 1 killed by the player) and its
    /// boss_hp the boss's hp left.
    /// </summary>
    public IEnumerator RaidBossDamageUpdate(int aHelpFlag)
    {
        raidBossBattleResult = State.RAID_BOSS_BATTLE_RESULT.RAID_BOSS_ALIVE;

        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        string encrypt_raidboss_uid = Common.EncryptString_AES(BattleDataManager.Ins.raidBossUid.ToString(), sendTime);
        string encrypt_raidboss_rebirth = Common.EncryptString_AES(BattleDataManager.Ins.raidBossRebirth.ToString(), sendTime);
        string encrypt_damage = Common.EncryptString_AES(((int)BattleDataManager.Ins.totalDamage).ToString(), sendTime);
        string encrypt_help = Common.EncryptString_AES(aHelpFlag.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Raid/updateRaidBossDamage.aspx";

        WWWForm form = new WWWForm();
        form.AddField("ti", encryptTime);
        form.AddField("pu", encrypt_player_uid);
        form.AddField("bu", encrypt_raidboss_uid);
        form.AddField("br", encrypt_raidboss_rebirth);
        form.AddField("dm", encrypt_damage);
        form.AddField("hf", encrypt_help);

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

        int rt = Convert.ToInt32(reader["rt"].ToString());
        switch (rt)
        {
            case -1:
                raidBossBattleResult = State.RAID_BOSS_BATTLE_RESULT.RAID_BOSS_ALREADY_DIED;
                break;
            case 1:
                raidBossBattleResult = State.RAID_BOSS_BATTLE_RESULT.RAID_BOSS_KILL_BY_PLAYER;
                break;
            default:
                raidBossBattleResult = State.RAID_BOSS_BATTLE_RESULT.RAID_BOSS_ALIVE;
                break;
        }

        if (reader.ContainsKey("boss_hp"))
        {
            BattleDataManager.Ins.raidBossHp = Convert.ToInt32(reader["boss_hp"].ToString());
        }
    }

    /// <summary>
    /// Records on the server that the player cleared the raid area of the battle
    /// (BattleDataManager.raidAreaId) at the raid level of the battle, and adds it to
    /// RaidMapDataManager's cleared areas when the server took it (rt 1).
    /// </summary>
    public IEnumerator UpdateRaidAreaClear()
    {
        int raidLevel = BattleDataManager.Ins.raidLevel;
        int clearArea = BattleDataManager.Ins.raidAreaId;

        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        string encrypt_raid_level = Common.EncryptString_AES(raidLevel.ToString(), sendTime);
        string encrypt_clear_area = Common.EncryptString_AES(clearArea.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Raid/setRaidAreaClear.aspx";

        WWWForm form = new WWWForm();
        form.AddField("ti", encryptTime);
        form.AddField("pu", encrypt_player_uid);
        form.AddField("rl", encrypt_raid_level);
        form.AddField("ca", encrypt_clear_area);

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

        int rt = Convert.ToInt32(reader["rt"].ToString());
        if (rt != 1)
        {
            yield break;
        }

        List<Data_RaidAreaInfo> areaInfo = RaidMapDataManager.Ins.raidAreaInfo;
        if (areaInfo != null && !areaInfo.Any(r => r.raidLevel == raidLevel && r.clearArea == clearArea))
        {
            Data_RaidAreaInfo rai = new Data_RaidAreaInfo();
            rai.playerUid = UserDataManager.Ins.player_uid;
            rai.raidLevel = raidLevel;
            rai.clearArea = clearArea;
            areaInfo.Add(rai);
        }
    }
}
