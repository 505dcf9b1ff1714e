/*
 * Self-targeted speed buff. GetTarget returns the caster. ActiveEffectA spawns a neutral buff-type
 * effect on it and waits until the object is destroyed. ActiveEffectB waits one second and then
 * gives the caster SPEED_UP. Both coroutines return at once outside GAMEPLAY, with no attacker, or
 * with an empty target list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SkilId_221101 : I_SkillInfo
{
    public SkilId_221101 ()
    {
    }

    public override List<GameObject> GetTarget (GameObject go)
    {
        // Returns null rather than an empty list when the object has no BattleUnitCtr.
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
        // The effect is parented to the target at zero offset with unit scale so it moves with the
        // unit.
        GameObject go = GameObject.Instantiate (PrefabManager.Ins.PF_Skill_A_221101) as GameObject;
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

        Skill_A_221101 sa = go.AddComponent<Skill_A_221101> ();
        sa.attackObjectInfo = attackInfo;

        // Unity compares destroyed objects equal to null, so this holds the coroutine for the
        // effect's whole life.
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

        // The one-second delay comes before the buff, so the speed increase lands a second after
        // the coroutine starts.
        yield return new WaitForSeconds (1.0f);

        BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr> ();

        Model.BuffAndStaters bas = new Model.BuffAndStaters ();
        bas.buffType = State.BUFF_TYPE.SPEED_UP;
        // Reads the level row at skill_lv - 1: value2 of 30 gives a 0.3 speed increase, and value1
        // sets the buff count.
        bas.speedPercentage = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2 * 0.01f;				
        bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1;
        bas.originSkill = aSkillInfo._skillInfo;

        attackerBuc.ShowBuffMessage (bas.buffType);
        attackerBuc.GetBuff (bas);
    }

    #region Private Func


    #endregion Private Func
}
