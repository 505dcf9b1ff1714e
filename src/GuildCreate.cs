using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Guild creation panel: name and introduction inputs, the emblem (its picker, GuildEmblemSelect,
/// opens from it) and a create button. The name's letters and length, and the luna and rank that
/// ref_guild asks, are checked before sending; on success GuildManager switches to the member view.
/// </summary>
public class GuildCreate : MonoBehaviour
{
    private UIInput nameInput;
    private UIInput commentInput;
    private GameObject createButton;
    private UISprite emblemSprite;
    private int guildEmblem = 1;

    void Awake()
    {
        nameInput = transform.FindChild("GuildName").FindChild("Input").GetComponent<UIInput>();
        commentInput = transform.FindChild("GuildComment").FindChild("Input").GetComponent<UIInput>();
        createButton = transform.FindChild("CreateButton").gameObject;
        UIEventListener.Get(createButton).onClick = ClickCreate;
        emblemSprite = transform.FindChild("Emblem").GetComponent<UISprite>();
        emblemSprite.spriteName = "emblem" + guildEmblem;
        UIEventListener.Get(emblemSprite.gameObject).onClick = ClickEmblem;
    }

    void ClickEmblem(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        GameObject panel = Instantiate(GuildPrefabManager.Ins.guildEmblemSelect) as GameObject;
        panel.transform.parent = SceneManager.Ins.topPanel.transform;
        panel.transform.localScale = Vector3.one;
        panel.transform.localPosition = Vector3.zero;
        panel.GetComponent<GuildEmblemSelect>().InitEmblemSelectPanal(ChoiceEmblem);
    }

    void ChoiceEmblem(int emblemNumber)
    {
        guildEmblem = emblemNumber;
        emblemSprite.spriteName = "emblem" + guildEmblem;
    }

    void ClickCreate(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        if (string.IsNullOrEmpty(nameInput.value))
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_INPUT_GUILD_NAME, null);
            return;
        }
        string checkMessage = CheckCreate(nameInput.value);
        if (checkMessage != null)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(checkMessage, null);
            return;
        }
        go.collider.enabled = false;
        StartCoroutine(CreateGuild(go));
    }

    /// <summary>
    /// The message that refuses the creation, or null: only Korean, English letters and digits in
    /// the name; 2 letters at least and a width of 16 at most, a Korean letter counting 2 (as the
    /// nickname's rule); then the luna and rank that ref_guild asks.
    /// </summary>
    string CheckCreate(string guildName)
    {
        int width = 0;
        foreach (char ch in guildName)
        {
            if ((44032 <= ch && ch <= 55203) || (12593 <= ch && ch <= 12686))
                width += 2;
            else if (('a' <= ch && ch <= 'z') || ('A' <= ch && ch <= 'Z') || ('0' <= ch && ch <= '9'))
                width += 1;
            else
                return Message.Ins.GUILD_CREATE_FAIL_NO_GOOD_WORD2;
        }
        if (guildName.Length < 2 || width > 16)
            return Message.Ins.GUILD_CHARACTER_LIMIT;
        if (UserDataManager.Ins.userData.luna < GuildDataManager.Ins.refGuild.guild_create_need_luna
            || UserDataManager.Ins.userData.player_level < GuildDataManager.Ins.refGuild.guild_create_need_player_rank)
            return Message.Ins.GUILD_NOT_CREATE_LUNA_LOW_OR_LEVEL_LOW;
        return null;
    }

    /// <summary>
    /// The answer's data1[0].rt: 1 created, 2 name taken, 3 forbidden word, 4 not enough luna or
    /// rank, 5 already in a guild.
    /// </summary>
    IEnumerator CreateGuild(GameObject go)
    {
        SceneManager.Ins.WaitSpr_On_Off(true);

        DateTime sendTime = DateTime.UtcNow;
        WWWForm form = new WWWForm();
        form.AddField("st", Common.EncryptString_AES(sendTime.ToString()));
        form.AddField("pu", Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime));
        form.AddField("gn", Common.EncryptString_AES(nameInput.value, sendTime));
        form.AddField("gc", Common.EncryptString_AES(commentInput.value, sendTime));
        form.AddField("ge", Common.EncryptString_AES(guildEmblem.ToString(), sendTime));

        WWW www = new WWW(Define.Ins.serverPath + "page/Guild/guildCreate.aspx", form);
        yield return www;

        SceneManager.Ins.WaitSpr_On_Off(false);
        go.collider.enabled = true;
        if (www.error != null)
            yield break;

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));
        int rt = Convert.ToInt32(((IDictionary)((IList)reader["data1"])[0])["rt"].ToString());
        switch (rt)
        {
            case 1:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_CREATE, null);
                GuildDataManager.Ins.guildManage.SetGuildCreateSeccess();
                break;
            case 2:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_NAME_ALREADY_CREATE, null);
                break;
            case 3:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_CREATE_FAIL_NO_GOOD_WORD, null);
                break;
            case 4:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_NOT_CREATE_LUNA_LOW_OR_LEVEL_LOW, null);
                break;
            default:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_ALREADY_JOIN, null);
                break;
        }
    }
}
