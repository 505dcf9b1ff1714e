/*
 * Shows a one-button alert whose content depends on UserDataManager.alertType, read in Start, and
 * destroys itself when confirm is pressed.
 */
using UnityEngine;

public class ShowAlertCtr : MonoBehaviour
{
    private UILabel labelAlert;

    private GameObject buttonConfirm;

    //기기 변경때만 사용하는 것들
    private GameObject spriteLine;
    private GameObject labelWhatIs;

    #region UNITY BASIC
    void Awake()
    {
        labelAlert = transform.FindChild("spriteBGWarning").FindChild("labelWarning").GetComponent<UILabel>();
        spriteLine = transform.FindChild("spriteBGWarning").FindChild("spriteLine").gameObject;
        labelWhatIs = transform.FindChild("spriteBGWarning").FindChild("labelWhatIs").gameObject;

        buttonConfirm = transform.FindChild("buttonConfirm").gameObject;
    }

    void Start()
    {
        UIEventListener.Get(buttonConfirm).onClick = ClickConfirm;

        // Only SAME_DEVICE changes the prefab: it hides the spriteLine and labelWhatIs objects and
        // sets the warning text. NO_ACCOUNT and EXPLAIN_CHANGE_DEVICE leave the prefab's content
        // as it is.
        switch (UserDataManager.Ins.alertType)
        {
            case State.ALERT_TYPE.SAME_DEVICE:
                spriteLine.SetActive(false);
                labelWhatIs.SetActive(false);
                labelAlert.text = Message.Ins.ALERT_SAME_DEVICE;
                break;
            case State.ALERT_TYPE.NO_ACCOUNT:
                break;
            case State.ALERT_TYPE.EXPLAIN_CHANGE_DEVICE:
                break;
        }
    }
    #endregion

    private void ClickConfirm(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));

        Destroy(gameObject);
    }

}
