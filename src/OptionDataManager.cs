/*
 * Sends account option requests to server pages and acts on the returned result codes with popups,
 * PlayerPrefs flags or quitting the app. A single instance reached through Ins survives scene
 * loads. Every request posts the player uid as form field pi, Base64-decodes the reply, parses it
 * as JSON and reads rt_type from the entries of data1. SetWithdraw(4) reads the withdrawal state
 * and may offer a cancel that runs SetWithdraw(2); SetWithdraw(1) records a withdrawal.
 * CheckAccount may ask the player to link the Google account, and a yes leads through
 * ClickGoogleSyncOK to SetGoogleSync.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using State;


public class OptionDataManager : MonoBehaviour
{
    /// <summary>
    /// Inside SetWithdraw, the parameter with the same name hides this field.
    /// </summary>
    public int callType;
    /// <summary>
    /// Holds the last rt_type of 1, 2 or 3 received when SetWithdraw runs with call type 4; any
    /// other result leaves it unchanged.
    /// </summary>
    public int withdraw_state;

    public bool isGoogleSync;


    private static OptionDataManager instance = null;
    /// <summary>
    /// Resolves the singleton lazily: it reuses the cached instance, otherwise finds one in the
    /// scene, otherwise creates a GameObject named _OptionDataManager with this component.
    /// </summary>
    public static OptionDataManager Ins
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(OptionDataManager)) as OptionDataManager;
            }
            if (instance == null)
            {
                GameObject go = new GameObject("_OptionDataManager");
                instance = go.AddComponent(typeof(OptionDataManager)) as OptionDataManager;
            }
            return instance;
        }
    }

    void OnApplicationQuit()
    {
        // Clearing the static on quit keeps Ins from handing out the reference to an object that
        // Unity is tearing down.
        instance = null;
    }
    void Awake()
    {
        // Keeps this object, and any coroutine running on it, alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

 
    /// <summary>
    /// The callType value is sent as field ct. The value 4 only reads the state; otherwise a result
    /// of 1 stores withdraw_flag 1 in PlayerPrefs for call type 1, or 0 for call type 2, and opens
    /// a confirm popup.
    /// </summary>
    public IEnumerator SetWithdraw(int callType)
    {
        string send_url = Define.Ins.serverPath + "page/Option/setWithdraw.aspx";
        WWWForm form = new WWWForm();
        form.AddField("pi", UserDataManager.Ins.player_uid);
        form.AddField("ct", callType);

        WWW www = new WWW(send_url, form);
        yield return www;

        // On a network error the coroutine simply ends, so a caller yielding on it resumes with
        // nothing shown.
        if (www.error != null)
        {
            yield break;
        }
        Debug.Log(send_url);
        string serializeString = Common.Base64Decode(www.text);

        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        Model.Return_status rs = new Model.Return_status();
        // If data1 holds several entries, the last one's rt_type and rt_desc win; if it is empty,
        // rs keeps the values of a new Return_status.
        IList Data1 = (IList)reader["data1"];
        foreach (IDictionary data in Data1)
        {

            rs.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
            rs.rt_desc = data["rt_desc"].ToString();
        }
        // For call type 4, each of 1, 2 and 3 is stored in withdraw_state, and 1 also opens a
        // popup whose button calls CallWithdrawCancel.
        if (callType == 4)
        {
            switch (rs.rt_type)
            {
                case 1:     //아직 시작전
                    withdraw_state = rs.rt_type;
                    //상태가 1일때 철회버튼 활성화
                    PopUpManager.Instance.NetworkNotConnect(Message.Ins.OPTION_WITHDRAW_CANCEL, CallWithdrawCancel);
                    break;
                case 2: //이미끝남
                    withdraw_state = rs.rt_type;
                    break;
                case 3: //이미시작됨
                    withdraw_state = rs.rt_type;
                    break;
            }
        }
        else
        {

            // For other call types, only rt_type 1 goes on; -1 and every other value end the
            // coroutine without any UI change.
            switch (rs.rt_type)
            {
                case -1:    //실패
                    print("탈퇴 신청 실패");
                    yield break;
                case 1: //성공    
                    break;
                default:
                    yield break;
            }

            if (callType == 1)
            {  //탈퇴

                // The withdraw_flag saved in PlayerPrefs keeps the result across launches: it is 1
                // after this branch and 0 after the cancel branch.
                PlayerPrefs.SetInt("withdraw_flag", 1);


                // Parenting to topPanel with zero position and unit scale places the popup at the
                // panel origin at its prefab size; its button quits the app through
                // ClickWithdrawConfirm.
                GameObject PF_WithdrawConfirm = Instantiate(PrefabManager.Ins.PF_WithdrawConfirm) as GameObject;
                PF_WithdrawConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
                PF_WithdrawConfirm.transform.localPosition = Vector3.zero;
                PF_WithdrawConfirm.transform.localScale = Vector3.one;
                PF_WithdrawConfirm.transform.FindChild("spriteBGWarning").FindChild("labelWarning").GetComponent<UILabel>().text = Message.Ins.OPTION_WITHDRAW_CALL_COMPLETE;
                GameObject buttonConfirm = PF_WithdrawConfirm.transform.FindChild("buttonConfirm").gameObject;
                UIEventListener.Get(buttonConfirm).onClick = ClickWithdrawConfirm;


                // Destroys this manager's own object; because Unity compares destroyed objects
                // equal to null, the next Ins call will find or create a fresh instance.
                Destroy(gameObject);

            }
            else if (callType == 2)
            {    //신청철회

                PlayerPrefs.SetInt("withdraw_flag", 0);

                GameObject PF_WithdrawConfirm = Instantiate(PrefabManager.Ins.PF_WithdrawConfirm) as GameObject;
                PF_WithdrawConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
                PF_WithdrawConfirm.transform.localPosition = Vector3.zero;
                PF_WithdrawConfirm.transform.localScale = Vector3.one;
                PF_WithdrawConfirm.transform.FindChild("spriteBGWarning").FindChild("labelWarning").GetComponent<UILabel>().text = Message.Ins.OPTION_WITHDRAW_CANCEL_COMPLETE;
                GameObject buttonConfirm = PF_WithdrawConfirm.transform.FindChild("buttonConfirm").gameObject;
                UIEventListener.Get(buttonConfirm).onClick = ClickWithdrawConfirm;
            }
        }
    }

    #region Google Sync 관련
    /// <summary>
    /// 구글 계정 연동 계정 체크.
    /// </summary>
    public IEnumerator CheckAccount()
    {
        string send_url = Define.Ins.serverPath + "page/Option/checkAccount.aspx";
        WWWForm form = new WWWForm();
        form.AddField("pi", UserDataManager.Ins.player_uid);
        // Casting Social.localUser to PlayGamesLocalUser requires the Google Play Games platform
        // to be active, or the cast throws before any request is sent.
        form.AddField("aid", ((GooglePlayGames.PlayGamesLocalUser)UnityEngine.Social.localUser).id);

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
        IList Data1 = (IList)reader["data1"];

        foreach (IDictionary data in Data1)
        {
            rs.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
            rs.rt_desc = data["rt_desc"].ToString();
        }

        // A result of -1 asks the player to confirm linking and routes yes to ClickGoogleSyncOK; 1
        // shows the completed message and quits the app; any other code does nothing.
        switch (rs.rt_type)
        {
            case -1:
            {
                PopUpManager.Instance.PopUp_YesORNo(Message.Ins.ACCOUNT_GOOGLESYNC_ALERT, ClickGoogleSyncOK);
                break;
            }
            case 1:
            {
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ACCOUNT_GOOGLESYNC_COMPLETED, null);
                Application.Quit();
                break;
            }
        }
    }

    /// <summary>
    /// Turns off the button's collider against repeat taps, plays the click effect, starts the link
    /// request on this manager and destroys the popup two parents above the button.
    /// </summary>
    void ClickGoogleSyncOK(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(CallSetGoogleSync());
        NGUITools.Destroy(go.transform.parent.parent.gameObject);
    }

	/// <summary>
	/// Shows the wait sprite for the whole request and hides it once SetGoogleSync returns,
	/// including when that coroutine ended early on a network error.
	/// </summary>
	IEnumerator CallSetGoogleSync()
	{
		SceneManager.Ins.WaitSpr_On_Off (true);
		yield return StartCoroutine(SetGoogleSync());
		SceneManager.Ins.WaitSpr_On_Off (false);
	}

    IEnumerator SetGoogleSync()
    {
       string send_url = Define.Ins.serverPath + "page/Option/setAccount.aspx";
        WWWForm form = new WWWForm();
        form.AddField("pi", UserDataManager.Ins.player_uid);
        form.AddField("aid", ((GooglePlayGames.PlayGamesLocalUser)UnityEngine.Social.localUser).id);
    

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
        IList Data1 = (IList)reader["data1"];

        foreach (IDictionary data in Data1)
        {
            rs.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
            rs.rt_desc = data["rt_desc"].ToString();
        }

        // A result of 0 shows the failure message and 1 shows the completed message; any other
        // code shows nothing.
        switch (rs.rt_type)
        {
            case 0:     
            {
               PopUpManager.Instance.displayerPopup_ReadyToTouchForGoogleSync(Message.Ins.ACCOUNT_GOOGLESYNC_FAIL, null);
               break;
            }
            case 1:    
            {
               PopUpManager.Instance.displayerPopup_ReadyToTouchForGoogleSync(Message.Ins.ACCOUNT_GOOGLESYNC_COMPLETED, null);
               break;
            }
        }

    }
    #endregion



    /// <summary>
    /// Disabling the collider stops a second tap while the app is quitting.
    /// </summary>
    void ClickWithdrawConfirm(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled=false;
        Application.Quit();
    }

    /// <summary>
    /// Plays the button sound, starts the cancel request and removes the popup two parents up from
    /// the button; the request runs on this manager, so it continues after the popup is gone.
    /// </summary>
    public void CallWithdrawCancel(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        StartCoroutine(CoCallWithdrawCancel());
        Destroy(go.transform.parent.parent.gameObject);
    }

    IEnumerator CoCallWithdrawCancel()
    {
        yield return StartCoroutine(SetWithdraw(2));
    }
}
