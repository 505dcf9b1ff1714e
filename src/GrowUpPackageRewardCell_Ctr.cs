/*
 * Shows one level-reward row of the grow-up package and lets the player claim it from the server.
 * Awake caches the child widgets and wires the receive button, and Init_Cell fills the row and
 * picks one of three states from the purchase flag, the player's level and the shop's
 * received-level list. A click disables the button, then the coroutine posts an encrypted claim,
 * retries on network errors, reloads the received list through ShopDataManager and calls Init_Cell
 * again so the row shows the new state. The same coroutine also refreshes the exclamation mark on
 * the grow-up pack button elsewhere in the scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Model;
using JsonFx.Json;
using Holoville.HOTween;
public class GrowUpPackageRewardCell_Ctr : MonoBehaviour
{
    UILabel rank_Label;
    UILabel reward_Label;
    UISprite reward_Spr;
    GameObject receive_Button;
    GameObject blackSpr;
    GameObject receiveCompleteSpr;

    /// <summary>
    /// Row data set by Init_Cell; the click coroutine reads its need_level and passes it back to
    /// Init_Cell after the claim.
    /// </summary>
    ref_growup_pack_reward reward_Info;
    Return_status returnStatus;
    void Awake()
    {
        rank_Label = transform.FindChild("Rank_Label").GetComponent<UILabel>();
        reward_Label = transform.FindChild("Reward_Label").GetComponent<UILabel>();
        receive_Button = transform.FindChild("Receive_Button").gameObject;
        UIEventListener.Get(receive_Button).onClick = Click_ReceiveButton;
        blackSpr = transform.FindChild("Black_Spr").gameObject;
        receiveCompleteSpr = transform.FindChild("ReceiveComplete_Spr").gameObject;
        reward_Spr = transform.FindChild("Reward_Spr").GetComponent<UISprite>();
    }
    /// <summary>
    /// Three outcomes: the package is not bought or the player's level is too low, so all overlays
    /// stay hidden; the level is received, so the dark cover and completed mark show; otherwise the
    /// receive button shows. For example, with the package bought, need_level 20, player_level 25
    /// and 20 missing from the received list, only the button appears.
    /// </summary>
    public void Init_Cell(ref_growup_pack_reward _reward_Info, bool buyThisPackage)
    {
        reward_Info = _reward_Info;        
        rank_Label.text = "Rank. " + reward_Info.need_level;
        Init_RewardLabelAndSprite();
        // All three overlays are reset first because the cell is filled again after a claim and
        // may have been showing another state.
        receive_Button.SetActive(false);
        blackSpr.SetActive(false);
        receiveCompleteSpr.SetActive(false);
        if (buyThisPackage && reward_Info.need_level <= UserDataManager.Ins.userData.player_level)
        {
            if (ShopDataManager.Ins.growUpPack_receiveList.Exists(r => r == reward_Info.need_level))
            {
                blackSpr.SetActive(true);
                receiveCompleteSpr.SetActive(true);
            }
            else
                receive_Button.SetActive(true);
        }
    }
    /// <summary>
    /// Ids not listed in the switch leave the label and sprite as they were before the call.
    /// </summary>
    void Init_RewardLabelAndSprite()
    {
        switch (reward_Info.reward_id)
        {
            case 710105:
                reward_Label.text = "론 " + reward_Info.reward_count;
                // Larger sprite only when both hold, e.g. need_level 30 with count 150 gives
                // middle, while need_level 25 with count 150 or need_level 30 with count 50 gives
                // small.
                if (reward_Info.need_level % 10 == 0 && 100 <= reward_Info.reward_count)
                    reward_Spr.spriteName = "710105_middle";
                else
                reward_Spr.spriteName = "710105_small";
                break;
            case 710101:
                reward_Label.text = "파워캡슐 " + reward_Info.reward_count;
                reward_Spr.spriteName = "710101";
                break;
            case 772003:
                reward_Label.text = "★3\n강화카드세트";
                reward_Spr.spriteName = "772003";
                break;
            case 772004:
                reward_Label.text = "★4\n강화카드세트";
                reward_Spr.spriteName = "772004";
                break;
            case 79500101:
                reward_Label.text = "미지의 조각\n" + reward_Info.reward_count;
                reward_Spr.spriteName = "79500101";
                break;
            case 79500201:
                reward_Label.text = "영웅의 조각\n" + reward_Info.reward_count;
                reward_Spr.spriteName = "79500201";
                break;
            case 120630:
                reward_Label.text = "시크릿 메모리\n" + "x" + reward_Info.reward_count;
                reward_Spr.spriteName = "120630";
                break;
            case 120634:
                reward_Label.text = "★4 진화카드\n" + "x" + reward_Info.reward_count;
                reward_Spr.spriteName = "120634_num3";
                break;
            case 120635:
                reward_Label.text = "★5 진화카드\n" + "x" + reward_Info.reward_count;
                reward_Spr.spriteName = "120635";
                break;
        }
    }
    /// <summary>
    /// The collider stays off until the coroutine ends, on both its success and give-up paths, so a
    /// second tap cannot send a duplicate claim.
    /// </summary>
    void Click_ReceiveButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        StartCoroutine(Co_Click_ReceiveButton(go));
    }
    IEnumerator Co_Click_ReceiveButton(GameObject go)
    {        
        // The request starts two frames after the click.
        yield return null;
        yield return null;
        int reconnect_Count = 0;
        SceneManager.Ins.WaitSpr_On_Off(true);
        // One UTC time is encrypted as send_time and also passed when encrypting the uid and
        // level, so all three fields come from the same moment.
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        string encrypt_need_level = Common.EncryptString_AES(reward_Info.need_level.ToString(), sendTime);
        string send_url = Define.Ins.serverPath + "page/Shop/Give_GrowupPackageLvReward.aspx";

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("send_time", encryptTime);
        wwwForm.AddField("player_uid", encrypt_player_uid);
        wwwForm.AddField("need_level", encrypt_need_level);
        WWW www = null;
        // At most three requests are sent, with a 3 second wait after each failure; after the
        // third failure the count reaches 3 and the error popup ends the coroutine.
        while (reconnect_Count < 3)
        {
            www = new WWW(send_url, wwwForm);
            yield return www;
            if (www.error != null)
            {
                yield return new WaitForSeconds(3f);
                reconnect_Count++;
                print("reconnect_Count : " + reconnect_Count);
                if (3 <= reconnect_Count)
                {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
                    // Leaving here skips the steps below, so the wait sprite and the button
                    // collider are restored first so the player can retry.
                    SceneManager.Ins.WaitSpr_On_Off(false);
                    go.collider.enabled = true;
                    yield break;
                }
            }
            else
                break;
        }
        // The reply body is Base64-decoded JSON whose "data1" list holds the return status.
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        returnStatus = FromWeb.GetReturnTypeIlist((System.Collections.IList)reader["data1"]);
        // 0 means the claim succeeded, and the received list is reloaded before the popup. 1 means
        // the level was already taken. Any other value shows no popup and reloads nothing, but the
        // cell is still redrawn.
        switch (returnStatus.rt_type)
        {
            case 0:
                yield return StartCoroutine(ShopDataManager.Ins.Get_PlayerInfo_GrowupPackage());
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RECEIVE_GROWUP_REWARD, null);
                break;
            case 1:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ALREADY_BUY_ITEM, null);
                // The received list is reloaded so the refresh below shows this rank as claimed.
                yield return StartCoroutine(ShopDataManager.Ins.Get_PlayerInfo_GrowupPackage());
                break;
        }
        // true is passed because only a bought package shows the receive button, so the row now
        // resolves to received or claimable from the reloaded list.
        Init_Cell(reward_Info, true);
        // The mark stays visible only while ShopDataManager still reports a receivable reward.
        GameObject.Find("buttonGrowUpPack").transform.FindChild("ExcMark").gameObject.SetActive(ShopDataManager.Ins.Check_GrowUpPackage_ReceiveAble());
        SceneManager.Ins.WaitSpr_On_Off(false);
        go.collider.enabled = true;
    }
}
