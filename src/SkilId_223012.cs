/*
 * Implements a single-target support skill aimed at the weakest living ally. GetTarget picks the
 * caster-team unit with the lowest current hp. ActiveEffectA spawns one particle on the caster
 * carrying a zero-heal BUFF record for that unit and waits until it is destroyed. ActiveEffectB
 * strips all debuffs from the target, raises its reload gauge by value1 percent, and after one
 * second shows a gauge-up message. Both coroutines use only the first entry of the target list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using System.Linq;

/// <summary>
/// 기도 스킬
/// </summary>
public class SkilId_223012 : I_SkillInfo {
    
    public override List<GameObject> GetTarget (GameObject go)
    {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if (battleUnitCtr == null)
        {			  		
            return null;
        }

        // OrderBy is stable, so among allies tied on curhp the one earliest in all_Unit_List wins,
        // and the caster can be chosen. The sort uses current hp, not maximum hp, so a unit at 900
        // of 5000 is picked over one at 1000 of 1200.
        List<GameObject> goTargetList = new List<GameObject>();

        //같은 편, 체력이 가장 낮은 유닛을 타겟으로 잡음 
        GameObject go_Target = BattleDataManager.Ins.all_Unit_List.Where (r => 
                                                                           r.GetComponent<BattleUnitCtr>().unitTeam == battleUnitCtr.unitTeam 
                                                                           && !(r.GetComponent<BattleUnitCtr> ().unitLife == State.UNIT_LIFE.DEAD) 
                                                                           ).OrderBy (r => r.GetComponent<BattleUnitCtr>()._cardInfo.curhp).FirstOrDefault ();

        // FirstOrDefault yields null when no living ally exists, and the method then returns null
        // rather than an empty list.
        if (go_Target == null) 
        {
            return null;
        }
        goTargetList.Add (go_Target);
        return goTargetList;
    }
    
    public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) 		
        {
            yield break;
        }

        if (go_Attacker == null || go_Target_List.Count == 0)
        {
            yield break;
        }

        // Only index 0 is used; any further entries are ignored.
        GameObject go_Target = go_Target_List[0];

        GameObject goO = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223012) as GameObject;
        goO.transform.parent = go_Attacker.transform;
        goO.transform.localPosition = Vector3.zero;
        goO.transform.localScale = Vector3.one;

        Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo ();

        // The record carries no heal amount and is typed BUFF; the aura component receives it as
        // is.
        attackInfo.heal = 0;
        attackInfo.shot_cnt = 1;
        attackInfo.attackType = State.ATTACK_TYPE.BUFF;
        attackInfo.tfAttackRandPos = Vector3.zero;
        attackInfo.go_Target = go_Target;
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
        attackInfo.skillInfo = aSkillInfo;

        //오라 버퍼 관련
        Skill_A_O_223012 sa = goO.AddComponent<Skill_A_O_223012>();
        sa.attackObjectInfo = attackInfo;

        while (goO != null)
        {
            yield return null;
        }
        
        print("◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑기도 종료◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑");
        yield break;
    }
    
    public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {

        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) 
        {
            yield break;
        }

        if (go_Attacker == null || go_Target_List.Count == 0)
        {
            yield break;
        }
        
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        // The debuff removal and gauge change act on the first target only.
        BattleUnitCtr buc = go_Target_List[0].GetComponent<BattleUnitCtr>();

        //디버프 전부 삭제
        buc.ShowBuffMessage(State.BUFF_TYPE.DEBUFF_CANCELLATION);
        // The cancellation message is shown before the debuffs are removed, and both happen at
        // once, ahead of the one-second wait.
        buc.UnitDeleteDebuff();

        //해당 유닛 게이지 상승
        float reloadRatio = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f;
        // value1 40 becomes a 0.4 ratio for ReloadGaugeControll.
        buc.battleUnitBottomInfoCtr.ReloadGaugeControll(reloadRatio);

        BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();

        yield return new WaitForSeconds(1);

        // Only the gauge-up message is delayed; the gauge change itself was already made above.
        buc.ShowBuffMessage(State.BUFF_TYPE.GAUGE_UP);

        yield break;
    }
}
