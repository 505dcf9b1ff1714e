/*
 * Runs the withdrawal confirmation popup. Awake finds its buttons and labels and wires the clicks,
 * and Start sets the title and warning text. Confirm runs OptionDataManager.SetWithdraw(1) and
 * closes the popup when that request ends, and Cancel waits for the cancel-button effect before
 * closing it.
 */
using UnityEngine;
using System.Collections;

public class WithdrawCtr : MonoBehaviour {

    private GameObject buttonConfirm,buttonCancel;
    private UILabel labelWarning,labelTitle;

    void Awake()
    {
       
        buttonConfirm = transform.FindChild("buttonConfirm").gameObject;
        buttonCancel = transform.FindChild("buttonCancel").gameObject;
        UIEventListener.Get(buttonConfirm).onClick = ClickConfirm;
        UIEventListener.Get(buttonCancel).onClick = ClickCancel;

        labelWarning = transform.FindChild("spriteBGWarning").FindChild("labelWarning").GetComponent<UILabel>();
        labelTitle = transform.FindChild("spriteBGWarning").FindChild("labelWhatIs").GetComponent<UILabel>();
    }

    void Start()
    {
        labelTitle.text = "탈  퇴";
        labelWarning.text = Message.Ins.OPTION_WITHDRAW;
       
    }

    void ClickConfirm(GameObject go)
    {
        // The collider is disabled at once so a repeat tap cannot start a second request; it is
        // never turned back on because the popup is destroyed afterwards.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(CoClickConfirm(go));
    }

    IEnumerator CoClickConfirm(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));

         // Waiting for SetWithdraw keeps the popup open until the reply has been handled, whatever
         // the result.
         yield return StartCoroutine(OptionDataManager.Ins.SetWithdraw(1)); 

        Destroy(gameObject);

    }

    void ClickCancel(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(CoClickCancel(go));
    }

    IEnumerator CoClickCancel(GameObject go)
    {
        yield return StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
        Destroy(gameObject);

    }
    
}
