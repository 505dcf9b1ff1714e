/*
 * Defines a skill that hits up to three enemies at once. GetTarget gathers every living unit of
 * another team from BattleDataManager's all_Unit_List and, when there are more than three, drops
 * random ones until three remain. ActiveEffectA builds one identical three-shot AttackObjectInfo
 * per target. It passes the whole list to a Skill_A_221014 component on a spawned effect and waits
 * until that effect is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SkilId_221014  : I_SkillInfo{
    public SkilId_221014() { }
    //-------------------------------------------------------------------------------------------------------------
    //16.05.25_Refactoring
    //-------------------------------------------------------------------------------------------------------------
    //타겟 선정
    //16.08.15_FlyingUnitSkill
    //-------------------------------------------------------------------------------------------------------------
    public override List<GameObject> GetTarget(GameObject go) {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if (battleUnitCtr == null)
        {
            Debug.LogError("스킬 지원사격 사용자 BattleUnitCtr이 없습니다.");
        }

        State.UNIT_TEAM attackerTeam = battleUnitCtr.unitTeam;
        List<GameObject> result = new List<GameObject>();

        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
        {
            GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
            BattleUnitCtr battleUnitCtr_Target = go_Target.GetComponent<BattleUnitCtr>();
            // Any team other than the caster's counts as an enemy, and only units marked DEAD are
            // skipped.
            if (battleUnitCtr_Target.unitTeam != attackerTeam &&
                battleUnitCtr_Target.unitLife != State.UNIT_LIFE.DEAD)
            {
                result.Add(go_Target);
            }
        }
        // Three or fewer enemies are returned as they are, in all_Unit_List order; with none the
        // list is empty, and ActiveEffectA's Count check stops there.
        if (result.Count < 4)
        {
            return result;
        }
        // Random removal keeps a random three of the candidates: with 6 enemies, three are removed
        // one at a time, each chosen uniformly from those still left.
        while (result.Count != 3)
        {
            int random_Index = Random.Range(0, result.Count);
            GameObject go_Target = result[random_Index];
            result.Remove(go_Target);
        }
       
        return result;
    }

    //-------------------------------------------------------------------------------------------------------------
    //16.05.25_Refactoring
    //-------------------------------------------------------------------------------------------------------------
    //A스킬 발동
    //-------------------------------------------------------------------------------------------------------------
    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {

        //----------------------FSM Check----------------------
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }

        //----------------------Return-----------------------
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        //-------------------Implementation-------------------
        //시전자 정보
        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        //공격개체 정보 세팅
        List<Model.AttackObjectInfo> attackInfoList = new List<Model.AttackObjectInfo>();
        for (int i = 0; i < go_Target_List.Count; i++) {
            GameObject go_Target = go_Target_List[i];
            Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
            float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
            // Every target gets the same damage: atk times value1 percent, e.g. 900 and 120 give
            // 1080, which bufAttackPercentage then raises as a fraction.
            attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1 * 0.01f);
            attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
            attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
            attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
            attackInfo.shot_cnt = 3;
            attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
            attackInfo.tfAttackRandPos = Vector3.zero;
            attackInfo.go_Target = go_Target;
            attackInfo.go_Attacker = go_Attacker;
            attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
            attackInfo.skillInfo = aSkillInfo;
            attackInfoList.Add(attackInfo);
        }
        
        //----------------------Skill Animation----------------------
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221014) as GameObject;
        // Parenting before the local resets puts the effect on the attacker and keeps it there as
        // the attacker moves.
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Skill_A_221014 sa = go.AddComponent<Skill_A_221014>();
        // The list goes to attackObjectInfoList rather than a single attackObjectInfo, so one
        // effect carries the hits for all targets.
        sa.attackObjectInfoList  = attackInfoList;

        // Waits frame by frame until Unity reports the effect as destroyed.
        while (go != null) {
            yield return null;
        }
    }
}
