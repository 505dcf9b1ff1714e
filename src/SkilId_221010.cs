/*
 * Implements a multi-shot skill that hits and may stun. ActiveEffectA sets up a five-shot
 * AttackObjectInfo from the caster's stats and waits for the spawned Skill_A_221010 object to be
 * destroyed. ActiveEffectB walks the whole target list. For each unit it skips the dead, answers
 * immune units through ShowDebuffImunityEffect, and rolls against value2 separately. On success it
 * stuns the unit's active skills, clears them from the stack where allowed, and applies a stun of
 * value3. Both coroutines index skillLevelInfo at skill_lv minus one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using State;
using Model;

public class SkilId_221010 : I_SkillInfo {
    public SkilId_221010() {
    }

		/// <summary>
		/// Gives back a single-unit list, or null if the caster lacks BattleUnitCtr or no enemy is
		/// picked.
		/// </summary>
		public override List<GameObject> GetTarget(GameObject go) {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if(battleUnitCtr == null) {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
        List<GameObject> goReturnValue = new List<GameObject>();
        GameObject goTemp = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
				if(goTemp == null) {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
        goReturnValue.Add(goTemp);
        return goReturnValue;
    }

    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) {
            yield break;
        }

        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        GameObject go_Target = go_Target_List[0];                                                                // Buff을 받을 타겟
        AttackObjectInfo attackInfo = new AttackObjectInfo();

        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
        // Percentage scaling: atk 1000 with value1 40 gives 400 per the atk field.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);

        // With a 0.25 buff the 400 becomes 500.
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;

        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        // Five shots, where the other skills here use one; what a shot does is up to the spawned
        // component reading shot_cnt.
        attackInfo.shot_cnt = 5;
        attackInfo.attackType = ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero;

        attackInfo.go_Attacker = go_Attacker;
        attackInfo.go_Target = go_Target;
        attackInfo.attributeType = (ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221010 as GameObject) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // attackObjectInfo is assigned after AddComponent, so Awake runs before it is set and only
        // Start and later callbacks can rely on it.
        Skill_A_221010 sa = go.AddComponent<Skill_A_221010>();

        sa.attackObjectInfo = attackInfo;

        // Returns once the effect object has been destroyed.
        while (go != null) {
            yield return null;
        }
    }

    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        // Every entry is handled, not just the first, so this works for target lists of any
        // length.
        for (int i = 0; i < go_Target_List.Count; i++) {
            GameObject go_Target = go_Target_List[i];                                                                // Buff을 받을 타겟
            // Dead units are skipped before the immunity check, so they get no immunity effect,
            // roll or stun.
            if (go_Target.GetComponent<BattleUnitCtr>().unitLife == UNIT_LIFE.DEAD) {
                continue;
            }

            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
            if (buc.NotifyDebuffImunity()) {
                // Started without yielding, so the loop moves on to the next target while the
                // immunity effect plays.
                StartCoroutine(ShowDebuffImunityEffect(go_Target));
                continue;
            }

            //확률 계산
            int stunPer = UnityEngine.Random.Range(0, 100);
            // Each unit rolls on its own; the stun goes through when the 0 to 99 roll is at most
            // value2, so value2 10 means 11 of 100 rolls.
            if (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 < stunPer) {
                continue;
            }

            float shockTime = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;
            // Raid bosses are stunned for half the time: value3 3 becomes 1.5.
            if (buc.unitType == UNIT_TYPE.RAID_BOSS) {
                buc.ShowBuffMessage(BUFF_TYPE.TIME_REMAIN_DOWN);
                shockTime = shockTime * 0.5f;
            }
            BuffAndStaters bas = new BuffAndStaters();
            bas.buffType = BUFF_TYPE.STUN;
            bas.isStun = true;
            bas.buffCount = shockTime;
            bas.originSkill = aSkillInfo._skillInfo;

            List<GameObject> skillList;
            if (buc.unitTeam == UNIT_TEAM.P1) {
                skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP1;
            }
            else {
                skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP2;
            }

            // Stuns each active skill this unit owns. For player one it waits on the icon
            // animation and the stack update, so later targets in the outer loop are reached only
            // after these waits finish. For player two it removes the skill from the stack unless
            // the unit is a raid boss.
            for (int j = 0; j < skillList.Count; j++) {
                GameObject tmp = skillList[j];
                if (tmp == null) {
                    continue;
                }
                A_SkillInfo tagetASI = tmp.GetComponent<A_SkillInfo>();
                if (tagetASI._battleUnitCtr == buc) {
                    if (tagetASI.stateSkillCast != SKILL_STATE.STUN) {
                        tagetASI.SetStun();
                    }
                    if (tagetASI._battleUnitCtr.unitTeam == UNIT_TEAM.P1) {
                        yield return StartCoroutine(tagetASI.skillIconBattleCtr.UseSkillIconAni());
                        BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1SkillInStack(tagetASI);
                        tagetASI.stateStackState = SKILL_STACK_STATE.IDLE;
                        yield return StartCoroutine(BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillStackP1());
                    }
                    else if (buc.unitType != UNIT_TYPE.RAID_BOSS) {
                        BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP2SkillInStack(tagetASI);
                        tagetASI.stateStackState = SKILL_STACK_STATE.IDLE;
                    }
                }
            }

            // The stun buff for this unit is applied only after its skills have been handled.
            buc.ShowBuffMessage(bas.buffType);
            buc.GetBuff(bas);
        }
    }

    /// <summary>
    /// Plays the immunity effect on the target and waits until the prefab's Sub child is destroyed.
    /// It then shows IRON_CURTAIN, so the message appears after the effect.
    /// </summary>
    private IEnumerator ShowDebuffImunityEffect(GameObject go_Target) {

        BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
        GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow as GameObject) as GameObject;
        GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
        go.transform.parent = go_Target.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        while (goExplosion != null) {
            yield return null;
        }

        buc.ShowBuffMessage(BUFF_TYPE.IRON_CURTAIN);
    }
}
