/*
 * Area skill against every living enemy. GetTarget gathers every unit in the battle's unit list
 * that is on the other team and not dead. ActiveEffectA builds one skill-attack package per
 * target, hands the list to a single effect spawned on the attacker, and waits for it to be
 * destroyed. ActiveEffectB rolls a stun for each target separately, stunning that unit's active
 * skills and taking them off the stack, except for a P2 raid boss. Immune targets get a show
 * effect through BuffCancel, which runs alongside the loop.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SkilId_221102 : I_SkillInfo
{
    public SkilId_221102 ()
    {
    }

    public override List<GameObject> GetTarget (GameObject go)
    {
        BattleUnitCtr bUnitCtr = go.GetComponent<BattleUnitCtr> ();
        if (bUnitCtr == null) {
            Debug.LogError ("스킬 진형파괴 사용자 BattleUnitCtr이 없습니다.");
        }
        List<GameObject> tempList = new List<GameObject> ();
        // Filters by team and life state, so the list is empty when no enemy is alive, and the
        // effect coroutines then exit at once.
        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++) {
            GameObject tmpGo = BattleDataManager.Ins.all_Unit_List [i];
            BattleUnitCtr tmpBuc = tmpGo.GetComponent<BattleUnitCtr> ();
            if ((tmpBuc.unitTeam != bUnitCtr.unitTeam) && (tmpBuc.unitLife != State.UNIT_LIFE.DEAD))
                tempList.Add (tmpGo);
        }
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
        List<Model.AttackObjectInfo> attackInfoList = new List<Model.AttackObjectInfo> ();
        // Each package uses the same caster values, so every target gets identical damage: atk
        // 1000 and value1 120 give 1200, and a 0.25 attack buff lifts it to 1500.
        for (int i = 0; i < go_Target_List.Count; i++) {
            GameObject go_Target = go_Target_List [i];
            Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo ();

            float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
            attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);						
            attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;			
            attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
            attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
            attackInfo.shot_cnt = 1;
            attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
            attackInfo.tfAttackRandPos = Vector3.zero;
            attackInfo.go_Target = go_Target;
            attackInfo.go_Attacker = go_Attacker;
            attackInfo.skillInfo = aSkillInfo;
            attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
            attackInfoList.Add (attackInfo);
        }
        // One effect object serves all targets; it is parented to the attacker and receives the
        // whole package list.
        GameObject go = GameObject.Instantiate (PrefabManager.Ins.PF_Skill_A_221102) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        Skill_A_221102 sa = go.AddComponent<Skill_A_221102> ();
        sa.attackObjectInfoList = attackInfoList;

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

        for (int i = 0; i < go_Target_List.Count; i++) {
            GameObject go_Target = go_Target_List [i];
            // Skips targets that have died since the target list was built.
            if (go_Target.GetComponent<BattleUnitCtr> ().unitLife == State.UNIT_LIFE.DEAD) {
                continue;
            }

            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr> ();

            if (buc.NotifyDebuffImunity ()) {
                // Not awaited, so the immune display runs on its own while the loop moves on to
                // the next target.
                StartCoroutine (BuffCancel (go_Target));
            } else {
                // Each target rolls separately, 0 to 99 against value2, and a roll above value2
                // skips only that target.
                int stunPer = UnityEngine.Random.Range (0, 100);
                if (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2 < stunPer) {
                    continue;
                }							
                float shockTime = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value3;

                // A raid boss gets half of value3 and a TIME_REMAIN_DOWN message.
                if (buc.unitType == State.UNIT_TYPE.RAID_BOSS) {
                    buc.ShowBuffMessage (State.BUFF_TYPE.TIME_REMAIN_DOWN);
                    shockTime *= 0.5f;						
                }
                Model.BuffAndStaters bas = new Model.BuffAndStaters ();
                bas.buffType = State.BUFF_TYPE.STUN;
                bas.isStun = true;
                bas.buffCount = shockTime;
                bas.originSkill = aSkillInfo._skillInfo;





                List<GameObject> skillList;
                if (buc.unitTeam == State.UNIT_TEAM.P1) {
                    skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP1;
                } else {
                    skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP2;
                }
                // For a P1 target, each matching skill waits for its icon animation and a stack
                // update, so later targets are reached only after these finish.
                for (int j = 0; j < skillList.Count; j++) {
                    GameObject tmp = skillList [j];
                    if (tmp == null)
                        continue;
                    A_SkillInfo tagetASI = tmp.GetComponent<A_SkillInfo> ();
                    if (tagetASI._battleUnitCtr == buc) {
                        if (tagetASI.stateSkillCast != State.SKILL_STATE.STUN)
                            tagetASI.SetStun ();
                        if (tagetASI._battleUnitCtr.unitTeam == State.UNIT_TEAM.P1) {
                            yield return StartCoroutine (tagetASI.skillIconBattleCtr.UseSkillIconAni ());
                            BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1SkillInStack (tagetASI);
                            tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
                            yield return StartCoroutine (BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillStackP1 ());
                        } else {
                            // A P2 raid boss keeps its stack entries; they are only set to stun.
                            if (buc.unitType != State.UNIT_TYPE.RAID_BOSS) {
                                BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP2SkillInStack (tagetASI);
                                tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
                            }
                        }
                    }
                }



                // The stun buff is applied only after the target's skill entries have been
                // handled.
                buc.ShowBuffMessage (bas.buffType);
                buc.GetBuff (bas);
            }
        }
    }

    /// <summary>
    /// Plays the immunity show effect on one target: it parents the effect there, waits until its
    /// "Sub" child is destroyed, then shows the IRON_CURTAIN message, with no stun applied.
    /// </summary>
    private IEnumerator BuffCancel (GameObject goTarget)
    {
        BattleUnitCtr buc = goTarget.GetComponent<BattleUnitCtr> ();
        GameObject go = GameObject.Instantiate (PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
        GameObject goExplosion = go.transform.FindChild ("Sub").gameObject;
        go.transform.parent = goTarget.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        while (goExplosion != null) {
            yield return null;
        }
        buc.ShowBuffMessage (State.BUFF_TYPE.IRON_CURTAIN);
    }

    #region Private Func


    #endregion Private Func
}
