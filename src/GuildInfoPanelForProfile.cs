using UnityEngine;

/// <summary>
/// Guild panel opened from a profile: emblem, name, level, master, members and introduction of the
/// profile owner's guild. myGuildInfo tells that the guild is the player's own. Close destroys it.
/// </summary>
public class GuildInfoPanelForProfile : MonoBehaviour
{
    public bool myGuildInfo { get; set; }

    private UISprite emblem_Sprite;
    private UILabel name_Label;
    private UILabel level_Label;
    private UILabel master_Label;
    private UILabel member_Label;
    private UILabel comment_Label;
    private GameObject close_Button;

    void Awake()
    {
        Transform info = transform.FindChild("GuildInfo");
        emblem_Sprite = info.FindChild("Emblem_Sprite").GetComponent<UISprite>();
        name_Label = info.FindChild("Name_Label").GetComponent<UILabel>();
        level_Label = info.FindChild("Level_Label").GetComponent<UILabel>();
        master_Label = info.FindChild("Master_Label").GetComponent<UILabel>();
        member_Label = info.FindChild("Member_Label").GetComponent<UILabel>();
        comment_Label = info.FindChild("Comment_Label").GetComponent<UILabel>();
        close_Button = transform.FindChild("Close_Button").gameObject;
        UIEventListener.Get(close_Button).onClick = Click_Close;
    }

    /// <summary>
    /// A null guild (the guild request failed) leaves the labels empty.
    /// </summary>
    public void Init_Popup(Model.player_guild_list guildInfo)
    {
        if (guildInfo == null)
        {
            return;
        }
        emblem_Sprite.spriteName = "emblem" + guildInfo.guild_emblem;
        name_Label.text = guildInfo.guild_name;
        level_Label.text = "Lv." + guildInfo.guild_level;
        master_Label.text = guildInfo.guild_master_name;
        member_Label.text = guildInfo.guild_member_count.ToString();
        comment_Label.text = guildInfo.guild_comment;
    }

    void Click_Close(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        Destroy(gameObject);
    }
}
