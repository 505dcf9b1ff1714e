using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// List of the guilds the player has asked to join and not yet been answered by: one row each
/// with the guild's name and level, loaded when the panel opens.
/// </summary>
public class GuildRequestList : MonoBehaviour
{
    private const string ITEM_PREFAB_PATH = "Prefabs/Guild/PF_Item_GuildRequest";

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
        StartCoroutine(LoadRequestList());
    }

    /// <summary>
    /// The answer's data1 holds guild_uid, guild_name and guild_level per request.
    /// </summary>
    IEnumerator LoadRequestList()
    {
        WWWForm form = new WWWForm();
        form.AddField("puid", UserDataManager.Ins.player_uid);
        WWW www = new WWW(Define.Ins.serverPath + "page/Guild/guildMyRequestList.aspx", form);
        yield return www;
        if (www.error != null)
            yield break;

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));
        foreach (GameObject old in itemList)
        {
            Destroy(old);
        }
        itemList.Clear();

        GameObject itemPrefab = Resources.Load(ITEM_PREFAB_PATH) as GameObject;
        foreach (IDictionary data in (IList)reader["data1"])
        {
            GameObject go = Instantiate(itemPrefab) as GameObject;
            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.FindChild("GuildName_Label").GetComponent<UILabel>().text = data["guild_name"].ToString();
            go.transform.FindChild("GuildLevel_Label").GetComponent<UILabel>().text = "Lv." + Convert.ToInt32(data["guild_level"].ToString());
            itemList.Add(go);
        }
        grid.GetComponent<UIGrid>().Reposition();
        scrollView.ResetPosition();
    }
}
