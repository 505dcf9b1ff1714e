/*
 * Defines skill 221078, a splash attack with a lingering debuff. GetTarget uses the unit from
 * RandomAttack(LineChoice()) as its first entry and appends living teammates of that unit in the
 * adjacent grid slots. ActiveEffectA converts the list into AttackObjectInfo records, weighting
 * the first entry by value1 and the rest by value2 of the level row. It then waits while a
 * Skill_A_221078 effect on the attacker resolves them. ActiveEffectB gives every listed unit a
 * damage-over-time debuff, except raid bosses and debuff-immune units.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;


/// <summary>
/// Skill:221078
///      - 적중대상과 그 주변의 같은 팀 유닛들을 공격
///      - 대상들에게 지속 피해를 부여
/// </summary>
public class SkilId_221078 : I_SkillInfo {

    /// <summary>
    /// The class keeps no fields; all inputs arrive through GetTarget's object and the effect
    /// methods' parameters.
    /// </summary>
    public SkilId_221078() {

    }

    /// <summary>
    /// 행동을 시할때 타겟과 그 주변(사방)의 유닛들을 가져온다
    /// </summary>
    public override List<GameObject> GetTarget(GameObject go) {

        // Both failure paths below return null rather than an empty list, so a caller has to check
        // for null before using the result.
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();

        if (battleUnitCtr == null) {
            Debug.Log("battleUnitCtr = null");
            return null;
        }


        List<GameObject> target_List = new List<GameObject>();
        // Whatever RandomAttack returns for the chosen line becomes the first list element, which
        // the damage step treats as the main target.
        GameObject goUnitTarget = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());

        if (goUnitTarget == null) {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
            

        target_List.Add(goUnitTarget);


        BattleUnitCtr battleUnitCtr_Target = goUnitTarget.GetComponent<BattleUnitCtr>();

        // Slots are named by line (L1 or L2) and index (1 to 3), and each case lists the
        // orthogonally adjacent slots. For example, L2_2 collects L1_2, L2_1 and L2_3, and an end
        // slot such as L2_3 collects only L2_2 and L1_3.
        switch (battleUnitCtr_Target.unitPosition) {
            case State.UNIT_POSITION.L1_1:
                // The loop covers all units in the battle; only the team check narrows it to units
                // on the main target's side.
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; ++i) {
                    GameObject target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_battleUnitCtr = target.GetComponent<BattleUnitCtr>();

                    if (target_battleUnitCtr.unitTeam == battleUnitCtr_Target.unitTeam) {
                        if (target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L1_2 ||
                            target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L2_1) {
                            // Units marked DEAD are left out; the main target is never listed
                            // twice because its own slot is not among those checked.
                            if (target_battleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
                                target_List.Add(target);
                        }                            
                    }
                }
                break;

            case State.UNIT_POSITION.L1_2:
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; ++i) {
                    GameObject target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_battleUnitCtr = target.GetComponent<BattleUnitCtr>();

                    if (target_battleUnitCtr.unitTeam == battleUnitCtr_Target.unitTeam) {
                        if (target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L1_1 ||
                            target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L2_2 ||
                            target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L1_3) {
                            if (target_battleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
                                target_List.Add(target);
                        }                            
                    }
                }
                break;

            case State.UNIT_POSITION.L1_3:
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; ++i) {
                    GameObject target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_battleUnitCtr = target.GetComponent<BattleUnitCtr>();

                    if (target_battleUnitCtr.unitTeam == battleUnitCtr_Target.unitTeam) {
                        if (target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L1_2 ||
                            target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L2_3) {
                            if (target_battleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
                                target_List.Add(target);
                        }                            
                    }
                }
                break;

            case State.UNIT_POSITION.L2_1:
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; ++i) {
                    GameObject target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_battleUnitCtr = target.GetComponent<BattleUnitCtr>();

                    if (target_battleUnitCtr.unitTeam == battleUnitCtr_Target.unitTeam) {
                        if (target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L1_1 ||
                            target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L2_2) {
                            if (target_battleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
                                target_List.Add(target);
                        }                            
                    }
                }
                break;

            case State.UNIT_POSITION.L2_2:
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; ++i) {
                    GameObject target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_battleUnitCtr = target.GetComponent<BattleUnitCtr>();

                    if (target_battleUnitCtr.unitTeam == battleUnitCtr_Target.unitTeam) {
                        if (target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L1_2 ||
                            target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L2_1 ||
                            target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L2_3) {
                            if (target_battleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
                                target_List.Add(target);
                        }                            
                    }
                }
                break;

            case State.UNIT_POSITION.L2_3:
                for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; ++i) {
                    GameObject target = BattleDataManager.Ins.all_Unit_List[i];
                    BattleUnitCtr target_battleUnitCtr = target.GetComponent<BattleUnitCtr>();

                    if (target_battleUnitCtr.unitTeam == battleUnitCtr_Target.unitTeam) {
                        if (target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L2_2 ||
                            target_battleUnitCtr.unitPosition == State.UNIT_POSITION.L1_3) {
                            if (target_battleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
                                target_List.Add(target);
                        }
                           
                    }
                }
                break;
            // For an unlisted position the result contains only the main target.
            default:

            break;
        }


        return target_List;
    }



    /// <summary>
    /// Prepares an AttackObjectInfo for every listed unit, hands them all to a Skill_A_221078
    /// component, then waits until that effect has finished.
    /// </summary>
    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {

        //게임플레이가 아니면 리턴함
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;


        // Leaves before go_Target_List[0] is read, which would throw on an empty list.
        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;


        // The level is 1-based, so the row used is skillLevelInfo[skill_lv - 1]; level 1 reads
        // index 0, and level 0 would be out of range.
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        List<AttackObjectInfo> aoiList = new List<AttackObjectInfo>();

        GameObject mainTarget = go_Target_List[0];
        bool isMainTarget = true;

        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk; //공격자 공격력
        // The flag lets only index 0 use the main-target ratio; after that pass it is false and
        // the remaining units take the else branch.
        for(int i = 0; i < go_Target_List.Count; i++) {
            AttackObjectInfo attackInfo = new AttackObjectInfo();

            if(isMainTarget) {
                // Percent scaling with the buff applied on top: atk 800 and value1 200 give about
                // 1600, and a bufAttackPercentage of 0.5 adds about 800 for roughly 2400.
                attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1 * 0.01f);
                attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;

                attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
                attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri; //치확
                attackInfo.shot_cnt = 10;

                attackInfo.tfAttackRandPos = Vector3.zero;
                attackInfo.go_Target = mainTarget;
                attackInfo.go_Attacker = go_Attacker;
                attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
                attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
                attackInfo.skillInfo = aSkillInfo;
                
                isMainTarget = false;

                aoiList.Add(attackInfo);
            }

            else {
                // Neighbours scale by value2 instead: atk 800 and value2 50 give a base of about
                // 400 before the buff bonus, while crit, pierce and shot count stay as for the
                // main hit.
                attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f);
                attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;

                attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
                attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri; //치확
                attackInfo.shot_cnt = 10;

                attackInfo.tfAttackRandPos = Vector3.zero;
                attackInfo.go_Target = go_Target_List[i];
                attackInfo.go_Attacker = go_Attacker;
                attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
                attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
                attackInfo.skillInfo = aSkillInfo;

                aoiList.Add(attackInfo);
            }
        }
        
        // Attached to the attacker at local zero with scale one, so the effect appears on and
        // follows the attacking unit.
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221078) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        go.AddComponent<Skill_A_221078>().attackObjectInfoList = aoiList;

        // A destroyed Unity object compares equal to null, so this loop ends only once the effect
        // object is gone, holding any caller that yields on this coroutine.
        while(go != null) {
            yield return null;
        }
    }
    




    /// <summary>
    /// Adds a damage-over-time debuff to each listed unit, deals no direct damage, and completes
    /// without waiting a frame.
    /// </summary>
    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        //게임플레이가 아니면 리턴함
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;


        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;


        int skillLevel = aSkillInfo._skillInfo.skill_lv;



        for(int i = 0; i < go_Target_List.Count; ++i) {
            GameObject go_Target = go_Target_List[i];
            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

            // The raid boss check comes before the immunity check, so a raid boss shows IMMUNITY
            // and NotifyDebuffImunity is not called for it.
            if(buc.unitType == State.UNIT_TYPE.RAID_BOSS) {
                buc.ShowBuffMessage(State.BUFF_TYPE.IMMUNITY);
                continue;
            }

            // The shield animation runs as its own coroutine and is not awaited, so the remaining
            // targets are processed in the same frame.
            if (buc.NotifyDebuffImunity()) {
                StartCoroutine(ShowDebuffImunityEffect(go_Target));
                continue;
            }

            BuffAndStaters bas = new BuffAndStaters();
            bas.buffType = State.BUFF_TYPE.DOT_DAMAGE;
            // The debuff's count is value3 of the current level row.
            bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;
            // One percent of the target's own hp, cast down to an int: hp 2550 gives 25, hp 250
            // gives 2, and any hp under 100 gives 0.
            bas.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
            bas.originSkill = aSkillInfo._skillInfo;

            //디버프 메세지 띄워줌
            buc.ShowBuffMessage(bas.buffType); 
            buc.GetBuff(bas);
        }

        yield break;

    }


    /// <summary>
    /// Shows the buff-show prefab on the target, waits for its Sub child to be destroyed, then
    /// displays IRON_CURTAIN; the prefab needs a child named Sub for FindChild to resolve.
    /// </summary>
    private IEnumerator ShowDebuffImunityEffect(GameObject go_Target) {
        BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

        GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
        GameObject goExplosion = go.transform.FindChild("Sub").gameObject;

        go.transform.parent = go_Target.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;


        // Checks once per frame; the IRON_CURTAIN message waits until the Sub child has been
        // destroyed.
        while (goExplosion != null) {
            yield return null;
        }

        buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);

        yield break;
    }


}
