/*
 * Drives the currency bar on the main PVP screen: master keys, luna, lon, friend points, master
 * coins and the power capsule gauge, with each icon opening a ToolTipManager help tooltip. Plus
 * buttons for capsules, lon and luna send the player to ShopScene, and the back button forwards to
 * PVPUIManager.Click_TopinfoPVPBack. Start waits for one refresh of UserDataManager data before
 * wiring the back button. UpdateTopInfo lets other scripts rerun that refresh later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TopInfoPVPCtr : MonoBehaviour {

    #region GameObject
    private GameObject powerCapsulePlus;
    /// <summary>
    /// Fill bar; CrUpdateTopinfo sets its x scale to current capsules over max capsules, and y and
    /// z stay 1.
    /// </summary>
    private GameObject Gauge;
    private GameObject lonPlus;
    private GameObject lunaPlus;
    private GameObject masterKey;
    private GameObject help;
    #endregion

    #region UILabel
    private UILabel label_PowerCapsule;
    private UILabel label_MasterKey;
    private UILabel label_Luna;
    private UILabel label_Lon;
    private UILabel label_FP;
    private UILabel label_MC;
    #endregion

    public delegate void Click_TopinfoBack_Delegate(GameObject go);
    /// <summary>
    /// Assigned in Awake and invoked by ClickButtonBack; it is public so another script can replace
    /// the back action after Awake.
    /// </summary>
    public Click_TopinfoBack_Delegate click_TopinfoBack_Delegate;

    GameObject backButton;

    #region Topinfoitem
    GameObject spriteMasterKey;
    GameObject spriteLuna;
    GameObject spriteLon;
    GameObject spriteFP;
    GameObject spriteMC;
    GameObject spriteCapsule;
    #endregion

    void Awake()
    {
        backButton = transform.FindChild("BackButton").gameObject;
        //UI
        label_MasterKey = transform.FindChild("MasterKey").FindChild("Label").GetComponent<UILabel>();
        label_PowerCapsule = transform.FindChild("PowerCapsule").FindChild("Label").GetComponent<UILabel>();
        Gauge = transform.FindChild("PowerCapsule").transform.FindChild("Gauge").gameObject;
        label_Luna = transform.FindChild("Luna").FindChild("Label").GetComponent<UILabel>();
        label_Lon = transform.FindChild("Lon").FindChild("Label").GetComponent<UILabel>();
        label_FP = transform.FindChild("FP").FindChild("Label").GetComponent<UILabel>();
        label_MC = transform.FindChild("MC").FindChild("Label").GetComponent<UILabel>();
        // The master key icon is the child named spriteCapsule under MasterKey.
        spriteMasterKey = transform.FindChild("MasterKey").FindChild("spriteCapsule").gameObject;
        spriteFP = transform.FindChild("FP").FindChild("spriteFP").gameObject;
        spriteMC = transform.FindChild("MC").FindChild("spriteLon").gameObject;
        spriteLuna = transform.FindChild("Luna").FindChild("spriteLuna").gameObject;
        spriteLon = transform.FindChild("Lon").FindChild("spriteLon").gameObject;
        spriteCapsule = transform.FindChild("PowerCapsule").FindChild("spriteCapsule").gameObject;

        UIEventListener.Get(spriteMasterKey).onClick = new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickMasterKey);
        UIEventListener.Get(spriteFP).onClick = new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickFPHelp);
        UIEventListener.Get(spriteMC).onClick = new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickMCHelp);
        UIEventListener.Get(spriteLuna).onClick = new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickLunaHelp);
        UIEventListener.Get(spriteLon).onClick = new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickLonHelp);
        UIEventListener.Get(spriteCapsule).onClick = new UIEventListener.VoidDelegate(ToolTipManager.Ins.ClickPowerCapsuleHelp);

        //UI+
        powerCapsulePlus = transform.FindChild("PowerCapsule").FindChild("spritePlusPowerCapsule").gameObject;
        UIEventListener.Get(powerCapsulePlus).onClick = new UIEventListener.VoidDelegate(ClickPlusPowerCapsule);
        lonPlus = transform.FindChild("Lon").FindChild("spritePlusLon").gameObject;
        UIEventListener.Get(lonPlus).onClick = new UIEventListener.VoidDelegate(ClickPlusLon);
        lunaPlus = transform.FindChild("Luna").FindChild("spritePlusLuna").gameObject;
        UIEventListener.Get(lunaPlus).onClick = new UIEventListener.VoidDelegate(ClickPlusLuna);

        // This is the last step of Awake. Without a PVPUIManager object holding that component in
        // the scene, Find returns null and this line throws.
        click_TopinfoBack_Delegate = new Click_TopinfoBack_Delegate(GameObject.Find("PVPUIManager").GetComponent<PVPUIManager>().Click_TopinfoPVPBack);
    }

    IEnumerator Start()
    {
        yield return StartCoroutine(CrUpdateTopinfo());
        // Wired only after the first refresh, so the back action cannot run before userData has
        // loaded.
        UIEventListener.Get(backButton).onClick = new UIEventListener.VoidDelegate(ClickButtonBack);
    }
    void ClickButtonBack(GameObject go)
    {
        click_TopinfoBack_Delegate(go);
    }

    public void UpdateTopInfo()
    {
        // Runs the refresh without waiting for it; use CrUpdateTopinfo from a coroutine when later
        // steps depend on the new values.
        StartCoroutine(CrUpdateTopinfo());
    }
    public IEnumerator CrUpdateTopinfo()
    {
        yield return StartCoroutine(UserDataManager.Ins.UpdateData());

        // UserInfo is optional; when present, it shows "Rank" above the level number, plus the
        // nickname.
        if (transform.FindChild("UserInfo") != null)
        {
            Transform tf = transform.FindChild("UserInfo");
            tf.FindChild("Label_Level").GetComponent<UILabel>().text = "Rank\n" + UserDataManager.Ins.userData.player_level.ToString();
            tf.FindChild("Label_Name").GetComponent<UILabel>().text = UserDataManager.Ins.userData.player_nickName;
        }
        // Keys are shown raw with no N0 grouping, so 3 of 5 reads "3 / 5".
        label_MasterKey.text = UserDataManager.Ins.userData.curBattery + " / " + UserDataManager.Ins.userData.maxBattery;
        label_Luna.text = UserDataManager.Ins.userData.luna.ToString("N0");
        label_Lon.text = UserDataManager.Ins.userData.lon.ToString("N0");
        label_FP.text = UserDataManager.Ins.userData.friend_point.ToString("N0");
        label_MC.text = UserDataManager.Ins.userData.master_coin.ToString("N0");
        // Unlike the other counts, the max capsule count is not N0-formatted and follows an NGUI
        // colour tag.
        label_PowerCapsule.text = UserDataManager.Ins.userData.curPowerCapsule.ToString("N0") + "/[FFF800]" + UserDataManager.Ins.userData.maxPowerCapsule;

        // Float division keeps the fraction, so 45/60 gives 0.75. The clamp pins values above 1,
        // such as over-cap capsules, to 1 and pins negatives to 0.
        float gaugeLength = (float)UserDataManager.Ins.userData.curPowerCapsule / (float)UserDataManager.Ins.userData.maxPowerCapsule;

        if (gaugeLength >= 1f)
        {
            gaugeLength = 1f;
        }
        else if (gaugeLength <= 0f)
        {
            gaugeLength = 0f;
        }

        Gauge.transform.localScale = new Vector3(gaugeLength, 1f, 1f);

    }

    //UI+
    void ClickPlusLuna(GameObject go)
    {
        // Turning off the plus button's collider stops a second tap from starting another scene
        // load.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        ShopDataManager.Ins.whatToBuy = "luna";
        SceneManager.Ins.LoadScene("ShopScene");
    }
    void ClickPlusLon(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        ShopDataManager.Ins.whatToBuy = "lon";
        SceneManager.Ins.LoadScene("ShopScene");
    }
    void ClickPlusPowerCapsule(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        // The plus handlers differ only in the whatToBuy key left for the shop before ShopScene
        // loads.
        ShopDataManager.Ins.whatToBuy = "powerCapsule";
        SceneManager.Ins.LoadScene("ShopScene");
    }
}
