/*
 * Defines one skill through three overrides. GetTarget picks a single enemy. ActiveEffectA builds
 * an attack description from the caster's card and buffs and hands it to a spawned effect object.
 * ActiveEffectB waits a quarter second and may then lower the target's reload gauge. Both effect
 * coroutines read the same row of the skill level table, at skill_lv minus one, and act only on
 * the first entry of the target list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using State;
using Model;

public class SkilId_221006 : I_SkillInfo {
    public SkilId_221006() {
    }

    /// <summary>
    /// Returns a one-element list holding the unit RandomAttack picks from the line LineChoice
    /// gives. It returns null, not an empty list, when the caster has no BattleUnitCtr or no target
    /// is found.
    /// </summary>
    public override List<GameObject> GetTarget(GameObject go) {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if (battleUnitCtr == null) {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
        List<GameObject> goReturnValue = new List<GameObject>();
        GameObject goTemp = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
        if (goTemp == null) {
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

        // An empty target list ends the coroutine here, so go_Target_List[0] below always has an
        // entry.
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }
        
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        GameObject go_Target = go_Target_List[0];                                                                // Buff을 받을 타겟
        AttackObjectInfo attackInfo = new AttackObjectInfo();

        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
        // value1 is a percentage of the card's atk, so atk 1000 with value1 150 gives 1500.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);

        // bufAttackPercentage is added as a fraction of the already scaled value: 1500 with 0.2
        // becomes 1800.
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

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221006 as GameObject) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        Skill_A_221006 sa = go.AddComponent<Skill_A_221006>();
        sa.attackObjectInfo = attackInfo;

        // Unity's null check turns true once the spawned object is destroyed, so this coroutine
        // lasts as long as the effect object does.
        while (go != null) {
            yield return null;
        }
    }

    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }
        yield return new WaitForSeconds(0.25f);
        int skillLevel = aSkillInfo._skillInfo.skill_lv;


					//확률 계산
        int ratio = UnityEngine.Random.Range(0, 100);
        // Integer Random.Range returns 0 to 99 and the effect goes ahead when the roll is at most
        // value2, so value2 30 succeeds on 31 of 100 rolls.
        if (ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2) {
            yield break;
        }

        GameObject go_Target = go_Target_List[0];                                                                // Buff을 받을 타겟
        BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();

        // value3 is a percentage turned into a negative fraction, so value3 20 passes -0.2 to the
        // gauge.
        float reloadRatio = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3 * -0.01f;

        go_Target.GetComponent<BattleUnitCtr>().battleUnitBottomInfoCtr.ReloadGaugeControll(reloadRatio);

        targetBuc.ShowBuffMessage(BUFF_TYPE.GAUGE_DOWN);
    }
}
