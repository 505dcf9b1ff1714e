/*
 * Single-shot skill with a chance-based follow-up. GetTarget picks one enemy by line and random
 * choice. ActiveEffectA sends a one-shot skill attack through an effect object. ActiveEffectB, a
 * quarter second later, may push the same target's reload gauge down. Both effects read the same
 * level entry, using value1 for damage and value2 and value3 for the follow-up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221003 : I_SkillInfo {

    //대상 지정
    public override List<GameObject> GetTarget(GameObject go){    
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if(battleUnitCtr == null)
        {
            Debug.Log("battleUnitCtr == null");
            // Null, not an empty list, marks the case where no target could be picked.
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

        if(go_Attacker == null || go_Target_List.Count == 0)
            yield break;
    
        //스킬 정보<--> 스킬 레벨 참조
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        AttackObjectInfo attackInfo = new AttackObjectInfo();

        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
        // The entry at skill_lv minus one scales the card's atk by value1 percent, and the attack
        // buff then adds its fraction. For example, atk 1000 with value1 200 gives 2000.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 1;
        attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero; 
        attackInfo.go_Target = go_Target_List[0];
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221003) as GameObject;

        // Unlike the other single-target skills, this effect is parented to the caster's child
        // named CardMini rather than to the attacker object itself.
        go.transform.parent = aSkillInfo._battleUnitCtr.transform.FindChild("CardMini");
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        Skill_A_221003 sa = go.AddComponent<Skill_A_221003>();
        sa.attackObjectInfo = attackInfo;

        // Runs until the effect object is destroyed, so the coroutine's lifetime matches the
        // visible attack.
        while(go != null)
            yield return null;
        //END
    }
    
    /// <summary>
    /// Second stage on the same first target: after a short delay, it rolls a chance and, on
    /// success, pushes the target's reload gauge down and shows the gauge-down message.
    /// </summary>
    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            yield break;
        }

        if(go_Attacker == null || go_Target_List.Count == 0)
            yield break;

        //Attack_A 이후에 시작되도록 지연합니다. 온전히 스크립트 내부 보다는,
        //공통 클래스 부분에 영향을 준다 생각하여 여기서 지연합니다.
        yield return new WaitForSeconds(0.25f);

        //스킬 정보<--> 스킬 레벨 참조
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        //구사일생 발동 여부
        int ratio = Random.Range(0, 100);
        // Random.Range with ints excludes the maximum, so the roll is 0 to 99 and the effect fires
        // when it is at most value2. With value2 30, rolls 0 to 30 succeed, which is 31 of 100.
        if(ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2)
            yield break;

        GameObject go_Target = go_Target_List[0];
        BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();

        //게이지 감소
        float reloadRatio = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3 * -1 * 0.01f;
        // value3 is negated and turned into a fraction before being passed, so value3 25 sends
        // -0.25.
        go_Target.GetComponent<BattleUnitCtr>().battleUnitBottomInfoCtr.ReloadGaugeControll(reloadRatio);
        targetBuc.ShowBuffMessage(State.BUFF_TYPE.GAUGE_DOWN);
    }
}
