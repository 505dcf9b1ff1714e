/*
 * Implements a skill that strikes one enemy and may freeze it, applied as a stun buff.
 * ActiveEffectA derives attack values from the caster's card and buffs, gives them to a spawned
 * effect component, and waits for that object to be destroyed. ActiveEffectB runs only during
 * GAMEPLAY. It answers an immune target with a visual and stops; otherwise it rolls against
 * value2. On success it stuns the target's active skills in its team's list, pulls them from the
 * skill stack where allowed, and then applies the stun for value3. The two coroutines share the
 * skill level row at skill_lv minus one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using State;
using Model;

public class SkilId_221009 : I_SkillInfo {
    public SkilId_221009() {                        // 새벽의 별 - 마법형 캐릭터 일반 공격에 빙결 부여
    }

		/// <summary>
		/// Chooses one enemy via LineChoice and RandomAttack, returning null when either the
		/// caster's BattleUnitCtr or the chosen unit is missing.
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
        // Dividing by 100f works like multiplying by 0.01f in the sibling skills: atk 900 with
        // value1 120 gives 1080.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 / 100f);       

        // A buff of 0.1 raises that 1080 to 1188.
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;

        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 1;
        attackInfo.attackType = ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero;

        attackInfo.go_Attacker = go_Attacker;
        attackInfo.go_Target = go_Target;
        attackInfo.attributeType = (ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221009 as GameObject) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // The component gets its data after AddComponent; Unity calls Awake inside AddComponent on
        // an active object, so only Start and later callbacks see attackObjectInfo.
        Skill_A_O_221009 sa = go.AddComponent<Skill_A_O_221009>();

        sa.attackObjectInfo = attackInfo;

        // The coroutine finishes only once the effect object no longer exists.
        while (go != null) {
            yield return null;
        }
    }

    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        // Unlike ActiveEffectB in some sibling skills, this one also stops outside GAMEPLAY.
        if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) {
            yield break;
        }

        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        GameObject go_Target = go_Target_List[0];                                                               // Buff을 받을 타겟
        BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
        // An immune target gets the effect prefab under it. The coroutine waits for the prefab's
        // Sub child to be destroyed, then shows IRON_CURTAIN and ends without rolling.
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
        // The freeze lands when the 0 to 99 roll is at most value2, so value2 50 succeeds on 51 of
        // 100 rolls.
        if (ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2) {
            yield break;
        }
        float frozenTime = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;
        // Raid bosses are frozen for half as long, so value3 6 becomes 3, and they see
        // TIME_REMAIN_DOWN before the stun message.
        if(buc.unitType == UNIT_TYPE.RAID_BOSS) {
            buc.ShowBuffMessage(BUFF_TYPE.TIME_REMAIN_DOWN);
            frozenTime = frozenTime * 0.5f;
        }
        BuffAndStaters bas = new BuffAndStaters();
        bas.buffType = BUFF_TYPE.STUN;
        bas.isStun = true;
        bas.buffCount = frozenTime;
        bas.originSkill = aSkillInfo._skillInfo;

				List<GameObject> skillList;
        // The list searched is the target's team's, since it is the target's skills that get
        // stunned.
        if(buc.unitTeam == UNIT_TEAM.P1) {
            skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP1;
        }
        else {
            skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP2;
        }

				// Each active skill object the target owns is stunned unless already stunned. For
				// player one it then waits on the icon animation, leaves the P1 stack, goes IDLE
				// and waits for the stack update before moving to the next entry. For player two
				// it leaves the P2 stack and goes IDLE only if the target is not a raid boss.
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

				// The stun message and buff follow the loop, so for a player-one target they come
				// only after every animation above has finished.
				buc.ShowBuffMessage(bas.buffType);
				buc.GetBuff(bas);
    }
}
