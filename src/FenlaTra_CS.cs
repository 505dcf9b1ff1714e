/*
 * Two skills that each buff the unit that casts them. GetTarget returns a one-element list holding
 * the caster, or null when the caster has no BattleUnitCtr. ActiveEffectA spawns an effect prefab
 * under the target, gives it an AttackObjectInfo of type BUFF, and keeps the coroutine running
 * until that object is destroyed. ActiveEffectB looks up the row for the current skill level and
 * gives the caster a speed-up buff (221067) or an attack-up buff (221068). Both coroutines stop
 * early unless the battle is in the GAMEPLAY state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// info=SkilID_221067
/// 미국의 도움 (공군) - 단발/ 공격
/// </summary>
public class SkilId_221067 : I_SkillInfo {

	public SkilId_221067()
	{	}

	/// <summary>
	///  SkilId_221067 스킬 대상고르기 
	/// </summary>
	/// <returns>The target.</returns>
	/// <param name="go">Go.</param>
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		// A caster without a BattleUnitCtr cannot hold a buff, so callers get null here, not an
		// empty list.
		if(battleUnitCtr == null)
		{
			print("battleUnitCtr == null");
			return null;
		}
		return new List<GameObject>{go};
	}

	/// <summary>
	/// Skil Id_221067 스킬 액티브a 
	/// </summary>
	/// <param name="go_Attacker">Go_ attacker.</param>
	/// <param name="go_Target_List">Go_ target_ list.</param>
	/// <param name="aSkillInfo">A skill info.</param>
	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		// Both checks run before anything is spawned, so a skill fired outside GAMEPLAY, or with
		// an empty target list, does nothing at all. The list itself must not be null, since Count
		// is read directly.
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{ yield break; }
		if(go_Attacker == null || go_Target_List.Count == 0)
		{ yield break; }
		
		// Only the first entry is used, and GetTarget puts the caster there.
		GameObject go_Target = go_Target_List[0];
		GameObject go = Instantiate(	PrefabManager.Ins.PF_Skill_A_O_221067) as GameObject;
		// With the target as parent, zero local position and unit scale, the effect sits on the
		// target unit and moves with it.
		go.transform.parent = go_Target.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
		attackInfo.heal = 0;
		attackInfo.shot_cnt = 1;
		attackInfo.attackType = State.ATTACK_TYPE.BUFF;
		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.go_Target = go_Target;
		attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
		attackInfo.skillInfo = aSkillInfo;
		
		Skill_A_O_221067 sa = go.AddComponent<Skill_A_O_221067>();
		sa.attackObjectInfo = attackInfo;

		// A destroyed Unity object compares equal to null, so this loop waits one frame at a time
		// until the effect object is destroyed. The coroutine never finishes while that object
		// exists.
		while(go != null){ yield return null; }
		
	}

	/// <summary>
	/// Skil Id_221067 스킬 액티브b 
	/// </summary>
	/// <param name="go_Attacker">Go_ attacker.</param>
	/// <param name="go_Target_List">Go_ target_ list.</param>
	/// <param name="aSkillInfo">A skill info.</param>
	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{ yield break; }
		if(go_Attacker == null || go_Target_List.Count == 0)
		{ yield break; }		
		
		// skill_lv counts from 1 while skillLevelInfo is indexed from 0, which is why every lookup
		// below uses skillLevel - 1. A level of 0 would index -1 and fail.
		int skillLevel = aSkillInfo._skillInfo.skill_lv;		
		
		// The buff is applied one second after this coroutine starts, not at once.
		yield return new WaitForSeconds(1.0f);
		
		BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();

		Model.BuffAndStaters bas = new Model.BuffAndStaters();		
		bas.buffType = State.BUFF_TYPE.SPEED_UP;
		// value2 is stored as a whole percentage. For example, at level 3 with value2 = 20, row 2
		// gives speedPercentage 0.2. value1 is used unchanged as the buff count.
		bas.speedPercentage = (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f);
		bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
		bas.originSkill = aSkillInfo._skillInfo;
		
		// The buff message is shown before GetBuff applies the buff.
		attackerBuc.ShowBuffMessage(bas.buffType);
		attackerBuc.GetBuff(bas);		
	}
}

/// <summary>
/// info=SkilID_221068
/// 미국의 도움 (해군) - 단발/ 공격
/// </summary>
public class SkilId_221068 : I_SkillInfo {

	public SkilId_221068()
	{	}

	/// <summary>
	///  SkilId_221068 스킬 대상고르기 
	/// </summary>
	/// <returns>The target.</returns>
	/// <param name="go">Go.</param>
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if(battleUnitCtr == null)
		{
			print("battleUnitCtr == null");
			return null;
		}
		return new List<GameObject>{go};
	}

	/// <summary>
	/// Skil Id_221068 스킬 액티브a 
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
		
		// As in 221067, only the first target is used, and GetTarget sets it to the caster.
		GameObject go_Target = go_Target_List[0];
		GameObject go = Instantiate( PrefabManager.Ins.PF_Skill_A_O_221068) as GameObject;
		go.transform.parent = go_Target.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
		attackInfo.heal = 0;
		attackInfo.shot_cnt = 1;
		attackInfo.attackType = State.ATTACK_TYPE.BUFF;
		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Target = go_Target;
		attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
		attackInfo.skillInfo = aSkillInfo;
		
		Skill_A_O_221068 sa = go.AddComponent<Skill_A_O_221068>();
		sa.attackObjectInfo = attackInfo;
		
		// The loop ends only when the effect object has been destroyed, because a destroyed object
		// reads as null.
		while(go != null){ yield return null; }
	}

	/// <summary>
	/// Skil Id_221068 스킬 액티브b 
	/// </summary>
	/// <param name="go_Attacker">Go_ attacker.</param>
	/// <param name="go_Target_List">Go_ target_ list.</param>
	/// <param name="aSkillInfo">A skill info.</param>
	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{ yield break; }
		if(go_Attacker == null || go_Target_List.Count == 0)
		{ yield break; }		
		
		// This uses the same level-row lookup as 221067 but has no one-second wait, so the buff is
		// applied as soon as the coroutine runs. For example, value2 = 15 gives attackPercentage
		// 0.15, lasting value1 as the buff count.
		int skillLevel = aSkillInfo._skillInfo.skill_lv;		
		
		BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();
		
		Model.BuffAndStaters bas = new Model.BuffAndStaters();		
		bas.buffType = State.BUFF_TYPE.ATTACK_UP;
		bas.attackPercentage = (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f);
		bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
		bas.originSkill = aSkillInfo._skillInfo;
		
		attackerBuc.ShowBuffMessage(bas.buffType);
		attackerBuc.GetBuff(bas);
	}
}
