/*
 * Implements skill 221079, a single-target skill. GetTarget returns only the unit from
 * RandomAttack(LineChoice()). ActiveEffectA spawns a Skill_A_221079 effect on that target with a
 * neutral BUFF-type AttackObjectInfo and waits for the effect to be destroyed. ActiveEffectB
 * places a reload-disturb debuff and a damage-over-time debuff on the target. Raid bosses and
 * debuff-immune units get no debuffs; immune units get a shield animation instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;


/// <summary>
/// Skill:221079
///      - 적중대상을 순간이동 저격합니다.
///      - 대상에게 출혈(지속) 피해와 재장전 방해를 부여합니다.
/// </summary>
public class SkilId_221079 : I_SkillInfo {

    public SkilId_221079() {

    }

    /// <summary>
    /// 행동을 시할때 타겟을 1개 가져온다
    /// </summary>
    public override List<GameObject> GetTarget(GameObject go) {

        // Returns null when the acting object has no BattleUnitCtr or no target is found;
        // otherwise the list holds exactly one unit.
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();

        if (battleUnitCtr == null) {
            Debug.Log("battleUnitCtr == null");
            return null;
        }


        List<GameObject> target_List = new List<GameObject>();
        GameObject goUnitTarget = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());

        if (goUnitTarget == null) {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
            

        target_List.Add(goUnitTarget);

       
        return target_List;
    }



    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        //게임플레이가 아니면 리턴함
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;


        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;

        //타겟의 위치로 순간이동
        GameObject go_Target = go_Target_List[0];

        // No damage values are set: heal is 0, shot_cnt is 1 and the type is BUFF, with the
        // attacker and target recorded for Skill_A_221079 to use.
        AttackObjectInfo attackInfo = new AttackObjectInfo();
        attackInfo.heal = 0;
        attackInfo.shot_cnt = 1;
        attackInfo.attackType = State.ATTACK_TYPE.BUFF;
        attackInfo.tfAttackRandPos = Vector3.zero;
        attackInfo.go_Target = go_Target_List[0];
        attackInfo.go_Attacker = go_Attacker;
        attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
        attackInfo.skillInfo = aSkillInfo;

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221079) as GameObject;
        // Parented to the target, so the effect plays at and follows the target's position.
        go.transform.parent = go_Target.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        Skill_A_221079 sa = go.AddComponent<Skill_A_221079>();
        sa.attackObjectInfo = attackInfo;


        // Returns only after the effect object has been destroyed.
        while(go != null) {
            yield return null;
        }
    }




    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        //게임플레이가 아니면 리턴함
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;


        if (go_Attacker == null)
            yield break;


        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        // Reads element 0 without a count check, so the list must hold at least one target.
        GameObject go_Target = go_Target_List[0];

        BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

        if(buc.unitType == State.UNIT_TYPE.RAID_BOSS) {
            buc.ShowBuffMessage(State.BUFF_TYPE.IMMUNITY);
            yield break;
        }

        if (buc.NotifyDebuffImunity()) {
            StartCoroutine(BuffCancel(go_Target));
            yield break;
        }

        BuffAndStaters bas = new BuffAndStaters();
        bas.buffType = State.BUFF_TYPE.RELOAD_DISTURB;
        // Both debuffs take their count from value1 of the level row; the DOT ticks for 1% of the
        // target's hp, truncated, e.g. hp 3030 gives 30.
        bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
        bas.originSkill = aSkillInfo._skillInfo;


        BuffAndStaters bas2 = new BuffAndStaters();
        bas2.buffType = State.BUFF_TYPE.DOT_DAMAGE;
        bas2.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
        bas2.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
        bas2.originSkill = aSkillInfo._skillInfo;

        // Both messages are shown first, then the DOT is applied before the reload-disturb debuff.
        buc.ShowBuffMessage(bas.buffType);
        buc.ShowBuffMessage(bas2.buffType);

        buc.GetBuff(bas2);
        buc.GetBuff(bas);
    }

    /// <summary>
    /// Shield animation for immune targets: waits for the prefab's Sub child to be destroyed, then
    /// shows IRON_CURTAIN.
    /// </summary>
    private IEnumerator BuffCancel(GameObject goTarget) {
        BattleUnitCtr buc = goTarget.GetComponent<BattleUnitCtr>();

        GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
        GameObject goExplosion = go.transform.FindChild("Sub").gameObject;

        go.transform.parent = goTarget.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;


        while (goExplosion != null) {
            yield return null;
        }

        buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);

        yield break;
    }
       
}
