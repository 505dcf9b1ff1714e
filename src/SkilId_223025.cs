/*
 * Defines a skill that strengthens every living unit on the caster's team. GetTarget filters the
 * shared battle unit list by team and life state. ActiveEffectA builds one buff record per target,
 * hands the list to a Skill_A_223025 component on a spawned effect object, and keeps running until
 * that object is destroyed. ActiveEffectB gives each target a defence-up buff and, 0.1 seconds
 * later, an IRON_CURTAIN buff, both read from the current skill level's row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_223025 : I_SkillInfo {

    public SkilId_223025() {
    }

    public override List<GameObject> GetTarget(GameObject go) {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();

        if (battleUnitCtr == null) {
            Debug.LogError("스킬 면역체계 강화 사용자 BattleUnitCtr이 없습니다.");
        }

        // The same-team test also keeps the caster when it is in all_Unit_List. For example, three
        // living allies including the caster give three targets, and DEAD units are skipped. An
        // empty result makes both effects return at once.
        List<GameObject> goTargets = new List<GameObject>();
        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++) {
            GameObject target = BattleDataManager.Ins.all_Unit_List[i];
            BattleUnitCtr tempBUC = target.GetComponent<BattleUnitCtr>();
            //~ Friends
            if (tempBUC.unitTeam == battleUnitCtr.unitTeam && tempBUC.unitLife != State.UNIT_LIFE.DEAD) {
                goTargets.Add(target);
            }
        }
        return goTargets;
    }

    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        // Both effects do nothing outside the GAMEPLAY state, and they stop before creating
        // anything when there is no attacker or no target.
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }

        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        // Each entry is a neutral, single-shot, zero-heal BUFF record for one target, kept in
        // target order. The spawned component receives the whole list.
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
            aoi.skillInfo = aSkillInfo;
            aoi.tfAttackRandPos = Vector3.zero;
            aoiList.Add(aoi);
        }

        // Assigning transform.parent keeps the world transform, so the local position and scale
        // are reset after parenting to place the effect exactly on the attacker.
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223025) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Skill_A_223025 skill_A_223025 = go.AddComponent<Skill_A_223025>();
        skill_A_223025.attackObjectInfoList = aoiList;

        // Unity's overloaded null check turns true once the object is destroyed, so this loop
        // checks once per frame and the coroutine ends only after the effect object is gone.
        while (go != null) {
            yield return null;
        }
    }

    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }

        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        // skill_lv is 1-based: level 3 reads skillLevelInfo[2], and level 0 would index -1 and
        // throw.
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        #region BuffAndStaters
        //방어력 업 & 보호막
        for (int i = 0; i < go_Target_List.Count; i++) {
            GameObject go_Target = go_Target_List[i];

            BuffAndStaters bas = new BuffAndStaters();

            bas.buffType = State.BUFF_TYPE.DEFENCE_UP;
            // value2 is a whole-number percent: a value2 of 15 gives a deffencePercentage of 0.15.
            bas.deffencePercentage = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f;// 방어력 증가
            bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;// 버프 지속 횟수.
            bas.originSkill = aSkillInfo._skillInfo;
            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
            buc.ShowBuffMessage(bas.buffType);
            buc.GetBuff(bas);
        }

        // Every target receives the defence buff before this pause and the IRON_CURTAIN buff after
        // it.
        yield return new WaitForSeconds(0.1f);

        //원군 진영 강림

        for (int i = 0; i < go_Target_List.Count; i++) {
            GameObject go_Target = go_Target_List[i];

            BuffAndStaters bas = new BuffAndStaters();

            // This second buff sets no percentage; only its type, count and origin skill are
            // filled.
            bas.buffType = State.BUFF_TYPE.IRON_CURTAIN;
            bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3; //데미지 흡수 횟수
            bas.originSkill = aSkillInfo._skillInfo;
            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
            buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
            buc.GetBuff(bas);

        }
        #endregion
    }
}
