/*
 * Shows a player's profile in a popup. Init_Profile fetches the profile from the server, loads the
 * friend list if it is still null, then fills the labels and decides which buttons this viewer
 * sees. Get_ProfileData and Get_Guild_Info each post a form and retry up to three times with a
 * three-second wait. Each then Base64-decodes the reply and parses its JSON. Both write the shared
 * connectionSuccess flag, which Init_Profile and Co_GuildInfo_Button read right after awaiting
 * them. userProfile_Data must be filled before any button handler runs, since the handlers read
 * the target player from it.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class ProfilePopup_Ctr : MonoBehaviour
{
    /// <summary>
    /// Holds the result of the last request made by Get_ProfileData or Get_Guild_Info. Callers read
    /// it only after that request coroutine has finished.
    /// </summary>
    bool connectionSuccess;

    /// <summary>
    /// Filled by Get_Guild_Info and handed to the guild info panel in Co_GuildInfo_Button.
    /// </summary>
    Model.player_guild_list guild_info;
    UISprite leader_C_Card;
    GameObject close_Button;

    UISprite guildEmblem_Spr;
    UILabel rank_Label;
    UILabel nick_Label;

    GameObject guildInfo_Button;
    GameObject totalPower;

    UILabel totalPower1;
    UILabel totalPower2;
    UILabel totalPower3;
    public UILabel profileMent_Label;
    GameObject ProfileMentChange_Button;

    UISprite tier_Icon;
    UILabel nowRanking_dynLabel;
    UILabel nowScore_dynLabel;
    UILabel record_dynLabel;

    public GameObject friendAsk_Button;

    GameObject messageSend_Button;

    /// <summary>
    /// Filled by Get_ProfileData and null until that request succeeds. Init_Profile and the button
    /// handlers read it.
    /// </summary>
    Model.profile_data userProfile_Data;

    void Awake()
    {
        // Caches each child widget by its path under this popup and binds the click handlers.
        // Every chained FindChild needs the prefab to hold that exact hierarchy, or the call fails
        // with a null reference.
        leader_C_Card = transform.FindChild("Leader_C_Card").GetComponent<UISprite>();

        close_Button = transform.FindChild("Close_Button").gameObject;
        UIEventListener.Get(close_Button).onClick = Click_CloseButton;

        Transform Guild_NickInfo = transform.FindChild("Guild&Rank&NickInfo");
        guildEmblem_Spr = Guild_NickInfo.FindChild("GuileEmblem").FindChild("GuildEmblem_Spr").GetComponent<UISprite>();
        rank_Label = Guild_NickInfo.FindChild("Rank_Label").GetComponent<UILabel>();
        nick_Label = Guild_NickInfo.FindChild("Nick_Label").GetComponent<UILabel>();

        totalPower = Guild_NickInfo.FindChild("TotalPower").gameObject;
        totalPower1 = totalPower.transform.FindChild("LabelTotalPower1").GetComponent<UILabel>();
        totalPower2 = totalPower.transform.FindChild("LabelTotalPower2").GetComponent<UILabel>();
        totalPower3 = totalPower.transform.FindChild("LabelTotalPower3").GetComponent<UILabel>();

        guildInfo_Button = Guild_NickInfo.FindChild("GuildInfo_Button").gameObject;
        UIEventListener.Get(guildInfo_Button).onClick = Click_GuildInfo_Button;

        Transform profileMent = transform.FindChild("ProfileMent");
        profileMent_Label = profileMent.FindChild("ProfileMent_Label").GetComponent<UILabel>();
        ProfileMentChange_Button = profileMent.FindChild("ProfileMentChange_Button").gameObject;
        UIEventListener.Get(ProfileMentChange_Button).onClick = Click_ProfileMentChange_Button;

        Transform pvpRecord = transform.FindChild("PVPRecord_Tab");
        tier_Icon = pvpRecord.FindChild("Tier_Icon").GetComponent<UISprite>();
        nowRanking_dynLabel = pvpRecord.FindChild("NowRanking_dynLabel").GetComponent<UILabel>();
        nowScore_dynLabel = pvpRecord.FindChild("NowScore_dynLabel").GetComponent<UILabel>();
        record_dynLabel = pvpRecord.FindChild("Record_dynLabel").GetComponent<UILabel>();

        friendAsk_Button = transform.FindChild("FriendAsk_Button").gameObject;
        UIEventListener.Get(friendAsk_Button).onClick = Click_FriendAsk_Button;

        messageSend_Button = transform.FindChild("MessageSend_Button").gameObject;
        UIEventListener.Get(messageSend_Button).onClick = Click_MessageSend_Button;
    }

    public IEnumerator Get_ProfileData(int user_uid)
    {
        // Waits one frame before the first request.
        yield return null;
        int reconnect_Count = 0;

        string send_url = Define.Ins.serverPath + "page/Profile/GetProfile.aspx";
        WWWForm form = new WWWForm();
        form.AddField("player_uid", user_uid);

        WWW www = null;
        // Makes up to three attempts. A failure waits three seconds and counts up. The third
        // failure shows the connection error popup, clears connectionSuccess and ends the
        // coroutine without touching userProfile_Data. The first success sets the flag and leaves
        // the loop with www holding the reply.
        while (reconnect_Count < 3)
        {
            www = new WWW(send_url, form);
            yield return www;
            if (www.error != null)
            {
                yield return new WaitForSeconds(3f);
                reconnect_Count++;
                print("reconnect_Count : " + reconnect_Count);

                if (reconnect_Count >= 3)
                {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR);
                    connectionSuccess = false;
                    yield break;
                }
            }
            else
            {
                connectionSuccess = true;
                break;
            }
        }

        // The reply body is Base64 text. Decoded, it is JSON whose "data1" list holds the profile
        // as its first entry.
        string serializeString = Common.Base64Decode(www.text);
        var reader = JsonFx.Json.JsonReader.Deserialize<System.Collections.Generic.Dictionary<string, object>>(serializeString);

        // 프로필 데이터.
        var data1 = reader["data1"] as System.Collections.IList;
        var data = data1[0] as System.Collections.IDictionary;
        userProfile_Data = new Model.profile_data();
        // Each value is turned into a string and parsed with Convert.ToInt32, so a non-numeric
        // value throws here. Init_Profile reads -1 in user_guild_uid as no guild and -1 in
        // user_pvprank as no PVP ranking.
        userProfile_Data.player_uid = Convert.ToInt32(data["player_uid"].ToString());
        userProfile_Data.card_id = Convert.ToInt32(data["card_id"].ToString());
        userProfile_Data.user_rank = Convert.ToInt32(data["user_rank"].ToString());
        userProfile_Data.user_nick = data["user_nick"].ToString();
        userProfile_Data.ment = data["ment"].ToString();
        userProfile_Data.user_guild_uid = Convert.ToInt32(data["user_guild_uid"].ToString());
        userProfile_Data.user_guild_name = data["user_guild_name"].ToString();
        userProfile_Data.user_guild_emblem_id = Convert.ToInt32(data["user_guild_emblem_id"].ToString());
        userProfile_Data.user_pvprank = Convert.ToInt32(data["user_pvprank"].ToString());
        userProfile_Data.total_pvpuser = Convert.ToInt32(data["total_pvpuser"].ToString());
        userProfile_Data.user_pvpscore = Convert.ToInt32(data["user_pvpscore"].ToString());
        userProfile_Data.user_wincount = Convert.ToInt32(data["user_wincount"].ToString());
        userProfile_Data.user_losecount = Convert.ToInt32(data["user_losecount"].ToString());
        userProfile_Data.deck_rank = Convert.ToInt32(data["deck_rank"].ToString());
        userProfile_Data.pvp_deck_rank = Convert.ToInt32(data["pvp_deck_rank"].ToString());
    }

    IEnumerator Get_Guild_Info()
    {
        int reconnect_Count = 0;

        // The UTC send time is AES-encrypted on its own as "st". The guild name is encrypted
        // together with that same time as "gn", so both fields come from one timestamp.
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_guild_name = Common.EncryptString_AES(userProfile_Data.user_guild_name.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Guild/guildSearch.aspx";
        WWWForm form = new WWWForm();

        form.AddField("st", encryptTime);
        form.AddField("gn", encrypt_guild_name);

        WWW www = new WWW(send_url, form);
        yield return www;

        // Uses the same three-attempt retry as Get_ProfileData. On the third failure
        // connectionSuccess is cleared and guild_info is left as it was.
        while (reconnect_Count < 3)
        {
            www = new WWW(send_url, form);
            yield return www;
            if (www.error != null)
            {
                yield return new WaitForSeconds(3f);
                reconnect_Count++;
                print("reconnect_Count : " + reconnect_Count);

                if (reconnect_Count >= 3)
                {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR);
                    connectionSuccess = false;
                    yield break;
                }
            }
            else
            {
                connectionSuccess = true;
                break;
            }
        }

        // The search reply is Base64-encoded JSON. Only the first entry of "player_guild_list" is
        // copied into a new guild_info.
        string serializeString = Common.Base64Decode(www.text);
        var reader = JsonFx.Json.JsonReader.Deserialize<System.Collections.Generic.Dictionary<string, object>>(serializeString);

        // 길드 정보
        var player_guild_list = reader["player_guild_list"] as System.Collections.IList;
        guild_info = new Model.player_guild_list();

        var tmpData = player_guild_list[0] as System.Collections.IDictionary;

        guild_info.guild_uid = Convert.ToInt32(tmpData["guild_uid"].ToString());
        guild_info.guild_name = tmpData["guild_name"].ToString();
        guild_info.guild_emblem = Convert.ToInt32(tmpData["guild_emblem"].ToString());
        guild_info.guild_level = Convert.ToInt32(tmpData["guild_level"].ToString());
        guild_info.guild_luna = Convert.ToInt32(tmpData["guild_luna"].ToString());
        guild_info.guild_master_uid = Convert.ToInt32(tmpData["guild_master_uid"].ToString());
        guild_info.guild_master_name = tmpData["guild_master_name"].ToString();
        guild_info.guild_member_count = Convert.ToInt32(tmpData["guild_member_count"].ToString());
        guild_info.guild_join_open = Convert.ToInt32(tmpData["guild_join_open"].ToString());
        guild_info.guild_comment = tmpData["guild_comment"].ToString();
        guild_info.guild_notice = tmpData["guild_notice"].ToString();
    }

    /// <summary>
    /// Builds the popup for user_uid and is run as a coroutine. The panel stays fully transparent
    /// until every field is set. If the profile request fails, the popup destroys itself.
    /// </summary>
    public IEnumerator Init_Profile(int user_uid)
    {
        #region 길드씬 및 로비씬에서 와서 스탯분포 숨기기 처리

        // When opened from these three scenes, the total power block is hidden.
        if (SceneManager.Ins.s_currentScene == "GuildScene"
            || SceneManager.Ins.s_currentScene == "FriendScene"
            || SceneManager.Ins.s_currentScene == "PVPScene")
        {
            totalPower.SetActive(false);
        }

        #endregion
        // 패널 페이드 인 중에 누를 수 없도록 처리 (다른 페이지로 연결될 수도 있기 때문에)
        GetComponent<UIPanel>().alpha = 0;

        // The wait sprite covers both requests. It is turned off before the success check, so it
        // is also cleared on failure.
        SceneManager.Ins.WaitSpr_On_Off(true);

        // 프로필 정보 가져오기
        yield return StartCoroutine(Get_ProfileData(user_uid));

        // 친구 리스트 목록 없으면 가져오기. 친구 신청하기 버튼 누르지도 못하게...
        if (FriendDataManager.Ins.userFriend_List == null)
        {
            // userFriend_List must be non-null for the Exists check further down. It is loaded
            // here only when nothing has been loaded yet.
            yield return StartCoroutine(FriendDataManager.Ins.Get_FriendList());
        }


        SceneManager.Ins.WaitSpr_On_Off(false);
        // 프로필 데이터가 유효하지 않을 시 팝업창 파괴
        if (!connectionSuccess)
        {
            Destroy(this.gameObject);
            yield break;
        }

        #region UI 초기화
        Get_C_Image(userProfile_Data.card_id);   //2016.12.26
        rank_Label.text = "Rank. " + userProfile_Data.user_rank;
        nick_Label.text = userProfile_Data.user_nick;

        // These three labels come from CardDeckDataManager's normal deck list, not from the
        // fetched profile. Single needs exactly one deck with each number 1, 2 and 3, or it
        // throws. "N0" adds group separators with no decimals, e.g. 12345 becomes "12,345" in an
        // English culture.
        totalPower1.text = CardDeckDataManager.Ins.nomalCardDeckList.Where(r => r.deck_no == 1).Single().deck_rank.ToString("N0");
        totalPower2.text = CardDeckDataManager.Ins.nomalCardDeckList.Where(r => r.deck_no == 2).Single().deck_rank.ToString("N0");
        totalPower3.text = CardDeckDataManager.Ins.nomalCardDeckList.Where(r => r.deck_no == 3).Single().deck_rank.ToString("N0");

        // An empty comment falls back to a greeting built around the nickname.
        if (userProfile_Data.ment == string.Empty)
        {
            profileMent_Label.text = "안녕하세요.\n" + userProfile_Data.user_nick + "입니다.";
        }
        else
        {
            profileMent_Label.text = userProfile_Data.ment;
        }

        // -1 marks a player with no guild, and then the emblem and guild button are hidden. With a
        // guild, the sprite name is "emblem" plus the id, e.g. id 7 gives "emblem7". In GuildScene
        // the guild button is hidden when GuildDataManager's guild_uid is non-zero and shown when
        // it is 0. Elsewhere it keeps its prefab state.
        if (userProfile_Data.user_guild_uid != -1)
        {
            guildEmblem_Spr.spriteName = "emblem" + userProfile_Data.user_guild_emblem_id;

            if (SceneManager.Ins.s_currentScene == "GuildScene")
            {
                if (GuildDataManager.Ins.guild_uid != 0)
                {
                    guildInfo_Button.SetActive(false);
                }
                else
                {
                    guildInfo_Button.SetActive(true);
                }
            }
        }
        else
        {
            guildEmblem_Spr.gameObject.SetActive(false);
            guildInfo_Button.SetActive(false);
        }

        // On the viewer's own profile, only the comment change button is offered. For other
        // players, the friend and message buttons keep their prefab state unless the next check
        // hides the friend button.
        if (userProfile_Data.player_uid == UserDataManager.Ins.player_uid)
        {
            ProfileMentChange_Button.SetActive(true);
            friendAsk_Button.SetActive(false);
            messageSend_Button.SetActive(false);
        }
        else
        {
            ProfileMentChange_Button.SetActive(false);
        }

        // If the player is already in the friend list, the friend request button is hidden.
        if (FriendDataManager.Ins.userFriend_List.Exists(r => r.player_uid == userProfile_Data.player_uid))
        {
            friendAsk_Button.SetActive(false);
        }

        // -1 means no PVP ranking, and the whole record block is then left as in the prefab.
        if (userProfile_Data.user_pvprank != -1)
        {
            // 티어 아이콘.
            tier_Icon.spriteName = PVPDataManager.Ins.TierIcon_Select(userProfile_Data.user_pvpscore, userProfile_Data.user_pvprank);

            // 현재 순위: 000위 (00%)
            nowRanking_dynLabel.text = userProfile_Data.user_pvprank.ToString() + " [48FF00](" +
                ((float)userProfile_Data.user_pvprank / (float)userProfile_Data.total_pvpuser * 100).ToString("N1") + "%)";

            // 000점.
            nowScore_dynLabel.text = userProfile_Data.user_pvpscore.ToString();

            // 승패 %
            if (userProfile_Data.user_wincount == 0 && userProfile_Data.user_losecount == 0)
            {
                record_dynLabel.text = "유효한 전적이 없습니다.";
            }
            else if (userProfile_Data.user_wincount == 0)
            {
                record_dynLabel.text = userProfile_Data.user_wincount.ToString() + "승 " +
                                userProfile_Data.user_losecount.ToString() + "패 [48FF00](0.0%)";
            }
            else
            {
                record_dynLabel.text = userProfile_Data.user_wincount.ToString() + "승 " +
                                    userProfile_Data.user_losecount.ToString() + "패 [48FF00](" +
                                    ((float)userProfile_Data.user_wincount / (float)(userProfile_Data.user_wincount + userProfile_Data.user_losecount) * 100).ToString("N1") + "%)";
            }
        }

        // Reparenting under the top panel keeps the old world transform. Local scale and position
        // are therefore reset afterwards to center the popup at unit scale.
        transform.parent = SceneManager.Ins.topPanel.transform;
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;

        // 패널 불투명하도록 처리
        GetComponent<UIPanel>().alpha = 1;
        #endregion
    }

    void Click_CloseButton(GameObject go)
    {
        // Each click handler first disables the button's collider so a second tap cannot fire
        // while it runs. Each re-enables it at its own point.
        go.collider.enabled = false;

        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        Destroy(this.gameObject);
    }

    void Click_GuildInfo_Button(GameObject go)
    {
        go.collider.enabled = false;

        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        // The collider stays disabled until Co_GuildInfo_Button ends, whether it succeeds or
        // fails.
        StartCoroutine(Co_GuildInfo_Button(go));
    }

    IEnumerator Co_GuildInfo_Button(GameObject go)
    {
        SceneManager.Ins.WaitSpr_On_Off(true);

        // 길드정보 가져오기
        yield return StartCoroutine(Get_Guild_Info());

        // On failure, the wait sprite is cleared, the button is re-enabled and no panel is
        // created.
        if (!connectionSuccess)
        {
            SceneManager.Ins.WaitSpr_On_Off(false);
            go.collider.enabled = true;
            yield break;
        }

        // Loads the guild info panel and places it under the top panel at unit scale with depth
        // 21. It is then given the guild_info just fetched.
        GuildPrefabManager.Ins.Load_GuildInfoPanel_Prefab();
        GameObject goPanel = Instantiate(GuildPrefabManager.Ins.guildInfoPanel) as GameObject;
        goPanel.transform.parent = SceneManager.Ins.topPanel.transform;
        goPanel.transform.localScale = Vector3.one;
        goPanel.transform.localPosition = Vector3.zero;
        goPanel.GetComponent<UIPanel>().depth = 21;
        // Init_Popup gets guild_info as filled by Get_Guild_Info. The panel is only created when
        // that request succeeded.
        goPanel.AddComponent<GuildInfoPanelForProfile>().Init_Popup(guild_info);
        // myGuildInfo is set after Init_Popup returns. It is true only when this profile is the
        // viewer's own.
        if (userProfile_Data.player_uid == UserDataManager.Ins.player_uid)
        {
            goPanel.GetComponent<GuildInfoPanelForProfile>().myGuildInfo = true;
        }
        else
        {
            goPanel.GetComponent<GuildInfoPanelForProfile>().myGuildInfo = false;
        }

        go.collider.enabled = true;
    }

    void Click_ProfileMentChange_Button(GameObject go)
    {
        go.collider.enabled = false;

        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        // Opens the comment editing popup under the top panel. The collider is re-enabled right
        // away, without waiting for that popup to close.
        GameObject popup = Instantiate(PrefabManager.Ins.PF_ProfileComment) as GameObject;
        popup.AddComponent<CommentSavePopup_Ctr>();
        popup.transform.parent = SceneManager.Ins.topPanel.transform;
        popup.transform.localScale = Vector3.one;
        popup.transform.localPosition = Vector3.zero;

        go.collider.enabled = true;
    }

    void Click_FriendAsk_Button(GameObject go)
    {
        go.collider.enabled = false;

        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        // 친구 maxCount 채움
        if (UserDataManager.Ins.userData.maxFriend <= UserDataManager.Ins.userData.curFriend)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_MAX_NOTICES);
            go.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            // 팝업 프리팹 생성
            GameObject popup = Instantiate(PrefabManager.Ins.PF_RequsetInviteUserPopup) as GameObject;
            popup.transform.parent = SceneManager.Ins.topPanel.transform;
            popup.transform.localScale = Vector3.one;
            popup.transform.localPosition = Vector3.zero;

            // The dialog gets the target's uid and nickname. It also gets this popup and the
            // pressed button as sendGameObject and buttonGameObject.
            InviteUserDlg inviteUser = popup.AddComponent<InviteUserDlg>();
            inviteUser.player_uid = userProfile_Data.player_uid;
            inviteUser.sendGameObject = gameObject;
            inviteUser.buttonGameObject = go;
            inviteUser.nickName = userProfile_Data.user_nick;

            go.collider.enabled = true;
        }
    }

    void Click_MessageSend_Button(GameObject go)
    {
        go.collider.enabled = false;

        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        GameObject popup = Instantiate(PrefabManager.Ins.PF_Dialogue_MessageSendToInviteUser) as GameObject;
        popup.transform.parent = SceneManager.Ins.topPanel.transform;
        popup.transform.localScale = Vector3.one;
        popup.transform.localPosition = Vector3.zero;

        // The message dialog gets the same hand-off: the target's nickname and uid, this popup and
        // the pressed button.
        SendMessageDlgForProfile invite = popup.AddComponent<SendMessageDlgForProfile>();
        invite.nickName = userProfile_Data.user_nick;
        invite.player_uid = userProfile_Data.player_uid;
        invite.sendGameObject = gameObject;
        invite.buttonGameObject = go;

        go.collider.enabled = true;
    }


    /// <summary>
    /// 2016.12.26
    /// 카드 C 이미지 가져오기
    /// </summary>
    private void Get_C_Image(int card_id)
    {
        // Loads the card's C image for card_id into leader_C_Card. The load runs as a coroutine on
        // this component, so Init_Profile does not wait for it.
        StartCoroutine(SceneManager.Ins.LoadSpriteCard_C(2, "Card_C", card_id.ToString(), leader_C_Card));
    }
}
