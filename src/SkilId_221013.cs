/*
 * Defines a single-target skill whose attack carries five shots. GetTarget lets the caster's
 * BattleUnitCtr pick a line and a unit in it. ActiveEffectA, which only runs during GAMEPLAY,
 * scales the caster's atk by the level's value1 percent and its attack buff, then hands the result
 * to a Skill_A_221013 component on a spawned effect. The coroutine then waits for that effect to
 * be destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkilId_221013 : I_SkillInfo {
    public SkilId_221013() { }

    //-------------------------------------------------------------------------------------------------------------
    //16.05.20_SkillUpdate
    //-------------------------------------------------------------------------------------------------------------
    //타겟 설정
    //-------------------------------------------------------------------------------------------------------------
    public override List<GameObject> GetTarget(GameObject go) {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if (battleUnitCtr != null) {
            List<GameObject> result = new List<GameObject>();
            // If no unit is picked, null comes back rather than an empty list.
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
        // skill_lv is 1-based, hence skillLevel-1; with atk 1200 and value1 180 the attack is
        // 2160, and bufAttackPercentage 0.25 then raises it to 2700.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1 * 0.01f);
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 5;
        attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero;
        attackInfo.go_Target = go_Target;
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;

        //----------------------Skill Animation----------------------
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221013) as GameObject;
        // The effect becomes a child of the attacker and is reset to its origin, so it plays on
        // the attacker and follows it.
        go.transform.parent = go_Attacker.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        Skill_A_221013 sa = go.AddComponent<Skill_A_221013>();
        sa.attackObjectInfo = attackInfo;


        // Unity treats a destroyed object as null, so the coroutine ends only once the effect has
        // been destroyed.
        while(go != null) {
            yield return null;
        }
    }

}
