/*
 * Shows the in-battle pause menu, which freezes the battle and then either resumes it or leaves
 * the battle. Awake wires the OK button to an exit-confirm popup and the Cancel button to
 * self-destroy, and Start freezes Time.timeScale and all HOTween tweens. Leaving goes through
 * ClickExitYes, which sets isExiting before destroying the menu. OnDisable reads that flag and
 * resumes gameplay only when the battle goes on, so the flag must be set before Destroy runs.
 */
using UnityEngine;
using System.Linq;
using Holoville.HOTween;

public class BattlePauseCtr : MonoBehaviour
{
    private UISprite blackBgSprite;


    private GameObject go_Label_ConfirmText;

    private GameObject go_ButtonOk;

    private GameObject go_ButtonCancel;

    /// <summary>
    /// Set only by ClickExitYes; OnDisable checks it to decide whether to resume.
    /// </summary>
    private bool isExiting = false;

    void Awake()
    {
        blackBgSprite = transform.FindChild("BlackBackGround").FindChild("Sprite").GetComponent<UISprite>();

        go_Label_ConfirmText = transform.FindChild("Confirm").FindChild("Label_ConfirmText").gameObject;

        go_ButtonOk = transform.FindChild("Confirm").FindChild("ButtonOk").gameObject;
        go_ButtonCancel = transform.FindChild("Confirm").FindChild("ButtonCancel").gameObject;

        // OK does not exit at once: it opens a second confirmation popup.
        UIEventListener.Get(go_ButtonOk).onClick = ExitGameBtn;

        UIEventListener.Get(go_ButtonCancel).onClick = CloseBtn;
    }

    void Start()
    {
        // Scaled time stops, so Update-driven and WaitForSeconds-based battle logic halts while
        // the menu is up.
        Time.timeScale = 0.0f;
        HOTween.Pause();
        go_Label_ConfirmText.GetComponent<UILabel>().text = Message.Ins.OUT_OF_BATTLE;
    }

    /// <summary>
    /// Runs on every destroy, including after ClickExitYes; battle state and time scale are
    /// restored only when the battle continues, so the exit keeps normal time for the scene load.
    /// </summary>
    void OnDisable()
    {
        // The cancel collider is turned off and its click effect is started on every disable,
        // whether the battle resumes or exits.
        go_ButtonCancel.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickCancelButton(go_ButtonCancel));

        if (isExiting)
            return;

        // Resuming restores the battle's own time scale rather than 1.
        HOTween.Play();
        BattleDataManager.Ins.battleState = State.BATTLE_STATE.GAMEPLAY;
        BattleDataManager.Ins.battleManager.GamePlay();
        Time.timeScale = BattleDataManager.Ins.battleManager.BATTLE_TIME_SCALE;
    }


    void ExitGameBtn(GameObject go)
    {
        // Scaling to zero hides the menu but keeps it alive, so ClickExitNo can bring it back.
        gameObject.transform.localScale = Vector3.zero;
        GameObject pfConfirm = Instantiate(PrefabManager.Ins.PF_Confirm) as GameObject;
        pfConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
        pfConfirm.transform.localPosition = Vector3.zero;
        pfConfirm.transform.localScale = Vector3.one;
        // The popup gets two callbacks into this menu, so the menu must still exist when either
        // one fires.
        pfConfirm.AddComponent<BattleExitAskPopup>().InitPopup(ClickExitYes, ClickExitNo);


    }

    void ClickExitYes()
    {
        isExiting = true;
        // Normal time and killed tweens are needed before the scene change, because OnDisable will
        // skip its restore.
        Time.timeScale = 1.0f;
        HOTween.Kill();

        BattleDataManager.Ins.ResetFriendData();

        BattleDataManager.Ins.battleManager.UnLoadSkillList();

        MissionDataManager.Ins.pauseFromBattle = true;
        if (BattleDataManager.Ins.battleType != State.BATTLE_TYPE.PVP)
        {
            // Single throws unless exactly one stage matches the selected mission's stage_id.
            MissionDataManager.Ins.lastPlayerStage = InitGameManager.Ins.data_ref_stage_list.Where(r => r.stage_id == MissionDataManager.Ins.selectMissonInfo.stage_id).Single();
            MissionDataManager.Ins.nextAreaID = MissionDataManager.Ins.selectMissonInfo.area_id;
        }

        if (BattleDataManager.Ins.isAutoReplay > 0)
        {
            BattleDataManager.Ins.isAutoReplay = 0;
        }

        // Any battle type not listed here loads no scene, and the menu is only destroyed.
        switch (BattleDataManager.Ins.battleType)
        {
            case State.BATTLE_TYPE.PVE:
            case State.BATTLE_TYPE.CARDSTORY:
                SceneManager.Ins.LoadScene("MissionSelectScene");
                break;
            // PVP loads no scene here; it clears reserved skills and hands the exit to the
            // BattleFieldManager on the object named "pfNextField".
            case State.BATTLE_TYPE.PVP:
                BattleDataManager.Ins.battleManager.battleSkillControl.DestroyReservationSkill();
                GameObject.Find("pfNextField").GetComponent<BattleFieldManager>().pvpEXIT_DuringBattle();
                break;
            case State.BATTLE_TYPE.DUNGEON:
            case State.BATTLE_TYPE.MINE:
               SceneManager.Ins.LoadScene("DungeonScene");
                break;
            case State.BATTLE_TYPE.LAB:
               SceneManager.Ins.LoadScene("LabScene");
                break;
            // Raid picks the map or the lobby by isFromMap, and only the lobby path changes the
            // background music first.
            case State.BATTLE_TYPE.RAID:
                if (BattleDataManager.Ins.isFromMap)
                {
                    BattleDataManager.Ins.ResetRaidData();
                   SceneManager.Ins.LoadScene("RaidMapScene");
                }
                else
                {
                    StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.BGM_920507));
                    BattleDataManager.Ins.ResetRaidData();
                   SceneManager.Ins.LoadScene("RaidLobbyScene");
                }
                break;
        }

        if (gameObject != null)
            Destroy(gameObject);
    }

    /// <summary>
    /// Undoes ExitGameBtn's hiding and makes sure the OK button is clickable and the backdrop is
    /// fully opaque again.
    /// </summary>
    void ClickExitNo()
    {
        gameObject.transform.localScale = Vector3.one;
        go_ButtonOk.collider.enabled = true;
        blackBgSprite.alpha = 1.0f;
    }


    /// <summary>
    /// Destroying the menu triggers OnDisable, which resumes the battle because isExiting is still
    /// false.
    /// </summary>
    public void CloseBtn(GameObject go)
    {
        Destroy(gameObject);

    }
}
