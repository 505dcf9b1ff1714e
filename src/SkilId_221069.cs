/*
 * Single-target attack skill. GetTarget asks the caster's BattleUnitCtr for a line and then a
 * random enemy in it, and returns that enemy alone, or null if no unit or no enemy is found.
 * ActiveEffectA spawns the effect prefab on the attacker and fills an ATTACK_SKILL
 * AttackObjectInfo with damage scaled by the level table and by the caster's attack buff. It then
 * waits until the effect object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// info=SkilID_221069
/// 무차별 포격 - 단발 / 공격
/// contents = 적 1기를 지정하여, 본인의 공격력에 비례한 물리피해를 입힙니다.
/// </summary>
public class SkilId_221069 : I_SkillInfo {
	
	public SkilId_221069()
	{ }

	/// <summary>
	///SkilId_221069 스킬 대상고르기 
	/// </summary>
	/// <returns>The target.</returns>
	/// <param name="go">Go.</param>
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if(battleUnitCtr == null)
		{ 
			Debug.Log("battleUnitCtr == null");
			return null;
		}
		
		List<GameObject> go_List = new List<GameObject>();
		// LineChoice picks the line and RandomAttack picks the enemy within it. A null result
		// means there is nothing to hit, and the method returns null.
		GameObject go_Enemy = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
		
		if(go_Enemy == null)
		{
			Debug.Log("battleUnitCtr == null");
			return null;
		}
		
		
		go_List.Add(go_Enemy);
		return go_List;
	}

	/// <summary>
	/// Skil Id_221069 스킬 액티브a 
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
		GameObject go_Target = go_Target_List[0];
		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221069) as GameObject;
		// The effect is parented to the attacker, not the target. The target reaches the component
		// only through attackInfo.go_Target.
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
		float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
		// Damage is the card's atk times value2 percent, then raised by the buff ratio. For
		// example, atk 100, value2 150 and bufAttackPercentage 0.1 give 150, then 150 + 15 = 165.
		attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f);
		attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
		// value1 is also a percentage here and sets defence pierce, so 30 becomes 0.3.
		attackInfo.defencePierce = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f;
		attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
		attackInfo.shot_cnt = 1;
		attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Target = go_Target;
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
		attackInfo.skillInfo = aSkillInfo;
		
		Skill_A_221069 sa = go.AddComponent<Skill_A_221069>();
		sa.attackObjectInfo = attackInfo;
		
		// The loop ends only once the effect object is destroyed, because Unity then reports it as
		// null.
		while(go != null){ yield return null; }
	}
}
