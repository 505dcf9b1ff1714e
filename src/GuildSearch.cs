/*
 * Searches guilds by name and lets the player ask to join one. ClickSearch checks the input and
 * starts SearchGuild. SearchGuild posts the name and builds two things in the same order: a grid
 * row per guild and a player_guild_list model per guild in guildList. Clicking a row opens a
 * GuildInfoPanel filled with that guild's model. GuildJoinRequest then finds the guild by uid in
 * guildList, asks for confirmation, and on Yes runs CoGuildJoinRequest, which shows the server's
 * result and enables the list item again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;

/// <summary>
/// Guild search panel: a name input and a search button; each guild found is a row that opens
/// GuildInfoPanel, whose join button calls GuildJoinRequest here.
/// </summary>
public class GuildSearch : MonoBehaviour
{
    private const string ITEM_PREFAB_PATH = "Prefabs/Guild/PF_Item_GuildSearch";

    private UIInput searchInput;
    private GameObject searchButton;
    private UIScrollView scrollView;
    private GameObject grid;
    private List<GameObject> itemList = new List<GameObject>();
    /// <summary>
    /// Holds the model for each row of the latest search. GuildJoinRequest looks guilds up here, so
    /// the uid it receives must come from the current results.
    /// </summary>
    private List<player_guild_list> guildList = new List<player_guild_list>();

    void Awake()
    {
        searchInput = transform.FindChild("SearchInput").GetComponent<UIInput>();
        searchButton = transform.FindChild("SearchButton").gameObject;
        scrollView = transform.FindChild("ScrollView").GetComponent<UIScrollView>();
        grid = scrollView.transform.FindChild("Grid").gameObject;
        UIEventListener.Get(searchButton).onClick = ClickSearch;
    }

    void ClickSearch(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        // Only an empty or null value is stopped here; a name of only spaces is still sent.
        if (string.IsNullOrEmpty(searchInput.value))
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_INPUT_SEARCH_GUILD_NAME, null);
            return;
        }
        StartCoroutine(SearchGuild(searchInput.value));
    }

    /// <summary>
    /// Same request as the profile's guild lookup; the answer's player_guild_list holds the guilds.
    /// </summary>
    IEnumerator SearchGuild(string guildName)
    {
        // The send time is taken once and used for both fields. st carries it encrypted, and the
        // same sendTime is also passed in when the guild name is encrypted.
        DateTime sendTime = DateTime.UtcNow;
        WWWForm form = new WWWForm();
        form.AddField("st", Common.EncryptString_AES(sendTime.ToString()));
        form.AddField("gn", Common.EncryptString_AES(guildName, sendTime));

        WWW www = new WWW(Define.Ins.serverPath + "page/Guild/guildSearch.aspx", form);
        yield return www;
        // On a network error the previous results and guildList stay unchanged.
        if (www.error != null)
            yield break;

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));

        foreach (GameObject old in itemList)
        {
            Destroy(old);
        }
        itemList.Clear();
        // The rows and the models are cleared together, so guildList always matches the rows on
        // screen.
        guildList.Clear();

        GameObject itemPrefab = Resources.Load(ITEM_PREFAB_PATH) as GameObject;
        foreach (IDictionary data in (IList)reader["player_guild_list"])
        {
            // A new model is made on each pass, so every row's click handler keeps the guild it
            // was built from.
            player_guild_list guild = new player_guild_list();
            guild.guild_uid = Convert.ToInt32(data["guild_uid"].ToString());
            guild.guild_name = data["guild_name"].ToString();
            guild.guild_emblem = Convert.ToInt32(data["guild_emblem"].ToString());
            guild.guild_level = Convert.ToInt32(data["guild_level"].ToString());
            guild.guild_luna = Convert.ToInt32(data["guild_luna"].ToString());
            guild.guild_master_uid = Convert.ToInt32(data["guild_master_uid"].ToString());
            guild.guild_master_name = data["guild_master_name"].ToString();
            guild.guild_member_count = Convert.ToInt32(data["guild_member_count"].ToString());
            // guild_join_open is kept on the model because GuildJoinRequest chooses its
            // confirmation text from it: 1 means an instant join.
            guild.guild_join_open = Convert.ToInt32(data["guild_join_open"].ToString());
            guild.guild_comment = data["guild_comment"].ToString();
            guild.guild_notice = data["guild_notice"].ToString();

            GameObject go = Instantiate(itemPrefab) as GameObject;
            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.FindChild("GuildName_Label").GetComponent<UILabel>().text = guild.guild_name;
            go.transform.FindChild("GuildLevel_Label").GetComponent<UILabel>().text = "Lv." + guild.guild_level;
            go.transform.FindChild("GuildMember_Label").GetComponent<UILabel>().text = guild.guild_member_count.ToString();
            go.transform.FindChild("GuildEmblem_Spr").GetComponent<UISprite>().spriteName = "emblem" + guild.guild_emblem;
            // The whole row is the click target, not a child button.
            UIEventListener.Get(go).onClick = (item) => OpenGuildInfo(guild);
            itemList.Add(go);
            guildList.Add(guild);
        }

        grid.GetComponent<UIGrid>().Reposition();
        scrollView.ResetPosition();
    }

    void OpenGuildInfo(player_guild_list guild)
    {
        // The panel is copied from the prefab held by GuildPrefabManager and placed under the
        // scene's top panel at unit scale. The GuildInfoPanel component is added at run time and
        // then given the guild.
        GameObject panel = Instantiate(GuildPrefabManager.Ins.guildInfoPanel) as GameObject;
        panel.transform.parent = SceneManager.Ins.topPanel.transform;
        panel.transform.localScale = Vector3.one;
        panel.transform.localPosition = Vector3.zero;
        panel.AddComponent<GuildInfoPanel>().InitGuildJoinPanel(guild);
    }

    /// <summary>
    /// Asks first, as the guild takes members: at once (guild_join_open 1) or by its approval; Yes
    /// sends the request, No sends nothing.
    /// </summary>
    public void GuildJoinRequest(int guild_uid, GameObject listItem)
    {
        player_guild_list guild = guildList.Find(x => x.guild_uid == guild_uid);
        string message = guild.guild_join_open == 1 ? Message.Ins.GUILD_JOIN_INFO : Message.Ins.GUILD_JOIN_REQUEST_INFO;
        PopUpManager.Instance.PopUp_YesORNo(guild.guild_name + message, (yes) =>
        {
            // Destroys the object two parents above the clicked Yes button before the request
            // starts.
            Destroy(yes.transform.parent.parent.gameObject);
            StartCoroutine(CoGuildJoinRequest(guild_uid, listItem));
        }, (no) => EnableListItem(listItem));
    }

    /// <summary>
    /// listItem may be null, in which case nothing happens. Otherwise its collider is turned back
    /// on.
    /// </summary>
    void EnableListItem(GameObject listItem)
    {
        if (listItem != null)
        {
            listItem.collider.enabled = true;
        }
    }

    /// <summary>
    /// The answer's data1[0].rt: 1 joined at once, 2 asked (the guild approves), 3 already asked,
    /// 4 already in a guild, 5 the guild is full, else no such guild.
    /// </summary>
    IEnumerator CoGuildJoinRequest(int guild_uid, GameObject listItem)
    {
        WWWForm form = new WWWForm();
        form.AddField("puid", UserDataManager.Ins.player_uid);
        form.AddField("guid", guild_uid);

        WWW www = new WWW(Define.Ins.serverPath + "page/Guild/guildJoinRequest.aspx", form);
        yield return www;
        if (www.error != null)
            yield break;

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));
        // rt is read from the first entry of data1. Any value outside 1 to 5 goes to the default
        // case.
        int rt = Convert.ToInt32(((IDictionary)((IList)reader["data1"])[0])["rt"].ToString());
        switch (rt)
        {
            case 1:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_JOIN_SUCCESS, null);
                // Only an immediate join (rt 1) also calls SetGuildCreateSeccess on guildManage.
                // Every other result just shows its message.
                GuildDataManager.Ins.guildManage.SetGuildCreateSeccess();
                break;
            case 2:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_ASK_SUCCESS, null);
                break;
            case 3:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_ALREADY_ASK, null);
                break;
            case 4:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_ALREADY_GUILD_JOIN, null);
                break;
            case 5:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_MEMBER_CAPACITY_NOT_ENOUGH, null);
                break;
            default:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_TARGET_GUILD_NOT_EXIST, null);
                break;
        }
        // Runs after whichever message was shown, so the item can be used again after any decoded
        // reply.
        EnableListItem(listItem);
    }
}
