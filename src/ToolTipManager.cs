/*
 * Shows one tooltip popup, with a title and a body text, beside a tapped UI object for about four
 * seconds. The click handlers each pick a title, a body and an offset, then call ShowText.
 * ShowText starts a coroutine that builds the popup once under the top panel, fills its two labels
 * and destroys it when a shared timer reaches four seconds. Update advances that timer every frame
 * and every ShowText call resets it, so a repeat tap reuses the open popup and restarts its
 * countdown.
 */
using UnityEngine;
using System.Collections;

public class ToolTipManager : MonoBehaviour
{
    private GameObject PF_ToolTip;

    private static ToolTipManager instance = null;

    public static ToolTipManager Ins
    {
        get
        {
            // Lazy lookup: an existing component in the scene is used first; otherwise a new
            // "_ToolTipManager" object is created to host one.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ToolTipManager)) as ToolTipManager;
            }
            if (instance == null)
            {
                GameObject go = new GameObject("_ToolTipManager");
                instance = (ToolTipManager)go.AddComponent(typeof(ToolTipManager));
            }
            return instance;

        }
    }
	void OnApplicationQuit()
	{
		instance = null;
	}
	
	// Use this for initialization
	void Awake () {
        // Kept across scene loads so the singleton and its running coroutines survive scene
        // changes.
        DontDestroyOnLoad(this.gameObject);
	}

    void Start()
    {

    }

    /// <summary>
    /// Seconds since the most recent ShowText; shared by every running CRShowText coroutine.
    /// </summary>
    float remainTime;
    // Update is called once per frame
    void Update()
    {
        remainTime += Time.deltaTime;
    }

    public void ShowText(string txt1, string txt2, Vector3 position)
    {
        StartCoroutine(CRShowText(txt1, txt2, position));
    }

    IEnumerator CRShowText(string txt1, string txt2, Vector3 position)
    {
        // The popup is created or updated one frame after the click, not in the same frame.
        yield return null;

        if (PF_ToolTip == null)
        {
            PF_ToolTip = Instantiate(PrefabManager.Ins.PF_ToolTip) as GameObject;
            // Setting transform.parent keeps the world scale, so localScale is reset to one
            // afterwards to match the panel.
            PF_ToolTip.transform.parent = SceneManager.Ins.topPanel.transform;
            PF_ToolTip.transform.localScale = Vector3.one;
        }
        PF_ToolTip.transform.position = position;
        remainTime = 0;

        PF_ToolTip.transform.FindChild("Label1").GetComponent<UILabel>().text = txt1;
        PF_ToolTip.transform.FindChild("Label2").GetComponent<UILabel>().text = txt2;
        // Since any later call sets remainTime back to zero, earlier coroutines also keep waiting
        // until four seconds after the last call.
        while (remainTime < 4f)
        {
            yield return null;
        }

        // Once destroyed, the field compares equal to null, so the next call builds a fresh popup.
        if (PF_ToolTip != null)
        {
            Destroy(PF_ToolTip);
        }


    }

    public void ClickLunaHelp(GameObject go)
    {
        // Offsets are in world units: y -0.5 places the popup below the object, and the x values
        // (0, 0.45, 0.61, 0.8) shift it left to suit each button.
        ShowText("루나", Message.Ins.HELP_LUNA, go.transform.position - new Vector3(0,0.5f,0));
    }

    public void ClickLonHelp(GameObject go)
    {
        ShowText("론", Message.Ins.HELP_LON, go.transform.position - new Vector3(0, 0.5f, 0));
    }

    public void ClickFPHelp(GameObject go)
    {
        
        // The "N0" format adds group separators without decimals, for example maxFP 12345 becomes
        // "12,345" in an English culture.
        string txt = "최대소지량 : "+ UserDataManager.Ins.userData.maxFP.ToString("N0") + "\n" + Message.Ins.HELP_FP;
        ShowText("친구포인트", txt, go.transform.position - new Vector3(0.45f, 0.5f, 0));
    }

    public void ClickMCHelp(GameObject go)
    {
        ShowText("MC", Message.Ins.HELP_MC, go.transform.position - new Vector3(0.8f, 0.5f, 0));
    }

    public void ClickPowerCapsuleHelp(GameObject go)
    {
        ShowText("파워캡슐", Message.Ins.HELP_POWER_CAPSULE, go.transform.position - new Vector3(0, 0.5f, 0));
    }

    public void ClickMasterKey(GameObject go)
    {
        ShowText("마스터키", Message.Ins.HELP_MASTER_KEY, go.transform.position - new Vector3(0.61f, 0.5f, 0));
    }

    public void ClickPpoint(GameObject go)
    {
        ShowText("P Point", Message.Ins.HELP_P_POINT, go.transform.position - new Vector3(0.61f, 0.5f, 0));
    }

    public void ClickLonFuelHelp(GameObject go)
    {
       

        ShowText("론연료", Message.Ins.HELP_LON_FUEL, go.transform.position - new Vector3(0.45f, 0.5f, 0));
    }

    public void ClickGpointHelp(GameObject go)
    {
        ShowText("G포인트", Message.Ins.HELP_G_POINT, go.transform.position - new Vector3(0.45f, 0.5f, 0));
    }

    public void ClickMileageHelp(GameObject go)
    {
        ShowText("마일리지", Message.Ins.HELP_MILEAGE, go.transform.position - new Vector3(0.8f, 0.4f, 0));
    }

    public void ClickFeverHelp(GameObject go)
    {
        ShowText("피버", Message.Ins.HELP_FEVER, go.transform.position - new Vector3(0.8f, 0.4f, 0));
    }

    public void ClickPremiumTicketHelp(GameObject go)
    {
        ShowText("프리미엄티켓", Message.Ins.HELP_PREMIUM_TICKET, go.transform.position - new Vector3(0, 0.5f, 0));
    }

    public void Click30Days(GameObject go)
    {
        // A separate popup opens only while either expiry time is still in the future. Every click
        // instantiates a new one, at a fixed spot that ignores go.
        if (System.DateTime.Now < UserDataManager.Ins.userData.fat_flat || 
            System.DateTime.Now < UserDataManager.Ins.userData.frugal_flat)
        {
            
            GameObject pop = Instantiate(PrefabManager.Ins.PF_FlatToolTip) as GameObject;
            pop.transform.parent = GameObject.Find("AnchorTopLeft").transform;
            pop.transform.localScale = Vector3.one;
            pop.transform.localPosition = new Vector3(100, -91f);
            pop.AddComponent<FlatPackageToolTip_Ctr>();
        }

    }

    public void ClickExp(GameObject go)
    {
        // Seconds left on the booster; negative once it has expired.
        double timeSpan = (UserDataManager.Ins.userData.exp_booster - System.DateTime.Now).TotalSeconds;

        string txt = string.Empty;

        // Traces: 100000 s is 27.8 h, giving 1 day 3 hours; 5400 s gives 1 hour 30 minutes; 1800 s
        // gives 30 minutes. Exactly 24 h falls into the hours branch.
        if (timeSpan / 3600 > 24)
        {
            txt = "남은기간 : " + (int)(timeSpan / 3600 / 24) + "일 " + (int)((timeSpan / 3600) % 24) + "시간";
        }
        else if (timeSpan / 3600 >= 1 && timeSpan / 3600 <= 24)
        {
            //23시간 59분 (23시간이하이면 초는 버림)
            txt = "남은기간 : " + (int)(timeSpan / 3600) + "시간 " + (int)(timeSpan % 3600 / 60) + "분";
        }
        else if (timeSpan / 3600 > 0 && timeSpan / 3600 < 1)
        {
            txt = "남은기간 : " + (int)(timeSpan % 3600 / 60) + "분";
        }
        // Zero or negative time skips the text built above and shows the disabled message instead.
        if (timeSpan > 0)
            ShowText("경험치부스터", txt, go.transform.position - new Vector3(0, 0.4f, 0));
        else
            ShowText("경험치부스터", Message.Ins.HELP_EXP_DISABLE, go.transform.position - new Vector3(0, 0.4f, 0));
    }
    public void ClickTotalPower(GameObject go)
    {
        ShowText("전투력", Message.Ins.HELP_TOTAL_POWER, go.transform.position - new Vector3(0, 0.38f, 0));
    }


}
