/*
 * Drives one battle unit's buff visuals: reused particle effect objects parented under this
 * object, queued floating buff and debuff text, and the buff icon bar. Start makes one instance of
 * each effect and leaves it idle, either with emission off or deactivated. Every half second
 * Update rebuilds goBuffShow from the unit's buff list and passive skill through
 * AddBuffEffectList, which starts the ShowBuffEffetList coroutine to play the listed effects. The
 * showBuffActive flag keeps one playback running at a time and blocks rebuilding until it ends.
 * ShowBuffMessage queues buff types into strWaitBuffMessage, and a single ShowBuffMessageActive
 * coroutine drains that queue one message per 1.5 seconds. ShowAllBuffIcon sets passiveSkill and
 * buffIconCtr, which Update and AllEffectShutDown read.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Model;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Expects child transforms named BuffAnchor and BuffMessage, which Awake looks up. battleUnitBuff
/// must be assigned from outside before Update's first half-second tick, because that tick reads
/// its buff list and unit controller without a null check.
/// </summary>
public class BattleBuffView : MonoBehaviour
{
    /// <summary>
    /// Effects to play in the current round, rebuilt from scratch by each AddBuffEffectList call.
    /// The same object appears once per buff that maps to it, so two silence buffs add goSilence
    /// twice and it plays twice in a row.
    /// </summary>
    private List<GameObject> goBuffShow = new List<GameObject>();
    /// <summary>
    /// Only AllEffectShutDown sets this, and nothing in this class sets it back to false. Once it
    /// is true, ShowBuffEffetList leaves at its first check, so no listed effect is shown again.
    /// </summary>
    private bool isAllBuffoff;
    /// <summary>
    /// Parent for the icon bar that ShowAllBuffIcon instantiates on its first call.
    /// </summary>
    private Transform buffIconAnchor;
    /// <summary>
    /// Stays null until ShowAllBuffIcon first runs, which is why AllEffectShutDown checks it before
    /// use.
    /// </summary>
    private BattleBuffIconCtr buffIconCtr;

    /// <summary>
    /// Waiting floating-message types. Index 0 is the message on screen now, and it stays in the
    /// list until its 1.5 seconds end. A non-empty list therefore means the draining coroutine is
    /// already running.
    /// </summary>
    private List<State.BUFF_TYPE> strWaitBuffMessage = new List<State.BUFF_TYPE>();
    /// <summary>
    /// Each of these fields holds a single instance created in Start and reused for the whole
    /// battle. They are switched by emission flags or SetActive, never re-instantiated.
    /// </summary>
    private GameObject go221031;
    private GameObject go221008;
    private GameObject go221009;
    private GameObject go221049;
    private GameObject go221050;
    private GameObject go221018;
    private GameObject go221026;
    private GameObject go222002;
    private GameObject go222011;
    private GameObject go222010;
    private GameObject go222001;
    private GameObject goAntiHeal;
    private GameObject goAttackSpeedUp;
    private GameObject goSilence;
    private GameObject goDotHeal;
    private GameObject goReloadDistube;
    private GameObject goBloodPrison;

    /// <summary>
    /// True while ShowBuffEffetList is playing. It makes both AddBuffEffectList and a second
    /// coroutine start return at once, so the list is not changed mid-playback.
    /// </summary>
    private bool showBuffActive = false;

    /// <summary>
    /// Supplies buffList and battleUnitCtr, which Update, AddBuffEffectList, the message coroutine
    /// and ShowAllBuffIcon all read.
    /// </summary>
    public BattleUnitBuff battleUnitBuff { get; set; }

    /// <summary>
    /// Taken from the BuffMessage child in Awake. The floating messages below are separate
    /// instances and do not use it.
    /// </summary>
    public GameObject buffMessage { get; set; }

    /// <summary>
    /// The unit's leader-skill row of skill_type 250003, found by ShowAllBuffIcon. While it is
    /// non-null, Update keeps rebuilding effects even when the buff list is empty.
    /// </summary>
    private ref_leaderskill passiveSkill = null;

    void Awake()
    {
        // FindChild returns null for a missing child. A missing BuffMessage makes the next line
        // throw, because it reads .gameObject from that result.
        buffIconAnchor = transform.FindChild("BuffAnchor");
        buffMessage = transform.FindChild("BuffMessage").gameObject;
        
    }

    // Use this for initialization
    void Start()
    {
        // All effects are instantiated first and configured afterwards. The child names looked up
        // below must match the prefabs exactly, or the lookups return null and Start throws.
        go221008 = Instantiate (PrefabManager.Ins.PF_221008_BuffShow) as GameObject;
        go221009 = Instantiate(PrefabManager.Ins.PF_221009_BuffShow) as GameObject;
        go221049 = Instantiate(PrefabManager.Ins.PF_221049_BuffShow) as GameObject;
        go221050 = Instantiate(PrefabManager.Ins.PF_221050_BuffShow) as GameObject;
        go221018 = Instantiate(PrefabManager.Ins.PF_221018_BuffShow) as GameObject;
        go221026 = Instantiate(PrefabManager.Ins.PF_221026_BuffShow) as GameObject;
        go221031 = Instantiate(PrefabManager.Ins.PF_221031_BuffShow) as GameObject;
        go222002 = Instantiate(PrefabManager.Ins.PF_222002_BuffShow) as GameObject;
        go222011 = Instantiate(PrefabManager.Ins.PF_222011_BuffShow) as GameObject;
        go222010 = Instantiate(PrefabManager.Ins.PF_222010_BuffShow) as GameObject;
        go222001 = Instantiate(PrefabManager.Ins.PF_222001_BuffShow) as GameObject;
        goBloodPrison = Instantiate(PrefabManager.Ins.PF_BloodPrison_BuffShow) as GameObject;
        goAntiHeal = Instantiate(PrefabManager.Ins.PF_AntiHeal_BuffShow) as GameObject;
        goAttackSpeedUp = Instantiate(PrefabManager.Ins.PF_AttackSpeedUp_BuffShow) as GameObject;
        goSilence = Instantiate(PrefabManager.Ins.PF_Silence_BuffShow) as GameObject;
        goDotHeal = Instantiate(PrefabManager.Ins.PF_DotHeal_BuffShow) as GameObject;
        goReloadDistube = Instantiate(PrefabManager.Ins.PF_ReloadDistube_BuffShow) as GameObject;

        //ADD BuffEffect at list for showing buff.

        goBloodPrison.transform.parent = transform;
        // A zero local position and unit scale place the effect on this unit's origin at the
        // parent's scale. Every effect below repeats this pattern.
        goBloodPrison.transform.localPosition = Vector3.zero;
        goBloodPrison.transform.localScale = Vector3.one;
        // Emission starts off, so the system stays idle until ShowBuffEffetList switches it on for
        // its 1.5-second turn.
        goBloodPrison.transform.FindChild("Sub1").particleSystem.enableEmission = false;

        goAntiHeal.transform.parent = transform;
        goAntiHeal.transform.localPosition = Vector3.zero;
        goAntiHeal.transform.localScale = Vector3.one;
        goAntiHeal.transform.FindChild("Sub1").particleSystem.enableEmission = false;
        goAntiHeal.transform.FindChild("Sub2").particleSystem.enableEmission = false;


       
        // goAttackSpeedUp is both emission-switched and activated during playback, so both of its
        // children start with emission off here.
        goAttackSpeedUp.transform.parent = transform;
        goAttackSpeedUp.transform.localPosition = Vector3.zero;
        goAttackSpeedUp.transform.localScale = Vector3.one;
        goAttackSpeedUp.transform.FindChild("Sub1").particleSystem.enableEmission = false;
        goAttackSpeedUp.transform.FindChild("Sub2").particleSystem.enableEmission = false;

        goSilence.transform.parent = transform;
        goSilence.transform.localPosition = Vector3.zero;
        goSilence.transform.localScale = Vector3.one;
        // Silence has a single child named Sub, unlike the Sub1/Sub2 pairs around it.
        goSilence.transform.FindChild("Sub").particleSystem.enableEmission = false;
          
             
        // goDotHeal's emission is not switched off here. AddBuffEffectList never lists it, so it
        // shows only through the bursts in HOTEffectEnable.
        goDotHeal.transform.parent = transform;
        goDotHeal.transform.localPosition = Vector3.zero;
        goDotHeal.transform.localScale = Vector3.one;

        goReloadDistube.transform.parent = transform;
        goReloadDistube.transform.localPosition = Vector3.zero;
        goReloadDistube.transform.localScale = Vector3.one;
        goReloadDistube.transform.FindChild("Sub1").particleSystem.enableEmission = false;
        goReloadDistube.transform.FindChild("Sub2").particleSystem.enableEmission = false;

        // 221008
        go221008.transform.FindChild("Sub").GetComponent<ParticleEmitter>().emit = false;
        // go221008 and go221026 are never added to goBuffShow. They show only through the
        // five-particle bursts in DOT_BurnEffectEnable, so their continuous emission stays off.
        go221008.transform.parent = gameObject.transform;
        go221008.transform.localPosition = Vector3.zero;
        go221008.transform.localScale = Vector3.one;

        // 221009
        go221009.SetActive(false);
        // Deactivated rather than emission-switched. ShowBuffEffetList shows it by activating it,
        // and it takes priority over all other effects.
        go221009.transform.parent = gameObject.transform;
        go221009.transform.localPosition = Vector3.zero;
        go221009.transform.localScale = Vector3.one;

        // 221049
        go221049.transform.FindChild("sub1").GetComponent<ParticleEmitter>().emit = false;
        go221049.transform.FindChild("sub2").GetComponent<ParticleEmitter>().emit = false;
        // The 221049 prefab uses lowercase child names sub1 and sub2, and later lookups must use
        // the same case.
        go221049.transform.parent = gameObject.transform;
        go221049.transform.localPosition = Vector3.zero;
        go221049.transform.localScale = Vector3.one;

        // 221050
        go221050.transform.FindChild("Sub1").GetComponent<ParticleEmitter>().emit = false;
        go221050.transform.FindChild("Sub2").GetComponent<ParticleEmitter>().emit = false;
        go221050.transform.parent = gameObject.transform;
        go221050.transform.localPosition = Vector3.zero;
        go221050.transform.localScale = Vector3.one;

        // 221018
        go221018.SetActive(false);
        // Handled like go221009: it starts inactive and is shown alone by activation when listed.
        go221018.transform.parent = gameObject.transform;
        go221018.transform.localPosition = Vector3.zero;
        go221018.transform.localScale = Vector3.one;

        // 221026
        go221026.transform.FindChild("Sub").GetComponent<ParticleEmitter>().emit = false;
        go221026.transform.parent = gameObject.transform;
        go221026.transform.localPosition = Vector3.zero;
        go221026.transform.localScale = Vector3.one;

        // 221031
        go221031.transform.FindChild("Sub1").GetComponent<ParticleSystem>().enableEmission = false;
        // This effect nests four LockOn systems under Sub2. Each one must be switched separately,
        // here and in the clear and playback code.
        go221031.transform.FindChild("Sub2").FindChild("LockOn1").GetComponent<ParticleSystem>().enableEmission = false;
        go221031.transform.FindChild("Sub2").FindChild("LockOn2").GetComponent<ParticleSystem>().enableEmission = false;
        go221031.transform.FindChild("Sub2").FindChild("LockOn3").GetComponent<ParticleSystem>().enableEmission = false;
        go221031.transform.FindChild("Sub2").FindChild("LockOn4").GetComponent<ParticleSystem>().enableEmission = false;
        go221031.transform.parent = gameObject.transform;
        go221031.transform.localPosition = Vector3.zero;
        go221031.transform.localScale = Vector3.one;

        // 222002
        go222002.transform.FindChild("sub").GetComponent<ParticleEmitter>().emit = false;
        // Lowercase child name sub, matching the lookups in the clear and playback code.
        go222002.transform.parent = gameObject.transform;
        go222002.transform.localPosition = Vector3.zero;
        go222002.transform.localScale = Vector3.one;

        // 222011
        go222011.SetActive(false);
        // Starts inactive. When listed it matches none of the emission cases in ShowBuffEffetList,
        // so it falls to the final else and is shown by SetActive.
        go222011.transform.parent = gameObject.transform;
        go222011.transform.localPosition = Vector3.zero;
        go222011.transform.localScale = Vector3.one;

        // 222010
        go222010.transform.FindChild("Sub").GetComponent<ParticleEmitter>().emit = false;
        go222010.transform.parent = gameObject.transform;
        go222010.transform.localPosition = Vector3.zero;
        go222010.transform.localScale = Vector3.one;

        // 222001
        go222001.transform.FindChild("Sub").GetComponent<ParticleEmitter>().emit = false;
        go222001.transform.parent = gameObject.transform;
        go222001.transform.localPosition = Vector3.zero;
        go222001.transform.localScale = Vector3.one;

    }

    /// <summary>
    /// Time gathered since the last rebuild, used to run the buff check every half second instead
    /// of every frame.
    /// </summary>
    private float time = 0.0f;
    void Update()
    {
        // Example: at a steady 60 fps each frame adds about 0.0167, so the branch runs about every
        // 31 frames.
        time += Time.deltaTime;
        if (time > 0.5f)
        {
            //  유닛이 있거나, PASSIVE 가 있는 경우
            if (battleUnitBuff.battleUnitCtr.unitLife != State.UNIT_LIFE.DEAD && BattleDataManager.Ins.battleState == State.BATTLE_STATE.GAMEPLAY)
            {
                // A rebuild is needed if the unit has buffs or a passive skill. Otherwise the
                // effects from the last rebuild are switched off.
                if (battleUnitBuff.buffList.Count > 0 || passiveSkill != null)
                {
                    AddBuffEffectList();
                }
                else
                {
                    // With no buffs left, this switches off whatever the previous rebuild listed.
                    // goBuffShow is not cleared, so the same entries are switched off again on
                    // each later tick.
                    AllEffectClearForUnitDead();
                }
            }
            else
            {
                // A dead unit, or a battle state other than GAMEPLAY, switches the listed effects
                // off instead of playing them.
                AllEffectClearForUnitDead();
            }

            // Reset to zero rather than reduced by 0.5, so any time past the threshold is dropped
            // and the next check comes a full half second later.
            time = 0.0f;
        }
    }

    // HOT Buff
    public void HOTEffectEnable()
    {
        // Emits fixed bursts of 6 and 1 particles per call, independent of goBuffShow playback.
        // Callers decide when a heal-over-time tick shows.
        goDotHeal.transform.FindChild("Sub1").particleSystem.Emit(6);
        goDotHeal.transform.FindChild("Sub2").particleSystem.Emit(1);
    }

    // DOT Buff
    public void DOT_BurnEffectEnable(Model.BuffAndStaters aBuffAndStaters)
    {
        // 화상
        switch (aBuffAndStaters.originSkill.skill_id)
        {
            // These skill ids burst five particles from go221008, and every other id bursts five
            // from go221026. aBuffAndStaters.originSkill must be non-null, or the switch throws.
            case 221077:
            case 221017:
            case 221078:
            case 223011:
            case 221008:
            case 221021:
            case 221025:
                go221008.transform.FindChild("Sub").particleEmitter.Emit(5);
                break;
            default:
                go221026.transform.FindChild("Sub").particleEmitter.Emit(5);
                break;              
        }      
    }

    public void AllEffectShutDown()
    {
        // Makes any running or future ShowBuffEffetList return at its next check. Update still
        // calls AddBuffEffectList, but the coroutine it starts does nothing.
        isAllBuffoff = true;

        if (buffIconCtr != null)
        {
            // The icon bar is hidden only if ShowAllBuffIcon has already created it.
            buffIconCtr.AllBuffIconOff();
        }

        // Every effect is deactivated, including those normally driven only by emission, so they
        // stay hidden even if emission is later switched on.
        goAntiHeal.SetActive(false);
        goAttackSpeedUp.SetActive(false);
        goSilence.SetActive(false);
        goReloadDistube.SetActive(false);

        goBloodPrison.SetActive(false);
        goDotHeal.SetActive(false);
        go221008.SetActive(false);
        go221009.SetActive(false);
        go221049.SetActive(false);
        go221050.SetActive(false);
        go221018.SetActive(false);
        go221026.SetActive(false);
        go221031.SetActive(false);
        go222002.SetActive(false);
        go222011.SetActive(false);
        go222010.SetActive(false);
        go222001.SetActive(false);

        // Each effect is also moved 2000 local units up. This is additive, so a second call moves
        // them further. Example: y goes from 0 to 2000 on the first call and to 4000 on the
        // second.
        goAntiHeal.transform.localPosition += Vector3.up * 2000;
        goAttackSpeedUp.transform.localPosition += Vector3.up * 2000;
        goSilence.transform.localPosition += Vector3.up * 2000;
        goReloadDistube.transform.localPosition += Vector3.up * 2000;
        goBloodPrison.transform.localPosition += Vector3.up * 2000;
        goDotHeal.transform.localPosition += Vector3.up * 2000;
        go221008.transform.localPosition += Vector3.up * 2000;
        go221009.transform.localPosition += Vector3.up * 2000;
        go221049.transform.localPosition += Vector3.up * 2000;
        go221050.transform.localPosition += Vector3.up * 2000;
        go221018.transform.localPosition += Vector3.up * 2000;
        go221026.transform.localPosition += Vector3.up * 2000;
        go221031.transform.localPosition += Vector3.up * 2000;
        go222002.transform.localPosition += Vector3.up * 2000;
        go222011.transform.localPosition += Vector3.up * 2000;
        go222010.transform.localPosition += Vector3.up * 2000;
        go222001.transform.localPosition += Vector3.up * 2000;
    }

    /// <summary>
    /// Walks the current goBuffShow and turns each entry off. Emission-driven effects only lose
    /// emission, so particles already emitted can finish, while activation-driven ones such as
    /// go221009, go221018 and go222011 are deactivated.
    /// </summary>
    public void AllEffectClearForUnitDead()
    {
        for (int i = 0; i < goBuffShow.Count; i++)
        {
            GameObject go = goBuffShow[i];
            // This test stands apart from the else-if chain below. goAttackSpeedUp matches none of
            // that chain's objects, so it also reaches the final else and is deactivated,
            // mirroring playback, which both enables its emission and activates it.
            if (go == goAttackSpeedUp)
            {
                goAttackSpeedUp.transform.FindChild("Sub1").particleSystem.enableEmission = false;
                goAttackSpeedUp.transform.FindChild("Sub2").particleSystem.enableEmission = false;
            }

            if (go == goBloodPrison)
            {
                goBloodPrison.transform.FindChild("Sub1").particleSystem.enableEmission = false;
            }
            else if (go == goReloadDistube)
            {
                goReloadDistube.transform.FindChild("Sub1").particleSystem.enableEmission = false;
                goReloadDistube.transform.FindChild("Sub2").particleSystem.enableEmission = false;

            }
            else if (go == goAntiHeal)
            {
                goAntiHeal.transform.FindChild("Sub1").particleSystem.enableEmission = false;
                goAntiHeal.transform.FindChild("Sub2").particleSystem.enableEmission = false;

            }
            else if (go == goSilence)
            {
                goSilence.transform.FindChild("Sub").particleSystem.enableEmission = false;
            }
            else if (go == go221049)
            {
                go.transform.FindChild("sub1").GetComponent<ParticleEmitter>().emit = false;
                go.transform.FindChild("sub2").GetComponent<ParticleEmitter>().emit = false;
            }
            else if (go == go221050)
            {
                go.transform.FindChild("Sub1").GetComponent<ParticleEmitter>().emit = false;
                go.transform.FindChild("Sub2").GetComponent<ParticleEmitter>().emit = false;
            }
            else if (go == go221031)
            {
                go.transform.FindChild("Sub1").GetComponent<ParticleSystem>().enableEmission = false;
                go.transform.FindChild("Sub2").FindChild("LockOn1").GetComponent<ParticleSystem>().enableEmission = false;
                go.transform.FindChild("Sub2").FindChild("LockOn2").GetComponent<ParticleSystem>().enableEmission = false;
                go.transform.FindChild("Sub2").FindChild("LockOn3").GetComponent<ParticleSystem>().enableEmission = false;
                go.transform.FindChild("Sub2").FindChild("LockOn4").GetComponent<ParticleSystem>().enableEmission = false;
            }
            else if (go == go222002)
            {
                go.transform.FindChild("sub").GetComponent<ParticleEmitter>().emit = false;
            }
            else if (go == go222010)
            {
                // Uses Find where the other branches use FindChild; both look up the same direct
                // child named Sub.
                go222010.transform.Find("Sub").GetComponent<ParticleEmitter>().emit = false;
            }
            else if (go == go222001)
            {
                go222001.transform.FindChild("Sub").GetComponent<ParticleEmitter>().emit = false;
            }
            else
            {
                // Entries without their own emission case are effects shown by SetActive, such as
                // go221009, go221018, go222011 and goAttackSpeedUp.
                go.SetActive(false);
            }
        }

    }
    // ADD Buff 
    private IEnumerator ShowBuffEffetList()
    {
        // Example of one run: with goBuffShow [goSilence, go221049], silence plays 1.5 s, then
        // 221049 plays 1.5 s, so showBuffActive stays true for about 3 s and Update's rebuilds are
        // skipped until then.
        if (showBuffActive)
            yield break;
        showBuffActive = true;
        // Waits one frame before its first check, so a shutdown or state change made in the same
        // frame as the start is seen.
        yield return null;
        // go221009 takes priority over everything, and go221018 comes next. When either is listed
        // it is shown alone for 1 s and no other listed effect plays in that round.
        if (goBuffShow.Exists(buff => buff == go221009))
        {
            if (isAllBuffoff || BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                go221009.SetActive(false);
                showBuffActive = false;
                yield break;
            }
            go221009.SetActive(true);
            // After the wait the object is left active. A later round without it hides it in the
            // else branch below, and clear or shutdown also hides it.
            yield return new WaitForSeconds(1.0f);
        }
        else if (goBuffShow.Exists(buff => buff == go221018))
        {
            if (isAllBuffoff || BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                go221018.SetActive(false);
                showBuffActive = false;
                yield break;
            }
            go221018.SetActive(true);
            yield return new WaitForSeconds(1.0f);
        }
        else
        {
            // Neither exclusive effect is listed this round, so any left active by an earlier
            // round is hidden before the sequence starts.
            go221009.SetActive(false);
            go221018.SetActive(false);

            for (int i = 0; i < goBuffShow.Count; i++)
            {
                GameObject tmp = goBuffShow[i];
                // Checked before each entry, so a shutdown or state change ends the sequence
                // between entries. The previous entry has already been switched off by then.
                if (isAllBuffoff || BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                {
                    showBuffActive = false;
                    yield break;
                }
                // Like the clear code, goAttackSpeedUp is also activated by the final else,
                // because this test is separate from the chain below.
                if (tmp == goAttackSpeedUp)
                {
                    goAttackSpeedUp.transform.FindChild("Sub1").particleSystem.enableEmission = true;
                    goAttackSpeedUp.transform.FindChild("Sub2").particleSystem.enableEmission = true;
                }

                if (tmp == goBloodPrison)
                {
                    goBloodPrison.transform.FindChild("Sub1").particleSystem.enableEmission = true;
                }
                else if (tmp == goReloadDistube)
                {
                    goReloadDistube.transform.FindChild("Sub1").particleSystem.enableEmission = true;
                    goReloadDistube.transform.FindChild("Sub2").particleSystem.enableEmission = true;
                }
                else if (tmp == goAntiHeal)
                {
                    goAntiHeal.transform.FindChild("Sub1").particleSystem.enableEmission = true;
                    goAntiHeal.transform.FindChild("Sub2").particleSystem.enableEmission = true;

                }
                else if (tmp == goSilence)
                {
                    goSilence.transform.FindChild("Sub").particleSystem.enableEmission = true;
                }
                else if (tmp == go221049)
                {
                    tmp.transform.FindChild("sub1").GetComponent<ParticleEmitter>().emit = true;
                    tmp.transform.FindChild("sub2").GetComponent<ParticleEmitter>().emit = true;
                }
                else if (tmp == go221050)
                {
                    tmp.transform.FindChild("Sub1").GetComponent<ParticleEmitter>().emit = true;
                    tmp.transform.FindChild("Sub2").GetComponent<ParticleEmitter>().emit = true;
                }
                else if (tmp == go221031)
                {
                    tmp.transform.FindChild("Sub1").GetComponent<ParticleSystem>().enableEmission = true;
                    tmp.transform.FindChild("Sub2").FindChild("LockOn1").GetComponent<ParticleSystem>().enableEmission = true;
                    tmp.transform.FindChild("Sub2").FindChild("LockOn2").GetComponent<ParticleSystem>().enableEmission = true;
                    tmp.transform.FindChild("Sub2").FindChild("LockOn3").GetComponent<ParticleSystem>().enableEmission = true;
                    tmp.transform.FindChild("Sub2").FindChild("LockOn4").GetComponent<ParticleSystem>().enableEmission = true;
                }
                else if (tmp == go222002)
                {
                    tmp.transform.FindChild("sub").GetComponent<ParticleEmitter>().emit = true;
                }
                else if (tmp == go222010)
                {
                    go222010.transform.FindChild("Sub").GetComponent<ParticleEmitter>().emit = true;
                }
                else if (tmp == go222001)
                {
                    go222001.transform.FindChild("Sub").GetComponent<ParticleEmitter>().emit = true;
                }
                else
                {
                    // Activation-driven effects go221009, go221018, go222011 and goAttackSpeedUp
                    // reach here. The first two are handled by the branches above, so in practice
                    // only go222011 and goAttackSpeedUp are activated here.
                    tmp.SetActive(true);

                }
                // Each entry gets a 1.5-second turn. A shutdown during this wait does not cut it
                // short, and the entry is still switched off below afterwards.
                yield return new WaitForSeconds(1.5f);

                // Switch-off mirrors the switch-on above case by case, so each effect ends its
                // turn in the same idle state Start left it in.
                if (tmp == goAttackSpeedUp)
                {
                    goAttackSpeedUp.transform.FindChild("Sub1").particleSystem.enableEmission = false;
                    goAttackSpeedUp.transform.FindChild("Sub2").particleSystem.enableEmission = false;
                }

                if (tmp == goBloodPrison)
                {
                    goBloodPrison.transform.FindChild("Sub1").particleSystem.enableEmission = false;
                }
                else if (tmp == goReloadDistube)
                {
                    goReloadDistube.transform.FindChild("Sub1").particleSystem.enableEmission = false;
                    goReloadDistube.transform.FindChild("Sub2").particleSystem.enableEmission = false;

                }
                else if (tmp == goAntiHeal)
                {
                    goAntiHeal.transform.FindChild("Sub1").particleSystem.enableEmission = false;
                    goAntiHeal.transform.FindChild("Sub2").particleSystem.enableEmission = false;
                }
                else if (tmp == goSilence)
                {
                    goSilence.transform.FindChild("Sub").particleSystem.enableEmission = false;
                }
                else if (tmp == go221049)
                {
                    tmp.transform.FindChild("sub1").GetComponent<ParticleEmitter>().emit = false;
                    tmp.transform.FindChild("sub2").GetComponent<ParticleEmitter>().emit = false;
                }
                else if (tmp == go221050)
                {
                    tmp.transform.FindChild("Sub1").GetComponent<ParticleEmitter>().emit = false;
                    tmp.transform.FindChild("Sub2").GetComponent<ParticleEmitter>().emit = false;
                }
                else if (tmp == go221031)
                {
                    tmp.transform.FindChild("Sub1").GetComponent<ParticleSystem>().enableEmission = false;
                    tmp.transform.FindChild("Sub2").FindChild("LockOn1").GetComponent<ParticleSystem>().enableEmission = false;
                    tmp.transform.FindChild("Sub2").FindChild("LockOn2").GetComponent<ParticleSystem>().enableEmission = false;
                    tmp.transform.FindChild("Sub2").FindChild("LockOn3").GetComponent<ParticleSystem>().enableEmission = false;
                    tmp.transform.FindChild("Sub2").FindChild("LockOn4").GetComponent<ParticleSystem>().enableEmission = false;
                }
                else if (tmp == go222002)
                {
                    tmp.transform.FindChild("sub").GetComponent<ParticleEmitter>().emit = false;
                }
                else if (tmp == go222010)
                {
                    go222010.transform.Find("Sub").GetComponent<ParticleEmitter>().emit = false;
                }
                else if (tmp == go222001)
                {
                    go222001.transform.FindChild("Sub").GetComponent<ParticleEmitter>().emit = false;
                }
                else
                {
                    tmp.SetActive(false);
                }
            }
        }
        // Reached after either exclusive effect's 1-second wait or after the full sequence, which
        // lets the next Update tick rebuild again.
        showBuffActive = false;
    }

    public void AddBuffEffectList()
    {
        // While a playback round runs, the list is left as it is, so buffs gained meanwhile appear
        // only in the next round.
        if (showBuffActive) return;

        if (goBuffShow.Count != 0)
        {
            // The list is rebuilt entirely from current data each time. Nothing from the previous
            // round carries over.
            goBuffShow.Clear();
        }

        // Passive skills 244001 to 244003 add go221049 only in raid battles. Because this runs
        // before the buff loop, that entry plays first.
        if (passiveSkill != null)
        {
            switch (passiveSkill.skill_id)
            {
               
                case 244001:
                case 244002:
                case 244003:
                    if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.RAID)
                    {
                        goBuffShow.Add(go221049);
                    }
                    break;
            }
        }

        // add buff.
        for (int i = 0; i < battleUnitBuff.buffList.Count; i++)
        {
            // Each buff's originSkill must be non-null. Ids not listed in the switch add nothing,
            // so the buff has no looping effect here.
            var SortedBuff = battleUnitBuff.buffList[i];
            switch (SortedBuff.originSkill.skill_id)
            {
                case 221007:
                case 221059:
                case 222004:
                case 222007:
                case 222016:
                case 224009:
                    // Several unrelated skill ids share one effect object. Adding a new skill
                    // means adding its id to the matching case group.
                    goBuffShow.Add(goSilence);
                    break;
                case 221085:
                case 222015:
                    goBuffShow.Add(goReloadDistube);
                    break;
                case 221056:
                case 221067:
                case 221101:
                case 221095:
                    goBuffShow.Add(goAttackSpeedUp);
                    break;
                case 224005:
                case 221079:
                    goBuffShow.Add(goBloodPrison);
                    break;
                // These ids break without adding anything, exactly like ids missing from the
                // switch.
                case 224011:
                    break;
                case 224012:
                    break;
                case 224006:
                    break;
                case 224007:
                    break;
                case 224008:
                    break;
                case 221063:
                    goBuffShow.Add(goAntiHeal);
                    break;
                case 221009:
                case 221029:
                case 221042:
                case 221100:
                    // Listing go221009 makes the coroutine show it alone, so one of these buffs
                    // hides every other buff effect for that round.
                    goBuffShow.Add(go221009);
                    break;
                case 221089:
                case 221070:
                case 221065:
                case 221068:
                case 221061:
                case 221057:
                case 221034:
                case 221049:
                case 221054:
                case 221055:
                case 221086:
                case 221097:
                case 221062:
                case 221087:
                case 221088:
                case 221090:
                case 221091:
                case 221092:
                case 221093:
                case 221099:
                case 221103:
                case 224013:
                    goBuffShow.Add(go221049);
                    break;
                case 223022:
                case 223023:
                case 223024:
                case 223026:
                case 223027:
                case 223028:
                case 223029:
                case 223030:
                case 223031:
                case 221050:
                case 224002:
                case 224003:
                case 224004:
                    goBuffShow.Add(go221050);
                    break;
                case 221010:
                case 221018:
                case 221040:
                case 221046:
                case 221075:
                case 221082:
                case 221084:
                case 221102:
                case 221047:
                case 221105:
                    // Listing go221018 has the same exclusive effect unless go221009 is also
                    // listed, which wins.
                    goBuffShow.Add(go221018);
                    break;
                case 221031:
                    goBuffShow.Add(go221031);
                    break;
                case 223005:
                case 223015:
                case 223025:
                case 223033:
                case 223034:
                case 222002:
                case 222005:
                case 222009:
                case 222012:
                case 222013:
                case 222014:
                case 222017:
                case 222020:
                case 222021:
                case 222022:
                case 224010:
                    goBuffShow.Add(go222002);
                    break;
                case 221024:
                case 221036:
                case 221038:
                case 221064:
                case 221083:
                case 223020:
                case 222011:
                case 224001:
                    goBuffShow.Add(go222011);
                    break;
                case 222010:
                case 222018:
                case 222019:
                    goBuffShow.Add(go222010);
                    break;
                case 222001:
                    goBuffShow.Add(go222001);
                    break;
            }
        }

        // Playback starts even for an empty list. In that case the coroutine hides go221009 and
        // go221018, loops zero times and ends after one frame.
        StartCoroutine(ShowBuffEffetList());

    }

    private IEnumerator ShowBuffMessageActive()
    {
        // The battle state is checked only once, on entry. Outside GAMEPLAY and READY the whole
        // queue is dropped, so the next ShowBuffMessage call restarts the coroutine.
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY && BattleDataManager.Ins.battleState != State.BATTLE_STATE.READY)
        {
            strWaitBuffMessage.Clear();
            yield break;
        }

        while (strWaitBuffMessage.Count != 0)
        {
            // The head is read but not removed yet. This keeps Count non-zero so ShowBuffMessage
            // only appends and does not start a second coroutine.
            State.BUFF_TYPE temp = strWaitBuffMessage[0];

            GameObject goBuffMessage;
            // These listed types use the buff message prefab, and every other type uses the debuff
            // prefab.
            if (
            temp == State.BUFF_TYPE.ATTACK_UP ||
            temp == State.BUFF_TYPE.DEFENCE_UP ||
            temp == State.BUFF_TYPE.BARRIER ||
            temp == State.BUFF_TYPE.IRON_CURTAIN ||
            temp == State.BUFF_TYPE.GIANT_SHIELD ||
            temp == State.BUFF_TYPE.DEBUFF_CANCELLATION ||
            temp == State.BUFF_TYPE.ATTACK_AND_DEFENCE ||
            temp == State.BUFF_TYPE.SPEED_UP ||
            temp == State.BUFF_TYPE.GAUGE_UP ||
            temp == State.BUFF_TYPE.MIRROR_WALL ||
            temp == State.BUFF_TYPE.DEFENCE_IGNORE ||
            temp == State.BUFF_TYPE.DOT_HEAL ||
            temp == State.BUFF_TYPE.SKILL_COOLTIME_DOWN ||
            temp == State.BUFF_TYPE.DEFENCE_PIERCE)
            {
                goBuffMessage = Instantiate(PrefabManager.Ins.PF_BuffMessage) as GameObject;
            }
            else
            {
                goBuffMessage = Instantiate(PrefabManager.Ins.PF_DeBuffMessage) as GameObject;
            }

            goBuffMessage.transform.parent = transform;

            // A raid boss message starts 50 units up and tweens to 150, while others go from 0 to
            // 100, so both rise by 100 units.
            if (battleUnitBuff.battleUnitCtr.unitType != State.UNIT_TYPE.RAID_BOSS)
            {
                goBuffMessage.transform.localPosition = Vector3.zero;
            }
            else
            {
                goBuffMessage.transform.localPosition = Vector3.up * 50;

            }


            goBuffMessage.transform.localScale = Vector3.one;

            // Both labels get the same text. The prefab needs children named Label and Label2, or
            // these lines throw.
            UILabel messageLabel = goBuffMessage.transform.FindChild("Label").GetComponent<UILabel>();
            UILabel messageLabel2 = goBuffMessage.transform.FindChild("Label2").GetComponent<UILabel>();
            // A type without a case here keeps whatever text the prefab's labels already hold.
            switch (temp)
            {
                case State.BUFF_TYPE.SKILL_COOLTIME_DOWN:
                    messageLabel.text = Message.Ins.BUFF_SKILL_COOLTIME_DOWN;
                    messageLabel2.text = Message.Ins.BUFF_SKILL_COOLTIME_DOWN;
                    break;
                case State.BUFF_TYPE.ATTACK_UP: //공격력이 상승했습니다.
                    messageLabel.text = Message.Ins.BUFF_ATTACK_UP;
                    messageLabel2.text = Message.Ins.BUFF_ATTACK_UP;



                    break;
                case State.BUFF_TYPE.ATTACK_DOWN: //공격력이 감소했습니다.
                    messageLabel.text = Message.Ins.BUFF_ATTACK_DOWN;
                    messageLabel2.text = Message.Ins.BUFF_ATTACK_DOWN;
                    break;
                case State.BUFF_TYPE.DEFENCE_UP: //방어력이 상승했습니다.
                    messageLabel.text = Message.Ins.BUFF_DEFENCE_UP;
                    messageLabel2.text = Message.Ins.BUFF_DEFENCE_UP;
                    break;
                case State.BUFF_TYPE.DEFENCE_DOWN: //방어력이 감소했습니다.
                    messageLabel.text = Message.Ins.BUFF_DEFENCE_DOWN;
                    messageLabel2.text = Message.Ins.BUFF_DEFENCE_DOWN;
                    break;
                case State.BUFF_TYPE.BARRIER: //방어막을 생성합니다.
                    messageLabel.text = Message.Ins.BUFF_BARRIER;
                    messageLabel2.text = Message.Ins.BUFF_BARRIER;
                    break;
                case State.BUFF_TYPE.STUN: //기절 합니다.
                    messageLabel.text = Message.Ins.BUFF_STUN;
                    messageLabel2.text = Message.Ins.BUFF_STUN;
                    break;
                case State.BUFF_TYPE.TAUNT: //도발 합니다.
                    messageLabel.text = Message.Ins.BUFF_TAUNT;
                    messageLabel2.text = Message.Ins.BUFF_TAUNT;
                    break;
                case State.BUFF_TYPE.DOT_DAMAGE: //지속 데미지를 입습니다.
                    messageLabel.text = Message.Ins.BUFF_DOT_DAMAGE;
                    messageLabel2.text = Message.Ins.BUFF_DOT_DAMAGE;
                    break;
                case State.BUFF_TYPE.BLEEDING: //출혈 상태가 되었습니다.
                    messageLabel.text = Message.Ins.BUFF_BLEEDING;
                    messageLabel2.text = Message.Ins.BUFF_BLEEDING;
                    break;
                case State.BUFF_TYPE.IRON_CURTAIN: //철벽이 생성되었습니다.
                    messageLabel.text = Message.Ins.BUFF_IRON_CURTAIN;
                    messageLabel2.text = Message.Ins.BUFF_IRON_CURTAIN;
                    break;
                case State.BUFF_TYPE.GIANT_SHIELD: //강화된 철벽이 생성되었습니다.
                    messageLabel.text = Message.Ins.BUFF_GIANT_SHIELD;
                    messageLabel2.text = Message.Ins.BUFF_GIANT_SHIELD;
                    break;
                case State.BUFF_TYPE.FAIL: //실패했습니다.
                    messageLabel.text = Message.Ins.BUFF_FAIL;
                    messageLabel2.text = Message.Ins.BUFF_FAIL;
                    break;
                case State.BUFF_TYPE.ATTACK_DELAY: //지연되었습니다.
                    messageLabel.text = Message.Ins.BUFF_ATTACK_DELAY;
                    messageLabel2.text = Message.Ins.BUFF_ATTACK_DELAY;
                    break;
                case State.BUFF_TYPE.DEBUFF_CANCELLATION: //효과가 해제되었다
                    messageLabel.text = Message.Ins.BUFF_DEBUFF_CANCELLATION;
                    messageLabel2.text = Message.Ins.BUFF_DEBUFF_CANCELLATION;
                    break;
                case State.BUFF_TYPE.BUFF_CANCELLATION: //효과가 제거되었다
                    messageLabel.text = Message.Ins.BUFF_CANCELLATION;
                    messageLabel2.text = Message.Ins.BUFF_CANCELLATION;
                    break;
                case State.BUFF_TYPE.TARGETTING: //타겟팅되었습니다.
                    messageLabel.text = Message.Ins.BUFF_TARGETTING;
                    messageLabel2.text = Message.Ins.BUFF_TARGETTING;
                    break;
                case State.BUFF_TYPE.ATTACK_AND_DEFENCE: //공격력, 방어력이 증가했습니다.
                    messageLabel.text = Message.Ins.BUFF_ATTACK_AND_DEFENCE;
                    messageLabel2.text = Message.Ins.BUFF_ATTACK_AND_DEFENCE;
                    break;
                case State.BUFF_TYPE.SPEED_UP: //이동 속도가 증가 했습니다.
                    messageLabel.text = Message.Ins.BUFF_SPEED_UP;
                    messageLabel2.text = Message.Ins.BUFF_SPEED_UP;
                    break;
                case State.BUFF_TYPE.SPEED_DOWN: //이동 속도가 감소 했습니다.
                    messageLabel.text = Message.Ins.BUFF_SPEED_DOWN;
                    messageLabel2.text = Message.Ins.BUFF_SPEED_DOWN;
                    break;
                case State.BUFF_TYPE.GAUGE_UP:
                    messageLabel.text = Message.Ins.BUFF_GAUGE_UP;
                    messageLabel2.text = Message.Ins.BUFF_GAUGE_UP;
                    break;
                case State.BUFF_TYPE.GAUGE_DOWN:
                    messageLabel.text = Message.Ins.BUFF_GAUGE_DOWN;
                    messageLabel2.text = Message.Ins.BUFF_GAUGE_DOWN;
                    break;
                case State.BUFF_TYPE.MIRROR_WALL: // 대미지 반사 상태가 되었다.
                    messageLabel.text = Message.Ins.BUFF_MIRROR_WALL;
                    messageLabel2.text = Message.Ins.BUFF_MIRROR_WALL;
                    break;
                case State.BUFF_TYPE.SILENCE: //마법사용불가
                    messageLabel.text = Message.Ins.BUFF_SILENCE;
                    messageLabel2.text = Message.Ins.BUFF_SILENCE;
                    break;
                case State.BUFF_TYPE.NEVER_HEAL: //회복불능
                    messageLabel.text = Message.Ins.BUFF_NEVER_HEAL;
                    messageLabel2.text = Message.Ins.BUFF_NEVER_HEAL;
                    break;

                case State.BUFF_TYPE.DEFENCE_IGNORE: //방어력 무시
                    messageLabel.text = Message.Ins.BUFF_DEFENCE_IGNORE;
                    messageLabel2.text = Message.Ins.BUFF_DEFENCE_IGNORE;
                    break;
                case State.BUFF_TYPE.DEFENCE_PIERCE:
                    messageLabel.text = Message.Ins.BUFF_DEFENCE_PIERCE;
                    messageLabel2.text = Message.Ins.BUFF_DEFENCE_PIERCE;
                    break;
                case State.BUFF_TYPE.DOT_HEAL: //지속회복
                    messageLabel.text = Message.Ins.BUFF_DOT_HEAL;
                    messageLabel2.text = Message.Ins.BUFF_DOT_HEAL;
                    break;
                case State.BUFF_TYPE.SKILL_COOLTIME_UP:
                    messageLabel.text = Message.Ins.BUFF_SKILL_COOLTIME_UP;
                    messageLabel2.text = Message.Ins.BUFF_SKILL_COOLTIME_UP;
                    break;
                case State.BUFF_TYPE.RELOAD_DISTURB:  //리로드 방해
                    messageLabel.text = Message.Ins.BUFF_RELOAD_DISTURB;
                    messageLabel2.text = Message.Ins.BUFF_RELOAD_DISTURB;
                    break;

                case State.BUFF_TYPE.IMMUNITY:  //면역 상태가 되었습니다.
                    messageLabel.text = Message.Ins.BUFF_IMMUNITY;
                    messageLabel2.text = Message.Ins.BUFF_IMMUNITY;
                    break;
                case State.BUFF_TYPE.TIME_REMAIN_DOWN:
                    messageLabel.text = Message.Ins.BUFF_TIME_REMAIN_DOWN;
                    messageLabel2.text = Message.Ins.BUFF_TIME_REMAIN_DOWN;
                    break;

            }
            // 머리 위에 메시지.       


            if (battleUnitBuff.battleUnitCtr.unitType != State.UNIT_TYPE.RAID_BOSS)
            {
                // Rises with an exponential ease-out over 1.5 s, matching the wait below.
                HOTween.To(goBuffMessage.transform, 1.5f, new TweenParms().Prop("localPosition", Vector3.up * 100).Ease(EaseType.EaseOutExpo));
            }
            else
            {
                HOTween.To(goBuffMessage.transform, 1.5f, new TweenParms().Prop("localPosition", Vector3.up * 150).Ease(EaseType.EaseOutExpo));

            }
            // From tweens the scale from three times size back to its current unit scale with an
            // elastic ease, so the text pops in.
            HOTween.From(goBuffMessage.transform, 1.5f, new TweenParms().Prop("localScale", Vector3.one * 3).Ease(EaseType.EaseOutElastic));

            // The wait equals the tween length, so each message is destroyed as its animation ends
            // and the next one starts.
            yield return new WaitForSeconds(1.5f);

            // Remove deletes the first equal value, which is the head read above. Example: with
            // [STUN, ATTACK_UP, STUN], the first STUN goes and ATTACK_UP is next.
            strWaitBuffMessage.Remove(temp);
            Destroy(goBuffMessage);
        }

    }

    public void ShowBuffMessage(State.BUFF_TYPE buffType)
    {

        // An empty queue means no draining coroutine is running, so one is started. Otherwise the
        // type is appended and waits its turn, about 1.5 s per earlier entry.
        if (strWaitBuffMessage.Count == 0)
        {
            strWaitBuffMessage.Add(buffType);

            StartCoroutine(ShowBuffMessageActive());
        }
        else
        {
            strWaitBuffMessage.Add(buffType);
        }
    }

    /// <summary>
    /// Makes the icon bar and passive lookup happen once per component. Later calls only refresh
    /// the icons.
    /// </summary>
    private bool isBattleBuffIconSet = false;
    public void ShowAllBuffIcon()
    {
        if (!isBattleBuffIconSet)
        {
            // The icon bar is parented to BuffAnchor at its origin and unit scale, and gets a
            // BattleBuffIconCtr added at runtime.
            GameObject go = Instantiate(PrefabManager.Ins.PF_BuffIcon) as GameObject;
            go.transform.parent = buffIconAnchor;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            buffIconCtr = go.AddComponent<BattleBuffIconCtr>();
            isBattleBuffIconSet = true;

            // SingleOrDefault yields null when no row matches, but throws if more than one row has
            // this leader skill id with skill_type 250003.
            passiveSkill = InitGameManager.Ins.data_ref_leaderskill.SingleOrDefault(x => x.skill_id == battleUnitBuff.battleUnitCtr._cardInfo.leader_skill && x.skill_type == 250003);
            if (passiveSkill != null)
            {
                buffIconCtr.aPassiveSkillInfo = passiveSkill;
            }
        }

        // Leader-skill info goes to the icon bar only when a leader skill type is set and this
        // unit is not on team P2. Otherwise null is passed in its place.
        if (BattleDataManager.Ins.leaderSkillType == State.LEADER_SKILL_TYPE.NONE || battleUnitBuff.battleUnitCtr.unitTeam == State.UNIT_TEAM.P2)
        {
            buffIconCtr.ShowBuffIcon(battleUnitBuff.buffList, null);
        }
        else
        {
            buffIconCtr.ShowBuffIcon(battleUnitBuff.buffList, BattleDataManager.Ins.leaderSkillInfo);
        }
    }


}
