/*
 * Buff skill for living allies standing in the L1_1 to L1_3 positions. GetTarget selects them.
 * ActiveEffectA hands one effect object a list of buff-type attack descriptions, one per ally, and
 * waits for that object to be destroyed. ActiveEffectB then gives each remaining target a
 * heal-over-time buff scaled to that ally's card hp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_223036 : I_SkillInfo {

    //대상 지정
    public override List<GameObject> GetTarget(GameObject go){    
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if(battleUnitCtr == null)
        {
            print("battleUnitCtr == null");
        }

        List<GameObject> go_Target_List = new List<GameObject>();
        for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; ++i)
        {
            GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
            BattleUnitCtr _buc = go_Target.GetComponent<BattleUnitCtr>();

            // Only same-team units that are not DEAD are considered, and the position switch below
            // narrows them further.
            if(_buc.unitTeam == battleUnitCtr.unitTeam && _buc.unitLife != State.UNIT_LIFE.DEAD)
            {
                // Only the three L1 positions add the unit. Every other position falls through the
                // switch unmatched, so the list may end up empty.
                switch (_buc.unitPosition)
                {
                    case State.UNIT_POSITION.L1_1:
                    case State.UNIT_POSITION.L1_2:
                    case State.UNIT_POSITION.L1_3:
                    {
                        go_Target_List.Add(go_Target);
                    }
                    break;
                }
            }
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

        // Unlike the other multi-target skills, these descriptions are collected into one list
        // instead of each getting its own effect object.
        List<AttackObjectInfo> aoiList = new List<AttackObjectInfo>();

        for(int i = 0; i < go_Target_List.Count; ++i)
        {
            GameObject go_Target = go_Target_List[i];

            AttackObjectInfo attackInfo = new AttackObjectInfo();

            attackInfo.heal = 0;
            attackInfo.shot_cnt = 1;
            attackInfo.attackType = State.ATTACK_TYPE.BUFF;
            attackInfo.tfAttackRandPos = Vector3.zero; 
            attackInfo.go_Target = go_Target;
            attackInfo.go_Attacker = go_Attacker;

            attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
            attackInfo.skillInfo = aSkillInfo;
            
            aoiList.Add(attackInfo);
        }

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223036) as GameObject;

        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        Skill_A_223036 sa = go.AddComponent<Skill_A_223036>();
        // The single effect component receives every target's description through this list.
        sa.attackObjectInfoList = aoiList;

        // Waits for the one shared effect object to be destroyed, which covers all targets at
        // once.
        while(go != null)
        {
            yield return null;
        }
    }

    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            yield break;
        }

        if(go_Attacker == null || go_Target_List.Count == 0)
            yield break;

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        for(int i = 0; i < go_Target_List.Count; ++i)
        {
            GameObject go_Target = go_Target_List[i];
        
            // Targets destroyed since GetTarget ran are skipped, so the others still get their
            // buff.
            if(go_Target == null)
                continue;

            // Each buff lasts value1 turns and heals value2 percent of the target's card hp, split
            // evenly across those turns. Example: hp 2000, value2 30 and value1 3 give 600, or 200
            // per turn, truncated to an int.
            BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();
            
            //버프 생성
            BuffAndStaters bas = new BuffAndStaters();
            //타입
            bas.buffType = State.BUFF_TYPE.DOT_HEAL;
            //턴수
            bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
            //턴당 체력 회복량
            //해당 스킬은 체력 퍼센트 회복량을 고려한다.

            bas.healOverTime = (int)(targetBuc._cardInfo.hp * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f) / bas.buffCount);
            bas.originSkill = aSkillInfo._skillInfo;

            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

            // The message is shown before GetBuff applies the buff.
            buc.ShowBuffMessage(bas.buffType);
            buc.GetBuff(bas);
            
        }
    }
}
