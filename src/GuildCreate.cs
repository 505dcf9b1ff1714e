using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Guild creation panel: name and introduction inputs and a create button. The server checks the
/// name, luna and rank; on success GuildManager switches to the member view.
/// </summary>
public class GuildCreate : MonoBehaviour
{
    private UIInput nameInput;
    private UIInput commentInput;
    private GameObject createButton;

    void Awake()
    {
        nameInput = transform.FindChild("GuildName").FindChild("Input").GetComponent<UIInput>();
        commentInput = transform.FindChild("GuildComment").FindChild("Input").GetComponent<UIInput>();
        createButton = transform.FindChild("CreateButton").gameObject;
        UIEventListener.Get(createButton).onClick = ClickCreate;
    }

    void ClickCreate(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        if (string.IsNullOrEmpty(nameInput.value))
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_INPUT_GUILD_NAME, null);
            return;
        }
        go.collider.enabled = false;
        StartCoroutine(CreateGuild(go));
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
