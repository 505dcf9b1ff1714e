/*
 * Runs the guild scene. Awake resets GuildDataManager's first-open flags. Start loads prefabs, the
 * background and the top bar, then repeats LoadGuildFirstData until it succeeds. Only after that
 * does it attach the sub-screen controllers and scale the anchors. LoadGuildFirstData reads the
 * reference tables and the player's guild id, picks the member panel or the normal-user panel, and
 * passes everything to GuildDataManager. Creating or leaving a guild later goes through
 * SetGuildCreateSeccess, which reloads, or SetGuildDestory, which resets local state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;
using UnityEngine;

public class GuildManager : MonoBehaviour
{
    public Transform guildUIRoot;
    public GameObject goGuildMemberPanel;
    public GameObject goNormalUserPanel;
    public GameObject goNoticeIcon;
    public GameObject goGuildCreate;
    public GameObject goGuildSearch;
    public GameObject goGuildRequest;
    public GameObject goGuildInfo;
    public GameObject goGuildReciveRequest;
    public GameObject goGuildHistory;
    public GameObject goGuildSearchForGuild;
    public GameObject goGuildShop;
    private UISprite spriteBG;
    private GameObject userInfo;
    private GameObject powerCapsule;
    private GameObject cardDeckBackButton;
    /// <summary>
    /// Becomes true only after a response has been fully parsed. An error or an exception leaves it
    /// false.
    /// </summary>
    private bool _isFirstDataLoad;

    public GuildCreate guildCreateCtr { get; set; }

    public GuildSearch guildSearchCtr { get; set; }

    public GuildRequestList guildRequestListCtr { get; set; }

    public GuildInfo guildInfoCtr { get; set; }

    public GuildReciveRequest guildReciveRequestCtr { get; set; }

    public GuildHistory guildHistory { get; set; }

    public GuildSearch guildSearchForGuild { get; set; }

    public GuildShop guildShop { get; set; }

    public TopInfoGuild topInfo { get; set; }

    private void Awake()
    {
        GuildDataManager.Ins.isTestMode = false;
        // The background sprite is looked up through the parent's "UI Root" hierarchy and later
        // filled by LoadSpriteBG in Start.
        this.spriteBG = base.transform.parent.FindChild("UI Root").FindChild("AnchorCenter").FindChild("Background").FindChild("SpriteBg").GetComponent<UISprite>();
        GuildDataManager.Ins.isGuildInfoFirstOpen = true;
        GuildDataManager.Ins.isNormalUserFirstOpen = true;
    }

    private IEnumerator Start()
    {
        GuildPrefabManager.Ins.LoadGuildPrefab();
        base.StartCoroutine(SceneManager.Ins.LoadSpriteBG(11, "Etc", "main_bg", this.spriteBG));
        this.InitTopPlayerInfo();
        // If a load fails, the loop waits three seconds and asks again. It repeats until a load
        // succeeds, so the scene never finishes loading while the server keeps failing.
        while (!this._isFirstDataLoad)
        {
            yield return base.StartCoroutine(this.LoadGuildFirstData());
            if (!this._isFirstDataLoad)
            {
                yield return new WaitForSeconds(3f);
            }
        }
        // The controllers are attached only after the first data load, so these properties are
        // null before that. Two separate GuildSearch components are created, on two different
        // objects.
        this.guildCreateCtr = this.goGuildCreate.AddComponent<GuildCreate>();
        this.guildSearchCtr = this.goGuildSearch.AddComponent<GuildSearch>();
        this.guildRequestListCtr = this.goGuildRequest.AddComponent<GuildRequestList>();
        this.guildInfoCtr = this.goGuildInfo.AddComponent<GuildInfo>();
        this.guildReciveRequestCtr = this.goGuildReciveRequest.AddComponent<GuildReciveRequest>();
        this.guildHistory = this.goGuildHistory.AddComponent<GuildHistory>();
        this.guildSearchForGuild = this.goGuildSearchForGuild.AddComponent<GuildSearch>();
        this.guildShop = this.goGuildShop.AddComponent<GuildShop>();
        GameObject anchors_center_display = this.guildUIRoot.FindChild("AnchorCenter").gameObject;
        SceneManager.Ins.SetScaleScreenSize(anchors_center_display);
        // Undoes the anchor's scaling on the background. For example, an anchor scale of 0.8 gives
        // the background 1.25, so the product stays 1.
        if (anchors_center_display.transform.localScale != new Vector3(1f, 1f, 1f))
        {
            anchors_center_display.transform.FindChild("Background").gameObject.transform.localScale = new Vector3(1f / anchors_center_display.transform.localScale.x, 1f / anchors_center_display.transform.localScale.y, 1f / anchors_center_display.transform.localScale.z);
        }
        SceneManager.Ins.SetScaleScreenSize(this.guildUIRoot.FindChild("AnchorTopLeft").gameObject);
        // Signals that the scene is ready only after the data, the controllers and the scaling are
        // all in place.
        SceneManager.Ins.CompleteToLoadScene();
        yield return null;
    }

    private void InitTopPlayerInfo()
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(GuildPrefabManager.Ins.guildTopInfo) as GameObject;
        gameObject.transform.parent = this.guildUIRoot.FindChild("AnchorTopLeft").transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        this.topInfo = gameObject.AddComponent<TopInfoGuild>();
        this.cardDeckBackButton = gameObject.transform.FindChild("BackButton").gameObject;
        this.cardDeckBackButton.SetActive(true);
        // The back button plays the cancel sound and returns to MainScene.
        UIEventListener.Get(this.cardDeckBackButton).onClick = new UIEventListener.VoidDelegate(this.ClickCardDeckBackButton);
    }

    private void ClickCardDeckBackButton(GameObject go)
    {
        base.StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        SceneManager.Ins.LoadScene("MainScene");
    }

    private IEnumerator LoadGuildFirstData()
    {
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        // Uses the same request pattern as the member load. The timestamp is sent encrypted and
        // also passed into the encryption of the player uid.
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        string send_url = Define.Ins.serverPath + "page/Guild/guildFirstDataLoad.aspx";
        WWWForm form = new WWWForm();
        form.AddField("st", encryptTime);
        form.AddField("pu", encrypt_player_uid);
        WWW www = new WWW(send_url, form);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> dictionary = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        IList refGuildData = (IList)dictionary["ref_guild"];
        // Only the first row of ref_guild is read, so any further rows are ignored.
        IDictionary tmpData = refGuildData[0] as IDictionary;
        ref_guild refGuild = new ref_guild();
        refGuild.guild_create_need_luna = Convert.ToInt32(tmpData["guild_create_need_luna"].ToString());
        refGuild.guild_create_need_player_rank = Convert.ToInt32(tmpData["guild_create_need_player_rank"].ToString());
        refGuild.guild_day_bonus_power_capsul = Convert.ToInt32(tmpData["guild_day_bonus_power_capsul"].ToString());
        refGuild.guild_give_limit_luna = Convert.ToInt32(tmpData["guild_give_limit_luna"].ToString());
        refGuild.guild_rejoin_condition_time = Convert.ToInt32(tmpData["guild_give_limit_luna"].ToString());
        IList refGuildLevelData = (IList)dictionary["ref_guild_level"];
        List<ref_guild_level> refGuildLevel = new List<ref_guild_level>();
        // Copies every level row in server order. GuildInfoPanel later looks up max member count
        // in this table by guild_level.
        for (int i = 0; i < refGuildLevelData.Count; i++)
        {
            tmpData = refGuildLevelData[i] as IDictionary;
            ref_guild_level guildLevel = new ref_guild_level();
            guildLevel.guild_level = Convert.ToInt32(tmpData["guild_level"].ToString());
            guildLevel.guild_level_need_luna = Convert.ToInt32(tmpData["guild_level_need_luna"].ToString());
            guildLevel.guild_max_member_count = Convert.ToInt32(tmpData["guild_max_member_count"].ToString());
            guildLevel.guild_give_power_capsule = Convert.ToInt32(tmpData["guild_give_power_capsule"].ToString());
            refGuildLevel.Add(guildLevel);
        }

        IList refGuildItemData = (IList)dictionary["ref_guild_item"];
        List<ref_guild_item> refGuildItem = new List<ref_guild_item>();
        for (int i = 0; i < refGuildItemData.Count; i++)
        {
            tmpData = refGuildItemData[i] as IDictionary;
            ref_guild_item guildItem = new ref_guild_item();
            guildItem.guild_item_id = Convert.ToInt32(tmpData["guild_item_id"].ToString());
            guildItem.guild_item_name = tmpData["guild_item_name"].ToString();
            guildItem.guild_item_no = Convert.ToInt32(tmpData["guild_item_no"].ToString());
            guildItem.guild_item_amount = Convert.ToInt32(tmpData["guild_item_amount"].ToString());
            guildItem.guild_item_price = Convert.ToInt32(tmpData["guild_item_price"].ToString());
            guildItem.guild_item_buy_enable_count = Convert.ToInt32(tmpData["guild_item_buy_enable_count"].ToString());
            guildItem.guild_item_open_time = Convert.ToDateTime(tmpData["guild_item_open_time"].ToString());
            guildItem.guild_item_close_time = Convert.ToDateTime(tmpData["guild_item_close_time"].ToString());
            guildItem.guild_item_comment = tmpData["guild_item_comment"].ToString();
            refGuildItem.Add(guildItem);
        }


        // The "RT" row carries the player's guild id, and 0 means the player has no guild.
        IList RT = (IList)dictionary["RT"];
        tmpData = RT[0] as IDictionary;
        int rt = Convert.ToInt32(tmpData["rt"].ToString());
        print(send_url);
        // Set before the panels are switched, so Start's loop ends once this coroutine returns.
        this._isFirstDataLoad = true;
        if (rt == 0)
        {
            GuildDataManager.Ins.isGuildInfoFirstOpen = true;
            GuildDataManager.Ins.guild_uid = 0;
            this.goGuildMemberPanel.SetActive(false);
            this.goNormalUserPanel.SetActive(true);
        }
        else
        {
            // A nonzero rt is stored as the guild uid, and the member panel is shown instead of
            // the normal-user panel.
            GuildDataManager.Ins.guild_uid = rt;
            this.goNormalUserPanel.SetActive(false);
            this.goGuildMemberPanel.SetActive(true);
        }
        // Runs on every successful load, including reloads from CoSetGuildCreateSeccess. It passes
        // this manager along with the tables.
        GuildDataManager.Ins.SetGuildInitData(refGuild, refGuildLevel, refGuildItem, this);
        yield break;
    }

    public void SetGuildCreateSeccess()
    {
        base.StartCoroutine(this.CoSetGuildCreateSeccess());
    }

    /// <summary>
    /// Refreshes the top bar first, then reruns the first-data load so the new guild id switches
    /// the panels. If this reload fails, it is not retried.
    /// </summary>
    private IEnumerator CoSetGuildCreateSeccess()
    {
        GuildDataManager.Ins.guildManage.topInfo.UpdateTopInfo();
        yield return base.StartCoroutine(this.LoadGuildFirstData());
        yield break;
    }

    /// <summary>
    /// Resets only local state. The notice icon is hidden, the guild id is cleared and the
    /// normal-user panel is shown, without any server request.
    /// </summary>
    public void SetGuildDestory()
    {
        this.goNoticeIcon.SetActive(false);
        GuildDataManager.Ins.isNormalUserFirstOpen = true;
        GuildDataManager.Ins.guild_uid = 0;
        this.goNormalUserPanel.SetActive(true);
        this.goGuildMemberPanel.SetActive(false);
    }
}
