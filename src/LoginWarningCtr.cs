/*
 * Shows the guest-login warning and lets the user either continue the login through the
 * StartSceneManager object or go back to the login buttons. Each button turns off its own
 * collider, runs its click effect as a coroutine, acts, and then turns the collider back on, so a
 * second tap during the effect is ignored.
 */
using UnityEngine;
using System.Collections;

public class LoginWarningCtr : MonoBehaviour
{
    //버튼들
    GameObject buttonOK;
    GameObject buttonCancel;    //취소 버튼
    UILabel labelWarning;
    
    GameObject csStartSceneManager;
    void Awake()
    {
        buttonOK = transform.FindChild("buttonOK").gameObject;
        buttonCancel = transform.FindChild("buttonCancel").gameObject;

        UIEventListener.Get(buttonOK).onClick = ClickOK;
        UIEventListener.Get(buttonCancel).onClick = ClickCancel;

        labelWarning = transform.FindChild("LabelWarning").GetComponent<UILabel>();
        // Found once by name here and used by both coroutines to reach the csStartSceneManager
        // component, so an object named StartSceneManager must exist when this awakes.
        csStartSceneManager = GameObject.Find("StartSceneManager").gameObject;
    }
    // Use this for initialization
    void Start()
    {
        labelWarning.text = Message.Ins.WARNING_FOR_GUEST_LOGIN;        
    }
        
    void ClickOK(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(CoClickOK(go));
    }

    IEnumerator CoClickOK(GameObject go)
    {
        yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
        // Moving the panel to x = -1500 hides it off-screen instead of deactivating it, so this
        // object and its running coroutine stay alive for the calls that follow.
        transform.localPosition = new Vector3(-1500, 185f, 0);
        csStartSceneManager.GetComponent<csStartSceneManager>().OnClickLoginBtn(go, csStartSceneManager.GetComponent<csStartSceneManager>().loginType);
        go.collider.enabled = true;
    }
    void ClickCancel(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(CoClickCancel(go));
    }
    IEnumerator CoClickCancel(GameObject go)
    {
        yield return StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
        transform.localPosition = new Vector3(-1500, 185f, 0);
        csStartSceneManager.GetComponent<csStartSceneManager>().buttonGoogle.collider.enabled = true;
        csStartSceneManager.GetComponent<csStartSceneManager>().buttonGuest.collider.enabled = true;
        go.collider.enabled = true;
    }
}
