/*
 * Implements a team-wide heal skill. GetTarget collects every living unit on the caster's team
 * from BattleDataManager's unit list. ActiveEffectA turns each target into a heal record sized
 * from that target's card hp and hands the whole list to one particle spawned on the caster.
 * ActiveEffectB waits one second, then raises every target's reload gauge and shows a gauge-up
 * message. Both coroutines do nothing outside the GAMEPLAY battle state, or when the attacker is
 * null or the list is empty. The skill level picks a row of skillLevelInfo: value1 drives the heal
 * and value2 the gauge ratio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// 우정 회복 스킬
/// </summary>
public class SkilId_223007 : I_SkillInfo {

    public override List<GameObject> GetTarget (GameObject go)
    {
        // A caster without BattleUnitCtr gives null, while a caster with no living ally gives an
        // empty list, so callers see two different results.
        BattleUnitCtr goCenterBuc = go.GetComponent<BattleUnitCtr>();
        
        if (goCenterBuc == null)
        {
            print("battleUnitCtr == null");
            return null;
        }

        List<GameObject> goTargetList = new List<GameObject>();

        for (int i=0;i<BattleDataManager.Ins.all_Unit_List.Count;i++)
        {
            GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
            
            BattleUnitCtr bucTarget = go_Target.GetComponent<BattleUnitCtr>();
    
            // The caster meets both conditions, so it is healed as well; dead units are excluded
            // by life state alone.
            if (bucTarget.unitTeam == goCenterBuc.unitTeam && bucTarget.unitLife != State.UNIT_LIFE.DEAD)
            {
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

        // skill_lv is 1-based: level 1 reads skillLevelInfo[0], so the level must be at least 1.
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();
        for (int i=0;i<go_Target_List.Count;i++)
        {
	        GameObject go_Target = go_Target_List [i];
	        AttackObjectInfo attackInfo = new AttackObjectInfo();

	        //힐량 계산
	        float healValue = (go_Target.GetComponent<BattleUnitCtr>()._cardInfo.hp) * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);

	        // The cast drops the fraction: hp 5000 with value1 20 gives 5000 × 0.2 = 1000, and hp
	        // 333 with value1 15 gives 49.95, stored as 49.
	        attackInfo.heal = (int)healValue;
	        attackInfo.shot_cnt = 1;
	        attackInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
	        attackInfo.tfAttackRandPos = Vector3.zero;
	        attackInfo.go_Target = go_Target;
	        attackInfo.go_Attacker = go_Attacker;
	        attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
	        attackInfo.skillInfo = aSkillInfo;
            attackInfoList.Add(attackInfo);
        }

        // A single particle carries all heal records rather than one per target; it sits on the
        // caster at local origin and unit scale.
        GameObject goParticle = Instantiate (PrefabManager.Ins.PF_Skill_A_223007) as GameObject;
        goParticle.transform.parent = go_Attacker.transform;
        goParticle.transform.localScale = Vector3.one;
        goParticle.transform.localPosition = Vector3.zero;
        
        Skill_A_223007 sa = goParticle.AddComponent<Skill_A_223007>();
        sa.attackObjectInfoList = attackInfoList;

        // Unity's overloaded null check turns true once the particle is destroyed, so the
        // coroutine ends only after the effect object is gone.
        while(goParticle != null)
        {
            yield return null;
        }
        yield break;
    }
    public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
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

        // This phase does not wait on ActiveEffectA's particle; it waits only a fixed second
        // before touching the gauges.
        yield return new WaitForSeconds(1);

        for (int i = 0; i < go_Target_List.Count; i++)
        {
            GameObject go_Target = go_Target_List[i];
            BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();

            // value2 is a percentage: 25 becomes a 0.25 ratio for ReloadGaugeControll.
            float reloadRatio = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f;

            go_Target.GetComponent<BattleUnitCtr>().battleUnitBottomInfoCtr.ReloadGaugeControll(reloadRatio);

            targetBuc.ShowBuffMessage(State.BUFF_TYPE.GAUGE_UP);
        }
        yield break;
    }
}
