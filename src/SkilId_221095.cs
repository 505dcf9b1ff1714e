/*
 * Self-buff skill. GetTarget returns a list holding only the caster. ActiveEffectA spawns the
 * effect on that single target with a BUFF record carrying no damage, then waits until the effect
 * is destroyed. ActiveEffectB waits one second and then gives the attacker a speed-up buff sized
 * by the skill level table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221095 : I_SkillInfo 
{
	public SkilId_221095()
	{
		
	}
	
	public override List<GameObject> GetTarget( GameObject go )
	{
		// The BattleUnitCtr check only decides between null and a result; the list returned holds
		// the caster's GameObject itself.
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if( battleUnitCtr == null)
		{
			Debug.Log("battleUnitCtr == null");
			return null;
		}
		
		// 버프를 적용 시키는 대상이므로 공격대상과 이펙트 대상이 달라진다.
		return new List<GameObject> {go};
	}
	
	public override IEnumerator ActiveEffectA ( GameObject go_Attacker,  List<GameObject> go_Target_List,
	                                           A_SkillInfo aSkillInfo )
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		
		// Only the first entry is used, so an empty list must stop here before the index.
		if ( go_Attacker == null || go_Target_List.Count == 0 )
			yield break;
		
		// 버프 적용기 때문에 다수가 아니고 한명이다...
		// 그래서 그냥 여기서 처리...
		GameObject go_Target = go_Target_List[0];
		
		GameObject go = GameObject.Instantiate( PrefabManager.Ins.PF_Skill_A_O_221095 ) as GameObject;
		// The effect is parented to the target, not the attacker, though with GetTarget's list
		// they are the same unit.
		go.transform.parent = go_Target.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		// 버프 적용기라 공격은 없다
		Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
		attackInfo.heal = 0;
		attackInfo.shot_cnt = 1;
		attackInfo.attackType = State.ATTACK_TYPE.BUFF;
		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.go_Target = go_Target;
		attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
		attackInfo.skillInfo = aSkillInfo;
		Skill_A_O_221095 sa = go.AddComponent< Skill_A_O_221095>();
		sa.attackObjectInfo = attackInfo;
		
		while( go != null )
		{
			yield return null;
		}
	}
	
	public override IEnumerator ActiveEffectB ( GameObject go_Attacker, List<GameObject> go_Target_List,
	                                           A_SkillInfo aSkillInfo )
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		
		if ( go_Attacker == null || go_Target_List.Count == 0 )
			yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		// The speed buff waits one second, twice the delay used by the attribute buff skills.
		yield return new WaitForSeconds( 1.0f );
		
		// The buff goes on go_Attacker directly; the target list is not read after the guard.
		BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();
		Model.BuffAndStaters buffAndStaters = new Model.BuffAndStaters();
		buffAndStaters.buffType = State.BUFF_TYPE.SPEED_UP;
		// For example, a value2 of 25 gives speedPercentage 0.25. value1 is copied as buffCount,
		// both from entry skillLevel - 1.
		buffAndStaters.speedPercentage = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1 ].value2 * 0.01f;
		
		buffAndStaters.buffCount = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1 ].value1;	
		buffAndStaters.originSkill = aSkillInfo._skillInfo;
		attackerBuc.ShowBuffMessage( buffAndStaters.buffType );
		attackerBuc.GetBuff( buffAndStaters );
	}	
}
