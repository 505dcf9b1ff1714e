/*
 * Team-wide buff skill that raises attack and defence. GetTarget gathers every unit in the
 * battle's unit list that is on the caster's team and is not dead, including the caster itself.
 * ActiveEffectA builds one BUFF AttackObjectInfo per target, passes the whole list to a single
 * effect object on the caster, and waits until that object is destroyed. ActiveEffectB waits one
 * second, gives each target an ATTACK_AND_DEFENCE buff, and then shows attack and defence
 * messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// info=SkilID_221070
/// 지휘관 - 광역 / 보조
/// contents = 살아있는 아군 유닛 전체의 공격력, 방어력을 증가해줍니다.
/// </summary>
public class SkilId_221070 : I_SkillInfo {
	
	public SkilId_221070()
	{ }
	

	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		
		if(battleUnitCtr == null)
		{
			Debug.LogError("스킬 지휘관 사용자 BattleUnitCtr이 없습니다.");
		}
		
		List<GameObject> go_List = new List<GameObject>();
				
		// Every entry in all_Unit_List must carry a BattleUnitCtr, because buc is used without a
		// check. Dead units are filtered out by unitLife, so the result can be empty, and the
		// effect methods then stop at their Count check.
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i ++)
		{
			GameObject go_enemy = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr  buc = go_enemy.GetComponent<BattleUnitCtr>();
			
			if(buc.unitTeam == battleUnitCtr.unitTeam && buc.unitLife != State.UNIT_LIFE.DEAD)
			{
				go_List.Add(go_enemy);
			}
		}
		return go_List;
	}

	/// <summary>
	/// Skil Id_221070 스킬 액티브a 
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

		// There is one info per target but only one effect object. Skill_A_221070 receives all of
		// them as a list.
		List<Model.AttackObjectInfo> attackInfoList = new List<Model.AttackObjectInfo>();

		for (int i=0; i<go_Target_List.Count; ++i)
		{
			GameObject go_Target = go_Target_List[i];
			Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
			attackInfo.heal = 0;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.BUFF;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			attackInfo.skillInfo = aSkillInfo;
			attackInfoList.Add(attackInfo);
		}

		// The effect is created after the loop and attached to the caster rather than to each
		// target.
		GameObject go = Instantiate(	PrefabManager.Ins.PF_Skill_A_221070) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		go.AddComponent<Skill_A_221070>().attackObjectInfoList = attackInfoList;

		// The coroutine stays alive until the shared effect object is destroyed.
		while(go != null){ yield return null; }

	}

	/// <summary>
	/// Skil Id_221070 스킬 액티브b 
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
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;		
		
		// The buffs are applied one second after this coroutine starts.
		yield return new WaitForSeconds(1.0f);
		
		for (int i=0; i<go_Target_List.Count; ++i)
		{
			GameObject go_Target = go_Target_List[i];

			// Each target gets its own fresh BuffAndStaters, so no two units receive the same
			// object.
			Model.BuffAndStaters bas = new Model.BuffAndStaters();		
			bas.buffType = State.BUFF_TYPE.ATTACK_AND_DEFENCE;
			// Attack and defence both use the same value2 percentage. For example, value2 = 10
			// raises each by 0.1 for value1 as the buff count.
			bas.attackPercentage = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f;
			bas.deffencePercentage = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f;
			bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
			bas.originSkill = aSkillInfo._skillInfo;
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			buc.GetBuff(bas);
		}
		
		// Messages are shown only after every buff is applied. This happens in two passes: every
		// target's ATTACK_UP message first, then every DEFENCE_UP message, rather than one message
		// per unit for the ATTACK_AND_DEFENCE type.
		for(int i = 0; i < go_Target_List.Count; i ++)
		{
			GameObject go_debuffTarget = go_Target_List[i];
			go_debuffTarget.GetComponent<BattleUnitCtr>().ShowBuffMessage(State.BUFF_TYPE.ATTACK_UP);
		}
		
		for(int i = 0; i < go_Target_List.Count; i ++)
		{
			GameObject go_debuffTarget = go_Target_List[i];
			go_debuffTarget.GetComponent<BattleUnitCtr>().ShowBuffMessage(State.BUFF_TYPE.DEFENCE_UP);
		}
	}
}
