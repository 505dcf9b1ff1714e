/*
 * Implements a team-wide heal that also shortens skill cooldowns. GetTarget gathers the living
 * units of the caster's team, caster included. ActiveEffectA spawns one particle on each target,
 * each carrying that target's heal record, and waits until every particle has been destroyed.
 * ActiveEffectB waits one second, asks the battle manager's skill control to reduce cooldowns for
 * the caster's team, and shows a cooldown-down message on the caster. Both coroutines stop at once
 * outside the GAMEPLAY state, or with a null attacker or an empty target list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// 비너스의 축복 스킬
/// </summary>
public class SkilId_223008 : I_SkillInfo {

    public override List<GameObject> GetTarget (GameObject go)
    {
        BattleUnitCtr goCenterBuc = go.GetComponent<BattleUnitCtr>();
        if (goCenterBuc == null) 		
        {
            Debug.LogError ("스킬 비너스의 축복 사용자 BattleUnitCtr이 없습니다.");
        }

        List<GameObject> goTargetList = new List<GameObject>();
        for (int i=0;i<BattleDataManager.Ins.all_Unit_List.Count;i++)
        {
            GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
            BattleUnitCtr bucTarget = go_Target.GetComponent<BattleUnitCtr>();

            // Matching team and non-dead state are the only filters, so the caster is among the
            // targets.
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

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        List<GameObject> effectList = new List<GameObject>();

        for (int i=0;i<go_Target_List.Count;i++)
        {
            GameObject go_Target = go_Target_List[i];
            AttackObjectInfo attackInfo = new AttackObjectInfo();

            //힐량 계산
            float healValue = (go_Target.GetComponent<BattleUnitCtr>()._cardInfo.hp) * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f);

            // The heal uses value2 of the level row, not value1: hp 4000 at value2 12 gives 480,
            // and any fraction is dropped by the int cast.
            attackInfo.heal = (int)healValue;
            attackInfo.shot_cnt = 1;
            attackInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
            attackInfo.tfAttackRandPos = Vector3.zero;
            attackInfo.go_Target = go_Target;
            attackInfo.go_Attacker = go_Attacker;
            attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
            attackInfo.skillInfo = aSkillInfo;

            // Each target gets its own particle parented to it, so effectList ends up as long as
            // the target list.
            GameObject goParticle = Instantiate (PrefabManager.Ins.PF_Skill_A_O_223008) as GameObject;
            goParticle.transform.parent = go_Target.transform;
            goParticle.transform.localPosition = Vector3.zero;
            goParticle.transform.localScale = Vector3.one;

            Skill_A_O_223008 sa = goParticle.AddComponent<Skill_A_O_223008>();
            sa.attackObjectInfo = attackInfo;

            effectList.Add(goParticle);
        }

        // Polls once per frame and counts the effects that compare null. The loop ends only when
        // all of them do, that is, when the slowest particle is done: with three effects and two
        // gone, cnt is 2 and it keeps waiting.
        while(true)
        {
            int cnt = 0;
            for (int i=0;i<effectList.Count;i++)
            {
                GameObject effect = effectList[i];

                if(effect == null)
                {
                    cnt++;
                }
            }
            if(cnt == effectList.Count)
            {
                break;
            }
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

        // The cooldown cut is keyed by the team of aSkillInfo._battleUnitCtr, not go_Attacker, and
        // is applied once whatever the target count; the message also shows on that controller.
        yield return new WaitForSeconds(1);

        //스킬 쿨타임 감소
        BattleDataManager.Ins.battleManager.battleSkillControl.SkillCoolTimeReduce(aSkillInfo._battleUnitCtr.unitTeam, aSkillInfo);	
        aSkillInfo._battleUnitCtr.ShowBuffMessage(State.BUFF_TYPE.SKILL_COOLTIME_DOWN);
    }
}
