/*
 * Fills the guild shop from the reference items in GuildDataManager. Start builds one row for each
 * item whose sale window contains the current local time. Each row's buy button runs BuyItem,
 * which posts the purchase with the player, guild and item ids. On success BuyItem shows a reward
 * popup and refreshes the guild top bar. Otherwise it shows a shortage message or the server's own
 * text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Guild shop: the guild items on sale with name, amount and price in guild points; buy sends the
/// purchase and the top bar is refreshed after it.
/// </summary>
public class GuildShop : MonoBehaviour
{
    private const string ITEM_PREFAB_PATH = "Prefabs/Guild/PF_Item_GuildShop";

    private UIScrollView scrollView;
    private GameObject grid;

    void Awake()
    {
        scrollView = transform.FindChild("ScrollView").GetComponent<UIScrollView>();
        grid = scrollView.transform.FindChild("Grid").gameObject;
    }

    /// <summary>
    /// Start runs once, so the list and the sale-window check are not rebuilt when the panel is
    /// shown again.
    /// </summary>
    void Start()
    {
        DateTime now = DateTime.Now;
        GameObject itemPrefab = Resources.Load(ITEM_PREFAB_PATH) as GameObject;
        foreach (Model.ref_guild_item item in GuildDataManager.Ins.refGuildItem)
        {
            // Both ends of the window are inclusive. For an item open from 10:00 to 12:00, a local
            // time of 12:00 is shown and 12:01 is skipped.
            if (item.guild_item_open_time > now || now > item.guild_item_close_time)
            {
                continue;
            }
            // A local copy made on each pass gives every buy button's lambda its own item.
            Model.ref_guild_item shopItem = item;
            GameObject go = Instantiate(itemPrefab) as GameObject;
            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.FindChild("ItemName_Label").GetComponent<UILabel>().text = shopItem.guild_item_name;
            // "N0" adds group separators and drops decimals, so an amount of 1500 reads "X 1,500"
            // in an English culture.
            go.transform.FindChild("ItemAmount_Label").GetComponent<UILabel>().text = "X " + shopItem.guild_item_amount.ToString("N0");
            go.transform.FindChild("ItemPrice_Label").GetComponent<UILabel>().text = shopItem.guild_item_price.ToString("N0");
            go.transform.FindChild("Item_Spr").GetComponent<UISprite>().spriteName = shopItem.guild_item_no.ToString();
            UIEventListener.Get(go.transform.FindChild("BuyButton").gameObject).onClick = (b) => StartCoroutine(BuyItem(shopItem, b));
        }
        grid.GetComponent<UIGrid>().Reposition();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// The answer's data1[0].rt: 1 bought (the item goes to the station), 2 not enough guild
    /// points, else refused with data1[0].rt_desc.
    /// </summary>
    IEnumerator BuyItem(Model.ref_guild_item item, GameObject button)
    {
        // The button is disabled from the click until the reply arrives, so only one purchase per
        // button is pending at a time.
        button.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(button));

        WWWForm form = new WWWForm();
        form.AddField("puid", UserDataManager.Ins.player_uid);
        form.AddField("guid", GuildDataManager.Ins.guild_uid);
        form.AddField("iid", item.guild_item_id);

        WWW www = new WWW(Define.Ins.serverPath + "page/Guild/guildBuyItem.aspx", form);
        yield return www;
        // The button is enabled again before the error check, so it is usable again after a failed
        // request as well.
        button.collider.enabled = true;
        if (www.error != null)
            yield break;

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www.text));
        IDictionary data = (IDictionary)((IList)reader["data1"])[0];
        int rt = Convert.ToInt32(data["rt"].ToString());
        if (rt == 1)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EVENT_COUPON_GET_REWARD, null);
            // The top bar is refreshed only after a successful purchase.
            GuildDataManager.Ins.guildManage.topInfo.UpdateTopInfo();
        }
        else if (rt == 2)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_G_POINT_NOT_ENOUGH, null);
        }
        else
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(data["rt_desc"].ToString(), null);
        }
    }
}
