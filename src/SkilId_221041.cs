/*
 * Defines one skill's targeting and its two effects for a battle unit. GetTarget picks living
 * enemy units whose position is L1_n or L2_n, where n matches the attacker's own position.
 * ActiveEffectA builds one attack record per chosen target, scaled by skill level and attack
 * buffs. It then spawns an effect object under the attacker that is handed those records, and
 * waits until that object is destroyed. ActiveEffectB, for each target, either shows an immunity
 * effect or rolls a chance to lengthen the target's skill cooldown. Both effect coroutines stop at
 * once unless the battle state is GAMEPLAY.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Model;
using UnityEngine;

public class SkilId_221041 : I_SkillInfo {

    public SkilId_221041() {
    }

    public override List<GameObject> GetTarget(GameObject go) {   //현재 유닛을 가져옴
        BattleUnitCtr buc = go.GetComponent<BattleUnitCtr>();
        if (buc == null)
            Debug.LogError("스킬 슈팅러쉬 사용자 BattleUnitCtr이 없습니다.");
        List<GameObject> target_List = new List<GameObject>();
        State.UNIT_POSITION myPosition = buc.unitPosition;
        // The L1 and L2 positions with the same suffix share a case. An attacker at L1_2, for
        // example, targets enemies at L1_2 and L2_2. Any position not listed matches no case, so
        // the method returns an empty list.
        switch (myPosition) {
            case State.UNIT_POSITION.L1_1:
            case State.UNIT_POSITION.L2_1:
                // Each case runs two separate passes, so every L1 match comes before every L2
                // match in the result. Dead units and units on the attacker's team are skipped in
                // both passes.
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++) {
                    GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_BUC = go_Target.GetComponent<BattleUnitCtr>();
                    if (target_BUC.unitLife != State.UNIT_LIFE.DEAD &&
                        target_BUC.unitPosition == State.UNIT_POSITION.L1_1 &&
                        target_BUC.unitTeam != buc.unitTeam)
                        target_List.Add(go_Target);
                }
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++) {
                    GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_BUC = go_Target.GetComponent<BattleUnitCtr>();
                    if (target_BUC.unitLife != State.UNIT_LIFE.DEAD &&
                        target_BUC.unitPosition == State.UNIT_POSITION.L2_1 &&
                        target_BUC.unitTeam != buc.unitTeam)
                        target_List.Add(go_Target);
                }
                break;
            case State.UNIT_POSITION.L1_2:
            case State.UNIT_POSITION.L2_2:
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++) {
                    GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_BUC = go_Target.GetComponent<BattleUnitCtr>();
                    if (target_BUC.unitLife != State.UNIT_LIFE.DEAD &&
                        target_BUC.unitPosition == State.UNIT_POSITION.L1_2 &&
                        target_BUC.unitTeam != buc.unitTeam)
                        target_List.Add(go_Target);
                }
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++) {
                    GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_BUC = go_Target.GetComponent<BattleUnitCtr>();
                    if (target_BUC.unitLife != State.UNIT_LIFE.DEAD &&
                        target_BUC.unitPosition == State.UNIT_POSITION.L2_2 &&
                        target_BUC.unitTeam != buc.unitTeam)
                        target_List.Add(go_Target);
                }
                break;
            case State.UNIT_POSITION.L1_3:
            case State.UNIT_POSITION.L2_3:
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++) {
                    GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_BUC = go_Target.GetComponent<BattleUnitCtr>();
                    if (target_BUC.unitLife != State.UNIT_LIFE.DEAD &&
                        target_BUC.unitPosition == State.UNIT_POSITION.L1_3 &&
                        target_BUC.unitTeam != buc.unitTeam)
                        target_List.Add(go_Target);
                }
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++) {
                    GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_BUC = go_Target.GetComponent<BattleUnitCtr>();
                    if (target_BUC.unitLife != State.UNIT_LIFE.DEAD &&
                        target_BUC.unitPosition == State.UNIT_POSITION.L2_3 &&
                        target_BUC.unitTeam != buc.unitTeam)
                        target_List.Add(go_Target);
                }
                break;
        }
        return target_List;
    }

    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }
        if (go_Attacker == null) {
            yield break;
        }
        // The level is used as a one-based index into skillLevelInfo, so level 1 reads entry 0 and
        // the level must be at least 1.
        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        List<AttackObjectInfo> aoiList = new List<AttackObjectInfo>();
        foreach (GameObject go_Target in go_Target_List) {
            AttackObjectInfo attackInfo = new AttackObjectInfo();
            // Worked example: with card atk 1000 and value1 150, this gives 1000 * 1.5 = 1500. A
            // bufAttackPercentage of 0.2 on the next line then adds 300, for 1800.
            attackInfo.atk = aSkillInfo._battleUnitCtr._cardInfo.atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
            attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
            // Defence pierce and crit are copied per target from the attacker's buff and card
            // data. The attribute on the record comes from the card's attribute value, cast to the
            // enum.
            attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
            attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
            attackInfo.shot_cnt = 12;
            attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
            attackInfo.tfAttackRandPos = Vector3.zero;
            attackInfo.go_Target = go_Target;
            attackInfo.go_Attacker = go_Attacker;
            attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
            attackInfo.skillInfo = aSkillInfo;
            aoiList.Add(attackInfo);
        }

        // The effect is parented under the attacker's "CardMini" child, at zero local offset and
        // unit scale.
        GameObject goEffect = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_Skill_A_221041);
        goEffect.transform.parent = go_Attacker.transform.FindChild("CardMini");
        goEffect.transform.localPosition = Vector3.zero;
        goEffect.transform.localScale = Vector3.one;
        Skill_A_221041 sa = goEffect.AddComponent<Skill_A_221041>();
        // The attack records and attacker are given to the spawned component before isReady is
        // set.
        sa.attackObjectInfoList = aoiList;
        sa.goAttacker = go_Attacker;
        sa.isReady = true;
        // Yields once per frame until the effect object is destroyed. Unity's overloaded equality
        // treats a destroyed object as null, so anything waiting on this coroutine resumes only
        // after the effect is gone.
        while (goEffect != null) {
            yield return null;
        }
    }

    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }
        // Unlike ActiveEffectA, this effect also returns early when the target list is empty.
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }
        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        for (int i = 0; i < go_Target_List.Count; i++) {
            GameObject go_Target = go_Target_List[i];
            BattleUnitCtr target_BUC = go_Target.GetComponent<BattleUnitCtr>();
            // A target that reports debuff immunity gets only the visual effect and no chance
            // roll.
            if (target_BUC.NotifyDebuffImunity()) {
                StartCoroutine(ShowDebuffImunityEffect(go_Target));
            } else {
                // Range with integer bounds returns 0 to 99. A target is skipped when the roll
                // exceeds value2, so value2 30 applies the effect on rolls 0 to 30, which is 31 in
                // 100.
                int ratio = UnityEngine.Random.Range(0, 100);
                if (ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2)
                    continue;
                // value3 is a percentage turned into a fraction before being passed on, so 50
                // becomes 0.5.
                BattleDataManager.Ins.battleManager.battleSkillControl.SkillCoolTimeIncrease(target_BUC,
                    aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3 * 0.01f);
            }
        }
    }

    /// <summary>
    /// Attaches the effect prefab to the target at zero offset and unit scale. It waits until the
    /// prefab's "Sub" child is destroyed, then shows the IRON_CURTAIN buff message on the target's
    /// BattleUnitCtr.
    /// </summary>
    private IEnumerator ShowDebuffImunityEffect(GameObject go_Target) {
        BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
        GameObject goEffect = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_222012_BuffShow);
        GameObject goExplosion = goEffect.transform.FindChild("Sub").gameObject;
        goEffect.transform.parent = go_Target.transform;
        goEffect.transform.localScale = Vector3.one;
        goEffect.transform.localPosition = Vector3.zero;
        while (goExplosion != null) {
            yield return null;
        }
        buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
    }
}
