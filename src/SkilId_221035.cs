/*
 * Implements a single-target skill. GetTarget returns one random enemy picked through RandomAttack
 * from LineChoice. ActiveEffectA builds that enemy's AttackObjectInfo, hands it together with an
 * hpDownRatio to a Skill_A_221035 component on a spawned prefab, and waits until that object is
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221035 : I_SkillInfo
{
    //스킬 A 발동시 적진의 대상을 고르는데 사용된다.
    public override List<GameObject> GetTarget(GameObject go)
    {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();

        if (battleUnitCtr == null)
        {
            Debug.Log("battleUnitCtr == null");
            return null;
        }

        List<GameObject> go_TargetList = new List<GameObject>();
        // The list holds only the one enemy that RandomAttack picks; if it picks none, null is
        // returned instead.
        GameObject go_Target = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());

        if (go_Target == null)
        {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
        else
        {
            go_TargetList.Add(go_Target);
        }

        return go_TargetList;
    }


    // 스킬의 능력이 발동한다.
    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        GameObject go_Target = go_Target_List[0];

        AttackObjectInfo attackInfo = new AttackObjectInfo();

        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;

        // Here damage comes from value2, not value1. For example, atk 1000 with value2 120 gives
        // 1200 before the attack buff is added.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f);
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;

        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 1;

        attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero;
        attackInfo.go_Target = go_Target;
        attackInfo.go_Attacker = go_Attacker;

        attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;

        attackInfo.skillInfo = aSkillInfo;

        var go = GameObject.Instantiate(PrefabManager.Ins.PF_Skill_A_221035) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        var sa = go.AddComponent<Skill_A_221035>();
        sa.attackObjectInfo = attackInfo;
        // value1 is passed on separately as a fraction, so 30 becomes 0.3; this method only stores
        // it on the component.
        sa.hpDownRatio = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f;

        // Holds the coroutine until the spawned effect object has been destroyed.
        while (go != null)
            yield return null;
    }

}
