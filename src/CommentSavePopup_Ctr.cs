/*
 * Save disables its own button, and Save_Comment then posts the encrypted comment and decodes the
 * answer. On a network error or refused text it re-enables the button for another try; on success
 * it writes the comment into an open profile popup and destroys itself. The wait sprite covers the
 * time from sending to the answer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Popup for writing the player's profile comment. Save sends it to the server; on success the
/// open profile popup shows the new comment. Close drops it unsaved.
/// </summary>
public class CommentSavePopup_Ctr : MonoBehaviour
{
    private UIInput input_Comment;
    private GameObject save_Button;
    private GameObject close_Button;

    void Awake()
    {
        input_Comment = transform.FindChild("Comment_Input").GetComponent<UIInput>();
        save_Button = transform.FindChild("Save_Button").gameObject;
        close_Button = transform.FindChild("Close_Button").gameObject;

        UIEventListener.Get(save_Button).onClick = Click_Save;
        UIEventListener.Get(close_Button).onClick = Click_Close;
    }

    void Click_Close(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        Destroy(gameObject);
    }

    void Click_Save(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(Save_Comment(go));
    }

    /// <summary>
    /// Sends the comment; the answer's data1[0].rt is 1 when saved and 0 when the text was refused.
    /// </summary>
    IEnumerator Save_Comment(GameObject go)
    {
        // The text is read once before the request, so the text sent and the text later put on the
        // profile are the same even if the input changes while waiting.
        string comment = input_Comment.value;

        SceneManager.Ins.WaitSpr_On_Off(true);

        // A single UTC time is both encrypted as the st field and used as the key for pu and ment,
        // which lets the server build the same key from st; calling DateTime.UtcNow a second time
        // could give a different second.
        DateTime sendTime = DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        string encrypt_ment = Common.EncryptString_AES(comment, sendTime);

        string send_url = Define.Ins.serverPath + "page/Profile/SetProfileMent.aspx";
        WWWForm form = new WWWForm();
        form.AddField("pu", encrypt_player_uid);
        form.AddField("ment", encrypt_ment);
        form.AddField("st", encryptTime);

        WWW www = new WWW(send_url, form);
        yield return www;

        SceneManager.Ins.WaitSpr_On_Off(false);

        if (www.error != null)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR);
            go.collider.enabled = true;
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        IList data1 = (IList)reader["data1"];
        // Only the first entry of data1 is read, and its rt goes through ToString, so a string or
        // a number both convert.
        int rt = Convert.ToInt32(((IDictionary)data1[0])["rt"].ToString());

        if (rt != 1)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_BAD_WORD_INPUT, null);
            go.collider.enabled = true;
            yield break;
        }

        // The profile popup is found by its clone name; when it is not open, the save still counts
        // and only the saved message is shown.
        GameObject profile = GameObject.Find("PF_Profile_Popup(Clone)");
        if (profile != null)
        {
            profile.GetComponent<ProfilePopup_Ctr>().profileMent_Label.text = comment;
        }
        PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PROFILE_MENT_SAVE, null);
        Destroy(gameObject);
    }
}
