/*
 * Shows one guild's details and member list in a popup, and lets the player send a join request
 * from it. The opener must call one of the InitGuildJoinPanel overloads after creating the panel.
 * Until then, Start waits on isInit and the panel stays invisible because Awake set its alpha to
 * zero. Once initialised, UpdateInfo fills the header from the passed-in guild record.
 * GuildDataLoad then fetches the members from the server, sorts them and hands them to
 * UpdateGuildMemberList, which builds the grid rows. Both buttons destroy the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;
using UnityEngine;

public class GuildInfoPanel : MonoBehaviour
{
    /// <summary>
    /// Records which screen opened the panel. Only GUILD_SEARCH can leave the join button visible.
    /// When the one-argument overload is used, the field keeps its default value, GUILD_SEARCH.
    /// </summary>
    public enum CALL_LOCATION
    {
        GUILD_SEARCH,
        GUILD_REQUEST
    }

    private GuildInfoPanel.CALL_LOCATION callLocation;
    private GameObject goOpenButton;
    /// <summary>
    /// The list entry from the opening screen. It is passed on unchanged to GuildJoinRequest.
    /// </summary>
    private GameObject goListItme;
    private UIPanel panel;
    /// <summary>
    /// Set only at the end of InitGuildJoinPanel, and Start polls it every frame.
    /// </summary>
    private bool isInit;
    private player_guild_list guildInfo;
    /// <summary>
    /// Stays null until GuildDataLoad parses a successful response.
    /// </summary>
    private List<player_guild_member> memberInfoList;
    private UILabel guildLevelLabel;
    private UILabel guildMasterLabel;
    private UILabel guildNameLabel;
    private UILabel guildCommentLabel;
    private UISprite guildEmblemSprite;
    private UILabel guildMemberCountLabel;
    private UILabel guildMaxMemberCountLabel;
    private GameObject goCloseButton;
    private GameObject goJoinGuildRequest;
    private UIScrollView scrollView;
    private UIGrid grid;

    private void Awake()
    {
        this.panel = base.GetComponent<UIPanel>();
        // Every control is found by a fixed child path. If any name in a path is missing,
        // FindChild returns null and the next call throws in Awake.
        Transform transform = base.transform.FindChild("LeftPanel").FindChild("GuildInfo").FindChild("Info").FindChild("TextInfo");
        this.guildLevelLabel = transform.FindChild("GuildLevel").FindChild("Count").GetComponent<UILabel>();
        this.guildMasterLabel = transform.FindChild("GuildMasterName").FindChild("Name").GetComponent<UILabel>();
        this.guildNameLabel = transform.FindChild("GuildName").FindChild("Label").GetComponent<UILabel>();
        this.guildEmblemSprite = base.transform.FindChild("LeftPanel").FindChild("GuildInfo").FindChild("Info").FindChild("Emblem").GetComponent<UISprite>();
        this.guildCommentLabel = base.transform.FindChild("LeftPanel").FindChild("GuildComment").FindChild("CommentLabel").GetComponent<UILabel>();
        this.scrollView = base.transform.FindChild("RightPanel").FindChild("ScrollView").GetComponent<UIScrollView>();
        this.grid = this.scrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
        this.goCloseButton = base.transform.FindChild("RightPanel").FindChild("CloseButton").gameObject;
        this.goJoinGuildRequest = base.transform.FindChild("RightPanel").FindChild("RequestButton").gameObject;
        this.guildMemberCountLabel = base.transform.FindChild("RightPanel").FindChild("GuildMemberCount").FindChild("Count").GetComponent<UILabel>();
        this.guildMaxMemberCountLabel = base.transform.FindChild("RightPanel").FindChild("GuildMemberCount").FindChild("MaxCount").GetComponent<UILabel>();
        // Hides the panel until Start has filled in the header, so empty labels are never shown.
        this.panel.alpha = 0f;
    }

    private IEnumerator Start()
    {
        while (!this.isInit)
        {
            yield return null;
        }
        // The header comes from the record passed to init. The members arrive later from the
        // server, so the header shows first and the grid fills in afterwards.
        this.UpdateInfo();
        this.panel.alpha = 1f;
        base.StartCoroutine(this.GuildDataLoad());
        yield break;
    }

    private void ClickCloseButton(GameObject go)
    {
        base.StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        // This is null when the one-argument overload was used, so there is then no opener to
        // re-enable.
        if (this.goOpenButton != null)
        {
            this.goOpenButton.collider.enabled = true;
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void ClickJoinGuildRequestButton(GameObject go)
    {
        base.StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        go.collider.enabled = false;
        // The request is handed to the search controller together with the list item. The panel is
        // destroyed right away and does not wait for any reply.
        GuildDataManager.Ins.guildManage.guildSearchCtr.GuildJoinRequest(this.guildInfo.guild_uid, this.goListItme);
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public void InitGuildJoinPanel(player_guild_list aGuildInfo)
    {
        this.guildInfo = aGuildInfo;
        UIEventListener.Get(this.goCloseButton).onClick = new UIEventListener.VoidDelegate(this.ClickCloseButton);
        UIEventListener.Get(this.goJoinGuildRequest).onClick = new UIEventListener.VoidDelegate(this.ClickJoinGuildRequestButton);
        // Set last, so Start cannot pass its wait loop before guildInfo and the click handlers
        // exist.
        this.isInit = true;
    }

    public void InitGuildJoinPanel(player_guild_list aGuildInfo, GameObject aOpenButton, GameObject aListItem, GuildInfoPanel.CALL_LOCATION aCallLocation)
    {
        this.callLocation = aCallLocation;
        this.goListItme = aListItem;
        this.goOpenButton = aOpenButton;
        // The extra fields are stored before calling the other overload, because that overload
        // sets isInit.
        this.InitGuildJoinPanel(aGuildInfo);
    }

    private void UpdateInfo()
    {
        // The button is hidden unless the panel came from guild search and the player has no
        // guild. For example, GUILD_SEARCH with guild_uid 0 keeps it, GUILD_SEARCH with guild_uid
        // 42 hides it, and GUILD_REQUEST always hides it.
        if (this.callLocation != CALL_LOCATION.GUILD_SEARCH)
        {
            this.goJoinGuildRequest.SetActive(false);
        }
        else if (GuildDataManager.Ins.guild_uid != 0)
        {
            this.goJoinGuildRequest.SetActive(false);
        }
        this.guildNameLabel.text = this.guildInfo.guild_name;
        this.guildLevelLabel.text = this.guildInfo.guild_level.ToString();
        this.guildMasterLabel.text = this.guildInfo.guild_master_name;
        // Builds the sprite name from the emblem number, so emblem 3 becomes "emblem3".
        this.guildEmblemSprite.spriteName = "emblem" + this.guildInfo.guild_emblem;
        this.guildCommentLabel.text = this.guildInfo.guild_comment;
    }

    private void UpdateGuildMemberList()
    {
        this.guildMemberCountLabel.text = this.memberInfoList.Count.ToString();
        // Single throws unless exactly one row in GuildDataManager's level table has this guild's
        // level.
        int guild_max_member_count = (from x in GuildDataManager.Ins.refGuildLevel
                                      where x.guild_level == this.guildInfo.guild_level
                                      select x).Single<ref_guild_level>().guild_max_member_count;
        this.guildMaxMemberCountLabel.text = guild_max_member_count.ToString();
        player_guild_member player_guild_member;

        // Returns null when the viewing player is not in this guild. It throws if the list holds
        // the player twice.
        player_guild_member = (from x in this.memberInfoList
                               where x.player_uid == UserDataManager.Ins.player_uid
                               select x).SingleOrDefault<player_guild_member>();
        if (player_guild_member != null)
        {
            // The viewer's own row is created before the others and uses InitForGuildInfo with a
            // null second argument. The loop below skips that player and uses InitForGuildJoin for
            // everyone else.
            GameObject gameObject = UnityEngine.Object.Instantiate(GuildPrefabManager.Ins.guildMemberItem) as GameObject;
            gameObject.transform.parent = this.grid.transform;
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
            gameObject.AddComponent<GuildMemberItem>().InitForGuildInfo(player_guild_member, null);
        }
        for (int i = 0; i < this.memberInfoList.Count; i++)
        {
            player_guild_member player_guild_member2 = this.memberInfoList[i];
            if (player_guild_member2.player_uid != UserDataManager.Ins.player_uid)
            {
                GameObject gameObject2 = UnityEngine.Object.Instantiate(GuildPrefabManager.Ins.guildMemberItem) as GameObject;
                gameObject2.transform.parent = this.grid.transform;
                gameObject2.transform.localPosition = Vector3.zero;
                gameObject2.transform.localScale = Vector3.one;
                gameObject2.AddComponent<GuildMemberItem>().InitForGuildJoin(player_guild_member2);
            }
        }
        // With fewer than four members, momentum and drag effects are turned off, and any drag
        // snaps back through ResetPosition.
        if (this.memberInfoList.Count < 4)
        {
            this.scrollView.momentumAmount = 0f;
            this.scrollView.dragEffect = UIScrollView.DragEffect.None;
            this.scrollView.onDragFinished = new UIScrollView.OnDragFinished(this.scrollView.ResetPosition);
        }
        this.grid.repositionNow = true;
        // repositionNow lays the rows out on the grid's next update. onReposition then resets the
        // scroll view so it starts at the top of the new rows.
        this.grid.onReposition = new UIGrid.OnReposition(this.scrollView.ResetPosition);
    }

    private IEnumerator GuildDataLoad()
    {
        // The same timestamp is sent encrypted in "st" and is also passed into the encryption of
        // the guild uid, so both fields come from one moment.
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_guild_uid = Common.EncryptString_AES(this.guildInfo.guild_uid.ToString(), sendTime);
        string send_url = Define.Ins.serverPath + "page/Guild/guildMember.aspx";
        WWWForm form = new WWWForm();
        form.AddField("st", encryptTime);
        form.AddField("gu", encrypt_guild_uid);
        WWW www = new WWW(send_url, form);
        yield return www;
        // On a network error the coroutine just ends. memberInfoList stays null and the grid stays
        // empty, with no retry.
        if (www.error != null)
        {
            yield break;
        }
        // The body is Base64-decoded and then read as JSON. The "player_guild_member" key must be
        // present, or the indexer throws.
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> dictionary = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        IList memberDataList = dictionary["player_guild_member"] as IList;
        this.memberInfoList = new List<player_guild_member>();
        int i = 0;
        while (i < memberDataList.Count)
        {
            IDictionary tmpData = memberDataList[i] as IDictionary;
            player_guild_member player_guild_member = new player_guild_member();
            // Each value goes through ToString before Convert, so it parses whether JSON gave a
            // number or a numeric string. A missing key throws and stops the load.
            player_guild_member.guild_uid = Convert.ToInt32(tmpData["guild_uid"].ToString());
            player_guild_member.player_uid = Convert.ToInt32(tmpData["player_uid"].ToString());
            player_guild_member.player_name = tmpData["player_name"].ToString();
            player_guild_member.member_rank = Convert.ToInt32(tmpData["member_rank"].ToString());
            player_guild_member.delegatecard = Convert.ToInt32(tmpData["delegatecard"].ToString());
            player_guild_member.player_rank = Convert.ToInt32(tmpData["player_rank"].ToString());
            player_guild_member.luna_give = Convert.ToInt32(tmpData["luna_give"].ToString());
            player_guild_member.connet_time = Convert.ToDateTime(tmpData["connet_time"].ToString());
            player_guild_member.deck_rank = Convert.ToInt32(tmpData["deck_rank"].ToString());
            this.memberInfoList.Add(player_guild_member);
            i++;
        }
        // OrderBy sorts by ascending member_rank and is stable, so members with equal rank keep
        // the server's order.
        this.memberInfoList = (from x in this.memberInfoList
                               orderby x.member_rank
                               select x).ToList<player_guild_member>();
        this.UpdateGuildMemberList();
        yield break;
    }
}
