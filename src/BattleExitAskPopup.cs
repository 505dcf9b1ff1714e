/*
 * Asks for confirmation before leaving a battle. InitPopup stores the yes and no callbacks, and
 * Start fills in the message text and wires up both buttons. Yes clears auto replay, runs the yes
 * callback and destroys the popup. No only destroys it, and the no callback then runs from
 * OnDisable whenever the popup goes away without Yes having been pressed.
 */
using UnityEngine;

/** @class
     *  @brief 나가기 클릭시 점검하는 Popup
     */
public class BattleExitAskPopup : MonoBehaviour
{
    //- 배경 [blackBgSprite] -
    private UISprite blackBgSprite;

    //- 본문 [GrayPanel] -
    private GameObject go_Label_ConfirmText;
    private GameObject go_ButtonOk, go_ButtonCancel;

    private System.Action yesAction;
    private System.Action noAction;

    private bool isClickYes;

    void Awake()
    {
        blackBgSprite = transform.FindChild("BlackBackGround").FindChild("Sprite").GetComponent<UISprite>();

        go_Label_ConfirmText = transform.FindChild("Confirm").FindChild("Label_ConfirmText").gameObject;
        go_ButtonOk = transform.FindChild("Confirm").FindChild("ButtonOk").gameObject;
        go_ButtonCancel = transform.FindChild("Confirm").FindChild("ButtonCancel").gameObject;
    }

    // Use this for initialization
    void Start()
    {
        go_Label_ConfirmText.GetComponent<UILabel>().text = Message.Ins.OUT_OF_BATTLE_ASK;

        //- 버튼 핸들러 -
        UIEventListener.Get(go_ButtonOk).onClick = ClickYesButton;
        UIEventListener.Get(go_ButtonCancel).onClick = ClickNoButton;
    }

    public void InitPopup(System.Action aYesAction, System.Action aNoAction)
    {
        yesAction = aYesAction;
        noAction = aNoAction;
    }

    /// <summary>
    /// This covers Cancel and any other path that disables or destroys the popup, so InitPopup must
    /// have set noAction before then.
    /// </summary>
    void OnDisable()
    {
        if (!isClickYes)
            noAction();
    }

    #region "버튼에 메소드 연결"

    private void ClickYesButton(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        go.collider.enabled = false;

        if (BattleDataManager.Ins.isAutoReplay > 0)
            BattleDataManager.Ins.isAutoReplay = 0;

        // This is set before Destroy, so the OnDisable that follows skips the no callback.
        isClickYes = true;
        yesAction();
        Destroy(gameObject);
    }
    private void ClickNoButton(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        go.collider.enabled = false;

        Destroy(gameObject);
    }

    #endregion
}
