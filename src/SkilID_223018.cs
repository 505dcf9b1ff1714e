/*
 * Area skill against every living enemy. GetTarget collects all units on the other team that are
 * not dead. ActiveEffectA spawns one neutral buff-type effect per target and waits until every one
 * of them is destroyed. ActiveEffectB then waits one second and tries to strip each target's
 * buffs. For targets whose NotifyDebuffImunity returns true, it shows a blocking effect instead of
 * stripping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_223018 : I_SkillInfo {

    //대상 지정
    public override List<GameObject> GetTarget(GameObject go){    
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if(battleUnitCtr == null)
        {
            Debug.LogError("저주의 불길 사용자 BattleUnitCtr이 없습니다.");
        }

        List<GameObject> go_Target_List = new List<GameObject>();
        for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; ++i)
        {
            GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
            BattleUnitCtr _buc = go_Target.GetComponent<BattleUnitCtr>();
            // Targets are units on a different team that are not DEAD. The result can be an empty
            // list, and the effect methods treat that as nothing to do.
            if(_buc.unitTeam != battleUnitCtr.unitTeam && _buc.unitLife != State.UNIT_LIFE.DEAD)
                go_Target_List.Add(go_Target);
        }
        
        return go_Target_List;
    }

    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    { 
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            yield break;
        }

        if(go_Attacker == null || go_Target_List.Count == 0)
            yield break;

        List<GameObject> goSkillList = new List<GameObject>();

        for(int i = 0; i < go_Target_List.Count; ++i)
        {


            GameObject go_Target = go_Target_List[i];

            // Each target gets its own effect object, all parented to the attacker at its local
            // origin.
            GameObject goO = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223018) as GameObject;
            goO.transform.parent = go_Attacker.transform;
            goO.transform.localPosition = Vector3.zero;
            goO.transform.localScale = Vector3.one;

            AttackObjectInfo attackInfo = new AttackObjectInfo();

            attackInfo.heal = 0;
            attackInfo.shot_cnt = 1;
            attackInfo.attackType = State.ATTACK_TYPE.BUFF;
            attackInfo.tfAttackRandPos = Vector3.zero; 
            attackInfo.go_Target = go_Target;
            attackInfo.go_Attacker = go_Attacker;            

            attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
            attackInfo.skillInfo = aSkillInfo;

            Skill_A_O_223018 sa = goO.AddComponent<Skill_A_O_223018>();
            sa.attackObjectInfo = attackInfo;

            goSkillList.Add(goO);
        }

        int endCnt = 0;
        // Each frame, the loop counts destroyed effects and leaves only when all of them are gone.
        // Otherwise it resets the count and waits another frame.
        while(true)
        {
            for(int i = 0; i < goSkillList.Count;++i)
            {
                GameObject go = goSkillList[i];

                if(go == null)
                    ++endCnt;
            }

            if(endCnt == goSkillList.Count)
                break;
            else{
                endCnt = 0;
                yield return null;    
            }
        }       
    }

    /// <summary>
    /// Runs per target after a one-second delay. Targets whose NotifyDebuffImunity returns true get
    /// the BuffCancel display. Every other target has a value1 chance to lose its buffs.
    /// </summary>
    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            yield break;
        }

        if(go_Attacker == null || go_Target_List.Count == 0)
            yield break;
    
        //스킬 정보<--> 스킬 레벨 참조
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        //실드 해제 지연을 주기 위해
        yield return new WaitForSeconds(1);
        //버프 해제 체크
        for(int i = 0; i < go_Target_List.Count; ++i)
        {
            GameObject go_Target = go_Target_List[i];
            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
            
            // BuffCancel is started as its own coroutine, so this loop moves on to the next target
            // without waiting for that display.
            if(buc.NotifyDebuffImunity())
            {
                StartCoroutine(BuffCancel(go_Target));
            }
            else
            {
                //스킬 레벨의 확률에 따라 버프 해제 발동
                int randomRatio = Random.Range(0, 99);
                // Random.Range(0, 99) returns 0 to 98, and buffs are removed only when the roll is
                // at most value1. With value1 40, 41 of 99 rolls succeed.
                if(randomRatio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1)
                    continue;
            
                //버프 삭제
                buc.UnitDeleteBuff();
                buc.ShowBuffMessage(State.BUFF_TYPE.BUFF_CANCELLATION);
            }
        }
    }

    /// <summary>
    /// Spawns the buff-display effect on the target and waits until its child Sub is destroyed
    /// before showing the iron curtain message.
    /// </summary>
    IEnumerator BuffCancel(GameObject goTarget)
    {
        BattleUnitCtr buc = goTarget.GetComponent<BattleUnitCtr>();

        GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
        GameObject goExplosion = go.transform.FindChild("Sub").gameObject;

        go.transform.parent = goTarget.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        // goExplosion is the Sub child found before reparenting, and Unity's null check becomes
        // true once it is destroyed.
        while(goExplosion != null)
            yield return null;

        buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
    }
}
