/*
 * Defines a skill that heals at most two living allies ranked first by curhp / hp, then gives them
 * a DEFENCE_UP buff. GetTarget chooses the allies. ActiveEffectA passes a HEAL_SKILL entry per
 * target to a Skill_A_223034 component on a spawned prefab and waits until that object is
 * destroyed. ActiveEffectB adds the buff. Neither effect method does anything outside GAMEPLAY, or
 * when the attacker is null or no target is given.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

public class SkilId_223034 : I_SkillInfo {

	public SkilId_223034 ()
	{
	}

	/// <summary>
	/// Gives null when go has no BattleUnitCtr or no ally is alive, so callers must handle null as
	/// well as a list.
	/// </summary>
	public override List<GameObject>GetTarget(GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if(battleUnitCtr == null)
		{
			return null;
		}
		
		List<GameObject> returnGameObject = new List<GameObject>();
		
		List<GameObject> go_List = BattleDataManager.Ins.all_Unit_List.Where(r => r.GetComponent<BattleUnitCtr>().unitTeam == battleUnitCtr.unitTeam && 
		                                                                    !(r.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)).OrderBy(r =>{
			BattleUnitCtr targetBattleUnitCtr = r.GetComponent<BattleUnitCtr>(); 
			return targetBattleUnitCtr._cardInfo.curhp / targetBattleUnitCtr._cardInfo.hp;} ).ToList();
		
		if(go_List.Count == 0)
		{
			return null;
		}
		
		// Two or fewer allies are returned whole. Three or more are cut to the first two by
		// GetRange(0,2), so the result never exceeds two units.
		if(go_List.Count < 3) 
		{
			returnGameObject = go_List;			
		}
		else
		{
			returnGameObject = go_List.GetRange(0,2); 
		}
		
		return returnGameObject;
	}
	
	public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo )
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;

		if(go_Attacker == null || go_Target_List.Count == 0)
		{
			yield break;
		}
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
			
		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();
		
		
		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			AttackObjectInfo attackInfo = new AttackObjectInfo();
			
			// The amount is the target's max hp times value1 percent, cast to int, so hp 1200 and
			// value1 10 give 120.
			float value = go_Target.GetComponent<BattleUnitCtr>()._cardInfo.hp * ((float)aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1 * 0.01f);
			attackInfo.heal = (int)value;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			attackInfo.skillInfo = aSkillInfo;
			attackInfoList.Add(attackInfo);
		}
		
		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223034) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		Skill_A_223034 sa = go.AddComponent<Skill_A_223034>();
		sa.attackObjectInfoList = attackInfoList;
		
		
		
		// The loop waits each frame until the effect object is destroyed, which Unity reports as
		// null.
		while(go != null)
		{
			yield return null;
		}
	}
	
	public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List,A_SkillInfo aSkillInfo )
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;

		if(go_Attacker == null || go_Target_List.Count == 0)
		{
			yield break;
		}
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;

		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			BuffAndStaters bas = new BuffAndStaters();
			
			bas.buffType = State.BUFF_TYPE.DEFENCE_UP;
			// value3 is a percent turned into a fraction and value2 is the count, so value3 15 and
			// value2 2 give 0.15 and buffCount 2.
			bas.deffencePercentage = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value3 * 0.01f;
			bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value2;
			
			bas.originSkill = aSkillInfo._skillInfo;
			
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			buc.ShowBuffMessage(bas.buffType);
			buc.GetBuff(bas);
		}
	}
}
