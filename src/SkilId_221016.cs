/*
 * Defines a single-target skill in two stages. GetTarget picks one unit through the caster's line
 * choice and random pick. ActiveEffectA sends a nine-shot skill attack through a Skill_A_221016
 * effect drawn at 0.8 scale and waits until that effect is destroyed. ActiveEffectB pauses for a
 * quarter second and rolls against the level's value2; on success it pulls the target's reload
 * gauge down by value3 percent and shows a GAUGE_DOWN message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SkilId_221016  : I_SkillInfo{
    public SkilId_221016() { }
    //-------------------------------------------------------------------------------------------------------------
    //16.05.20_SkillUpdate
    //-------------------------------------------------------------------------------------------------------------
    //타겟 설정
    //-------------------------------------------------------------------------------------------------------------
    public override List<GameObject> GetTarget(GameObject go) {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if (battleUnitCtr != null) {
            List<GameObject> result = new List<GameObject>();
            // Returns a one-item list, or null when no unit is picked.
            GameObject go_Target = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
            if (go_Target != null) {
                result.Add(go_Target);
                return result;
            } else {
                Debug.Log("battleUnitCtr == null");
                return null;
            }
        } else {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
    }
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
        //타겟 정보
        GameObject go_Target = go_Target_List[0];
        //공격개체 정보 세팅
        Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
        // skill_lv starts at 1, hence the -1; atk 1000 with value1 130 gives 1300, and
        // bufAttackPercentage is then added as a fraction.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1 * 0.01f);
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 9;
        attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero;
        attackInfo.go_Target = go_Target;
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;
        //----------------------Skill Animation----------------------
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221016) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        // The effect is parented to the attacker and reset locally like the other skills, but
        // shrunk to 0.8 of its prefab size.
        go.transform.localScale = Vector3.one * 0.8f;
        Skill_A_221016 sa = go.AddComponent<Skill_A_221016>();
        sa.attackObjectInfo = attackInfo;
 
        // Waits until Unity reports the destroyed effect as null.
        while (go != null) {
            yield return null;
        }
    }
    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }


        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        // The quarter-second pause comes before the roll, so the gauge change lands a short moment
        // after the effect starts.
        yield return new WaitForSeconds(0.25f);
        int skillLevel = aSkillInfo._skillInfo.skill_lv;
            int ratio = Random.Range(0, 100);
            // ratio runs 0 to 99 because the int upper bound is exclusive; the effect goes ahead
            // when ratio is at most value2, so value2 40 succeeds on 41 of 100 outcomes.
            if (ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2) {
                yield break;
            }
            GameObject go_Target = go_Target_List[0];
            BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();
            // value3 is a percent turned into a negative fraction: 25 becomes -0.25, which is what
            // ReloadGaugeControll receives.
            float reloadRatio = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3 * -0.01f;
            go_Target.GetComponent<BattleUnitCtr>().battleUnitBottomInfoCtr.ReloadGaugeControll(reloadRatio);
            targetBuc.ShowBuffMessage(State.BUFF_TYPE.GAUGE_DOWN);
    }
}
