/*
 * Area attack that hits every living enemy three times. GetTarget lists all units whose team
 * differs from the caster's and that are not dead. ActiveEffectA builds one ATTACK_SKILL
 * AttackObjectInfo per target with shot_cnt 3 and hands the list to a single effect object on the
 * attacker. It returns right after attaching the component, without waiting for that object to be
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// info=SkilID_221072
/// 융단폭격 - 다발 / 공격
/// contents = 살아있는 적 전체에게 본인 공격력에 비례한 일반피해를 즉시 3번 입힙니다
/// </summary>
public class SkilId_221072 : I_SkillInfo {
	
	public SkilId_221072()
	{ }
	
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		
		if(battleUnitCtr == null)
		{
			Debug.LogError("스킬 융단폭격 사용자 BattleUnitCtr이 없습니다.");
		}
		
		List<GameObject> go_List = new List<GameObject>();
		// Any team other than the caster's counts as an enemy. Every unit in the list must carry a
		// BattleUnitCtr, because buc is used without a check.
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i ++)
		{
			GameObject go_enemy = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr  buc = go_enemy.GetComponent<BattleUnitCtr>();
			
			if(buc.unitTeam != battleUnitCtr.unitTeam && buc.unitLife != State.UNIT_LIFE.DEAD)
			{
				go_List.Add(go_enemy);
			}
		}
		return go_List;
	}

	/// <summary>
	/// Skil Id_221072 스킬 액티브a 
	/// </summary>
	/// <param name="go_Attacker">Go_ attacker.</param>
	/// <param name="go_Target_List">Go_ target_ list.</param>
	/// <param name="aSkillInfo">A skill info.</param>
	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{ yield break; }
		if(go_Attacker == null || go_Target_List.Count == 0)
		{ yield break; }
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		// All infos are collected first so that one Skill_A_221072 can handle every target from a
		// single list.
		List<Model.AttackObjectInfo> attackInfoList = new List<Model.AttackObjectInfo>();
		
		for (int i=0; i<go_Target_List.Count; ++i)
		{
			GameObject go_Target = go_Target_List[i];
			Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
			float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
			// The value is the same for every target, since the formula only reads the caster. For
			// example, atk 200 and value1 80 give 160, and bufAttackPercentage 0.25 raises it to
			// 200.
			attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			// Defence pierce comes from the caster's buff state, not from the level table.
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 3;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;
			
			attackInfoList.Add(attackInfo);
		}
		
		GameObject go = Instantiate(	PrefabManager.Ins.PF_Skill_A_221072) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Skill_A_221072 sa = go.AddComponent<Skill_A_221072>();
		// Once the list is assigned, the coroutine has nothing left to do and ends in the same
		// frame, while the effect object carries on by itself.
		sa.attackObjectInfoList = attackInfoList;
	}
}
