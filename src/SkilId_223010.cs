/*
 * Implements a skill that heals every living ally except the caster and passes a hp-reduction
 * ratio on to its effect. GetTarget filters out the caster by comparing controllers. ActiveEffectA
 * builds heal records from each target's card hp times value2 percent. It then spawns one particle
 * under the caster's CardMini child, gives it the heal list plus value1 as hpDownRatio, and waits
 * for the particle to be destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// 에반델의 빛 스킬
/// </summary>
public class SkilId_223010 : I_SkillInfo {

    public override List<GameObject> GetTarget (GameObject go)
    {
        BattleUnitCtr goCenterBuc = go.GetComponent<BattleUnitCtr>();
        if (goCenterBuc == null) 		
        {
            Debug.LogError ("스킬 에반델의 빛 사용자 BattleUnitCtr이 없습니다.");
        }

        List<GameObject> goTargetList = new List<GameObject>();
        for (int i=0;i<BattleDataManager.Ins.all_Unit_List.Count;i++)
        {
            GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
            BattleUnitCtr bucTarget = go_Target.GetComponent<BattleUnitCtr>();

            // Comparing BattleUnitCtr references excludes exactly the caster; a caster alone on
            // its team gets an empty list, which ActiveEffectA then ignores.
            if (
                bucTarget.unitTeam == goCenterBuc.unitTeam && 
                bucTarget.unitLife != State.UNIT_LIFE.DEAD &&
                bucTarget != goCenterBuc
            )
            {   //같은편이고, 자신이 아닌 유닛들
                goTargetList.Add(go_Target);
            }
        }
        return goTargetList;
    }
    public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) 
        {
            yield break;
        }

        if (go_Attacker == null || go_Target_List.Count == 0)
        {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        List<AttackObjectInfo> aoiList = new List<AttackObjectInfo>();

        //p.s초기화 및 공격목표셋팅(치료 힐만 넣으면 됨)
        for (int i=0;i<go_Target_List.Count;i++)
        {
            GameObject go_Target = go_Target_List[i];
            AttackObjectInfo attackInfo = new AttackObjectInfo();
            
            //힐량
            float heal = (go_Target.GetComponent<BattleUnitCtr>()._cardInfo.hp) * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2 * 0.01f);
            
            // value2 drives the heal here: hp 2500 at value2 30 gives 750.
            attackInfo.heal = (int)heal;
            attackInfo.shot_cnt = 1;
            attackInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
            attackInfo.tfAttackRandPos = Vector3.zero;
            attackInfo.go_Target = go_Target;
            attackInfo.go_Attacker = go_Attacker;
            attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
            attackInfo.skillInfo = aSkillInfo;
            aoiList.Add(attackInfo);
        }
        
        GameObject goParticle = Instantiate(PrefabManager.Ins.PF_Skill_A_223010) as GameObject;
        // The particle hangs from the child named CardMini, not the caster root, so its local
        // origin is that child's position.
        goParticle.transform.parent = go_Attacker.transform.FindChild("CardMini");
        goParticle.transform.localPosition = Vector3.zero;
        goParticle.transform.localScale = Vector3.one;
        Skill_A_223010 sa = goParticle.AddComponent<Skill_A_223010>();
        sa.attackObjectInfoList = aoiList;
        // value1 is passed as a fraction, 10 becoming 0.1; this method only hands it over and does
        // not apply it.
        sa.hpDownRatio = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f;

        // The coroutine lasts exactly as long as the particle object exists.
        while(goParticle != null)
        {
            yield return null;
        }
        yield break;
    }
}
