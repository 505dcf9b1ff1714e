/*
 * Group heal for every living unit on the caster's team. GetTarget collects those allies and
 * returns null if none remain. ActiveEffectA gives each one a separate heal-skill effect object.
 * It sizes each heal from that ally's own card hp and waits until every one of those objects has
 * been destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_223035 : I_SkillInfo {

    //대상 지정
    public override List<GameObject> GetTarget(GameObject go){    
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if(battleUnitCtr == null)
        {
            Debug.Log("battleUnitCtr == null");
            // Null here, as in the empty-target case, means the skill has nobody to act on.
            return null;
        }

        List<GameObject> go_Target_List = new List<GameObject>();
        for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; ++i)
        {
            GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
            BattleUnitCtr _buc = go_Target.GetComponent<BattleUnitCtr>();
            // Allies are units on the caster's own team, which includes the caster, that are not
            // DEAD.
            if(_buc.unitTeam == battleUnitCtr.unitTeam && _buc.unitLife != State.UNIT_LIFE.DEAD)
                go_Target_List.Add(go_Target);
        }

        if(go_Target_List.Count == 0)
        {
            Debug.Log("Target Cnt == null");
            return null;
        }
        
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

        //오브젝트가 모두 삭제될떄까지 체크하기 위해 만듦
        List<GameObject> healList = new List<GameObject>();

        for(int i = 0; i < go_Target_List.Count; ++i)
        {
            GameObject go_Target = go_Target_List[i];
            
            GameObject goO = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223035) as GameObject;
            goO.transform.parent = go_Attacker.transform;
            goO.transform.localPosition = Vector3.zero;
            goO.transform.localScale = Vector3.one;
            AttackObjectInfo attackInfo = new AttackObjectInfo();

            // The heal is value1 percent of each target's own card hp, so allies with more hp
            // receive more. Example: hp 2000 and value1 25 give 500, and the int cast below drops
            // any fraction.
            float heal = go_Target.GetComponent<BattleUnitCtr>()._cardInfo.hp * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);

            attackInfo.heal = (int)heal;
            attackInfo.shot_cnt = 1;
            attackInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
            attackInfo.tfAttackRandPos = Vector3.zero; 
            attackInfo.go_Target = go_Target;
            attackInfo.go_Attacker = go_Attacker;

            attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
            attackInfo.skillInfo = aSkillInfo;

            Skill_A_O_223035 sa = goO.AddComponent<Skill_A_O_223035>();
            sa.attackObjectInfo = attackInfo;

            healList.Add(goO);
        }

        //힐 계수기
        int cnt = 0;
        // The count restarts every frame, and the loop ends only once every heal object reports
        // destroyed.
        while(true)
        {
            cnt = 0;
            for(int i = 0; i < healList.Count; ++i)
            {
                GameObject goHeal = healList[i];
                if(goHeal == null)
                {
                    ++cnt;
                }
            }

            if(healList.Count == cnt)
                break;
            else
                yield return null; 
        }
    }
}
