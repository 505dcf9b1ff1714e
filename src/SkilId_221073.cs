/*
 * Defines a skill that hits every living unit on the opposing team. GetTarget collects those units
 * from the battle's unit list. ActiveEffectA turns each one into an attack record scaled by the
 * skill level, hands the list to a spawned effect component and then waits until that effect
 * object is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221073 : I_SkillInfo {

	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr attBUC = go.GetComponent<BattleUnitCtr>();
		if(attBUC == null)
		{
			Debug.LogError("스킬 데몬 스트라이크 사용자 BattleUnitCtr이 없습니다.");
		}

		List<GameObject> targetList = new List<GameObject>();

		// Scans all units. A unit qualifies when its team differs from the attacker's and it is
		// not DEAD, so the list is empty when no living enemies remain.
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject goTarget = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr targetBUC = goTarget.GetComponent<BattleUnitCtr>();
			
			if(targetBUC.unitTeam != attBUC.unitTeam &&
			   targetBUC.unitLife != State.UNIT_LIFE.DEAD)
			{
				targetList.Add(goTarget);
			}
		}

		return targetList;
	}

	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		if(go_Attacker == null)
			yield break;
		if(go_Target_List.Count == 0)
			yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		List<Model.AttackObjectInfo> aoiList = new List<Model.AttackObjectInfo>();

		for(int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];

			Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
			
			float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
			// skill_lv counts from 1, so level 1 reads skillLevelInfo[0]. Example: atk 1000 with
			// value1 150 gives 1500, and a bufAttackPercentage of 0.2 then adds 300 for 1800.
			attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
				
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;

			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;

			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;

			attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;

			aoiList.Add(attackInfo);
		}

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221073) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		Skill_A_221073 sa = go.AddComponent<Skill_A_221073>();
		sa.attackObjectInfoList = aoiList;
		// The same level value1, as a fraction, is passed on as the effect's HP-down ratio.
		sa.hpDownRatio = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f;

		// Unity's null check becomes true once the effect object is destroyed, so the coroutine
		// ends only after the effect finishes.
		while(go != null)
			yield return null;
	}
}
