/*
 * Defines a single-target skill. GetTarget asks the caster's BattleUnitCtr to choose a line and
 * then one unit in it. ActiveEffectA turns the caster's card stats and skill level into one
 * AttackObjectInfo for that unit, and only does so while the battle is in GAMEPLAY. The attack is
 * handed to a Skill_A_221011 component on a freshly spawned effect prefab, and the coroutine stays
 * alive until that effect object is gone, so anything yielding on it waits for the whole
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SkilId_221011 : I_SkillInfo {
    //-------------------------------------------------------------------------------------------------------------
    public SkilId_221011() { }
    //-------------------------------------------------------------------------------------------------------------
    //16.05.20_SkillUpdate
    //-------------------------------------------------------------------------------------------------------------
    //타겟 설정
    //-------------------------------------------------------------------------------------------------------------
    public override List<GameObject> GetTarget(GameObject go) {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if (battleUnitCtr != null) {
            List<GameObject> result = new List<GameObject>();
            // LineChoice's result feeds RandomAttack; a null pick makes the method return null
            // instead of an empty list.
            GameObject go_Target = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
            if (go_Target != null) {
                result.Add(go_Target);
                return result;
            } else {
                Debug.Log("battleUnitCtr == null");
                return null;
            }
        } else {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
    }
    //-------------------------------------------------------------------------------------------------------------
    //16.05.29_Refactoring
    //-------------------------------------------------------------------------------------------------------------
    //A스킬 발동
    //-------------------------------------------------------------------------------------------------------------
    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        //----------------------FSM Check----------------------

        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }

        //----------------------Return-----------------------
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        //-------------------Implementation-------------------
        //시전자 정보
        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        //타겟 정보
        GameObject go_Target = go_Target_List[0];
        //공격개체 정보 세팅
        Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
        // skill_lv is 1-based, so level 1 reads entry 0; value1 is a percent of the card's atk,
        // e.g. atk 1000 with value1 150 gives 1500.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
        // bufAttackPercentage is applied as a fraction on top of the skill damage: 1500 with 0.2
        // becomes 1800.
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;

        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 9;
        attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero;
        attackInfo.go_Target = go_Target;
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;
        //16.05.28_SkillUpdate
        //공격개체 세팅
        //----------------------Skill Animation----------------------
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221011) as GameObject;
        // Setting the parent first and then resetting local position and scale places the effect
        // exactly on the attacker and makes it follow the attacker's moves.
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Skill_A_221011 sa = go.AddComponent<Skill_A_221011>();
        sa.attackObjectInfo = attackInfo;

        // Unity reports a destroyed object as null, so this loop yields one frame at a time until
        // the effect prefab has been destroyed.
        while (go != null) {
            yield return null;
        }

    }
}
