/*
 * Lists the join requests other players have sent to this guild and lets the viewer answer each
 * one. Every time the panel is enabled, the list is fetched again and rebuilt as one grid row per
 * request. Each row's accept and refuse buttons start Answer for that player. Answer posts the
 * decision, shows a popup with the outcome and removes the row. Both coroutines read the guild uid
 * from GuildDataManager, and Answer also sends the player uid from UserDataManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// The guild's received join requests (for its master and vice masters): one row per player with
/// accept and refuse buttons, each sent to the server at once.
/// </summary>
public class GuildReciveRequest : MonoBehaviour
{
    private const string ITEM_PREFAB_PATH = "Prefabs/Guild/PF_Item_GuildReciveRequest";

    private UIScrollView scrollView;
    private GameObject grid;
    private List<GameObject> itemList = new List<GameObject>();

    void Awake()
    {
        scrollView = transform.FindChild("ScrollView").GetComponent<UIScrollView>();
        grid = scrollView.transform.FindChild("Grid").gameObject;
    }

    void OnEnable()
    {
        StartCoroutine(LoadReciveRequestList());
    }

    /// <summary>
    /// The answer's data1 holds player_uid, player_name and player_rank per request.
    /// </summary>
    IEnumerator LoadReciveRequestList()
    {
        WWWForm form = new WWWForm();
        form.AddField("guid", GuildDataManager.Ins.guild_uid);
        WWW www = new WWW(Define.Ins.serverPath + "page/Guild/guildReciveRequestList.aspx", form);
        yield return www;
        // On a network error the coroutine stops with no message, and the rows from the last load
        // stay as they were.
        if (www.error != null)
            yield break;

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));
        // The old rows are destroyed only after a reply has been decoded, so opening the panel
        // again replaces the list instead of adding duplicate rows.
        foreach (GameObject old in itemList)
        {
            Destroy(old);
        }
        itemList.Clear();

        GameObject itemPrefab = Resources.Load(ITEM_PREFAB_PATH) as GameObject;
        foreach (IDictionary data in (IList)reader["data1"])
        {
            // The uid goes through ToString before conversion, so it is read the same way
            // whichever numeric type the JSON reader produced.
            int playerUid = Convert.ToInt32(data["player_uid"].ToString());
            string playerName = data["player_name"].ToString();

            GameObject go = Instantiate(itemPrefab) as GameObject;
            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.FindChild("PlayerName_Label").GetComponent<UILabel>().text = playerName;
            go.transform.FindChild("PlayerRank_Label").GetComponent<UILabel>().text = data["player_rank"].ToString();
            // playerUid, playerName and go are declared inside the loop, so each row's handlers
            // keep that row's own values. The clicked button, b, is passed to Answer so that
            // Answer can disable it.
            UIEventListener.Get(go.transform.FindChild("AcceptButton").gameObject).onClick = (b) => StartCoroutine(Answer(playerUid, playerName, true, go, b));
            UIEventListener.Get(go.transform.FindChild("RefuseButton").gameObject).onClick = (b) => StartCoroutine(Answer(playerUid, playerName, false, go, b));
            itemList.Add(go);
        }
        // Reposition lays the new rows out at once, and ResetPosition moves the scroll view back
        // to its start.
        grid.GetComponent<UIGrid>().Reposition();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// The answer's data1[0].rt: 1 done; on accept 2 means the player joined elsewhere or the guild
    /// is full, 3 that the request was withdrawn; on refuse anything else means it was gone.
    /// </summary>
    IEnumerator Answer(int playerUid, string playerName, bool accept, GameObject item, GameObject button)
    {
        // The button stays disabled while the request is pending, so repeated clicks cannot send
        // the same answer twice.
        button.collider.enabled = false;
        WWWForm form = new WWWForm();
        form.AddField("puid", UserDataManager.Ins.player_uid);
        form.AddField("tuid", playerUid);
        form.AddField("guid", GuildDataManager.Ins.guild_uid);
        string page = accept ? "page/Guild/guildJoinAccept.aspx" : "page/Guild/guildJoinRefuse.aspx";

        WWW www = new WWW(Define.Ins.serverPath + page, form);
        yield return www;
        if (www.error != null)
        {
            // After a network error the button is enabled again and the row is kept, so the same
            // answer can be sent again.
            button.collider.enabled = true;
            yield break;
        }

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));
        int rt = Convert.ToInt32(((IDictionary)((IList)reader["data1"])[0])["rt"].ToString());
        string notice;
        if (accept)
        {
            notice = rt == 1 ? playerName + Message.Ins.GUILD_JOIN_SUCCESS2
                : rt == 2 ? playerName + Message.Ins.GUILD_JOIN_FAIL1
                : playerName + Message.Ins.GUILD_JOIN_FAIL2;
        }
        else
        {
            notice = rt == 1 ? playerName + Message.Ins.GUILD_TARGET_USER_GUILD_JOINLIST_DELETE
                : playerName + Message.Ins.GUILD_NOWHERE_TARGET_USER_AT_JOIN_LIST;
        }
        PopUpManager.Instance.displayerPopup_ReadyToTouch(notice, null);

        // The row is removed whatever rt was, once any reply has been decoded.
        itemList.Remove(item);
        Destroy(item);
        // repositionNow makes the grid lay itself out on its next update, after Unity has carried
        // out the deferred Destroy at the end of the frame.
        grid.GetComponent<UIGrid>().repositionNow = true;
    }
}
