/*
 * Shows three server buttons styled by each server's state in Define, remembers the chosen server,
 * and starts login on it. Start sets up each button once from Define.Ins.serverState1 to
 * serverState3 and restores the last server saved in PlayerPrefs. The server buttons only change
 * currentSelectServerNumber, the highlight, and the start manager's server name label. Only
 * ClickStart commits the choice: it checks that the server is SMOOTH, calls Define.Ins.SetServer,
 * saves the number, and calls OnClickLoginBtn. Close hides this panel and turns the start
 * manager's Google and guest buttons back on.
 */
using UnityEngine;

public class ServerSelecter : MonoBehaviour
{
    bool isInit = false;

    UIPanel panel;
       
    GameObject  goServer1Button,
                goServer2Button,
                goServer3Button;

    UILabel button1Label,
            button2Label,
            button3Label;

    GameObject goStartButton;    //시작 버튼
    GameObject buttonClose; //서버접속 닫기
   
    /// <summary>
    /// The server currently picked; set by Start and by the server buttons, and read by ClickStart.
    /// </summary>
    int currentSelectServerNumber;    

    /// <summary>
    /// Found by name in Awake, so an object named StartSceneManager with a csStartSceneManager
    /// component must exist at that point.
    /// </summary>
    csStartSceneManager csStartManager;
    void Awake()
    {
        goServer1Button = transform.FindChild("SeverSelectButton").transform.FindChild("Server1Button").gameObject;
        button1Label = goServer1Button.transform.FindChild("StateLabel").GetComponent<UILabel>();

        goServer2Button = transform.FindChild("SeverSelectButton").transform.FindChild("Server2Button").gameObject;
        button2Label = goServer2Button.transform.FindChild("Statelabel").GetComponent<UILabel>();

        goServer3Button = transform.FindChild("SeverSelectButton").transform.FindChild("Server3Button").gameObject;
        button3Label = goServer3Button.transform.FindChild("StateLabel").GetComponent<UILabel>();

        goStartButton = transform.FindChild("StartButton").gameObject;    
        buttonClose = transform.FindChild("buttonClose").gameObject;

        UIEventListener.Get(goStartButton).onClick = ClickStart;
        UIEventListener.Get(buttonClose).onClick = ClickClose;

        csStartManager = GameObject.Find("StartSceneManager").GetComponent<csStartSceneManager>();
    }
    void Start()
    {
        // SMOOTH gives the normal sprite, a grey tint of (85, 85, 85), and an enabled collider.
        // CROWDED and any other state swap the sprite and disable the collider, so those buttons
        // cannot be tapped. Servers 2 and 3 follow the same pattern below.
        if (Define.Ins.serverState1 == (int)Define.ServerState.SMOOTH)
        {
            button1Label.text = "1서버\n원활";
            goServer1Button.GetComponent<UISprite>().spriteName = "server_select_btn";
            goServer1Button.GetComponent<UISprite>().color = new Color32(85, 85, 85, 255);
            goServer1Button.collider.enabled = true;
        }
        else if (Define.Ins.serverState1 == (int)Define.ServerState.CROWDED)
        {
            button1Label.text = "1서버\n진입불가";
            goServer1Button.GetComponent<UISprite>().spriteName = "server_select_btn_b";
            goServer1Button.collider.enabled = false;
        }
        else
        {
            button1Label.text = "1서버\n준비중";
            goServer1Button.GetComponent<UISprite>().spriteName = "server_select_btn2";
            goServer1Button.collider.enabled = false;
        }
        if (Define.Ins.serverState2 == (int)Define.ServerState.SMOOTH)
        {
            button2Label.text = "2서버\n원활";
            goServer2Button.GetComponent<UISprite>().spriteName = "server_select_btn";
            goServer2Button.GetComponent<UISprite>().color = new Color32(85, 85, 85, 255);
            goServer2Button.collider.enabled = true;
        }
        else if (Define.Ins.serverState2 == (int)Define.ServerState.CROWDED)
        {
            button2Label.text = "2서버\n진입불가";
            goServer2Button.GetComponent<UISprite>().spriteName = "server_select_btn_b";
            goServer2Button.collider.enabled = false;
        }
        else
        {
            button2Label.text = "2서버\n준비중";
            goServer2Button.GetComponent<UISprite>().spriteName = "server_select_btn2";
            goServer2Button.collider.enabled = false;
        }
        if (Define.Ins.serverState3 == (int)Define.ServerState.SMOOTH)
        {
            button3Label.text = "3서버\n원활";            
            goServer3Button.GetComponent<UISprite>().spriteName = "server_select_btn";
            goServer3Button.GetComponent<UISprite>().color = new Color32(85, 85, 85, 255);
            goServer3Button.collider.enabled = true;
        }
        else if (Define.Ins.serverState3 == (int)Define.ServerState.CROWDED)
        {
            button3Label.text = "3서버\n진입불가";
            goServer3Button.GetComponent<UISprite>().spriteName = "server_select_btn_b";
            goServer3Button.collider.enabled = false;
        }
        else
        {
            button3Label.text = "3서버\n준비중";
            goServer3Button.GetComponent<UISprite>().spriteName = "server_select_btn2";
            goServer3Button.collider.enabled = false;
        }

        UIEventListener.Get(goServer1Button).onClick = ClickServer1Button;
        UIEventListener.Get(goServer2Button).onClick = ClickServer2Button;
        UIEventListener.Get(goServer3Button).onClick = ClickServer3Button;

        // GetInt returns 0 when the key was never saved, and 0 is mapped to server 1 on first run.
        currentSelectServerNumber = PlayerPrefs.GetInt("SavedServerNumber");
        if (currentSelectServerNumber == 0)
        {
            currentSelectServerNumber = 1;
        }

        // The saved server is highlighted even when its state is no longer SMOOTH, but ClickStart
        // only proceeds with a SMOOTH server.
        switch(currentSelectServerNumber)
        {
            case 1:                
                goServer1Button.GetComponent<UISprite>().color = new UnityEngine.Color32(255, 255, 255, 255);
                break;
            case 2:
                goServer2Button.GetComponent<UISprite>().color = new UnityEngine.Color32(255, 255, 255, 255);
                break;
            case 3:
                goServer3Button.GetComponent<UISprite>().color = new UnityEngine.Color32(255, 255, 255, 255);
                break;
            // A saved value outside 1 to 3 highlights server 1, but currentSelectServerNumber
            // keeps that value, so IsSmooth rejects it in ClickStart until a server button is
            // tapped.
            default:
                goServer1Button.GetComponent<UISprite>().color = new UnityEngine.Color32(255, 255, 255, 255);
                break;
        }
        isInit = true;
    }

    //서버 선택 버튼.
    void ClickStart(GameObject go)
    {
        // The click sound plays before the state check, so a start on a server that is not SMOOTH
        // still sounds.
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        if (!IsSmooth(currentSelectServerNumber))
        {
            return;
        }
        // SetServer runs before the login call, so OnClickLoginBtn sees the chosen server.
        Define.Ins.SetServer(currentSelectServerNumber);        
        PlayerPrefs.SetInt("SavedServerNumber", currentSelectServerNumber);
        csStartManager.GetComponent<csStartSceneManager>().serverName.text = currentSelectServerNumber + "서버";
        csStartManager.OnClickLoginBtn(go, csStartManager.GetComponent<csStartSceneManager>().loginType);
    }

    /// <summary>
    /// Maps a server number to its state in Define; any number other than 1, 2 or 3 counts as not
    /// SMOOTH.
    /// </summary>
    private bool IsSmooth(int serverNumber)
    {
        switch (serverNumber)
        {
            case 1: return Define.Ins.serverState1 == (int)Define.ServerState.SMOOTH;
            case 2: return Define.Ins.serverState2 == (int)Define.ServerState.SMOOTH;
            case 3: return Define.Ins.serverState3 == (int)Define.ServerState.SMOOTH;
            default: return false;
        }
    }
    
    void ClickClose(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        csStartManager.buttonGoogle.collider.enabled = true;
        csStartManager.buttonGuest.collider.enabled = true;
        // Deactivates the panel instead of destroying it, so it keeps its selection if shown
        // again; Start does not run again on reactivation.
        gameObject.SetActive(false);
    }
    void ClickServer1Button(GameObject go)
    {
        // The collider is turned off and back on within this same call, while the click effect
        // runs as a separate coroutine.
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        currentSelectServerNumber = 1;               
        // The chosen button turns white. The other buttons return to grey only if their server is
        // SMOOTH, and buttons that are not SMOOTH keep the look set in Start.
        goServer1Button.GetComponent<UISprite>().color = new UnityEngine.Color32(255, 255, 255, 255);
        if (Define.Ins.serverState2.Equals((int)Define.ServerState.SMOOTH))
        {
            goServer2Button.GetComponent<UISprite>().color = new Color32(85, 85, 85, 255);
        }
        if (Define.Ins.serverState3.Equals((int)Define.ServerState.SMOOTH))
        {
            goServer3Button.GetComponent<UISprite>().color = new Color32(85, 85, 85, 255);
        }
        // Only the label changes here; SetServer and the saved number wait for ClickStart.
        csStartManager.GetComponent<csStartSceneManager>().serverName.text = currentSelectServerNumber + "서버";
        go.collider.enabled = true;
    }
    void ClickServer2Button(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        // Same steps as ClickServer1Button, with server 2 chosen and servers 1 and 3 greyed if
        // SMOOTH.
        currentSelectServerNumber = 2;
        goServer2Button.GetComponent<UISprite>().color = new UnityEngine.Color32(255, 255, 255, 255);
        if (Define.Ins.serverState1.Equals((int)Define.ServerState.SMOOTH))
        {
            goServer1Button.GetComponent<UISprite>().color = new Color32(85, 85, 85, 255);
        }
        if (Define.Ins.serverState3.Equals((int)Define.ServerState.SMOOTH))
        {
            goServer3Button.GetComponent<UISprite>().color = new Color32(85, 85, 85, 255);
        }
        csStartManager.GetComponent<csStartSceneManager>().serverName.text = currentSelectServerNumber + "서버";
        go.collider.enabled = true;
    }
    void ClickServer3Button(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        // Same steps as ClickServer1Button, with server 3 chosen and servers 1 and 2 greyed if
        // SMOOTH.
        currentSelectServerNumber = 3;
        goServer3Button.GetComponent<UISprite>().color = new UnityEngine.Color32(255, 255, 255, 255);
        if (Define.Ins.serverState2.Equals((int)Define.ServerState.SMOOTH))
        {
            goServer2Button.GetComponent<UISprite>().color = new Color32(85, 85, 85, 255);
        }
        if (Define.Ins.serverState1.Equals((int)Define.ServerState.SMOOTH))
        {
            goServer1Button.GetComponent<UISprite>().color = new Color32(85, 85, 85, 255);
        }
        csStartManager.GetComponent<csStartSceneManager>().serverName.text = currentSelectServerNumber + "서버";
        go.collider.enabled = true;
    }

}
