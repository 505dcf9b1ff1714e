/*
 * Self-targeted defensive skill. GetTarget returns the caster. ActiveEffectA spawns a buff-type
 * effect on it and waits for that object to be destroyed. ActiveEffectB gives the caster a barrier
 * and an attack increase with the same buff count, then waits one second. Both coroutines stop
 * early outside GAMEPLAY, with no attacker, or with an empty target list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SkilId_221099 : I_SkillInfo
{
    public SkilId_221099 ()
    {
    }

    public override List<GameObject> GetTarget (GameObject go)
    {
        // Null, not an empty list, is returned when the object has no BattleUnitCtr.
        BattleUnitCtr bUnitCtr = go.GetComponent<BattleUnitCtr> ();
        if (bUnitCtr == null) {
            print ("battleUnitCtr == null");
            return null;
        }

        return new List<GameObject> () { go };
    }

    public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        GameObject go_Target = go_Target_List [0];
        // The attack info built below has no damage and zero heal; it only tags the effect as a
        // neutral BUFF from this attacker.
        GameObject go = GameObject.Instantiate (PrefabManager.Ins.PF_Skill_A_221099) as GameObject;
        go.transform.parent = go_Target.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo ();
        attackInfo.heal = (int)0;
        attackInfo.shot_cnt = 1;
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.attackType = State.ATTACK_TYPE.BUFF;
        attackInfo.tfAttackRandPos = Vector3.zero;
        attackInfo.go_Target = go_Target;
        attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
        attackInfo.skillInfo = aSkillInfo;

        Skill_A_221099 sa = go.AddComponent<Skill_A_221099> ();
        sa.attackObjectInfo = attackInfo;


        // Destroyed Unity objects compare equal to null, so this waits out the effect's lifetime.
        while (go != null) {
            yield return null;
        }
    }

    public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        BattleUnitCtr buc = go_Attacker.GetComponent<BattleUnitCtr> ();


        //실드					
        Model.BuffAndStaters bas_1 = new Model.BuffAndStaters ();
        bas_1.buffType = State.BUFF_TYPE.BARRIER;		
        // value1 from the same level row sets the count of both buffs, so they last equally long.
        bas_1.buffCount = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1;
        // The barrier is a percentage of the card's hp: value2 of 20 with hp 5000 gives 0.2 × 5000
        // = 1000.
        bas_1.barrier = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2 * 0.01f * buc._cardInfo.hp;
        bas_1.originSkill = aSkillInfo._skillInfo;

        buc.ShowBuffMessage (bas_1.buffType);
        buc.GetBuff (bas_1);

        //공증
        Model.BuffAndStaters bas_2 = new Model.BuffAndStaters ();
        bas_2.buffType = State.BUFF_TYPE.ATTACK_UP;
        // value3 is the attack percentage, e.g. 15 becomes 0.15.
        bas_2.attackPercentage = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value3 * 0.01f;	
        bas_2.buffCount = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1;
        bas_2.originSkill = aSkillInfo._skillInfo;

        buc.ShowBuffMessage (bas_2.buffType);
        buc.GetBuff (bas_2);

        // Keeps the coroutine running for one second after both buffs are applied.
        yield return new WaitForSeconds (1.0f);
    }

    #region Private Func


    #endregion Private Func
}
