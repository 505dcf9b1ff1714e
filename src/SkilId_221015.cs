/*
 * Defines a splash skill. One main enemy takes value1 percent of the caster's atk, and each living
 * ally of that enemy in a neighbouring slot takes value2 percent. GetTarget picks the main target
 * through the caster's line choice and random pick, then scans BattleDataManager's all_Unit_List
 * for units on the target's team whose unitPosition neighbours the target's. ActiveEffectA relies
 * on the main target being first in that list and builds one single-shot AttackObjectInfo per
 * entry. It gives the list to a Skill_A_221015 component on a spawned effect and waits until that
 * effect is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SkilId_221015 : I_SkillInfo {
    public SkilId_221015() { }
    //-------------------------------------------------------------------------------------------------------------
    //16.05.20_SkillUpdate
    //-------------------------------------------------------------------------------------------------------------
    //타겟 설정
    //-------------------------------------------------------------------------------------------------------------
    public override List<GameObject> GetTarget(GameObject go) {
        // Without a BattleUnitCtr on the caster the method logs and returns null.
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if (battleUnitCtr != null) {
            List<GameObject> result = new List<GameObject>();
            // The main target is added first, and ActiveEffectA treats index 0 as the main target,
            // so this order must hold.
            GameObject go_Target = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
            if (go_Target != null) {
                result.Add(go_Target);     
            } else {
                Debug.Log("battleUnitCtr == null");
                // A null pick also returns null, so no splash list is built.
                return null;
            }
            // The target's own BattleUnitCtr supplies the team and slot that the neighbour search
            // is based on.
            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
            // Slots are named L<first>_<second>, with first 1 or 2 and second 1 to 3; each case
            // adds the slots that differ by one step in exactly one of the two numbers, e.g. L1_2
            // pulls in L1_1, L1_3 and L2_2. A position outside these six cases adds nobody,
            // leaving just the main target.
            switch (buc.unitPosition)
            {
                case State.UNIT_POSITION.L1_1:
                    {
                        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                        {
                            GameObject go_BA = BattleDataManager.Ins.all_Unit_List[i];
                            BattleUnitCtr ba_buc = go_BA.GetComponent<BattleUnitCtr>();
                            // Only the main target's own team is searched, which keeps the splash
                            // on that side; the target itself never matches, because its own slot
                            // is not among its neighbours.
                            if (ba_buc.unitTeam == buc.unitTeam)
                            {
                                if (ba_buc.unitPosition == State.UNIT_POSITION.L1_2 ||
                                    ba_buc.unitPosition == State.UNIT_POSITION.L2_1)
                                {
                                    // Dead units that are still in all_Unit_List are skipped, so a
                                    // fallen neighbour takes no splash.
                                    if(ba_buc.unitLife != State.UNIT_LIFE.DEAD)
                                    {
                                        // Neighbours are appended in all_Unit_List order, not in
                                        // slot order.
                                        result.Add(go_BA);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case State.UNIT_POSITION.L1_2:
                    {
                        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                        {
                            GameObject go_BA = BattleDataManager.Ins.all_Unit_List[i];
                            BattleUnitCtr ba_buc = go_BA.GetComponent<BattleUnitCtr>();
                            if (ba_buc.unitTeam == buc.unitTeam)
                            {
                                if (ba_buc.unitPosition == State.UNIT_POSITION.L1_1 ||
                                    ba_buc.unitPosition == State.UNIT_POSITION.L2_2 ||
                                    ba_buc.unitPosition == State.UNIT_POSITION.L1_3)
                                {
                                    if (ba_buc.unitLife != State.UNIT_LIFE.DEAD)
                                    {
                                        result.Add(go_BA);
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Mirrors L1_1 at the other end: L1_3 links to L1_2 and L2_3.
                case State.UNIT_POSITION.L1_3:
                    {
                        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                        {
                            GameObject go_BA = BattleDataManager.Ins.all_Unit_List[i];
                            BattleUnitCtr ba_buc = go_BA.GetComponent<BattleUnitCtr>();
                            if (ba_buc.unitTeam == buc.unitTeam)
                            {
                                if (ba_buc.unitPosition == State.UNIT_POSITION.L1_2 ||
                                    ba_buc.unitPosition == State.UNIT_POSITION.L2_3)
                                {
                                    if (ba_buc.unitLife != State.UNIT_LIFE.DEAD)
                                    {
                                        result.Add(go_BA);
                                    }
                                }
                            }
                        }
                    }
                    break;
                //-------------------------------------------------------------------------------------------
                case State.UNIT_POSITION.L2_1:
                    {
                        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                        {
                            GameObject go_BA = BattleDataManager.Ins.all_Unit_List[i];
                            BattleUnitCtr ba_buc = go_BA.GetComponent<BattleUnitCtr>();
                            if (ba_buc.unitTeam == buc.unitTeam)
                            {
                                if (ba_buc.unitPosition == State.UNIT_POSITION.L1_1 ||
                                    ba_buc.unitPosition == State.UNIT_POSITION.L2_2)
                                {
                                    if (ba_buc.unitLife != State.UNIT_LIFE.DEAD)
                                    {
                                        result.Add(go_BA);
                                    }
                                }
                            }
                        }
                    }
                    break;
                // L2_2 is the middle slot of the second set and, like L1_2, has three neighbours.
                case State.UNIT_POSITION.L2_2:
                    {
                        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                        {
                            GameObject go_BA = BattleDataManager.Ins.all_Unit_List[i];
                            BattleUnitCtr ba_buc = go_BA.GetComponent<BattleUnitCtr>();
                            if (ba_buc.unitTeam == buc.unitTeam)
                            {
                                if (ba_buc.unitPosition == State.UNIT_POSITION.L1_2 ||
                                    ba_buc.unitPosition == State.UNIT_POSITION.L2_1 ||
                                    ba_buc.unitPosition == State.UNIT_POSITION.L2_3)
                                {
                                    if (ba_buc.unitLife != State.UNIT_LIFE.DEAD)
                                    {
                                        result.Add(go_BA);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case State.UNIT_POSITION.L2_3:
                    {
                        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
                        {
                            GameObject go_BA = BattleDataManager.Ins.all_Unit_List[i];
                            BattleUnitCtr ba_buc = go_BA.GetComponent<BattleUnitCtr>();
                            if (ba_buc.unitTeam == buc.unitTeam)
                            {
                                if (ba_buc.unitPosition == State.UNIT_POSITION.L2_2 ||
                                    ba_buc.unitPosition == State.UNIT_POSITION.L1_3)
                                {
                                    if (ba_buc.unitLife != State.UNIT_LIFE.DEAD)
                                    {
                                        result.Add(go_BA);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
            // The list always starts with the main target, followed by whatever living neighbours
            // were found.
            return result;
        } else {
            Debug.Log("battleUnitCtr = null");
            return null;
        }
    }
    //-------------------------------------------------------------------------------------------------------------
    //16.05.20_SkillUpdate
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
        List<Model.AttackObjectInfo> aoiList = new List<Model.AttackObjectInfo>();
        // mainTarget is the first element, which GetTarget placed there.
        GameObject mainTarget = go_Target_List[0];
        // The flag is true only on the first pass, so index 0 gets the value1 rate and every later
        // index gets the value2 rate.
        bool isMainTarget = true;
        // atk is read once and shared by every entry, while the buff, pierce and crit values are
        // read again for each entry.
        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;

        for(int i = 0; i < go_Target_List.Count; i++) {
            Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
            if (isMainTarget) {
                // Main hit: atk 1000 with value1 200 gives 2000, and bufAttackPercentage 0.1 makes
                // it 2200.
                attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
                attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
                attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
                attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
                // One shot per entry here, unlike the multi-shot single-target skills.
                attackInfo.shot_cnt = 1;
                attackInfo.tfAttackRandPos = Vector3.zero;
                attackInfo.go_Target = mainTarget;
                attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
                attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
                attackInfo.go_Attacker = go_Attacker;
                attackInfo.skillInfo = aSkillInfo;
                aoiList.Add(attackInfo);
                isMainTarget = false;
            } else {
                // Splash hit: the same atk with value2 50 gives 500, then 550 with the same 0.1
                // buff.
                attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f);
                attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
                attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
                attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
                attackInfo.shot_cnt = 1;
                attackInfo.tfAttackRandPos = Vector3.zero;
                attackInfo.go_Target = go_Target_List[i];
                attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
                attackInfo.go_Attacker = go_Attacker;
                attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
                attackInfo.skillInfo = aSkillInfo;
                aoiList.Add(attackInfo);
            }
        }

        //----------------------Skill Animation----------------------
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221015) as GameObject;
        // Parenting first, then zeroing local position and setting unit scale, puts the effect on
        // the attacker and makes it follow.
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Skill_A_221015 sa = go.AddComponent<Skill_A_221015>();
        // Main and splash hits go together in one list to the effect component.
        sa.attackObjectInfoList = aoiList;


        // Ends only after Unity reports the effect object as destroyed.
        while (go != null) {
            yield return null;
        }
    }
}
