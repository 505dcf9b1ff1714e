/*
 * Defines a skill that lowers attack on living enemies whose card attribute is 130302. GetTarget
 * lists every living unit on another team, or returns null when the caster has no BattleUnitCtr.
 * ActiveEffectA attaches a Skill_A_223029 effect to the attacker with one buff record per target
 * and waits until it is destroyed. ActiveEffectB pauses half a second, shows FAIL on the attacker
 * if nothing matches, and otherwise gives each match either an immunity effect or an ATTACK_DOWN
 * buff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

public class SkilId_223029 : I_SkillInfo {

    public SkilId_223029() {
    }

    public override List<GameObject> GetTarget(GameObject go) {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        // When the caster has no BattleUnitCtr, the result is null, not an empty list.
        if (battleUnitCtr == null) {
            print("battleUnitCtr == null");
            return null;
        }

        // Units from other teams that are not DEAD are kept, and the caster's side is never
        // included.
        List<GameObject> goTargets = new List<GameObject>();
        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++) {
            GameObject target = BattleDataManager.Ins.all_Unit_List[i];
            BattleUnitCtr tempBUC = target.GetComponent<BattleUnitCtr>();
            //~Enemy
            if (tempBUC.unitTeam != battleUnitCtr.unitTeam && tempBUC.unitLife != State.UNIT_LIFE.DEAD) {
                goTargets.Add(target);
            }

        }
        return goTargets;
    }

    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
            yield break;
        }

        // This requires an attacker and at least one target; each record below is a neutral,
        // single-shot, zero-heal BUFF entry.
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        List<AttackObjectInfo> aoiList = new List<AttackObjectInfo>();
        for (int i = 0; i < go_Target_List.Count; i++) {
            GameObject go_Target = go_Target_List[i];
            AttackObjectInfo aoi = new AttackObjectInfo();
            aoi.go_Target = go_Target;
            aoi.go_Attacker = go_Attacker;
            aoi.attackType = State.ATTACK_TYPE.BUFF;
            aoi.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
            aoi.heal = 0;
            aoi.shot_cnt = 1;
            aoi.tfAttackRandPos = Vector3.zero;
            aoi.skillInfo = aSkillInfo;
            aoiList.Add(aoi);

        }

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223029) as GameObject;
        // Local position and scale are reset after parenting because transform.parent keeps the
        // world transform.
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Skill_A_223029 skill_A_223029 = go.AddComponent<Skill_A_223029>();
        skill_A_223029.attackObjectInfoList = aoiList;

        // The loop checks once per frame and finishes only when the effect object is destroyed,
        // which Unity reports as null.
        while (go != null) {
            yield return null;
        }
    }

    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
            yield break;
        }

        // An empty list is allowed here and leads to totalTarget being 0 and the FAIL message on
        // the attacker.
        if (go_Attacker == null) {
            yield break;
        }

        // skill_lv starts at 1, so it indexes skillLevelInfo at skill_lv - 1.
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        #region Skill Cancle
        yield return new WaitForSeconds(0.5f);
        // This count only decides whether to fail. For example, one match among three enemies lets
        // the loop proceed, acting on that single unit.
        int totalTarget = go_Target_List.Count( target => target.GetComponent<BattleUnitCtr>()._cardInfo.attribute == 130302 );

        if(totalTarget == 0){
            // 없는 상태
            go_Attacker.GetComponent<BattleUnitCtr>().ShowBuffMessage(State.BUFF_TYPE.FAIL);
            yield break;
        }

         // 스킬 타게팅 시작
        for (int i = 0; i < go_Target_List.Count; i++) {
            GameObject go_Target = go_Target_List[i];        
            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

            if( buc._cardInfo.attribute != 130302 )
                continue;

            // When NotifyDebuffImunity returns true, the cancel effect is started without being
            // awaited; otherwise the debuff is applied and the loop continues.
            if( buc.NotifyDebuffImunity() )
                StartCoroutine(ShowBuffCancelEffect(go_Target));
            else
            {
                //공격력 다운
                BuffAndStaters bas = new BuffAndStaters();

                bas.buffType = State.BUFF_TYPE.ATTACK_DOWN;
                // Negation comes before the cast: a value2 of 10 gives an attackPercentage of
                // -0.1. The count is read from value1.
                bas.attackPercentage = (float)-aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f;
                bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
                bas.originSkill = aSkillInfo._skillInfo;

                buc.ShowBuffMessage( bas.buffType );
                buc.GetBuff(bas);
            }
        
        }
        #endregion
    }

    /// <summary>
    /// Shows an effect on an immune target and shows the IRON_CURTAIN message there after the
    /// effect's Sub child is destroyed.
    /// </summary>
    private IEnumerator ShowBuffCancelEffect(GameObject go_Target)
    {
        BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();

        GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
        // The Sub child is fetched before reparenting; the loop below watches it, not the parent
        // object.
        GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
        go.transform.parent = go_Target.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        // This loop checks once per frame, and the message appears only after Sub is destroyed;
        // ActiveEffectB does not wait for it.
        while(goExplosion != null)
            yield return null;
        
        // 글자연출
        targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);

    }
}
