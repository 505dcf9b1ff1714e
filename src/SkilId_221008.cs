/*
 * Implements a skill that hits one enemy and may set a burn, a damage-over-time buff, on it.
 * ActiveEffectA turns the caster's atk, crit, attribute and buffs into an AttackObjectInfo, hands
 * it to a spawned Skill_A_O_221008 component, and waits until that object is destroyed.
 * ActiveEffectB rejects raid bosses outright and passes immune targets to BuffCancel for a visual
 * reply. Otherwise it rolls against value2 before applying the burn. BuffCancel runs on its own,
 * so ActiveEffectB ends without waiting for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using State;
using Model;

public class SkilId_221008 : I_SkillInfo {
    public SkilId_221008() {                        // 암흑별 - 마법형 캐릭터 일반 공격에 화상 부여
    }

		/// <summary>
		/// Returns a one-element list or null; callers must test for null, since no empty list is
		/// ever returned.
		/// </summary>
		public override List<GameObject> GetTarget(GameObject go) {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if(battleUnitCtr == null) {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
        List<GameObject> goReturnValue = new List<GameObject>();
        GameObject goTemp = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
				if(goTemp == null) {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
        goReturnValue.Add(goTemp);
        return goReturnValue;
    }

    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) {
            yield break;
        }

        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        GameObject go_Target = go_Target_List[0];                                                                // Buff을 받을 타겟
        AttackObjectInfo attackInfo = new AttackObjectInfo();

        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
        // With atk 1200 and value1 50 this gives 600, and the attack buff is then added on top as
        // a fraction of that 600.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);        

        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;

        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 1;
        attackInfo.attackType = ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero;

        attackInfo.go_Attacker = go_Attacker;
        attackInfo.go_Target = go_Target;
        attackInfo.attributeType = (ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        attackInfo.skillInfo = aSkillInfo;

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221008 as GameObject) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // attackObjectInfo is set after AddComponent, so the component's Awake runs before the
        // data is there; Start and later callbacks can read it.
        Skill_A_O_221008 sa = go.AddComponent<Skill_A_O_221008>();

        sa.attackObjectInfo = attackInfo;

        // Keeps the coroutine alive until Unity reports the spawned object destroyed.
        while (go != null) {
            yield return null;
        }
    }

    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        GameObject go_Target = go_Target_List[0];                                                                // Buff을 받을 타겟
        BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
        // Raid bosses are checked before immunity and before the roll, so they only ever show
        // IMMUNITY and never see the IRON_CURTAIN effect.
        if(buc.unitType == UNIT_TYPE.RAID_BOSS) {
            buc.ShowBuffMessage(BUFF_TYPE.IMMUNITY);
            yield break;
        }

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        if (buc.NotifyDebuffImunity()) {
            // Started without yielding, so this coroutine ends at once while the effect plays on.
            StartCoroutine(BuffCancel(go_Target));
            yield break;
        }

        //확률 계산
        int ratio = UnityEngine.Random.Range(0, 100);
        // Skips the burn when the 0 to 99 roll exceeds value2; value2 25 lets it through on 26 of
        // 100 rolls.
        if (ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2) {
            yield break;
        }

        BuffAndStaters bas = new BuffAndStaters();
        bas.buffType = BUFF_TYPE.DOT_DAMAGE;
        // value3 becomes buffCount, the length GetBuff gives the burn.
        bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;
				// Damage per tick is one percent of the target card's hp, truncated: hp 12345
				// gives 123, and any hp under 100 gives 0.
				bas.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
        bas.originSkill = aSkillInfo._skillInfo;

        buc.ShowBuffMessage(bas.buffType);
        buc.GetBuff(bas);
    }

    //항마력에 의한 버프캔슬
    private IEnumerator BuffCancel(GameObject goTarget) {

        // Parents the effect prefab to the target at its local origin and waits until the prefab's
        // Sub child is destroyed before showing IRON_CURTAIN, so the message follows the effect.
        BattleUnitCtr buc = goTarget.GetComponent<BattleUnitCtr>();

        GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow as GameObject) as GameObject;
        GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
        go.transform.parent = goTarget.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        while (goExplosion != null) {
            yield return null;
        }

        buc.ShowBuffMessage(BUFF_TYPE.IRON_CURTAIN);
    }
}
