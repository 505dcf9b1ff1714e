/*
 * Picks every living unit on the caster's own team and clears their debuffs. GetTarget returns
 * null instead of an empty list when the caster has no BattleUnitCtr or nobody qualifies.
 * ActiveEffectA spawns one effect per target under the attacker and returns once all of them are
 * destroyed. ActiveEffectB then removes each target's debuffs and holds for one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_223021 : I_SkillInfo // 강신
{
    public override List<GameObject> GetTarget(GameObject go)
    {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if (battleUnitCtr == null)
        {
            Debug.Log("battleUnitCtr == null");
            return null;
        }

      
        List<GameObject> targetList = new List<GameObject>();


        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
        {
            GameObject u = BattleDataManager.Ins.all_Unit_List[i];

            BattleUnitCtr thisBuc = u.GetComponent<BattleUnitCtr>();

            if (thisBuc.unitTeam == battleUnitCtr.unitTeam && thisBuc.unitLife != State.UNIT_LIFE.DEAD)
            {
                targetList.Add(u);

            }
        }

        if (targetList.Count == 0)
        {
            Debug.Log("___스킬 타겟 대상자가 한명도 없습니다____");
            return null;
        }

        return targetList;
    }


    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {

        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;


        List<GameObject> goSkillList = new List<GameObject>();
        for (int i = 0; i < go_Target_List.Count; i++)
        {
            GameObject go_Target = go_Target_List[i];

            // Each effect is parented to the attacker, not its target. The target reaches the
            // Skill_A_O_223021 component only through attackInfo.go_Target.
            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223021) as GameObject;
            go.transform.parent = go_Attacker.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
            attackInfo.heal = 0;
            attackInfo.shot_cnt = 1;
            attackInfo.attackType = State.ATTACK_TYPE.BUFF;
            attackInfo.go_Target = go_Target;
            attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
            attackInfo.go_Attacker = go_Attacker;
            attackInfo.skillInfo = aSkillInfo;

            Skill_A_O_223021 sa = go.AddComponent<Skill_A_O_223021>();
            sa.attackObjectInfo = attackInfo;
            goSkillList.Add(go);
        }


        // cnt counts destroyed effects, which compare equal to null in Unity, and is reset every
        // frame. With three effects, the loop exits on the first frame that finds all three null.
        int cnt = 0;


        while (true)
        {
            for (int i = 0; i < goSkillList.Count; i++)
            { 
            
                GameObject effect = goSkillList[i];
                if (effect == null)
                {
                    cnt++;
                }
            
            }

            if (cnt == goSkillList.Count)
            {
                break;
            }

            cnt = 0;
            yield return null;
        }
    }
   

    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;



        for (int i = 0; i < go_Target_List.Count; i++)
        {
            GameObject go_Target = go_Target_List[i];
            //스킬 B 아군 전원 디버프 해제

            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

            // No immunity check or chance roll applies here, so every target gets the message and
            // loses its debuffs.
            buc.ShowBuffMessage(State.BUFF_TYPE.DEBUFF_CANCELLATION);
            buc.UnitDeleteDebuff();
        }

        // The wait keeps the coroutine running one second after removal, so anything waiting on it
        // resumes only then.
        yield return new WaitForSeconds(1f);


 

    }


 


}
