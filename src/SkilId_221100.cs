/*
 * Single-target strike that may stun. GetTarget picks a random enemy on the line the caster's
 * BattleUnitCtr chooses. ActiveEffectA spawns a damage effect on the attacker carrying one
 * skill-attack package and waits until it is destroyed. ActiveEffectB rolls a stun on the first
 * target and, on success, stuns that unit's entries in its team's active skill list and pulls them
 * from the skill stack. A P2 raid boss keeps its stack entries. Debuff-immune targets get a show
 * effect and an IRON_CURTAIN message instead.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SkilId_221100 : I_SkillInfo
{
    public SkilId_221100 ()
    {
    }

    public override List<GameObject> GetTarget (GameObject go)
    {
        BattleUnitCtr bUnitCtr = go.GetComponent<BattleUnitCtr> ();
        if (bUnitCtr == null) {
            Debug.Log ("battleUnitCtr == null");
            return null;
        }
        List<GameObject> tempList = new List<GameObject> ();
        // When the chooser finds nobody the method returns null, so its result is either null or a
        // one-item list.
        GameObject tempAttackTarget = bUnitCtr.RandomAttack (bUnitCtr.LineChoice ());//우선순위 전격
        if (tempAttackTarget == null) {
            Debug.Log ("battleUnitCtr == null");
            return null;
        }
        tempList.Add (tempAttackTarget);
        return tempList;
    }


    public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        GameObject go_Target = go_Target_List [0];
        Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo ();

        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
        // Damage is base card attack scaled by value1 percent, then raised by the caster's current
        // attack buff: atk 1000, value1 200 and buff 0.1 give 2000 + 200 = 2200.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);						
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;			
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 1;
        attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero;
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.go_Target = go_Target;
        attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;


        GameObject go = GameObject.Instantiate (PrefabManager.Ins.PF_Skill_A_221100) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        Skill_A_221100 sa = go.AddComponent<Skill_A_221100> ();
        sa.attackObjectInfo = attackInfo;

        while (go != null) {
            yield return null;
        } 
    }

    public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        GameObject go_Target = go_Target_List [0];
        BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr> ();

        // For a debuff-immune target, the show effect's "Sub" child is watched and the message
        // waits until it is destroyed; no stun is applied and the coroutine ends.
        if (buc.NotifyDebuffImunity ()) {
            GameObject go = GameObject.Instantiate (PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
            GameObject goExplosion = go.transform.FindChild ("Sub").gameObject;
            go.transform.parent = go_Target.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            while (goExplosion != null) {
                yield return null;
            }
            buc.ShowBuffMessage (State.BUFF_TYPE.IRON_CURTAIN);

            yield break;
        }
        // Range(0, 100) on ints yields 0 to 99, and the stun proceeds only when the roll is at
        // most value2; value2 of 30 passes on 31 of the 100 rolls.
        int ratio = UnityEngine.Random.Range (0, 100);		
        if (ratio > aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2) {
            yield break;
        }
        // value3 is the stun length; a raid boss gets half, so 4 becomes 2, with a
        // TIME_REMAIN_DOWN message shown.
        float frozenTime = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value3;		
        if (buc.unitType == State.UNIT_TYPE.RAID_BOSS) {
            buc.ShowBuffMessage (State.BUFF_TYPE.TIME_REMAIN_DOWN);
            frozenTime *= 0.5f;						
        }			

        Model.BuffAndStaters bas = new Model.BuffAndStaters ();		
        bas.buffType = State.BUFF_TYPE.STUN;
        bas.isStun = true;
        bas.buffCount = frozenTime;
        bas.originSkill = aSkillInfo._skillInfo;



        // Scans the active skill list of the stunned unit's own side, matching entries by their
        // BattleUnitCtr.
        List<GameObject> skillList;
        if (buc.unitTeam == State.UNIT_TEAM.P1) {
            skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP1;
        } else {
            skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP2;
        }
        for (int i = 0; i < skillList.Count; i++) {
            GameObject tmp = skillList [i];
            A_SkillInfo tagetASI = tmp.GetComponent<A_SkillInfo> ();
            // Each entry owned by the stunned unit is put in stun state; the check keeps SetStun
            // from running again on a skill already stunned.
            if (tagetASI._battleUnitCtr == buc) {
                if (tagetASI.stateSkillCast != State.SKILL_STATE.STUN) //기절 스킬 복사 방지
                    tagetASI.SetStun ();
                if (tagetASI._battleUnitCtr.unitTeam == State.UNIT_TEAM.P1) {
                    // For P1, the icon animation finishes before the skill is removed from the
                    // stack and set IDLE, and the stack update is awaited too, so entries are
                    // handled one at a time.
                    yield return StartCoroutine (tagetASI.skillIconBattleCtr.UseSkillIconAni ());
                    BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1SkillInStack (tagetASI);
                    tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
                    yield return StartCoroutine (BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillStackP1 ());
                } else {
                    // A P2 raid boss keeps its skills in the stack; they are only set to stun.
                    if (buc.unitType != State.UNIT_TYPE.RAID_BOSS) {
                        BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP2SkillInStack (tagetASI);
                        tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
                    }
                }
            }
        }
        // The stun buff is applied only after the target's skill entries have been handled.
        buc.ShowBuffMessage (bas.buffType);
        buc.GetBuff (bas);
    }

    #region Private Func


    #endregion Private Func
}
