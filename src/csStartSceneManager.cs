using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Controller of the start scene, on the scene object "StartSceneManager". From Start it checks the
/// network, reads the states of the three servers, asks for consent to the privacy policy and the
/// terms, loads the asset bundles while the prologue plays, and then shows the login buttons. A
/// login goes through the server select dialog (its start button calls OnClickLoginBtn again),
/// logs in on the chosen server, installs the local database and loads the reference data and the
/// player's data, then moves to the lobby.
/// The dialogs are made from prefabs under Prefab/Start/ and carry their own controllers
/// (ServerSelecter, PrivacyAndTermCtr, PrologueNewCtr, LoginWarningCtr, NickNameCtr,
/// ChangeDeviceCtr).
/// </summary>
public class csStartSceneManager : MonoBehaviour
{
    /// <summary>
    /// Version of the privacy policy and terms texts; consent is asked again when the version the
    /// player agreed to (PlayerPrefs "privacy_and_term") differs.
    /// </summary>
    public int privacy_and_term = 1;

    /// <summary>
    /// Version of the prologue; it plays again when the version last seen (PlayerPrefs
    /// "prologue_version") differs.
    /// </summary>
    public int prologue_version = 1;

    /// <summary>
    /// "google" or "guest", the login button last pressed.
    /// </summary>
    public string loginType = "guest";

    /// <summary>
    /// Name of the chosen server ("1서버"), shown beside the login buttons.
    /// </summary>
    public UILabel serverName;

    public GameObject buttonGoogle;
    public GameObject buttonGuest;

    const string PREFAB_PATH = "Prefab/Start/";
    const string LOGIN_TYPE_GOOGLE = "google";
    const string LOGIN_TYPE_GUEST = "guest";

    GameObject anchorCenter;
    UILabel labelState;
    GameObject buttonChangeDevice;

    // Asset bundle download display, handed to LoadAssetManager.
    GameObject progressBar;
    UILabel labelCount;
    UISprite spriteLoading;

    GameObject goServerSelect;
    GameObject goLoginWarning;

    // The server is chosen once per launch; the login runs once at a time.
    bool isServerChosen = false;
    bool isLoggingIn = false;

    void Awake()
    {
        Transform uiRoot = GameObject.Find("UIRoot").transform;
        anchorCenter = uiRoot.FindChild("AnchorCenter").gameObject;

        labelState = anchorCenter.transform.FindChild("LabelState").GetComponent<UILabel>();
        serverName = anchorCenter.transform.FindChild("LabelServerName").GetComponent<UILabel>();
        buttonGoogle = anchorCenter.transform.FindChild("buttonGoogle").gameObject;
        buttonGuest = anchorCenter.transform.FindChild("buttonGuest").gameObject;
        buttonChangeDevice = uiRoot.FindChild("AnchorBottomRight").FindChild("buttonChangeDevice").gameObject;

        Transform loading = uiRoot.FindChild("AnchorBottom").FindChild("Loading");
        progressBar = loading.FindChild("ProgressBar").gameObject;
        labelCount = loading.FindChild("LabelCount").GetComponent<UILabel>();
        spriteLoading = loading.FindChild("SpriteLoading").GetComponent<UISprite>();

        UIEventListener.Get(buttonGoogle).onClick = ClickGoogle;
        UIEventListener.Get(buttonGuest).onClick = ClickGuest;
        UIEventListener.Get(buttonChangeDevice).onClick = ClickChangeDevice;

        // Nothing can be pressed until the start-up checks are done.
        progressBar.SetActive(false);
        labelCount.gameObject.SetActive(false);
        ShowLoginButtons(false);
    }

    IEnumerator Start()
    {
        SceneManager.Ins.s_currentScene = SceneManager.S_START_SCENE;

        labelState.text = Message.Ins.DATA_VERIFYING;
        yield return StartCoroutine(SceneManager.Ins.VerifyNetworkState());
        yield return StartCoroutine(GetServerState());

        // The saved server (server 1 on a first launch) is named until another is chosen.
        int savedServer = PlayerPrefs.GetInt("SavedServerNumber");
        serverName.text = (savedServer == 0 ? 1 : savedServer) + "서버";

        // Consent is asked once for each version of the texts; PrivacyAndTermCtr stores the
        // version and raises the flag when it is confirmed.
        if (PlayerPrefs.GetInt("privacy_and_term") != privacy_and_term)
        {
            SceneManager.Ins.isPrivacyAndTermDone = false;
            OpenDialog("pfPrivacyAndTerm").AddComponent<PrivacyAndTermCtr>();
            ResetPrivacyAndTerm();
            while (!SceneManager.Ins.isPrivacyAndTermDone)
            {
                yield return null;
            }
        }
        else
        {
            SceneManager.Ins.isPrivacyAndTermDone = true;
        }

        // The asset bundles load while the prologue plays; PrologueNewCtr ends itself once they
        // are loaded.
        labelState.text = Message.Ins.DATA_UPDATE;
        StartCoroutine(LoadAssetManager.Ins.AllAssetBundleLoadForStartScene(progressBar, labelCount, spriteLoading));
        if (PlayerPrefs.GetInt("prologue_version") != prologue_version)
        {
            SceneManager.Ins.isPrologueDone = false;
            OpenDialog("pfPrologueNew").AddComponent<PrologueNewCtr>();
            while (!SceneManager.Ins.isPrologueDone)
            {
                yield return null;
            }
        }
        else
        {
            SceneManager.Ins.isPrologueDone = true;
        }
        while (!InitGameManager.Ins.isAssetBundleLoad)
        {
            yield return null;
        }

        labelState.text = Message.Ins.TOUCH_TO_SCREEN;
        ShowLoginButtons(true);
    }

    /// <summary>
    /// Reads the states of servers 1 to 3 for the server select dialog. The answer's "data1" holds
    /// one row (server_no, server_state) per server; on a network error the states stay as they
    /// are.
    /// </summary>
    IEnumerator GetServerState()
    {
        string send_url = Define.Ins.loginPath + "page/Start/getServerState.aspx";

        WWW www = new WWW(send_url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(send_url);
            Debug.Log(www.error);
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        IList Data1 = (IList)reader["data1"];
        foreach (IDictionary data in Data1)
        {
            int state = Convert.ToInt32(data["server_state"].ToString());
            switch (Convert.ToInt32(data["server_no"].ToString()))
            {
                case 1:
                    Define.Ins.serverState1 = state;
                    break;
                case 2:
                    Define.Ins.serverState2 = state;
                    break;
                case 3:
                    Define.Ins.serverState3 = state;
                    break;
            }
        }
    }

    void ShowLoginButtons(bool isShow)
    {
        buttonGoogle.SetActive(isShow);
        buttonGuest.SetActive(isShow);
        buttonChangeDevice.SetActive(isShow);
        serverName.gameObject.SetActive(isShow);
        buttonGoogle.collider.enabled = isShow;
        buttonGuest.collider.enabled = isShow;
    }

    /// <summary>
    /// A dialog made from its prefab under the scene's centre anchor.
    /// </summary>
    GameObject OpenDialog(string prefabName)
    {
        GameObject dialog = Instantiate(Resources.Load(PREFAB_PATH + prefabName)) as GameObject;
        dialog.transform.parent = anchorCenter.transform;
        dialog.transform.localPosition = Vector3.zero;
        dialog.transform.localScale = Vector3.one;
        return dialog;
    }

    /// <summary>
    /// The consent dialog opens with both boxes unchecked and its confirm button hidden, which
    /// PrivacyAndTermCtr shows once both are checked.
    /// </summary>
    void ResetPrivacyAndTerm()
    {
        Transform dialog = anchorCenter.transform.FindChild("pfPrivacyAndTerm(Clone)");
        dialog.FindChild("CheckBoxPrivacy").FindChild("SpriteCheck").gameObject.SetActive(false);
        dialog.FindChild("CheckBoxTerm").FindChild("SpriteCheck").gameObject.SetActive(false);
        dialog.FindChild("buttonConfirm").gameObject.SetActive(false);
    }

    void ClickGoogle(GameObject go)
    {
        DisableLoginButtons();
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        OnClickLoginBtn(go, LOGIN_TYPE_GOOGLE);
    }

    /// <summary>
    /// A guest login is warned about first; the warning's OK goes on with OnClickLoginBtn and its
    /// cancel turns the login buttons back on.
    /// </summary>
    void ClickGuest(GameObject go)
    {
        DisableLoginButtons();
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        loginType = LOGIN_TYPE_GUEST;
        if (goLoginWarning == null)
        {
            goLoginWarning = OpenDialog("pfLoginWarning");
            goLoginWarning.AddComponent<LoginWarningCtr>();
        }
        goLoginWarning.SetActive(true);
        goLoginWarning.transform.localPosition = new Vector3(0, 185f, 0);
    }

    void DisableLoginButtons()
    {
        buttonGoogle.collider.enabled = false;
        buttonGuest.collider.enabled = false;
    }

    void ClickChangeDevice(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        GameObject changeDevice = OpenDialog("pfChangeDevice");
        changeDevice.AddComponent<ChangeDeviceCtr>().buttonChangeDeviceFromStartScene = buttonChangeDevice;
        buttonChangeDevice.SetActive(false);
    }

    /// <summary>
    /// Goes on with a login of aLoginType. The first call of a launch opens the server select
    /// dialog; its start button saves the choice and calls here again, and the login then runs.
    /// NickNameCtr calls here once the nickname is saved, to log in again.
    /// </summary>
    public void OnClickLoginBtn(GameObject go, string aLoginType)
    {
        loginType = aLoginType;
        DisableLoginButtons();
        if (goLoginWarning != null)
        {
            goLoginWarning.SetActive(false);
        }

        if (!isServerChosen)
        {
            if (goServerSelect == null || !goServerSelect.activeSelf)
            {
                if (goServerSelect == null)
                {
                    goServerSelect = OpenDialog("pfServerSelect");
                    goServerSelect.AddComponent<ServerSelecter>();
                }
                goServerSelect.SetActive(true);
                return;
            }
            isServerChosen = true;
            goServerSelect.SetActive(false);
        }

        if (!isLoggingIn)
        {
            StartCoroutine(Login());
        }
    }

    /// <summary>
    /// Logs in on the chosen server, then installs the local database, loads the reference data
    /// and the player's data, and moves to the lobby.
    /// </summary>
    IEnumerator Login()
    {
        isLoggingIn = true;
        PlayerPrefs.SetString("loginType", loginType);

        string accountID;
        if (loginType == LOGIN_TYPE_GOOGLE)
        {
            // The account is the signed-in Google Play player; without one there is no ID.
            GooglePlayGameManager.Ins.LoginGPGS();
            yield return null;
            accountID = GooglePlayGameManager.Ins.GetNameGPGS();
            if (string.IsNullOrEmpty(accountID))
            {
                LoginFailed(Message.Ins.NO_ACCOUNT_ID);
                yield break;
            }
        }
        else
        {
            accountID = SystemInfo.deviceUniqueIdentifier.Substring(1, 10);
        }

        string send_url = Define.Ins.loginPath + "page/LoginPage/login.aspx";
        WWWForm form = new WWWForm();
        form.AddField("id", accountID);
        form.AddField("login_type", loginType);

        WWW www = new WWW(send_url, form);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(send_url);
            Debug.Log(www.error);
            LoginFailed(Message.Ins.CONNECT_STATUS_PROBLEM);
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        // rt_type 1 is a login; any other value refuses it, with user_state telling why an account
        // is blocked (0 when it is not).
        Model.Return_status rs = new Model.Return_status();
        int playerUID = 0;
        int userState = 0;
        IList Data1 = (IList)reader["data1"];
        foreach (IDictionary data in Data1)
        {
            rs.rt_type = Convert.ToInt32(data["rt_type"].ToString());
            rs.rt_desc = data["rt_desc"].ToString();
            playerUID = Convert.ToInt32(data["player_uid"].ToString());
            userState = Convert.ToInt32(data["user_state"].ToString());
        }

        if (userState != 0)
        {
            labelState.text = string.Empty;
            PopUpManager.Instance.displayerPopup_ReadyToTouch(UserStateMessage(userState), ClickBlockedAccount);
            yield break;
        }
        if (rs.rt_type != 1)
        {
            LoginFailed(Message.Ins.NO_ACCOUNT_ID);
            yield break;
        }

        UserDataManager.Ins.player_uid = playerUID;
        SceneManager.Ins.deviceID = accountID;

        // The local database, downloaded again when its version differs from the server's.
        labelState.text = Message.Ins.DATA_LOADING;
        int sqliteVersion = 0;
        yield return StartCoroutine(GetSqliteVersion(v => sqliteVersion = v));
        yield return StartCoroutine(LocalDatabaseAccess.Ins.InstallDB(sqliteVersion));
        yield return StartCoroutine(LocalDatabaseAccess.Ins.LoadRefInitData());
        yield return StartCoroutine(LocalDatabaseAccess.Ins.GetLoadingImageInfo());
        yield return StartCoroutine(LocalDatabaseAccess.Ins.GetNogoodWordInfo());
        yield return StartCoroutine(LocalDatabaseAccess.Ins.GetOperatorComment());
        yield return StartCoroutine(LocalDatabaseAccess.Ins.GetOperatorMessengerDialogueInfo());
        yield return StartCoroutine(SceneManager.Ins.InitLoadingTip());

        // The player's data.
        labelState.text = Message.Ins.LOADING_GAME;
        yield return StartCoroutine(UserDataManager.Ins.UpdateData());
        if (UserDataManager.Ins.userData == null)
        {
            LoginFailed(Message.Ins.CONNECT_STATUS_PROBLEM);
            yield break;
        }

        // A new account chooses its nickname first; NickNameCtr logs in again once it is saved.
        if (string.IsNullOrEmpty(UserDataManager.Ins.userData.player_nickName))
        {
            labelState.text = string.Empty;
            OpenDialog("pfNickName").AddComponent<NickNameCtr>();
            isLoggingIn = false;
            yield break;
        }

        yield return StartCoroutine(InitGameManager.Ins.GetInAppNotice());

        labelState.text = Message.Ins.GAME_START;
        SceneManager.Ins.LoadScene(SceneManager.S_MAIN_SCENE);
    }

    /// <summary>
    /// The version of the local database on the server: "data1" holds one row with sqlite_ver.
    /// </summary>
    IEnumerator GetSqliteVersion(Action<int> aResult)
    {
        string send_url = Define.Ins.serverPath + "page/Start/getSqliteVersion.aspx";

        WWW www = new WWW(send_url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(send_url);
            Debug.Log(www.error);
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        IList Data1 = (IList)reader["data1"];
        foreach (IDictionary data in Data1)
        {
            aResult(Convert.ToInt32(data["sqlite_ver"].ToString()));
        }
    }

    /// <summary>
    /// Tells why the login did not go through and turns the login buttons back on.
    /// </summary>
    void LoginFailed(string aMessage)
    {
        isLoggingIn = false;
        labelState.text = Message.Ins.TOUCH_TO_SCREEN;
        PopUpManager.Instance.displayerPopup_ReadyToTouch(aMessage, null);
        buttonGoogle.collider.enabled = true;
        buttonGuest.collider.enabled = true;
    }

    /// <summary>
    /// The text of a blocked account's state: 1 hacking, 2 bug abuse, 3 posing as staff.
    /// </summary>
    string UserStateMessage(int aUserState)
    {
        switch (aUserState)
        {
            case 1:
                return Message.Ins.USER_STATE_HACKING;
            case 2:
                return Message.Ins.USER_STATE_BUG_ABUSING;
            case 3:
                return Message.Ins.USER_STATE_GM_FAIT;
            default:
                return Message.Ins.USER_STATE_DEFAULT;
        }
    }

    /// <summary>
    /// A blocked account cannot play: touching the notice ends the game.
    /// </summary>
    void ClickBlockedAccount(GameObject go)
    {
        Application.Quit();
    }
}
