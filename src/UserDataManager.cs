using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Persistent singleton holding the signed-in player: uid, account data (levels, currencies,
/// capacities), messenger states and the history of cards ever obtained. It reloads them from the
/// game server and sends the player's push settings.
/// </summary>
public class UserDataManager : MonoBehaviour
{
    static UserDataManager instance = null;

    /// <summary>
    /// Reuses an instance already in the scene, otherwise creates one on a new object.
    /// </summary>
    public static UserDataManager Ins
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(UserDataManager)) as UserDataManager;
            }

            if (instance == null)
            {
                GameObject go = new GameObject("_UserDataManager");
                instance = go.AddComponent(typeof(UserDataManager)) as UserDataManager;
            }

            return instance;
        }
    }

    public int player_uid;

    /// <summary>
    /// Null until UpdateData has loaded the player once.
    /// </summary>
    public Model.UserInfo userData;

    public List<Model.player_messenger> playerMessenger;

    /// <summary>
    /// Every card id (with its origin) the player has owned, so a card drawn for the first time
    /// can be marked new.
    /// </summary>
    public List<Model.Data_player_card_history> playerCardHistory;

    /// <summary>
    /// Which text ShowAlertCtr shows.
    /// </summary>
    public State.ALERT_TYPE alertType;

    /// <summary>
    /// True once every messenger mission and its final reward are done.
    /// </summary>
    public bool isAllMissionClear;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationQuit()
    {
        // Clearing the reference on quit stops the getter from creating a new object during
        // shutdown.
        instance = null;
    }

    /// <summary>
    /// Reloads userData from the server. The answer's "data1" holds one row with the fields of
    /// Model.UserInfo; on a network error userData stays as it was.
    /// </summary>
    public IEnumerator UpdateData()
    {
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/User/getUserData.aspx";

        WWWForm form = new WWWForm();
        form.AddField("send_time", encryptTime);
        form.AddField("player_uid", encrypt_player_uid);

        WWW www = new WWW(send_url, form);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        IList Data1 = (IList)reader["data1"];
        foreach (IDictionary data in Data1)
        {
            // Filled in place, so whoever holds userData sees the new values.
            if (userData == null)
            {
                userData = new Model.UserInfo();
            }
            Model.UserInfo ui = userData;
            ui.vip_level            = Convert.ToInt32(data["vip_level"].ToString());
            ui.total_money          = Convert.ToInt32(data["total_money"].ToString());
            ui.frugal_flat          = Convert.ToDateTime(data["frugal_flat"].ToString());
            ui.fat_flat             = Convert.ToDateTime(data["fat_flat"].ToString());
            ui.exp_booster          = Convert.ToDateTime(data["exp_booster"].ToString());
            ui.fortune              = Convert.ToDateTime(data["fortune"].ToString());
            ui.luna                 = Convert.ToInt32(data["luna"].ToString());
            ui.lon                  = Convert.ToInt32(data["lon"].ToString());
            ui.friend_point         = Convert.ToInt32(data["friend_point"].ToString());
            ui.master_coin          = Convert.ToInt32(data["master_coin"].ToString());
            ui.gacha_ticket         = Convert.ToInt32(data["gacha_ticket"].ToString());
            ui.gacha_mileage        = Convert.ToInt32(data["gacha_mileage"].ToString());
            ui.lonFuel              = Convert.ToInt32(data["lonFuel"].ToString());
            ui.raidPoint            = Convert.ToInt32(data["raidPoint"].ToString());
            ui.curCardCnt           = Convert.ToInt32(data["curCardCnt"].ToString());
            ui.maxCardCnt           = Convert.ToInt32(data["maxCardCnt"].ToString());
            ui.curPowerCapsule      = Convert.ToInt32(data["curPowerCapsule"].ToString());
            ui.maxPowerCapsule      = Convert.ToInt32(data["maxPowerCapsule"].ToString());
            ui.buyCountPowerCapsule = Convert.ToInt32(data["buyCountPowerCapsule"].ToString());
            ui.curBattery           = Convert.ToInt32(data["curBattery"].ToString());
            ui.maxBattery           = Convert.ToInt32(data["maxBattery"].ToString());
            ui.curFriend            = Convert.ToInt32(data["curFriend"].ToString());
            ui.maxFriend            = Convert.ToInt32(data["maxFriend"].ToString());
            ui.maxFP                = Convert.ToInt32(data["maxFP"].ToString());
            ui.player_level         = Convert.ToInt32(data["player_level"].ToString());
            ui.player_exp           = Convert.ToInt32(data["player_exp"].ToString());
            ui.player_id            = data["player_id"].ToString();
            ui.player_nickName      = data["player_nickName"].ToString();
            ui.userExperienceData   = Convert.ToInt32(data["userExperienceData"].ToString());
            ui.powerCapsuleTime     = Convert.ToDateTime(data["powerCapsuleTime"].ToString());
            ui.batteryTime          = Convert.ToDateTime(data["batteryTime"].ToString());
            ui.tutorial             = Convert.ToInt32(data["tutorial"].ToString());
            ui.gacha_fever_point    = Convert.ToInt32(data["gacha_fever_point"].ToString());
            ui.tutorial2            = Convert.ToInt32(data["tutorial2"].ToString());
            ui.equInvenCnt          = Convert.ToInt32(data["equInvenCnt"].ToString());
            ui.g_point              = Convert.ToInt32(data["g_point"].ToString());
            ui.p_point              = Convert.ToInt32(data["p_point"].ToString());
        }
    }

    /// <summary>
    /// Reloads playerCardHistory from the server: "data1" holds one row (player_uid, card_id,
    /// origin_id) per card the player has owned. The list is replaced, not merged.
    /// </summary>
    public IEnumerator CoGetPlayerCardHistory()
    {
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/User/getPlayerCardHistory.aspx";

        WWWForm form = new WWWForm();
        form.AddField("send_time", encryptTime);
        form.AddField("player_uid", encrypt_player_uid);

        WWW www = new WWW(send_url, form);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        playerCardHistory = new List<Model.Data_player_card_history>();
        IList Data1 = (IList)reader["data1"];
        foreach (IDictionary data in Data1)
        {
            Model.Data_player_card_history history = new Model.Data_player_card_history();
            history.player_uid = Convert.ToInt32(data["player_uid"].ToString());
            history.card_id = Convert.ToInt32(data["card_id"].ToString());
            history.origin_id = Convert.ToInt32(data["origin_id"].ToString());
            playerCardHistory.Add(history);
        }
    }

    /// <summary>
    /// After the account was moved to this device (PlayerPrefs "changeDevice" 1), asks the server
    /// for the uid of the account now tied to this device, as ChangeDeviceCtr identifies it, then
    /// loads that account's data and clears the flag.
    /// </summary>
    public IEnumerator GetPlayerUID()
    {
        string send_url = Define.Ins.serverPath + "page/LoginPage/getPlayerUID.aspx";

        WWWForm form = new WWWForm();
        form.AddField("id", SystemInfo.deviceUniqueIdentifier.Substring(1, 10));

        WWW www = new WWW(send_url, form);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        IList Data1 = (IList)reader["data1"];
        if (Data1.Count == 0)
        {
            yield break;
        }
        player_uid = Convert.ToInt32(((IDictionary)Data1[0])["player_uid"].ToString());
        PlayerPrefs.SetInt("changeDevice", 0);

        yield return StartCoroutine(UpdateData());
    }

    /// <summary>
    /// Registers the device's push token with the game server for this player.
    /// </summary>
    public IEnumerator SetRegisterationID(string aRegistrationID)
    {
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);
        string encrypt_registration_id = Common.EncryptString_AES(aRegistrationID, sendTime);

        string send_url = Define.Ins.serverPath + "page/Push/setRegisterationID.aspx";

        WWWForm form = new WWWForm();
        form.AddField("send_time", encryptTime);
        form.AddField("player_uid", encrypt_player_uid);
        form.AddField("registration_id", encrypt_registration_id);

        WWW www = new WWW(send_url, form);
        yield return www;
    }

    /// <summary>
    /// Sends whether the player takes push messages (1) or not (0).
    /// </summary>
    public IEnumerator SetPushState(int aPushState)
    {
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);
        string encrypt_push_state = Common.EncryptString_AES(aPushState.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Push/setPushState.aspx";

        WWWForm form = new WWWForm();
        form.AddField("send_time", encryptTime);
        form.AddField("player_uid", encrypt_player_uid);
        form.AddField("push_state", encrypt_push_state);

        WWW www = new WWW(send_url, form);
        yield return www;
    }

    /// <summary>
    /// Asks the server to push a call for help, signed with the player's nickname, to the
    /// player's friends.
    /// </summary>
    public IEnumerator SendPush(string aNickName)
    {
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);
        string encrypt_nick_name = Common.EncryptString_AES(aNickName, sendTime);

        string send_url = Define.Ins.serverPath + "page/Push/sendPush.aspx";

        WWWForm form = new WWWForm();
        form.AddField("send_time", encryptTime);
        form.AddField("player_uid", encrypt_player_uid);
        form.AddField("nick_name", encrypt_nick_name);

        WWW www = new WWW(send_url, form);
        yield return www;
    }
}
