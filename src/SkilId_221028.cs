/*
 * Multi-target skill. GetTarget collects every living unit of another team from
 * BattleDataManager's all_Unit_List, and with four or more it trims the list at random to three.
 * ActiveEffectA builds one eight-shot AttackObjectInfo per target, all with identical attack
 * values. It passes the whole list to a single effect spawned on the attacker and waits until that
 * object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221028 : I_SkillInfo
{
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr buc = go.GetComponent<BattleUnitCtr>();
		if (buc == null)
			Debug.LogError("스킬 캐틀링건 사용자 BattleUnitCtr이 없습니다.");

		State.UNIT_TEAM team = buc.unitTeam;
		List<GameObject> targetList = new List<GameObject>();

		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++) {
			GameObject go_Target = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr t = go_Target.GetComponent<BattleUnitCtr>();
			// Any team other than the caster's counts as an enemy, and DEAD units are left out.
			if (t.unitTeam != team && t.unitLife != State.UNIT_LIFE.DEAD) {
				targetList.Add(go_Target);
			}
		}

		// Zero to three enemies are returned unchanged, which can be an empty list.
		if (targetList.Count < 4)
			return targetList;

		// Drops random entries one at a time: with 5 enemies, two are removed and 3 remain in
		// their original order.
		while (targetList.Count != 3)
		{
			int rand = Random.Range(0, targetList.Count);
			GameObject go2 = targetList[rand];
			targetList.Remove(go2);
		}
		return targetList;
	}

	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
			yield break;
		}
		if (go_Attacker == null || go_Target_List.Count == 0) {
			yield break;
		}

		int skillLevel = aSkillInfo._skillInfo.skill_lv;

		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();
		for (int i = 0; i < go_Target_List.Count; i++) {
			GameObject go_Target = go_Target_List[i];
			AttackObjectInfo attackInfo = new AttackObjectInfo ();
			float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
			// The value is the same for every target: atk 1000 with value1 80 gives 800 per target
			// before the buff fraction is added.
			attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 8;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;

			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;

			attackInfoList.Add(attackInfo);
		}

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221028) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		Skill_A_221028 sa = go.AddComponent<Skill_A_221028>();
		sa.attackObjectInfoList = attackInfoList;

		while(go != null){
			yield return null;
		}
	}
}
