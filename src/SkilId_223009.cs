/*
 * Implements a team-wide heal delivered by a single particle on the caster. GetTarget returns the
 * caster's living allies, caster included. ActiveEffectA builds one heal record per target from
 * that target's card hp and value1 percent of the current level row. It hands the list to the
 * particle's component and waits until the particle is destroyed. The class overrides no
 * ActiveEffectB, so there is no delayed second phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// 에반젤린의 축복 스킬
/// </summary>
public class SkilId_223009 : I_SkillInfo {

    /// <summary>
    /// As in the other heals, dead allies are left out.
    /// </summary>
    public override List<GameObject> GetTarget (GameObject go)
    {
        // A caster without a controller returns null at once.
        BattleUnitCtr goCenterBuc = go.GetComponent<BattleUnitCtr>();
        if (goCenterBuc == null)
        {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
    
        List<GameObject> goTargetList = new List<GameObject>();
        
        for (int i=0;i<BattleDataManager.Ins.all_Unit_List.Count;i++)
        {
            GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
            BattleUnitCtr bucTarget = go_Target.GetComponent<BattleUnitCtr>();
            if (bucTarget.unitTeam == goCenterBuc.unitTeam && bucTarget.unitLife != State.UNIT_LIFE.DEAD)
            {
                goTargetList.Add(go_Target);
            }
        }
        // An empty list is turned into null, so callers get null both when the caster has no
        // controller and when no living ally remains.
        if(goTargetList.Count == 0)
        {
            Debug.Log("Target Cnt == null");
            return null;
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
        
        List<AttackObjectInfo> aoiList = new List<AttackObjectInfo> ();
        
        for (int i=0;i<go_Target_List.Count;i++)
        {
            GameObject go_Target = go_Target_List[i];
            AttackObjectInfo aoi = new AttackObjectInfo ();
            aoi.go_Target = go_Target;
            aoi.go_Attacker = go_Attacker;
            aoi.attackType = State.ATTACK_TYPE.HEAL_SKILL;
            aoi.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
            aoi.skillInfo = aSkillInfo;
        
            //힐량
            float heal = (go_Target.GetComponent<BattleUnitCtr> ()._cardInfo.hp) * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);
            
            // hp 6000 with value1 8 gives 480; fractions are dropped by the cast.
            aoi.heal = (int)heal;
            aoi.shot_cnt = 1;
            aoi.tfAttackRandPos = Vector3.zero;
            aoiList.Add (aoi);
        }
    
        GameObject goParticle = Instantiate (PrefabManager.Ins.PF_Skill_A_223009) as GameObject;
        goParticle.transform.parent = go_Attacker.transform;
        goParticle.transform.localPosition = Vector3.zero;
        goParticle.transform.localScale = Vector3.one;
        Skill_A_223009 sa = goParticle.AddComponent<Skill_A_223009>();
        
        sa.attackObjectInfoList = aoiList;

        // Finishes only once Unity reports the particle destroyed.
        while(goParticle != null)
        {
            yield return null;
        }
        yield break;
    }
}
