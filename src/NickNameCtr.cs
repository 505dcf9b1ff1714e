/*
 * Checks a nickname typed by the player, first locally and then with the server, asks the player
 * to confirm it, then stores it on the server and resumes login. Tapping confirm runs
 * CoClickConfirm, which strips spaces into the nickName field and runs CheckNickName. If the
 * server accepts the name, CheckNickName builds a confirm popup whose buttons call NickNameOK or
 * NickNameCancel. NickNameOK removes the popup and runs SetNickName. On success, SetNickName fades
 * this panel out, calls OnClickLoginBtn on the start manager with the stored login type, and
 * destroys the panel. SetNickName sends whatever value CheckNickName last checked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class NickNameCtr : MonoBehaviour
{
    UILabel labelNotice;
    UILabel labelNickName;

    GameObject buttonConfirm;

    /// <summary>
    /// Set in CoClickConfirm and read by both server requests and by the confirm popup text.
    /// </summary>
    string nickName;
    
    /// <summary>
    /// Kept so NickNameCancel can destroy the popup; NickNameOK reaches the same popup through the
    /// clicked button's parent instead.
    /// </summary>
    GameObject PF_NickNameConfirm;

    GameObject startSceneManager;
    
    void Awake()
    {
        labelNotice = transform.FindChild("spriteNotice").FindChild("labelNotice").GetComponent<UILabel>();
        labelNickName = transform.FindChild("InputNickName").FindChild("Label").GetComponent<UILabel>();

        buttonConfirm = transform.FindChild("buttonConfirm").gameObject;
        UIEventListener.Get(buttonConfirm).onClick = ClickConfirm;
        startSceneManager = GameObject.Find("StartSceneManager").gameObject;
    }

    // Use this for initialization
    void Start()
    {
        labelNotice.text = Message.Ins.NICKNAME_NOTICE;
    }
    
    void ClickConfirm(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(CoClickConfirm(go));
    }
    IEnumerator CoClickConfirm(GameObject go)
    {
        yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
        // Only the space character is removed, so tabs and other whitespace remain and fall into
        // the other count in CheckNickName, which rejects the name.
        nickName = labelNickName.GetComponent<UILabel>().text.Replace(" ", string.Empty);
        yield return StartCoroutine(CheckNickName());
        // Runs only after CheckNickName has finished, including the server wait, so the button
        // stays disabled for the whole check. On a network error the check just ends, and the
        // button comes back with no popup.
        go.GetComponent<BoxCollider>().enabled = true;
    }
    
    //닉네임에 허용되는 것인지 판단합니다.
    bool IsEnglish(char ch)
    {
        if (('a' <= ch && ch <= 'z') || ('A' <= ch && ch <= 'Z'))
        { return true; }
        return false;
    }
    /// <summary>
    /// Accepts code points 44032 to 55203 and 12593 to 12686, which in Unicode are the Hangul
    /// syllables and the Hangul compatibility jamo blocks, so a lone consonant or vowel also
    /// passes.
    /// </summary>
    bool IsKorean(char ch)
    {
        if ((44032 <= ch && ch <= 55203) || (12593 <= ch && ch <= 12686))
        { return true; }
        return false;
    }
    bool IsInteger(char ch)
    {
        if ('0' <= ch && ch <= '9')
        { return true; }
        return false;
    }

    IEnumerator CheckNickName()
    {
        int indexKorean = 0;
        int indexEnglish = 0;
        int indexInteger = 0;
        int indexOther = 0;
        // Each character is counted exactly once, tested in the order Korean, English, digit, then
        // other.
        for (int i = 0; i < nickName.Length; i++)
        {
            if (IsKorean(nickName[i]))
            {
                indexKorean++;
            }
            else if (IsEnglish(nickName[i]))
            {
                indexEnglish++;
            }
            else if (IsInteger(nickName[i]))
            {
                indexInteger++;
            }
            else
            {
                indexOther++;
            }
        }

        // All four counts are zero only when the nickname is empty after the spaces were removed.
        if (indexKorean == 0 && indexEnglish == 0 && indexOther == 0 && indexInteger == 0)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NICKNAME_EXCEPTION_NO_WORD, null);
            yield break;
        }
        if (indexOther > 0)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NICKNAME_EXCEPTION_NOT_ALLOW, null);
            yield break;
        }
        // Needs at least two allowed characters and a weighted length of at most 16, where a
        // Korean character counts 2 and a letter or digit counts 1. For example, 8 Korean
        // characters weigh 16 and pass, 9 weigh 18 and fail, and 3 Korean plus 10 letters weigh 16
        // and pass.
        if (indexKorean + indexEnglish + indexInteger < 2 || indexKorean * 2 + indexEnglish + indexInteger > 16)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NICKNAME_EXCEPTION_NOT_ALLOW, null);
            yield break;
        }

        string send_url = Define.Ins.serverPath + "page/Start/checkNickName.aspx";
        WWWForm form = new WWWForm();
        form.AddField("player_uid", UserDataManager.Ins.player_uid);
        form.AddField("nn", nickName);

        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null)
        {
            yield break;
        }
        Debug.Log(send_url);
        // The response body is Base64 text that decodes to JSON holding a data1 list of result
        // records.
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        Model.Return_status rs = new Model.Return_status();
        var Data1 = (System.Collections.IList)reader["data1"];
        // If data1 holds several records, the last one sets rt_type and rt_desc.
        foreach (System.Collections.IDictionary data in Data1)
        {
            rs.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
            rs.rt_desc = data["rt_desc"].ToString();
        }

        // Only these four results are handled; any other rt_type ends the check silently.
        switch (rs.rt_type)
        {
            case (int)Define.OutPutResult.REQ_FAIL_NICKNAME:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NICKNAME_EXCEPTION_NG_WORD, null);
                break;
            case (int)Define.OutPutResult.REQ_FAIL_DUPLICATE_NICKNAME:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NICKNAME_EXCEPTION_SAME_NICKNAME, null);
                break;
            case (int)Define.OutPutResult.REQ_FAIL:
                print("닉네임 설정 실패");
                break;
            case (int)Define.OutPutResult.REQ_SUCCESS:
                PF_NickNameConfirm = Instantiate(PrefabManager.Ins.PF_NickNameConfirm) as GameObject;
                PF_NickNameConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
                PF_NickNameConfirm.transform.localPosition = Vector3.zero;
                PF_NickNameConfirm.transform.localScale = Vector3.one;
                PF_NickNameConfirm.transform.FindChild("labelConfirm").GetComponent<UILabel>().text = "'" + nickName + "'" + Message.Ins.NICKNAME_ARE_YOU_CONFIRM;
                // The popup's buttons call back into this component, so they work only while this
                // panel still exists.
                UIEventListener.Get(PF_NickNameConfirm.transform.FindChild("ConfirmButton").gameObject).onClick = NickNameOK;
                UIEventListener.Get(PF_NickNameConfirm.transform.FindChild("CancelButton").gameObject).onClick = NickNameCancel;
                break;
        }
    }

    IEnumerator SetNickName()
    {
        string send_url = Define.Ins.serverPath + "page/Start/setNickName.aspx";
        WWWForm form = new WWWForm();
        form.AddField("player_uid", UserDataManager.Ins.player_uid);
        form.AddField("nn", nickName);

        WWW www = new WWW(send_url, form);
        yield return www;

        if (www.error != null)
        {
            yield break;
        }
        Debug.Log(send_url);
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        Model.Return_status rs = new Model.Return_status();
        var Data1 = (System.Collections.IList)reader["data1"];
        foreach (System.Collections.IDictionary data in Data1)
        {
            rs.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
            rs.rt_desc = data["rt_desc"].ToString();
        }

        switch (rs.rt_type)
        {
            // On REQ_FAIL the panel stays open so the player can try again; results other than
            // these two do nothing.
            case (int)Define.OutPutResult.REQ_FAIL:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NICKNAME_SET_NOT_COMPLETED, null);
                break;
            case (int)Define.OutPutResult.REQ_SUCCESS:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NICKNAME_SET_COMPLETED, null);
                // Waits until the 0.3 second fade to zero alpha finishes before handing control
                // back to login.
                TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.3f, 0f);
                while (ta.enabled)
                {
                    yield return null;
                }
                // Passes null as the clicked object and uses the login type saved in PlayerPrefs
                // under "loginType".
                startSceneManager.GetComponent<csStartSceneManager>().OnClickLoginBtn(null, PlayerPrefs.GetString("loginType"));
                Destroy(this.gameObject);
                break;
        }
    }
    void NickNameOK(GameObject go)
    {
        StartCoroutine(CoNickNameOK(go));
    }

    IEnumerator CoNickNameOK(GameObject go)
    {
        yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
        // The clicked button's parent is the confirm popup, so the popup is removed before the set
        // request starts.
        Destroy(go.transform.parent.gameObject);
        yield return StartCoroutine(SetNickName());
    }
    void NickNameCancel(GameObject go)
    {
        StartCoroutine(CoNickNameCancel(go));
    }

    IEnumerator CoNickNameCancel(GameObject go)
    {
        yield return StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
        Destroy(PF_NickNameConfirm);
    }

}
