/*
 * Implements a single-target skill with two stages. GetTarget picks one unit through the caster's
 * line choice and random pick, and ActiveEffectA builds a two-shot skill attack on it and waits
 * for the Skill_A_221012 effect to be destroyed. ActiveEffectB may then put a bleeding debuff on
 * the same first target. Raid bosses only show an immunity message, and units whose
 * NotifyDebuffImunity returns true play an effect and show an IRON_CURTAIN message. Any other
 * target gets the debuff only after a percentage roll against the level's value2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkilId_221012 : I_SkillInfo {
    public SkilId_221012() { }
    //-------------------------------------------------------------------------------------------------------------
    //16.05.25_Refactoring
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
    //-------------------------------------------------------------------------------------------------------------
    //A스킬 발동
    //-------------------------------------------------------------------------------------------------------------
    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {

        //----------------------FSM Check----------------------
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }

        //----------------------Return-----------------------
        if (go_Attacker == null || go_Target_List[0] == null) {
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
        // Index skillLevel - 1 because skill_lv starts at 1; value1 is a percent of atk, so atk
        // 800 and value1 250 give 2000 before buffs.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
        // Adds bufAttackPercentage as a fraction of the skill damage: 2000 with 0.1 becomes 2200.
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 2;
        attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero;
        attackInfo.go_Target = go_Target;
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;
        //공격개체 세팅 끝

        //----------------------Skill Animation----------------------
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221012) as GameObject;
        // Parent first, then reset local position and scale, so the effect sits on the attacker
        // and moves with it.
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Skill_A_221012 sa = go.AddComponent<Skill_A_221012>();
        sa.attackObjectInfo = attackInfo;

        // Destroyed Unity objects compare equal to null, so this waits frame by frame until the
        // effect is destroyed.
        while (go != null) {
            yield return null;
        }

    }
    //-------------------------------------------------------------------------------------------------------------
    //B 스킬 발동
    //-------------------------------------------------------------------------------------------------------------
    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {

        if (go_Attacker == null || go_Target_List[0] == null) {
            yield break;
        }
        //시전자 정보
        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        //타겟 정보
        GameObject go_Target = go_Target_List[0];
        BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
        //17.03.06_MagicMirror
        if (buc.unitType == State.UNIT_TYPE.RAID_BOSS) {
            buc.ShowBuffMessage(State.BUFF_TYPE.IMMUNITY);
            yield break;
        }
        //17.01.17_DebuffImunityBug
        if (buc.NotifyDebuffImunity()) {
            GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
            GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
            go.transform.parent = go_Target.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            while (goExplosion != null) {
                yield return null;
            }
            buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
            yield break;
        }
        //17.01.17_DebuffImunityBug
        int stunPer = Random.Range(0, 100);
        if (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 < stunPer)
            yield break;
        //Buff & Debuff 등록------------------------------------------------------------------------------------
        Model.BuffAndStaters bas = new Model.BuffAndStaters();
        bas.buffType = State.BUFF_TYPE.BLEEDING;
        // buffCount comes from value3 of the same level entry that supplied the roll threshold.
        bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;
        // damageOverTime is 1% of the target's _cardInfo.hp, truncated by the int cast: hp 2550
        // gives 25, and any hp below 100 gives 0.
        bas.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
        bas.originSkill = aSkillInfo._skillInfo;
        // The message is shown before GetBuff registers the debuff on the target.
        buc.ShowBuffMessage(bas.buffType);
        buc.GetBuff(bas);
        //17.01.25_BuffCounter
    }
}
