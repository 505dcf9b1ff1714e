/*
 * Three-shot single-target skill. GetTarget's one-enemy list comes from the caster's line choice
 * and random pick. ActiveEffectA turns the card's atk, the level's percent and the caster's buffs
 * into one attack description. The spawned effect object carries that attack, and the coroutine
 * lasts as long as that object does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221005 : I_SkillInfo {

    //대상 지정
    public override List<GameObject> GetTarget(GameObject go){    
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if(battleUnitCtr == null)
        {
            Debug.Log("battleUnitCtr == null");
            // A null result, not an empty list, is how callers learn that no enemy could be
            // chosen.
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

        // Stops before any work if the battle is no longer in GAMEPLAY or there is nothing to
        // attack.
        if(go_Attacker == null || go_Target_List.Count == 0)
            yield break;
    
        //스킬 정보<--> 스킬 레벨 참조
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        GameObject go_Target = go_Target_List[0];

        AttackObjectInfo attackInfo = new AttackObjectInfo();

        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
        // value1 of the level entry at skill_lv minus one is a percent of atk. With atk 1200 and
        // value1 50, this gives 600, then a bufAttackPercentage of 0.25 adds 150 for 750.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 3;
        attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero; 
        attackInfo.go_Target = go_Target;
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221005) as GameObject;

        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        // The component only receives the attack description here, and the effect object carries
        // out the shots.
        Skill_A_221005 sa = go.AddComponent<Skill_A_221005>();
        sa.attackObjectInfo = attackInfo;

        // Waits frame by frame until the effect object is destroyed.
        while(go != null)
            yield return null;
        //END
    }
}
