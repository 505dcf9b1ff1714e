/*
 * Controls one bonus reward button of the chaos collaboration package. Init_Button, called by the
 * popup, sets its id and which of three child objects are shown. A tap disables the button and
 * posts the encrypted bonus id to the server, with up to three attempts. The reply decides which
 * message popup appears, and after most replies the popup's player-info coroutine is rerun so
 * every button is redrawn from fresh records.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ChaosCollaborPackageBonusButton_Ctr : MonoBehaviour {

    private GameObject black_Spr;
    private GameObject receiveComplete_Spr;

    private GameObject receive_Button;

    /// <summary>
    /// 1-based bonus id set by Init_Button and sent to the server on a claim.
    /// </summary>
    public int bonus_id;

    void Awake() 
    {
        black_Spr = transform.FindChild("Black_Spr").gameObject;
        receiveComplete_Spr = transform.FindChild("ReceiveComplete_Spr").gameObject;

        receive_Button = transform.FindChild("Receive_Button").gameObject;
        UIEventListener.Get(receive_Button).onClick = Click_ReceiveBonus;
    }

    // 카오스 콜라보 선결제 보상버튼 활성화 하는 함수
    public void Init_Button(State.DDPACK_BONUS_BUTTON_TYPE button_type, int _bonus_id) 
    {
        bonus_id = _bonus_id;

        // Unable hides all three objects; Able shows only the receive button; Already_Receive
        // shows the dark overlay and the completed mark. Any other value leaves the objects as
        // they are.
        switch (button_type) {
            case (State.DDPACK_BONUS_BUTTON_TYPE.Unable) :
                black_Spr.SetActive(false);
                receiveComplete_Spr.SetActive(false);
                receive_Button.SetActive(false);
                break;

            case (State.DDPACK_BONUS_BUTTON_TYPE.Able) :
                black_Spr.SetActive(false);
                receiveComplete_Spr.SetActive(false);
                receive_Button.SetActive(true);
                break;

            case (State.DDPACK_BONUS_BUTTON_TYPE.Already_Receive) :
                black_Spr.SetActive(true);
                receiveComplete_Spr.SetActive(true);
                receive_Button.SetActive(false);
                break;
        }
    }

    // 카오스 콜라보 선결제 보상버튼 클릭시 코루틴 함수로 넘기기만 하면된다.
    private void Click_ReceiveBonus(GameObject go) 
    {
		// The collider stays off while the request runs, so a second tap cannot send a second
		// claim.
		go.collider.enabled = false;

        StartCoroutine(EffectManager.Ins.ClickButton(go));
        base.StartCoroutine(Co_Click_ReceiveBonus(go));
    }

    private IEnumerator Co_Click_ReceiveBonus(GameObject go) 
    {
        yield return null;
        SceneManager.Ins.WaitSpr_On_Off(true);

        int reconnect_Count = 0;

        DateTime sendTime = DateTime.UtcNow;

        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        // All three fields are encrypted from the same sendTime.
        string encrypt_bonus_id = Common.EncryptString_AES(bonus_id.ToString(), sendTime);

        // 카오스 콜라보 패키지 보상 버튼을 클릭시 클릭했던 버튼 값의 값을 서버로 보내서 아이템을 지급하는 함수
        string send_url = Define.Ins
                        .serverPath + "page/Shop/Get_ChaosPackage1_Bonus.aspx";

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("send_time", encryptTime);
        wwwForm.AddField("player_uid", encrypt_player_uid);
        wwwForm.AddField("bonus_id", encrypt_bonus_id);

        WWW www = null;

        while (reconnect_Count < 3) {
            www = new WWW(send_url, wwwForm);
            yield return www;

            if (www.error != null) {
                yield return new WaitForSeconds(3f);
                reconnect_Count++;

                print("reconnect_Count : " + reconnect_Count);

                if (reconnect_Count >= 3) {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
                    SceneManager.Ins.WaitSpr_On_Off(false);
                    // The collider is re-enabled only here, after the third failed attempt, so the
                    // player can try again.
                    go.collider.enabled = true;
                    yield break;
                }
            }
            else {
                break;
            }
        }

        string serialString = Common.Base64Decode(www.text);

        // Step2 Deserialize
        Dictionary<string, object> reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(serialString);

        // This reply uses the lowercase key data1.
        Model.Return_status returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);

        switch (returnStatus.rt_type) {
            
            case (0) :
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RECEIVE_REWARD_ON_STATION, null);
                break;

            case (1) :
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ALREADY_BUY_ITEM, null);
                SceneManager.Ins.WaitSpr_On_Off(false);
                // A status of 1 stops here and skips the refresh; a status of 0 or any other value
                // goes on to the refresh below.
                yield break;
        }

        // Finds the open popup by its clone name and waits for its player-info reload. That reload
        // calls Init_Popup, which calls Init_Button on this button again, for example to show it
        // as already received.
        yield return StartCoroutine(GameObject.Find(
            "PF_ChaosCollaborPackage_Popup(Clone)")
            .GetComponent<ChaosCollaborPackagePopup_Ctr>()
            .Get_ChaosCollaborPackage_PlayerInfo());

        SceneManager.Ins.WaitSpr_On_Off(false);
    }
}
