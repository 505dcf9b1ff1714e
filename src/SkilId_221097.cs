/*
 * Self-targeted attack buff skill. GetTarget returns the caster itself. ActiveEffectA spawns a
 * buff-type effect object on that target and waits until it is destroyed. ActiveEffectB grants the
 * caster an ATTACK_UP buff sized by the current skill level's row. Both coroutines do nothing
 * outside GAMEPLAY, without an attacker, or with an empty target list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SkilId_221097 : I_SkillInfo
{
    public SkilId_221097 ()
    {
    }
    public override List<GameObject> GetTarget (GameObject go)
    {
        // Returns null, not an empty list, when the object carries no BattleUnitCtr, so callers
        // must handle a null target list.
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

        // The effect is parented to the target with zero offset and unit scale so it follows that
        // unit. The attack info below carries no damage, only the BUFF type with zero heal.
        GameObject go = GameObject.Instantiate (PrefabManager.Ins.PF_Skill_A_221097) as GameObject;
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

        Skill_A_221097 sa = go.AddComponent<Skill_A_221097> ();
        sa.attackObjectInfo = attackInfo;

        // Unity reports a destroyed object as null, so this loop keeps the coroutine alive exactly
        // as long as the spawned effect exists.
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
        BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr> ();

        Model.BuffAndStaters bas = new Model.BuffAndStaters ();
        bas.buffType = State.BUFF_TYPE.ATTACK_UP;
        // Level rows are indexed from zero, so skill level 1 reads row 0. value2 is a percentage:
        // 25 becomes a 0.25 attack increase. value1 sets the buff count.
        bas.attackPercentage = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2 * 0.01f;				
        bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1;
        bas.originSkill = aSkillInfo._skillInfo;

        attackerBuc.ShowBuffMessage (bas.buffType);
        attackerBuc.GetBuff (bas);
    }

    #region Private Func


    #endregion Private Func
}
