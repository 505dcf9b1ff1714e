/*
 * Implements a skill that strikes one enemy and may then silence it. ActiveEffectA packs the
 * caster's attack values into an AttackObjectInfo and runs until the spawned effect object is
 * gone. ActiveEffectB first checks the target's debuff immunity and then rolls against value2. On
 * success it stuns every active skill the target owns in its team's skill list and then applies a
 * silence buff lasting value3. Both coroutines index skillLevelInfo at skill_lv minus one, so
 * skill_lv must run from 1 up to the table's length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using State;
using Model;

public class SkilId_221007 : I_SkillInfo {
    public SkilId_221007() {                        // 항마의 별 - 습격형 캐릭터 크리티컬 공격에 침묵 부여
    }

    /// <summary>
    /// Yields a single target or null, never an empty list; the second null check logs the same
    /// message as the first.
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
        // value1 is read as a percentage: atk 800 with value1 200 gives 1600 before buffs.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);

        // The attack buff scales the result of the line above, so with a buff of 0.5 the 1600
        // grows to 2400.
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;

        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 1;
        attackInfo.attackType = ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero;

        attackInfo.go_Target = go_Target;
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.attributeType = (ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221007 as GameObject) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        Skill_A_221007 sa = go.AddComponent<Skill_A_221007>();
        // The component is filled only after AddComponent. Unity runs Awake inside AddComponent on
        // an active object, so only Start and later callbacks see attackObjectInfo.
        sa.attackObjectInfo = attackInfo;

        // Holds the skill sequence open until the effect object is destroyed.
        while (go != null) {
            yield return null;
        }
    }

    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        GameObject go_Target = go_Target_List[0];                                                               // Buff을 받을 타겟
        BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
        // When the target is immune, an effect prefab is parented to it. The coroutine waits until
        // that prefab's Sub child is destroyed, then shows IRON_CURTAIN and stops with no roll and
        // no silence.
        if (buc.NotifyDebuffImunity()) {
            GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow as GameObject) as GameObject;
            GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
            go.transform.parent = go_Target.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            while (goExplosion != null) {
                yield return null;
            }

            buc.ShowBuffMessage(BUFF_TYPE.IRON_CURTAIN);
            yield break;
        }

					//확률 계산
        int ratio = UnityEngine.Random.Range(0, 100);
        // The roll passes when it is at most value2 out of 0 to 99, so value2 0 still succeeds on
        // a roll of 0, and value2 99 or more always succeeds.
        if (ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2) {
            yield break;
        }

        float silenceTime = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;
        // Raid bosses get half the silence, so value3 4 becomes 2, and TIME_REMAIN_DOWN is shown
        // before the silence message.
        if(buc.unitType == UNIT_TYPE.RAID_BOSS) {
            buc.ShowBuffMessage(BUFF_TYPE.TIME_REMAIN_DOWN);
            silenceTime = silenceTime * 0.5f;
        }

        BuffAndStaters bas = new BuffAndStaters();
        bas.buffType = BUFF_TYPE.SILENCE;
        // The silence is also flagged as a stun, and the buff is applied only after the stack
        // cleanup below.
        bas.isStun = true;
        bas.buffCount = silenceTime;
        bas.originSkill = aSkillInfo._skillInfo;

        List<GameObject> skillList;
        // Picks the skill list of the target's own team, not the caster's.
        if(buc.unitTeam == UNIT_TEAM.P1) {
            skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP1;
        }
        else {
            skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP2;
        }
				// Every active skill object owned by the target is stunned unless it is already in
				// STUN. Player-one skills then play their icon animation, leave the P1 stack, go
				// IDLE and wait for the stack update, one skill after another, so this loop can
				// span many frames. Player-two skills leave their stack only when the target is
				// not a raid boss; a raid boss's skills are stunned but kept in the stack.
				for(int i = 0; i < skillList.Count; i++) {
					GameObject tmp = skillList[i];
					if(tmp == null) {
							continue;
					}
					A_SkillInfo tagetASI = tmp.GetComponent<A_SkillInfo>();
					if(tagetASI._battleUnitCtr == buc) {
							if(tagetASI.stateSkillCast != SKILL_STATE.STUN) {
									tagetASI.SetStun();
							}
							if(tagetASI._battleUnitCtr.unitTeam == UNIT_TEAM.P1) {
									yield return StartCoroutine(tagetASI.skillIconBattleCtr.UseSkillIconAni());
									BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1SkillInStack(tagetASI);
									tagetASI.stateStackState = SKILL_STACK_STATE.IDLE;
									yield return StartCoroutine(BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillStackP1());
							}
							else if(buc.unitType != UNIT_TYPE.RAID_BOSS) {
									BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP2SkillInStack(tagetASI);
									tagetASI.stateStackState = SKILL_STACK_STATE.IDLE;
							}
					}
				}

				// The message and buff come after the loop, so for a player-one target they wait
				// on all the animations above.
				buc.ShowBuffMessage(bas.buffType);
				buc.GetBuff(bas);
    }
}
