using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent singleton that shows the game's common popups: a message closed by a touch, a
/// message with yes and no buttons, and a message with one button. Each popup is a clone of the
/// pfCommonPopup prefab ("pfCommonPopup(Clone)", the name other code looks it up by) placed under
/// SceneManager's top panel, or its chatting panel for the chatting variant:
///   pfCommonPopup(Clone)/TouchPanel               touch anywhere (touch popups)
///   pfCommonPopup(Clone)/Popup/Label_Message      the message
///   pfCommonPopup(Clone)/Popup/ButtonYes, ButtonNo (yes/no popups)
///   pfCommonPopup(Clone)/Popup/ButtonOk           (one-button popups)
/// Buttons sit two levels below the popup root, which is where the yes handlers of the callers
/// look for the popup they close.
/// </summary>
public class PopUpManager : MonoBehaviour
{
    static PopUpManager instance = null;

    /// <summary>
    /// Reuses an instance already in the scene, otherwise creates one on a new object.
    /// </summary>
    public static PopUpManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(PopUpManager)) as PopUpManager;
            }

            if (instance == null)
            {
                GameObject go = new GameObject("_PopUpManager");
                instance = go.AddComponent(typeof(PopUpManager)) as PopUpManager;
            }

            return instance;
        }
    }

    private const string COMMON_POPUP_PATH = "Prefab/Common/pfCommonPopup";

    /// <summary>
    /// Seconds a one-shot message stays up when it is not touched first.
    /// </summary>
    private const float ONE_SHOT_TIME = 2f;

    private GameObject pfCommonPopup;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        pfCommonPopup = Resources.Load(COMMON_POPUP_PATH) as GameObject;
    }

    void OnApplicationQuit()
    {
        instance = null;
    }

    #region 터치 팝업

    /// <summary>
    /// Shows aMessage until the screen is touched; then aCallBack (if any) gets the touch panel
    /// and the popup closes.
    /// </summary>
    public void displayerPopup_ReadyToTouch(string aMessage, UIEventListener.VoidDelegate aCallBack = null)
    {
        MakeTouchPopup(SceneManager.Ins.topPanel, aMessage, aCallBack);
    }

    /// <summary>
    /// The touch popup on the chatting panel, so it shows above the chat.
    /// </summary>
    public void displayerPopupForChatting_ReadyToTouch(string aMessage, UIEventListener.VoidDelegate aCallBack = null)
    {
        MakeTouchPopup(SceneManager.Ins.chattingPanel, aMessage, aCallBack);
    }

    /// <summary>
    /// The touch popup telling the result of linking the account.
    /// </summary>
    public void displayerPopup_ReadyToTouchForGoogleSync(string aMessage, UIEventListener.VoidDelegate aCallBack)
    {
        MakeTouchPopup(SceneManager.Ins.topPanel, aMessage, aCallBack);
    }

    /// <summary>
    /// A short notice that closes by itself after ONE_SHOT_TIME seconds, or at a touch.
    /// </summary>
    public void displayPopUp_OneShot(string aMessage)
    {
        GameObject popup = MakeTouchPopup(SceneManager.Ins.topPanel, aMessage, null);
        StartCoroutine(CloseAfter(popup, ONE_SHOT_TIME));
    }

    #endregion

    #region 예/아니오 팝업

    /// <summary>
    /// Asks aMessage. Yes calls aYes with the yes button and hides the popup; the popup object
    /// stays until the handler (or whoever it hands the popup to) destroys it. No calls aNo (if
    /// any) and closes the popup.
    /// </summary>
    public void PopUp_YesORNo(string aMessage, UIEventListener.VoidDelegate aYes, UIEventListener.VoidDelegate aNo = null)
    {
        MakeYesNoPopup(SceneManager.Ins.topPanel, aMessage, aYes, aNo);
    }

    /// <summary>
    /// The yes/no popup of the sign-in service questions (another device signed in, sign out).
    /// </summary>
    public void PopUp_YesORNoForPlayService(string aMessage, UIEventListener.VoidDelegate aYes)
    {
        MakeYesNoPopup(SceneManager.Ins.topPanel, aMessage, aYes, null);
    }

    /// <summary>
    /// The yes/no popup of the station's take-all. The take-all button stays disabled while the
    /// question is open; No turns StationDataManager.buttonAllGet back on.
    /// </summary>
    public void PopUp_YesORNoForStation(string aMessage, UIEventListener.VoidDelegate aYes)
    {
        MakeYesNoPopup(SceneManager.Ins.topPanel, aMessage, aYes, ReleaseStationAllGetButton);
    }

    private void ReleaseStationAllGetButton(GameObject go)
    {
        if (StationDataManager.Ins.buttonAllGet != null)
        {
            StationDataManager.Ins.buttonAllGet.GetComponent<BoxCollider>().enabled = true;
        }
    }

    #endregion

    #region 단일 버튼 팝업

    /// <summary>
    /// A message with one button: aCallBack gets the button (and the popup hides, left for the
    /// handler to destroy); without a handler the button just closes the popup.
    /// </summary>
    public void NetworkNotConnect(string aMessage, UIEventListener.VoidDelegate aCallBack)
    {
        MakeOkPopup(SceneManager.Ins.topPanel, aMessage, aCallBack);
    }

    /// <summary>
    /// The one-button popup telling that the game server has a problem.
    /// </summary>
    public void GameServerError(string aMessage, UIEventListener.VoidDelegate aCallBack)
    {
        MakeOkPopup(SceneManager.Ins.topPanel, aMessage, aCallBack);
    }

    #endregion

    #region 팝업 생성

    private GameObject MakePopup(GameObject aParent, string aMessage)
    {
        if (pfCommonPopup == null)
        {
            pfCommonPopup = Resources.Load(COMMON_POPUP_PATH) as GameObject;
        }

        GameObject popup = NGUITools.AddChild(aParent, pfCommonPopup);
        popup.transform.FindChild("Popup").FindChild("Label_Message").GetComponent<UILabel>().text = aMessage;
        return popup;
    }

    private GameObject MakeTouchPopup(GameObject aParent, string aMessage, UIEventListener.VoidDelegate aCallBack)
    {
        GameObject popup = MakePopup(aParent, aMessage);
        GameObject touchPanel = popup.transform.FindChild("TouchPanel").gameObject;

        UIEventListener.Get(touchPanel).onClick = (GameObject go) =>
        {
            if (aCallBack != null)
            {
                aCallBack(go);
            }
            Destroy(popup);
        };
        return popup;
    }

    private void MakeYesNoPopup(GameObject aParent, string aMessage, UIEventListener.VoidDelegate aYes, UIEventListener.VoidDelegate aNo)
    {
        GameObject popup = MakePopup(aParent, aMessage);
        GameObject buttonYes = popup.transform.FindChild("Popup").FindChild("ButtonYes").gameObject;
        GameObject buttonNo = popup.transform.FindChild("Popup").FindChild("ButtonNo").gameObject;

        UIEventListener.Get(buttonYes).onClick = (GameObject go) =>
        {
            Answer(popup, go, aYes);
        };
        UIEventListener.Get(buttonNo).onClick = (GameObject go) =>
        {
            if (aNo != null)
            {
                aNo(go);
            }
            Destroy(popup);
        };
    }

    private void MakeOkPopup(GameObject aParent, string aMessage, UIEventListener.VoidDelegate aCallBack)
    {
        GameObject popup = MakePopup(aParent, aMessage);
        GameObject buttonOk = popup.transform.FindChild("Popup").FindChild("ButtonOk").gameObject;

        UIEventListener.Get(buttonOk).onClick = (GameObject go) =>
        {
            Answer(popup, go, aCallBack);
        };
    }

    /// <summary>
    /// Hands the clicked button to aHandler and hides the popup. The popup is not destroyed here:
    /// the handlers close it themselves, some only after a request they start (through
    /// go.transform.parent.parent), so it must outlive this frame. With no handler it closes.
    /// </summary>
    private void Answer(GameObject aPopup, GameObject aButton, UIEventListener.VoidDelegate aHandler)
    {
        if (aHandler == null)
        {
            Destroy(aPopup);
            return;
        }

        aHandler(aButton);
        if (aPopup != null)
        {
            aPopup.SetActive(false);
        }
    }

    private IEnumerator CloseAfter(GameObject aPopup, float aSeconds)
    {
        yield return new WaitForSeconds(aSeconds);
        if (aPopup != null)
        {
            Destroy(aPopup);
        }
    }

    #endregion
}
