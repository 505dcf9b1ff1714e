/*
 * Defines a skill that lowers attack on living enemies whose card attribute is 130301. GetTarget
 * collects every living unit of another team, or returns null when the caster has no
 * BattleUnitCtr. ActiveEffectA spawns a Skill_A_223026 effect under the attacker with one buff
 * record per target and waits for it to be destroyed. ActiveEffectB waits half a second, then
 * either shows FAIL on the attacker when no target matches, or handles each matching target with
 * an immunity effect or an ATTACK_DOWN buff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

public class SkilId_223026 : I_SkillInfo {

    public SkilId_223026() {
    }

    public override List<GameObject> GetTarget(GameObject go) {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        // Returns null, not an empty list, when the caster lacks a BattleUnitCtr.
        if (battleUnitCtr == null) {
            print("battleUnitCtr == null");
            return null;
        }

        // Only units on a different team that are not DEAD are kept, so the caster's own side is
        // never targeted.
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

        // ActiveEffectA needs an attacker and at least one target; each record built below is a
        // neutral, single-shot, zero-heal BUFF entry.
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

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223026) as GameObject;
        // Parenting keeps the world transform, so local position and scale are reset afterwards to
        // centre the effect on the attacker.
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Skill_A_223026 skill_A_223026 = go.AddComponent<Skill_A_223026>();
        skill_A_223026.attackObjectInfoList = aoiList;

        // Unity reports a destroyed object as null, so this loop ends only once the effect object
        // has been destroyed.
        while (go != null) {
            yield return null;
        }
    }

    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
            yield break;
        }
        // There is no empty-list check here: an empty list gives a totalTarget of 0, which leads
        // to the FAIL message on the attacker.
        if (go_Attacker == null) {
            yield break;
        }

        // The level is 1-based; level 2 reads skillLevelInfo[1].
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        #region Skill Cancle
        yield return new WaitForSeconds(0.5f);
        // The count only decides between failing and proceeding. For example, two matching enemies
        // out of five give a totalTarget of 2, and the loop then acts on just those two.
        int totalTarget = go_Target_List.Count( target => target.GetComponent<BattleUnitCtr>()._cardInfo.attribute == 130301 );

        if(totalTarget == 0){
            // 없는 상태
            go_Attacker.GetComponent<BattleUnitCtr>().ShowBuffMessage(State.BUFF_TYPE.FAIL);
            yield break;
        }

         // 스킬 타게팅 시작
        for (int i = 0; i < go_Target_List.Count; i++) {
            GameObject go_Target = go_Target_List[i];        
            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

            if( buc._cardInfo.attribute != 130301 )
                continue;

            // When NotifyDebuffImunity returns true, the cancel effect is started without being
            // awaited, so the loop moves on at once; otherwise the debuff is applied.
            if( buc.NotifyDebuffImunity() )
                StartCoroutine(ShowBuffCancelEffect(go_Target));
            else
            {
                //공격력 다운
                BuffAndStaters bas = new BuffAndStaters();

                bas.buffType = State.BUFF_TYPE.ATTACK_DOWN;
                // The negation happens before the float cast: a value2 of 20 gives an
                // attackPercentage of -0.2. The count comes from value1.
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
    /// Shows an effect on an immune target, then shows the IRON_CURTAIN message there once the
    /// effect's Sub child is destroyed.
    /// </summary>
    private IEnumerator ShowBuffCancelEffect(GameObject go_Target)
    {
        BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();

        GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
        // Sub is looked up before reparenting, and its destruction, not the parent's, ends the
        // wait below.
        GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
        go.transform.parent = go_Target.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        // This loop checks once per frame; ActiveEffectB has already moved on by the time it
        // finishes.
        while(goExplosion != null)
            yield return null;
        
        // 글자연출
        targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);

    }



}
