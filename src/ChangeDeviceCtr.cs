/*
 * Drives the device-change panel: Awake finds the warning label, the three input labels and two
 * buttons by child path, and Start sets the warning text and wires the clicks. A change click
 * checks that each input differs from its placeholder text. ChangeDevice then posts the entries to
 * the server, decodes the reply and shows the popup for its status code before destroying the
 * panel. Closing reactivates buttonChangeDeviceFromStartScene, so whoever creates the panel must
 * assign that field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using JsonFx.Json;

public class ChangeDeviceCtr : MonoBehaviour {

    private UILabel             labelWarning;

    private GameObject          buttonClose;
    private GameObject          buttonChangeDevice;

    private UILabel             labelNickName;
    private UILabel             labelEmail;
    private UILabel             labelPassword;

    /// <summary>
    /// Must be set before the panel is used; it is reactivated on close and on each failure status
    /// from -5 to 0.
    /// </summary>
    public  GameObject          buttonChangeDeviceFromStartScene;

	#region Unity Basic
    void Awake()
    {
        labelWarning = transform.FindChild("changeDevice").FindChild("spriteBGWarning").FindChild("labelWarning").GetComponent<UILabel>();

        labelNickName = transform.FindChild("changeDevice").FindChild("InputID").FindChild("Label").GetComponent<UILabel>();
        labelEmail = transform.FindChild("changeDevice").FindChild("InputEmail").FindChild("Label").GetComponent<UILabel>();
        labelPassword = transform.FindChild("changeDevice").FindChild("InputPW").FindChild("Label").GetComponent<UILabel>();

        buttonClose = transform.FindChild("buttonClose").gameObject;

        buttonChangeDevice = transform.FindChild("changeDevice").FindChild("buttonChangeDevice").gameObject;
    }
    
    void Start()
    {
        labelWarning.text = Message.Ins.DEVICE_CHANGE_WARNING;

        UIEventListener.Get(buttonClose).onClick = ClickClose;
        UIEventListener.Get(buttonChangeDevice).onClick = ClickChange;
    }
	#endregion

    /// <summary>
    /// The change button's collider stays off while a request is pending; each early return below
    /// turns it back on, and ChangeDevice does so on a network error.
    /// </summary>
    private void ClickChange(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));

        // Spaces are removed before the checks, so the literals below are the placeholder texts
        // without their spaces; typed entries are also sent with their spaces removed.
        string _name = labelNickName.text.Replace(" ", string.Empty);
        string _email = labelEmail.text.Replace(" ", string.Empty);
        string _password = labelPassword.text.Replace(" ", string.Empty);

        // An untouched input still shows its placeholder text, so a match means the field was left
        // empty.
        if (_name == "저장하신아이디(닉네임)를입력하세요.")
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CHANGE_DEVICE_NO_ID);

            go.GetComponent<BoxCollider>().enabled = true;
            return;
        }
        if (_email == "가입하신이메일을입력하세요.")
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CHANGE_DEVICE_NO_EMAIL);

            go.GetComponent<BoxCollider>().enabled = true;
            return;
        }
        if (_password == "패스워드를입력하세요.")
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CHANGE_DEVICE_NO_PW);

            go.GetComponent<BoxCollider>().enabled = true;
            return;
        }

        StartCoroutine(ChangeDevice(_name, _email, _password));

    }

    private void ClickClose(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickCancelButton(go));

        buttonChangeDeviceFromStartScene.SetActive(true);
        Destroy(gameObject);
    }

    IEnumerator ChangeDevice(string nickName, string email, string pw)
    {
        string send_url = Define.Ins.serverPath + "page/LoginPage/changeDevice.aspx";

        WWWForm form = new WWWForm();    

        // Sends ten characters of the device identifier starting at index 1, so Substring needs an
        // identifier at least 11 characters long.
        form.AddField("id", SystemInfo.deviceUniqueIdentifier.Substring(1, 10));
        form.AddField("nick_name", nickName);
        form.AddField("email", email);
        form.AddField("pw", pw);

        WWW www = new WWW(send_url, form);
        yield return www;
        // On a network error the coroutine shows the error in a popup and re-enables the change button.
        if (www.error != null)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(www.error);
            buttonChangeDevice.GetComponent<BoxCollider>().enabled = true;
            yield break;
        }

        Debug.Log(send_url);

        // The response body goes through Common.Base64Decode before parsing, and the result must
        // be a JSON object holding a data1 array.
        string serializeString = Common.Base64Decode(www.text);

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        Model.Return_status rs = new Model.Return_status();

        IList Data1 = (IList)reader["data1"];
        // Each entry overwrites rs, so with several entries the last one decides the outcome.
        foreach (IDictionary data in Data1)
        {
            rs.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
            rs.rt_desc = data["rt_desc"].ToString();

        }

        // Only the failure codes give the start scene its change button back; on success it stays
        // hidden.
        if (rs.rt_type >= -5 && rs.rt_type <= 0) { buttonChangeDeviceFromStartScene.SetActive(true); }
        // Each listed code shows a popup and destroys the panel; a code outside -5 to 1 matches no
        // case, so the panel stays open with its change button still disabled.
        switch (rs.rt_type)
        {
            case -5: //새로운 기기에서 계정 생성 전
                Debug.Log("새로운 기기에서 계정 생성 전");
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CHANGE_DEVICE_NO_ID_NEW_DEVICE); ;
                Destroy(gameObject);
                break;
            case -4: //이전 후 7일 안 지남
                Debug.Log("이전 후 7일 안 지남");
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CHANGE_DEVICE_NOT_OVER_SEVEN_DAYS_ATFTER_CHANGE);
                Destroy(gameObject);
                break;
            case -3: //아이디 불일치
                Debug.Log("아이디 불일치");
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CHANGE_DEVICE_NOT_SAME_ID);
                Destroy(gameObject);
                break;
            case -2: //email 불일치
                Debug.Log("email 불일치");
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CHANGE_DEVICE_NOT_SAME_EMAIL);
                Destroy(gameObject);
                break;
            case -1:
                Debug.Log("패스워드 불일치");
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CHANGE_DEVICE_NOT_SAME_PW);
                Destroy(gameObject);
                break;
            case 0: //7일이 안 지남
                Debug.Log("7일이 안 지남");
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CHANGE_DEVICE_NOT_OVER_SEVEN_DAYS);
                Destroy(gameObject);
                break;
            case 1:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CHANGE_DEVICE_COMPLETED);
                
                // Persists the completed change as a PlayerPrefs flag.
                PlayerPrefs.SetInt("changeDevice", 1);
                
                Destroy(gameObject);
                break;
        }

    }

}
