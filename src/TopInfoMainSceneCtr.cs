/*
 * Drives the main top bar from UserDataManager's userData. Awake caches the labels, icons, plus
 * buttons and the option and back buttons, then attaches handlers through ButtonEventInjection.
 * Start and every later UpdateTopInfo call wait for UpdateData before FillLabels writes the text
 * and the gauge. Update also recomputes the gauge every frame, so the bar follows capsule changes
 * between label refreshes. ButtonEventInjection, ShowBackButton and HideBackButton are public, so
 * callers can switch the icons off and toggle the back button, whose click handler this class
 * never sets.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Top bar of the lobby and the mission map: rank and name, master keys, power capsules with their
/// gauge, luna, lon, friend points and master coins. Icons open help tooltips and plus buttons open
/// the shop; ButtonEventInjection turns those handlers on or off. The back button's handler is set
/// by whichever sub-screen shows it.
/// </summary>
public class TopInfoMainSceneCtr : MonoBehaviour {

    private GameObject backButton;
    private GameObject gauge;

    private UILabel label_PowerCapsule;
    private UILabel label_MasterKey;
    private UILabel label_Luna;
    private UILabel label_Lon;
    private UILabel label_FP;
    private UILabel label_MC;

    private GameObject spriteMasterKey;
    private GameObject spriteCapsule;
    private GameObject spriteLuna;
    private GameObject spriteLon;
    private GameObject spriteFP;
    private GameObject spriteMC;

    private GameObject powerCapsulePlus;
    private GameObject lunaPlus;
    private GameObject lonPlus;

    /// <summary>
    /// Read-only from outside so other code can reach the option button, and this class attaches no
    /// handler to it.
    /// </summary>
    public GameObject goOptionButton { get; private set; }

    void Awake()
    {
        goOptionButton = transform.FindChild("Option").gameObject;
        // Cached so that ShowBackButton and HideBackButton can toggle it without another lookup.
        backButton = transform.FindChild("ButtonCardDeckBack").gameObject;

        label_MasterKey = transform.FindChild("MasterKey").FindChild("Label").GetComponent<UILabel>();
        label_PowerCapsule = transform.FindChild("PowerCapsule").FindChild("Label").GetComponent<UILabel>();
        gauge = transform.FindChild("PowerCapsule").FindChild("Gauge").gameObject;
        label_Luna = transform.FindChild("Luna").FindChild("Label").GetComponent<UILabel>();
        label_Lon = transform.FindChild("Lon").FindChild("Label").GetComponent<UILabel>();
        label_FP = transform.FindChild("FP").FindChild("Label").GetComponent<UILabel>();
        label_MC = transform.FindChild("MC").FindChild("Label").GetComponent<UILabel>();

        // The master key icon is the child named spriteCapsule under the MasterKey node, not the
        // one under PowerCapsule.
        spriteMasterKey = transform.FindChild("MasterKey").FindChild("spriteCapsule").gameObject;
        spriteCapsule = transform.FindChild("PowerCapsule").FindChild("spriteCapsule").gameObject;
        spriteLuna = transform.FindChild("Luna").FindChild("spriteLuna").gameObject;
        spriteLon = transform.FindChild("Lon").FindChild("spriteLon").gameObject;
        spriteFP = transform.FindChild("FP").FindChild("spriteFP").gameObject;
        spriteMC = transform.FindChild("MC").FindChild("spriteLon").gameObject;

        powerCapsulePlus = transform.FindChild("PowerCapsule").FindChild("spritePlusPowerCapsule").gameObject;
        lunaPlus = transform.FindChild("Luna").FindChild("spritePlusLuna").gameObject;
        lonPlus = transform.FindChild("Lon").FindChild("spritePlusLon").gameObject;

        // Must come after every icon and plus field above is cached, because ButtonEventInjection
        // reads each of them.
        ButtonEventInjection(true);
    }

    void Start()
    {
        UpdateTopInfo();
    }

    void Update()
    {
        // Runs every frame, so the gauge reflects curPowerCapsule and maxPowerCapsule as soon as
        // userData changes, without another UpdateData call. The labels are not touched here.
        SetCapsuleGauge();
    }

    /// <summary>
    /// Turns the help icons and plus buttons on (true) or leaves them without handlers (false).
    /// </summary>
    public void ButtonEventInjection(bool isOn)
    {
        // With false, each onClick becomes null, so taps on the icon do nothing. Calling again
        // with true builds fresh delegates. Because onClick is assigned rather than added to,
        // repeated calls replace the handler instead of stacking it.
        UIEventListener.Get(spriteMasterKey).onClick = isOn ? new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickMasterKey) : null;
        UIEventListener.Get(spriteCapsule).onClick = isOn ? new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickPowerCapsuleHelp) : null;
        UIEventListener.Get(spriteLuna).onClick = isOn ? new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickLunaHelp) : null;
        UIEventListener.Get(spriteLon).onClick = isOn ? new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickLonHelp) : null;
        UIEventListener.Get(spriteFP).onClick = isOn ? new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickFPHelp) : null;
        UIEventListener.Get(spriteMC).onClick = isOn ? new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickMCHelp) : null;

        // The plus buttons all route through GoToShop, which disables the tapped collider. Turning
        // handlers back on here does not re-enable a collider that is already off.
        UIEventListener.Get(powerCapsulePlus).onClick = isOn ? new UIEventListener.VoidDelegate(ClickPlusPowerCapsule) : null;
        UIEventListener.Get(lunaPlus).onClick = isOn ? new UIEventListener.VoidDelegate(ClickPlusLuna) : null;
        UIEventListener.Get(lonPlus).onClick = isOn ? new UIEventListener.VoidDelegate(ClickPlusLon) : null;
    }

    public void ShowBackButton()
    {
        // Only visibility changes, and whatever handler was set on the button stays attached while
        // it is hidden.
        backButton.SetActive(true);
    }

    public void HideBackButton()
    {
        backButton.SetActive(false);
    }

    /// <summary>
    /// Fetches fresh user data, then fills the labels.
    /// </summary>
    public void UpdateTopInfo()
    {
        StartCoroutine(CrUpdateTopInfo());
    }

    private IEnumerator CrUpdateTopInfo()
    {
        yield return StartCoroutine(UserDataManager.Ins.UpdateData());
        FillLabels();
    }

    private void FillLabels()
    {
        // UserInfo is optional in the prefab. When it is missing, the rank and name keep their
        // previous text.
        Transform userInfo = transform.FindChild("UserInfo");
        if (userInfo != null)
        {
            userInfo.FindChild("Label_Level").GetComponent<UILabel>().text = "Rank\n" + UserDataManager.Ins.userData.player_level.ToString();
            userInfo.FindChild("Label_Name").GetComponent<UILabel>().text = UserDataManager.Ins.userData.player_nickName;
        }
        // Master keys come from the battery fields and are written plainly without N0 or a colour
        // tag, so 3 of 5 shows as "3 / 5".
        label_MasterKey.text = UserDataManager.Ins.userData.curBattery + " / " + UserDataManager.Ins.userData.maxBattery;
        label_Luna.text = UserDataManager.Ins.userData.luna.ToString("N0");
        label_Lon.text = UserDataManager.Ins.userData.lon.ToString("N0");
        label_FP.text = UserDataManager.Ins.userData.friend_point.ToString("N0");
        label_MC.text = UserDataManager.Ins.userData.master_coin.ToString("N0");
        // The maximum follows an NGUI colour tag, so it is coloured apart from the current count,
        // which N0 formats, for example 1234 as 1,234.
        label_PowerCapsule.text = UserDataManager.Ins.userData.curPowerCapsule.ToString("N0") + "/[FFF800]" + UserDataManager.Ins.userData.maxPowerCapsule;
        // Called here as well so the gauge matches the new labels in the same frame, not only on
        // the next Update.
        SetCapsuleGauge();
    }

    private void SetCapsuleGauge()
    {
        float max = UserDataManager.Ins.userData.maxPowerCapsule;
        // A maximum of 0 gives an empty bar instead of a division by zero. For example, 45 of 60
        // gives 0.75, and 80 of 60 gives 1.33, which Clamp01 cuts to 1.
        float gaugeLength = max > 0f ? UserDataManager.Ins.userData.curPowerCapsule / max : 0f;
        gauge.transform.localScale = new Vector3(Mathf.Clamp01(gaugeLength), 1f, 1f);
    }

    private void ClickPlusLuna(GameObject go)
    {
        // The three plus handlers differ only in the key they hand to GoToShop.
        GoToShop(go, "luna");
    }

    private void ClickPlusLon(GameObject go)
    {
        GoToShop(go, "lon");
    }

    private void ClickPlusPowerCapsule(GameObject go)
    {
        GoToShop(go, "powerCapsule");
    }

    private void GoToShop(GameObject go, string whatToBuy)
    {
        // The collider stays off until the scene changes, so a second tap cannot load twice.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        // whatToBuy is a shared field on ShopDataManager, and it is set before LoadScene so the
        // value is already in place when the shop scene is requested.
        ShopDataManager.Ins.whatToBuy = whatToBuy;
        SceneManager.Ins.LoadScene("ShopScene");
    }
}
