/*
 * Controls the gate menu that sends the player to the dungeon, mine, lab, raid or PvP scenes.
 * Awake caches child objects, wires the clicks, hides every badge and locks each button below its
 * level gate. Start then refreshes user data through CrUpdateTopinfo and only afterwards decides
 * which badges to show. Update redraws the power capsule count, gauge and timer each frame from
 * UserDataManager and PowerCapsuleCtr. A click disables its collider, waits for the click effect,
 * loads a scene through SceneManager and destroys the gate, while close hands control back to the
 * main page's operator.
 */
using UnityEngine;
using System.Collections;

public class GateCtr : MonoBehaviour
{
    /// <summary>
    /// Must be assigned by whoever creates the gate before close is clicked; CoClickClose
    /// dereferences it without a check.
    /// </summary>
    public csLoadMainPage _csLoadMainPage { get; set; }

    private GameObject buttonDungeon;
    private GameObject buttonRaid;
    private GameObject buttonPvP;
    private GameObject buttonLab;
    private GameObject buttonMine;
    private GameObject buttonClose;

    public GameObject topInfo;
    public GameObject gaiaOperator;

    //top Info
    private GameObject powerCapsulePlus;
    private GameObject Gauge;
    private GameObject masterKey;
 
    private UILabel label_PowerCapsule;
    private UILabel label_RaidFuel;

    private GameObject spriteCapsule;
    private GameObject spriteLonFuel;

    private UILabel label_PowerCapsule_RemainTime;

    //new icon
    private GameObject goNoticeDungeon;
    private GameObject goNoticeMine;
    private GameObject goNoticeLab;
    private GameObject goNoticePVP;
    private GameObject goNoticeRaid;

    #region UNITY BASIC

    /// <summary>
    /// Awake reads player_level before Start refreshes user data, so the locks reflect whatever
    /// level userData holds when the gate is created and are not re-evaluated later in this class.
    /// </summary>
    void Awake()
    {
        buttonDungeon = transform.FindChild("buttonDungeon").gameObject;
        buttonRaid = transform.FindChild("buttonRaid").gameObject;
        buttonPvP = transform.FindChild("buttonPvP").gameObject;
        buttonLab = transform.FindChild("buttonLab").gameObject;
        buttonMine = transform.FindChild("buttonMine").gameObject;
        buttonClose = transform.FindChild("buttonClose").gameObject;

        //new icon
        goNoticeDungeon = buttonDungeon.transform.FindChild("Notice").gameObject;
        goNoticeMine = buttonMine.transform.FindChild("Notice").gameObject;
        goNoticeLab = buttonLab.transform.FindChild("Notice").gameObject;
        goNoticePVP = buttonPvP.transform.FindChild("Notice").gameObject;
        goNoticeRaid = buttonRaid.transform.FindChild("Notice").gameObject;

        // All badges start hidden so none shows before SetNewIconButton runs after the data
        // refresh.
        goNoticeDungeon.SetActive(false);
        goNoticeMine.SetActive(false);
        goNoticeLab.SetActive(false);
        goNoticePVP.SetActive(false);
        goNoticeRaid.SetActive(false);

        UIEventListener.Get(buttonDungeon).onClick = ClickDungeon;
        UIEventListener.Get(buttonRaid).onClick = ClickRaid;
        UIEventListener.Get(buttonPvP).onClick = ClickPvP;
        UIEventListener.Get(buttonLab).onClick = ClickLab;
        UIEventListener.Get(buttonMine).onClick = ClickMine;
        UIEventListener.Get(buttonClose).onClick = ClickClose;

        //top Info
        label_PowerCapsule = transform.FindChild("PowerCapsule").FindChild("Label").GetComponent<UILabel>();
        label_PowerCapsule_RemainTime = transform.FindChild("PowerCapsule").FindChild("Label_RemainTime").GetComponent<UILabel>();
        Gauge = transform.FindChild("PowerCapsule").FindChild("Gauge").gameObject;

        label_RaidFuel = transform.FindChild("RaidFuel").FindChild("Label").GetComponent<UILabel>();

        spriteCapsule = transform.FindChild("PowerCapsule").FindChild("spriteCapsule").gameObject;
        spriteLonFuel = transform.FindChild("RaidFuel").FindChild("spriteLon").gameObject;
        powerCapsulePlus = transform.FindChild("PowerCapsule").FindChild("spritePlusPowerCapsule").gameObject;

        UIEventListener.Get(spriteCapsule).onClick = ToolTipManager.Ins.ClickPowerCapsuleHelp;
        UIEventListener.Get(spriteLonFuel).onClick = ToolTipManager.Ins.ClickLonFuelHelp;
        UIEventListener.Get(powerCapsulePlus).onClick = ClickPlusPowerCapsule;

        // Level gates: dungeon and mine open at 5, lab at 10, raid and PvP at 15. A locked button
        // has its collider off and its dark and label overlays shown, and raid has a second label
        // overlay.
        if (UserDataManager.Ins.userData.player_level >= 5)
        {
            buttonDungeon.GetComponent<BoxCollider>().enabled = true;
            buttonDungeon.transform.FindChild("spriteBlackBG").gameObject.SetActive(false);
            buttonDungeon.transform.FindChild("spriteLabelBG").gameObject.SetActive(false);

            buttonMine.GetComponent<BoxCollider>().enabled = true;
            buttonMine.transform.FindChild("spriteBlackBG").gameObject.SetActive(false);
            buttonMine.transform.FindChild("spriteLabelBG").gameObject.SetActive(false);
        }
        else
        {
            buttonDungeon.GetComponent<BoxCollider>().enabled = false;
            buttonDungeon.transform.FindChild("spriteBlackBG").gameObject.SetActive(true);
            buttonDungeon.transform.FindChild("spriteLabelBG").gameObject.SetActive(true);

            buttonMine.GetComponent<BoxCollider>().enabled = false;
            buttonMine.transform.FindChild("spriteBlackBG").gameObject.SetActive(true);
            buttonMine.transform.FindChild("spriteLabelBG").gameObject.SetActive(true);
        }

        if (UserDataManager.Ins.userData.player_level >= 10)
        {
            buttonLab.GetComponent<BoxCollider>().enabled = true;
            buttonLab.transform.FindChild("spriteBlackBG").gameObject.SetActive(false);
            buttonLab.transform.FindChild("spriteLabelBG").gameObject.SetActive(false);
        }
        else
        {
            buttonLab.GetComponent<BoxCollider>().enabled = false;
            buttonLab.transform.FindChild("spriteBlackBG").gameObject.SetActive(true);
            buttonLab.transform.FindChild("spriteLabelBG").gameObject.SetActive(true);
        }

        if (UserDataManager.Ins.userData.player_level >= 15)
        {
            buttonRaid.GetComponent<BoxCollider>().enabled = true;
            buttonRaid.transform.FindChild("spriteBlackBG").gameObject.SetActive(false);
            buttonRaid.transform.FindChild("spriteLabelBG").gameObject.SetActive(false);
            buttonRaid.transform.FindChild("spriteLabel2BG").gameObject.SetActive(false);

            buttonPvP.GetComponent<BoxCollider>().enabled = true;
            buttonPvP.transform.FindChild("spriteBlackBG").gameObject.SetActive(false);
            buttonPvP.transform.FindChild("spriteLabelBG").gameObject.SetActive(false);
        }
        else
        {
            buttonRaid.GetComponent<BoxCollider>().enabled = false;
            buttonRaid.transform.FindChild("spriteBlackBG").gameObject.SetActive(true);
            buttonRaid.transform.FindChild("spriteLabelBG").gameObject.SetActive(true);
            buttonRaid.transform.FindChild("spriteLabel2BG").gameObject.SetActive(true);

            buttonPvP.GetComponent<BoxCollider>().enabled = false;
            buttonPvP.transform.FindChild("spriteBlackBG").gameObject.SetActive(true);
            buttonPvP.transform.FindChild("spriteLabelBG").gameObject.SetActive(true);
        }
    }

    void Update()
    {
        // The timer and gauge update only while a recharge is running (capsuleTime above 0) and
        // the stock is below its maximum; otherwise the timer text is cleared.
        if (PowerCapsuleCtr.Ins.capsuleTime > 0 && UserDataManager.Ins.userData.curPowerCapsule < UserDataManager.Ins.userData.maxPowerCapsule)
        {
            label_PowerCapsule_RemainTime.text = PowerCapsuleCtr.Ins.remainMinute + ":" + PowerCapsuleCtr.Ins.remainSecond;

            float _cur = (float)UserDataManager.Ins.userData.curPowerCapsule;
            float _max = (float)UserDataManager.Ins.userData.maxPowerCapsule;
            // Fill ratio, clamped to 0..1 and applied as the gauge's x scale; with 3 of 5 capsules
            // the scale is 0.6.
            float _value = _cur / _max;
            
            if (_value >= 1f)
                _value = 1f;
            else if (_value <= 0f)
                _value = 0f;

            label_PowerCapsule_RemainTime.text = PowerCapsuleCtr.Ins.remainMinute + ":" + PowerCapsuleCtr.Ins.remainSecond;
            Gauge.transform.localScale = new Vector3(_value, 1f, 1f);
            
        }
        else
        {
            label_PowerCapsule_RemainTime.text = string.Empty;
        }

        // A full stock forces the gauge to full scale whichever timer branch ran.
        if (UserDataManager.Ins.userData.curPowerCapsule >= UserDataManager.Ins.userData.maxPowerCapsule)
        { Gauge.transform.localScale = new Vector3(1f, 1f, 1f); }

        // The count label shows current/max with the max wrapped in an NGUI color tag. Zero or
        // negative counts print as 0, and counts of 1000 or more are divided by 1000 with a K
        // suffix, so 1000 becomes 1K. Smaller counts use N0 grouping.
        if (UserDataManager.Ins.userData.curPowerCapsule <= 0)
        {
            label_PowerCapsule.text = "0" + "/" + "[FFF800]" + UserDataManager.Ins.userData.maxPowerCapsule;
        }
        else if (UserDataManager.Ins.userData.curPowerCapsule >= 1000)
        {
            label_PowerCapsule.text = (UserDataManager.Ins.userData.curPowerCapsule / 1000) + "K" + "/" + "[FFF800]" + UserDataManager.Ins.userData.maxPowerCapsule;
        }
        else
        {
            label_PowerCapsule.text = UserDataManager.Ins.userData.curPowerCapsule.ToString("N0") + "/" + "[FFF800]" + UserDataManager.Ins.userData.maxPowerCapsule;
        }
    }

    /// <summary>
    /// A badge shows when its PlayerPrefs key still reads 0 and the player meets that button's
    /// level gate; GetInt also returns 0 for a key never written. Entering the lab or PvP writes 1
    /// to its key, which hides that badge on later visits.
    /// </summary>
    private void SetNewIconButton()
    {
        //말뚝박기
        if (PlayerPrefs.GetInt("gate_dungeon") == 0 && UserDataManager.Ins.userData.player_level >= 5)
            goNoticeDungeon.SetActive(true);
        else
            goNoticeDungeon.SetActive(false);

        //랩
        if (PlayerPrefs.GetInt("gate_lab") == 0 && UserDataManager.Ins.userData.player_level >= 10)
            goNoticeLab.SetActive(true);
        else
            goNoticeLab.SetActive(false);

        //pvp
        if (PlayerPrefs.GetInt("gate_pvp") == 0 && UserDataManager.Ins.userData.player_level >= 15)
            goNoticePVP.SetActive(true);
        else
            goNoticePVP.SetActive(false);

        //리드
        if (PlayerPrefs.GetInt("gate_raid") == 0 && UserDataManager.Ins.userData.player_level >= 15)
            goNoticeRaid.SetActive(true);
        else
            goNoticeRaid.SetActive(false);

        //광산
        if (PlayerPrefs.GetInt("gate_mine") == 0 || PlayerPrefs.GetInt("gate_mine_day") != System.DateTime.Now.Day)
        {
            // The mine badge also shows when gate_mine_day differs from the current day of the
            // month; only the day number is compared, not the month.
            if (UserDataManager.Ins.userData.player_level >= 5)
            {
                goNoticeMine.SetActive(true);
                // Returning here keeps the badge on; every other path falls through to hide it.
                return;
            }
        }

        goNoticeMine.SetActive(false);
    }

    /// <summary>
    /// Start is a coroutine so the badges are computed only after CrUpdateTopinfo, and with it
    /// UserDataManager.UpdateData, has finished.
    /// </summary>
    IEnumerator Start()
    {
        yield return StartCoroutine(CrUpdateTopinfo());
        
        //new icon 갱신
        SetNewIconButton();
    }

    /// <summary>
    /// Starts the refresh without waiting for it, for callers that need the top info updated.
    /// </summary>
    public void UpdateTopInfo()
    {
        StartCoroutine(CrUpdateTopinfo());
    }

    /// <summary>
    /// Waits for UserDataManager.UpdateData, then shows the raid fuel with N0 grouping; the capsule
    /// label is handled by Update instead.
    /// </summary>
    public IEnumerator CrUpdateTopinfo()
    {
        yield return StartCoroutine(UserDataManager.Ins.UpdateData());

        label_RaidFuel.text = UserDataManager.Ins.userData.lonFuel.ToString("N0");
    }
    #endregion

    /// <summary>
    /// Opens the shop with ShopDataManager.whatToBuy set to shovel and records PVP_SCENE as
    /// CardDeckDataManager's main scene type, then destroys the gate.
    /// </summary>
    private void ClickPlusPowerCapsule(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        ShopDataManager.Ins.whatToBuy = "shovel";
        SceneManager.Ins.LoadScene("ShopScene");
        CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.PVP_SCENE;
        Destroy(gameObject);
    }

    /// <summary>
    /// The dungeon type is stored before the coroutine starts, since dungeon and mine both load
    /// DungeonScene and differ only in this value.
    /// </summary>
    private void ClickDungeon(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        DungeonDataManager.Ins.dungeontype = State.DUNGEON_TYPE.HISTORIC_SITE;
        StartCoroutine(CoClickDungeon(go));
    }

    private IEnumerator CoClickDungeon(GameObject go)
    {
        // Waiting here lets the click effect finish before the scene load and Destroy are issued.
        yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
        SceneManager.Ins.LoadScene("DungeonScene");

        Destroy(gameObject);

        yield return null;
        go.GetComponent<BoxCollider>().enabled = true;
    }

    private void ClickMine(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        DungeonDataManager.Ins.dungeontype = State.DUNGEON_TYPE.MINE;
        StartCoroutine(CoClickMine(go));
    }

    private IEnumerator CoClickMine(GameObject go)
    {
        yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
        SceneManager.Ins.LoadScene("DungeonScene");

        Destroy(gameObject);

        go.GetComponent<BoxCollider>().enabled = true;
    }

    private void ClickRaid(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(CoClickRaid(go));
    }

    private IEnumerator CoClickRaid(GameObject go)
    {
        // This repeats Awake's level gate of 15; below it a popup explains the lock and the button
        // is re-enabled after a frame.
        if (UserDataManager.Ins.userData.player_level >= 15)
        {
            yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
            SceneManager.Ins.LoadScene("RaidLobbyScene");
            Destroy(gameObject);
        }
        else
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GATE_RAID_OPEN);
        }

        yield return null;

        go.GetComponent<BoxCollider>().enabled = true;
    }

    private void ClickLab(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(CoClickLab(go));
    }

    private IEnumerator CoClickLab(GameObject go)
    {
        yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
        // Marks the lab as visited so SetNewIconButton hides its badge on later visits.
        PlayerPrefs.SetInt("gate_lab", 1);
        SceneManager.Ins.LoadScene("LabScene");
        Destroy(gameObject);

        yield return null;

        go.GetComponent<BoxCollider>().enabled = true;
    }

    private void ClickPvP(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        // All six gate colliders are turned off, not only the clicked one, so no other button can
        // fire while CoClickPvP waits on the server's open check.
        buttonDungeon.collider.enabled = false;
        buttonRaid.collider.enabled = false;
        buttonPvP.collider.enabled = false;
        buttonLab.collider.enabled = false;
        buttonMine.collider.enabled = false;
        buttonClose.collider.enabled = false;

        StartCoroutine(CoClickPvP(go));
    }

    private IEnumerator CoClickPvP(GameObject go)
    {
        // This check uses level 1, while Awake locks the PvP button below 15.
        if (UserDataManager.Ins.userData.player_level >= 1)
        {
            yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
            
            //pvp open 체크
            yield return StartCoroutine(PVPDataManager.Ins.Check_PVPOpen(false));

            //pvpOpen = -1 DB 에러   0 : 오픈시간 아님   1 : 오픈시간
            if (PVPDataManager.Ins.pvpOpen != 1)
            {
                // Only 0 and -1 have popups; any other value except 1 goes straight to re-enabling
                // the buttons.
                if (PVPDataManager.Ins.pvpOpen == 0)
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_SCENE_CLOSE);
                else if (PVPDataManager.Ins.pvpOpen == -1)
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_SCENE_CLOSE_FOR_CHECK);

                // Whatever the non-1 result, the player stays on the gate, so every collider
                // disabled in ClickPvP is turned back on.
                buttonDungeon.collider.enabled = true;
                buttonRaid.collider.enabled = true;
                buttonPvP.collider.enabled = true;
                buttonLab.collider.enabled = true;
                buttonMine.collider.enabled = true;
                buttonClose.collider.enabled = true;

                go.GetComponent<BoxCollider>().enabled = true;

                yield break;
            }

            // Once PvP is open, the latest attack battle id from PVPDataManager is saved to
            // PlayerPrefs and the PvP badge is marked as seen before PVPScene loads.
            PlayerPrefs.SetInt("lastestAttack_BattleUid", PVPDataManager.Ins.lastestAttack_BattleUid);
            PlayerPrefs.SetInt("gate_pvp", 1);
            SceneManager.Ins.LoadScene("PVPScene");
            Destroy(gameObject);
        }
        else
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GATE_PVP_OPEN);
        }
    }

    private void ClickClose(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(CoClickClose(go));
    }

    private IEnumerator CoClickClose(GameObject go)
    {
        yield return StartCoroutine(EffectManager.Ins.ClickButton(go));

        // Closing asks the main page's operator to give its first comment, then removes the gate.
        _csLoadMainPage.operatorMainSceneCtr.OperatorFirstComment();
        Destroy(gameObject);
    }

    public bool isCloseToOperatorFirstCommont = false;
}
