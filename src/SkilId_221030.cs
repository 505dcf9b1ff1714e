/*
 * Builds skill A for one unit. GetTarget picks one random enemy through RandomAttack over
 * LineChoice, keeps it first, and adds the living units on that enemy's team that sit right next
 * to it on the two-row, three-column position grid. ActiveEffectA turns that list into one
 * AttackObjectInfo per unit: the first unit takes the value1 share of the caster's attack and
 * every other unit the value2 share. It hands the list to a Skill_A_221030 component on a newly
 * spawned prefab, and the coroutine ends only once that object has been destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using State;

public class SkilId_221030 : I_SkillInfo
{
    //스킬 A 발동시 적진의 대상을 고르는데 사용된다.
    public override List<GameObject> GetTarget(GameObject go)
    {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();

        // If the unit has no BattleUnitCtr, or below if RandomAttack finds nothing, the caller
        // gets null rather than an empty list.
        if (battleUnitCtr == null)
        {
            Debug.Log("battleUnitCtr = null");
            return null;
        }

        List<GameObject> go_TargetList = new List<GameObject>();
        GameObject go_Target = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());

        if (go_Target == null)
        {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
        else
        {
            // The picked enemy goes in at index 0, and ActiveEffectA relies on that to tell the
            // main target from the splash targets.
            go_TargetList.Add(go_Target);
            BattleUnitCtr bc = go_Target.GetComponent<BattleUnitCtr>();

            // Each case adds the picked enemy's orthogonal neighbours: same team, not DEAD, and
            // one step along its row or straight across to the other row. For example, a target at
            // L1_2 brings in L1_1, L1_3 and L2_2. A position not listed here leaves only the main
            // target in the list.
            switch (bc.unitPosition)
            {
                case UNIT_POSITION.L1_1:


                    // The whole unit list is scanned on every cast. The picked enemy never matches
                    // itself, because its own position is never among the positions tested in its
                    // case.
                    for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                    {
                        GameObject go_Ally = BattleDataManager.Ins.all_Unit_List[i];
                        BattleUnitCtr bc_Ally = go_Ally.GetComponent<BattleUnitCtr>();

                        if (bc_Ally.unitTeam == bc.unitTeam)
                            if (bc_Ally.unitPosition == UNIT_POSITION.L1_2 || bc_Ally.unitPosition == UNIT_POSITION.L2_1)
                                if (bc_Ally.unitLife != UNIT_LIFE.DEAD)
                                    go_TargetList.Add(go_Ally);
                    }

                    break;
                case UNIT_POSITION.L1_2:

                    for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                    {
                        GameObject go_Ally = BattleDataManager.Ins.all_Unit_List[i];
                        BattleUnitCtr bc_Ally = go_Ally.GetComponent<BattleUnitCtr>();

                        if (bc_Ally.unitTeam == bc.unitTeam)
                            if (bc_Ally.unitPosition == UNIT_POSITION.L1_1 || bc_Ally.unitPosition == UNIT_POSITION.L2_2 || bc_Ally.unitPosition == UNIT_POSITION.L1_3)
                                if (bc_Ally.unitLife != UNIT_LIFE.DEAD)
                                    go_TargetList.Add(go_Ally);
                    }

                    break;
                case UNIT_POSITION.L1_3:

                    for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                    {
                        GameObject go_Ally = BattleDataManager.Ins.all_Unit_List[i];
                        BattleUnitCtr bc_Ally = go_Ally.GetComponent<BattleUnitCtr>();

                        if (bc_Ally.unitTeam == bc.unitTeam)
                            if (bc_Ally.unitPosition == UNIT_POSITION.L1_2 || bc_Ally.unitPosition == UNIT_POSITION.L2_3)
                                if (bc_Ally.unitLife != UNIT_LIFE.DEAD)
                                    go_TargetList.Add(go_Ally);
                    }

                    break;
                case UNIT_POSITION.L2_1:

                    for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                    {
                        GameObject go_Ally = BattleDataManager.Ins.all_Unit_List[i];
                        BattleUnitCtr bc_Ally = go_Ally.GetComponent<BattleUnitCtr>();

                        if (bc_Ally.unitTeam == bc.unitTeam)
                            if (bc_Ally.unitPosition == UNIT_POSITION.L1_1 || bc_Ally.unitPosition == UNIT_POSITION.L2_2)
                                if (bc_Ally.unitLife != UNIT_LIFE.DEAD)
                                    go_TargetList.Add(go_Ally);
                    }

                    break;
                case UNIT_POSITION.L2_2:

                    for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                    {
                        GameObject go_Ally = BattleDataManager.Ins.all_Unit_List[i];
                        BattleUnitCtr bc_Ally = go_Ally.GetComponent<BattleUnitCtr>();

                        if (bc_Ally.unitTeam == bc.unitTeam)
                            if (bc_Ally.unitPosition == UNIT_POSITION.L1_2 || bc_Ally.unitPosition == UNIT_POSITION.L2_1 || bc_Ally.unitPosition == UNIT_POSITION.L2_3)
                                if (bc_Ally.unitLife != UNIT_LIFE.DEAD)
                                    go_TargetList.Add(go_Ally);
                    }

                    break;
                case UNIT_POSITION.L2_3:

                    for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                    {
                        GameObject go_Ally = BattleDataManager.Ins.all_Unit_List[i];
                        BattleUnitCtr bc_Ally = go_Ally.GetComponent<BattleUnitCtr>();

                        if (bc_Ally.unitTeam == bc.unitTeam)
                            if (bc_Ally.unitPosition == UNIT_POSITION.L2_2 || bc_Ally.unitPosition == UNIT_POSITION.L1_3)
                                if (bc_Ally.unitLife != UNIT_LIFE.DEAD)
                                    go_TargetList.Add(go_Ally);
                    }

                    break;
            }
        }



        return go_TargetList;
    }

    // 스킬의 능력이 발동한다.
    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        // Outside GAMEPLAY, or with no attacker or no targets, the coroutine ends at once without
        // spawning anything.
        if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;



        // skill_lv is read one-based, so level 1 uses skillLevelInfo[0].
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        List<AttackObjectInfo> aoiList = new List<AttackObjectInfo>();

        GameObject mainTarget = go_Target_List[0];
        // Only the first loop pass takes the main-target branch, because the flag is cleared at
        // its end. mainTarget is the same object as go_Target_List[0].
        bool isMainTarget = true;

        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;

        for (int i = 0; i < go_Target_List.Count; i++)
        {
            AttackObjectInfo attackInfo = new AttackObjectInfo();

            if (isMainTarget)
            {
                // value1 is a percentage of the card's attack, and the attack buff then adds its
                // fraction on top. With atk 1000, value1 150 and bufAttackPercentage 0.2: 1000 ×
                // 1.5 = 1500, plus 1500 × 0.2 = 1800.
                attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
                attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
                attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
                attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
                attackInfo.shot_cnt = 1;
                attackInfo.attackType = ATTACK_TYPE.ATTACK_SKILL;

                attackInfo.tfAttackRandPos = Vector3.zero;
                attackInfo.go_Target = mainTarget;
                attackInfo.go_Attacker = go_Attacker;

                attackInfo.attributeType = (ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
                attackInfo.skillInfo = aSkillInfo;

                aoiList.Add(attackInfo);
                isMainTarget = false;
            }
            else
            {

                // Splash targets use value2 in the same formula. With value2 50 and the same
                // numbers, the result is 500, then 600 after the buff.
                attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f);
                attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
                attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
                attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
                attackInfo.shot_cnt = 1;
                attackInfo.attackType = ATTACK_TYPE.ATTACK_SKILL;


                attackInfo.tfAttackRandPos = Vector3.zero;
                attackInfo.go_Target = go_Target_List[i];
                attackInfo.go_Attacker = go_Attacker;

                attackInfo.skillInfo = aSkillInfo;

                attackInfo.attributeType = (ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
                aoiList.Add(attackInfo);

            }


        }

        // The effect prefab is parented to the attacker at its local origin, so it moves with the
        // attacker.
        var go = GameObject.Instantiate(PrefabManager.Ins.PF_Skill_A_221030) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        // All hit data is prepared above and handed to Skill_A_221030 in one list; this method
        // applies no damage itself.
        var sa = go.AddComponent<Skill_A_221030>();
        sa.attackObjectInfoList = aoiList;

        // Unity's overloaded null check turns true once the object is destroyed, so this loop
        // waits one frame at a time until the spawned effect is gone.
        while (go != null)
            yield return null;



    }

}
