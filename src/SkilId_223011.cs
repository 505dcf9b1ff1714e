/*
 * Implements a skill that hits both sides at once: allies are healed, and enemies are struck and
 * may receive a damage-over-time debuff. GetTarget returns every living unit regardless of team.
 * ActiveEffectA splits that list by comparing each unit's team with the attacker's, builds heal
 * records for allies and attack records for enemies, hands both lists to one particle on the
 * caster, and waits until it is destroyed. ActiveEffectB waits 0.75 seconds and then handles
 * enemies only: raid bosses show immunity, debuff-immune units play an immunity effect, and the
 * rest get a chance roll for the debuff. The current level row supplies value1 for the heal,
 * value2 for the debuff chance and value3 for the debuff count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// 선라이즈 스킬
/// </summary>
public class SkilId_223011 : I_SkillInfo {

    public override List<GameObject> GetTarget (GameObject go)
    {
        BattleUnitCtr centerBuc = go.GetComponent<BattleUnitCtr> ();
        if (centerBuc == null) {			  		
            Debug.LogError ("스킬 선라이즈 사용자 BattleUnitCtr이 없습니다.");
        }
    
        List<GameObject> targetList = new List<GameObject> ();
        
        for (int i=0;i<BattleDataManager.Ins.all_Unit_List.Count;i++) {
            GameObject go_Target = BattleDataManager.Ins.all_Unit_List [i];
            BattleUnitCtr bucTarget = go_Target.GetComponent<BattleUnitCtr> ();
            // Only life state filters here; the caster and both teams are included, and the effect
            // methods sort them by team.
            if (bucTarget.unitLife != State.UNIT_LIFE.DEAD) {
                targetList.Add (go_Target);
            }
        }
        return targetList;
    }       
    public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) 
        {
            yield break;
        }

        if (go_Attacker == null || go_Target_List.Count == 0)
        {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();

        //대상목록에서 치료 임무와 공격 임무 분배
        List<AttackObjectInfo> healList = new List<AttackObjectInfo> ();
        List<AttackObjectInfo> attackList = new List<AttackObjectInfo> ();
        
        for (int i = 0; i < go_Target_List.Count; i++) {
            GameObject unit = go_Target_List [i];
            AttackObjectInfo aoi = new AttackObjectInfo ();

            //팀이 같으면 아군, 다르면 적
            if (unit.GetComponent<BattleUnitCtr> ().unitTeam == attackerBuc.unitTeam) {
                //아군 대상
                //힐량
                float heal = (unit.GetComponent<BattleUnitCtr> ().
                                              _cardInfo.hp) * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);

                // The ally heal is card hp × value1 percent, truncated: hp 3000 at value1 10 gives
                // 300.
                aoi.heal = (int)heal;
                aoi.shot_cnt = 1;
                aoi.tfAttackRandPos = Vector3.zero;
                aoi.go_Target = unit;
                aoi.go_Attacker = go_Attacker;
                aoi.attackType = State.ATTACK_TYPE.HEAL_SKILL;
                aoi.skillInfo = aSkillInfo;
                
                healList.Add (aoi);
            } else {
                //적 대상
                aoi.atk = 1;
                // Enemy records take a fixed atk of 1 and nine shots, with crit and attribute
                // copied from the caster's card through aSkillInfo._battleUnitCtr; their type is
                // BUFF, not a heal type.
                aoi.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
                aoi.shot_cnt = 9;
                aoi.attackType = State.ATTACK_TYPE.BUFF;
                aoi.tfAttackRandPos = Vector3.zero;
                aoi.go_Target = unit;
                aoi.go_Attacker = go_Attacker;
                // The card's numeric attribute is cast straight to ATTRIBUTE_TYPE, so its stored
                // values must line up with that enum's.
                aoi.attributeType = (State.ATTRIBUTE_TYPE) aSkillInfo._battleUnitCtr._cardInfo.attribute;
                
                attackList.Add (aoi);
            }
        }

        
        GameObject goParticle = Instantiate (PrefabManager.Ins.PF_Skill_A_223011) as GameObject;
        goParticle.transform.parent = go_Attacker.transform;
        goParticle.transform.localPosition = Vector3.zero;
        goParticle.transform.localScale = Vector3.one;
        Skill_A_223011 sa = goParticle.AddComponent<Skill_A_223011>();
        // Either list may be empty, for instance when no living enemy exists, and the particle
        // still receives it.
        sa.attackObjectInfoList = attackList;     // 옵젝 구조체 주입
        sa.healObjectInfoList = healList;       // 옵젝 구조체 주입

        while(goParticle != null)
        {
            yield return null;
        }
        yield break;
    }
    public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) 
        {
            yield break;
        }

        if (go_Attacker == null || go_Target_List.Count == 0)
        {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        yield return new WaitForSeconds (0.75f);               // 타격이 이루어지기 전에 0.75초 대기한다
        
        BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();

        for (int i = 0; i < go_Target_List.Count; i++)
        {
            GameObject go_Target = go_Target_List[i];
            
            //팀이 같으면 아군, 다르면 적
            if (go_Target.GetComponent<BattleUnitCtr> ().unitTeam != attackerBuc.unitTeam) {
                BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

                // The checks run in order: a raid boss never reaches the immunity query or the
                // roll, and an immune unit is never rolled against.
                if (buc.unitType == State.UNIT_TYPE.RAID_BOSS)
                {
                    buc.ShowBuffMessage(State.BUFF_TYPE.IMMUNITY);
                }
                else if(buc.NotifyDebuffImunity() == true)
                {
                    // The immunity effect runs as its own coroutine on this component, so this
                    // loop does not wait for it.
                    StartCoroutine(ShowDebuffImunityEffect(go_Target));
                }
                else
                {
                    // Random.Range with int bounds returns 0..99, and the debuff is skipped when
                    // the roll exceeds value2. So value2 30 passes on rolls 0..30, 31 of the 100
                    // values. A value2 of 99 or more always applies, and a negative one never
                    // does.
                    int ratio = UnityEngine.Random.Range (0, 100);
                    if (ratio > aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2) {
                        continue;
                    }
                    
                    BuffAndStaters bas = new BuffAndStaters ();
                    bas.buffType = State.BUFF_TYPE.DOT_DAMAGE;
                    // value3 sets buffCount, and each tick is 1% of the target's card hp,
                    // truncated: hp 4250 gives 42.
                    bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value3;
                    bas.damageOverTime = (int)((buc._cardInfo.hp) * 0.01f);
                    bas.originSkill = aSkillInfo._skillInfo;
                    // The message is shown before GetBuff receives the debuff.
                    buc.ShowBuffMessage(bas.buffType);
                    buc.GetBuff(bas);
                }
            
                
            }
        }
    }

    //면역 이펙트
    IEnumerator ShowDebuffImunityEffect(GameObject go_Target)
    {
        // The controller is fetched before spawning so the closing message goes to the same unit.
        BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

        GameObject go = Instantiate (PrefabManager.Ins.PF_222012_BuffShow) as GameObject;       // 디버프 시각화
        // The wait is keyed on the child named Sub, not the root: the coroutine resumes once Sub
        // is destroyed, even if the root object is still there.
        GameObject goExplosion = go.transform.FindChild ("Sub").gameObject;

        go.transform.parent = go_Target.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        while(goExplosion != null)
        {
            yield return null;
        }

        // The IRON_CURTAIN message appears only after that child is gone.
        buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
    }
}
