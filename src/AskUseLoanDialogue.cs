/*
 * Shows how much lon it costs to borrow a friend's reinforcement, then either spends it or returns
 * to the reinforcement picker. Awake wires up and hides both buttons. Start waits until friendData
 * is assigned from outside, picks a cost tier from closeness, and only then shows the buttons.
 * Confirm spends the lon, loads the friend's equipment, and closes the lose dialogue, the picker
 * and this dialogue. Cancel, or too little lon, moves the picker back to the origin, re-enables
 * its confirm button and destroys only this dialogue.
 */
using UnityEngine;
using System.Collections;
using State;

public class AskUseLoanDialogue : MonoBehaviour {

    public BattleLoseDialogue battleLoseDialogue;

    public SelectReinforce selectReinforce;

    /// <summary>
    /// The creator of this dialogue must set this; Start checks it once per frame until it is
    /// non-null.
    /// </summary>
    public Model.Data_friendList friendData
    {
        get;
        set;
    }

    GameObject goCancelButton, goConfirmButton;
    UILabel infoText, useLonText;

    int useLon;

    void Awake()
    {
        goCancelButton = transform.FindChild("Button").FindChild("CanelButton").gameObject;
        goConfirmButton = transform.FindChild("Button").FindChild("ConfirmButton").gameObject;
        infoText = transform.FindChild("Label").GetComponent<UILabel>();
        useLonText = transform.FindChild("UseLonLabel").GetComponent<UILabel>();

        UIEventListener.Get(goCancelButton).onClick = CancelButton;
        UIEventListener.Get(goConfirmButton).onClick = ConfirmButton;

        infoText.text = string.Empty;

        // The buttons stay hidden until Start has set a cost, so neither can fire while useLon is
        // still zero.
        goCancelButton.SetActive(false);
        goConfirmButton.SetActive(false);
    }

    IEnumerator Start()
    {
        while (friendData == null)
        {
            yield return null;
        }

        // The cost falls as closeness rises, with band edges at 10, 40, 70 and 100. For example,
        // closeness 45 fails the first two tests, lands in the 40–69 band and costs 11.
        if (friendData.closeness < 10)
        {
            infoText.text = "론 [FFF600]15[FFFFFF] 개가 소비됩니다.  ";
            useLon = 15;
        }
        else if (friendData.closeness >= 10 && friendData.closeness < 40)
        {
            infoText.text = "론 [FFF600]13[FFFFFF] 개가 소비됩니다.  ";
            useLon = 13;
        }
        else if (friendData.closeness >= 40 && friendData.closeness < 70)
        {
            infoText.text = "론 [FFF600]11[FFFFFF] 개가 소비됩니다.  ";
            useLon = 11;
        }
        else if (friendData.closeness >= 70 && friendData.closeness < 100)
        {
            infoText.text = "론 [FFF600]9[FFFFFF] 개가 소비됩니다.  ";
            useLon = 9;
        }
        else
        {
            infoText.text = "론 [FFF600]7[FFFFFF] 개가 소비됩니다. ";
            useLon = 7;
        }

        // The balance is read once here and is not refreshed while the dialogue stays open.
        useLonText.text = "현재 보유 론[FFF600] " + UserDataManager.Ins.userData.lon.ToString("N0") + "[FFFFFF] 개";

        goCancelButton.SetActive(true);
        goConfirmButton.SetActive(true);
    }

    void CancelButton(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickCancelButton(go));

        selectReinforce.transform.localPosition = Vector3.zero;
        selectReinforce.ReactiveConfirmButton();

        Destroy(this.gameObject);
    }

    IEnumerator CoConfirm()
    {
        
        if (UserDataManager.Ins.userData.lon >= useLon)
        {
            // The equipment load starts only after the lon use finishes, and the destroys below
            // wait for both.
            yield return StartCoroutine(selectReinforce.UseLonAndGiveFrinedPoint(BattleDataManager.Ins.reinforceCarddeck.player_uid));

            yield return StartCoroutine(selectReinforce.LoadFriendEquipmentDataFromWeb(friendData.player_uid));

            Destroy(battleLoseDialogue.gameObject);
            Destroy(selectReinforce.gameObject);
            Destroy(this.gameObject);
        }
        else
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.REINFORCE_FAIL_BY_LON, null);
            selectReinforce.transform.localPosition = Vector3.zero;
            selectReinforce.ReactiveConfirmButton();
            Destroy(this.gameObject);
        }
    }

    void ConfirmButton(GameObject go)
    {
        // Both colliders are turned off so neither button can be clicked again while CoConfirm
        // runs.
        go.GetComponent<BoxCollider>().enabled = false;
        goCancelButton.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));

        StartCoroutine(CoConfirm());
    }
}
