/*
 * Single-target, one-shot skill attack. GetTarget chooses one enemy through the caster's line
 * choice and random pick. ActiveEffectA builds the damage from the caster's card and buffs. It
 * attaches that damage to a spawned effect component and waits until the effect object no longer
 * exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221004 : I_SkillInfo {

    //대상 지정
    public override List<GameObject> GetTarget(GameObject go){    
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if(battleUnitCtr == null)
        {
            Debug.Log("battleUnitCtr == null");
            // Both failure paths return null instead of an empty list, so callers must check for
            // null.
            return null;
        }

        List<GameObject> go_Target_List = new List<GameObject>();
        GameObject go_Target = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
        if(go_Target == null)
        {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
        go_Target_List.Add(go_Target);
        return go_Target_List;
    }
    
    //발동
    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo){
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            yield break;
        }

        // Ends at once outside GAMEPLAY, or with no attacker or an empty target list.
        if(go_Attacker == null || go_Target_List.Count == 0)
            yield break;
    
        //스킬 정보<--> 스킬 레벨 참조
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        GameObject go_Target = go_Target_List[0];

        AttackObjectInfo attackInfo = new AttackObjectInfo();

        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
        // Level entries start at index 0 for skill_lv 1. With atk 500 and value1 300, the attack
        // is 1500, and a bufAttackPercentage of 0.1 adds 150.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 1;
        attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero; 
        attackInfo.go_Target = go_Target;
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221004) as GameObject;

        // Placed as a child of the attacker at local zero with unit scale, so the effect starts
        // from the attacker.
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        Skill_A_221004 sa = go.AddComponent<Skill_A_221004>();
        sa.attackObjectInfo = attackInfo;

        // Unity's overloaded null check becomes true after Destroy, which ends this wait.
        while(go != null)
            yield return null;
        //END
    }
}
