/*
 * Gives living allies an attack-up buff. GetTarget lists every non-dead unit on the caster's team.
 * ActiveEffectA builds one BUFF record per listed unit, hands them to a spawned effect under the
 * attacker and waits for it to be destroyed. ActiveEffectB, after half a second, raises attack
 * only on listed units whose card attribute is 130302. Each coroutine exits at once outside
 * GAMEPLAY, without an attacker or with an empty list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221091 : I_SkillInfo 
{
	public SkilId_221091()
	{
		
	}
	
	public override List<GameObject> GetTarget( GameObject go )
	{
		// A caster without a BattleUnitCtr makes this return null rather than an empty list.
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if( battleUnitCtr == null)
		{
			Debug.Log("battleUnitCtr == null");
			return null;
		}
		
		List<GameObject> go_Target_List = new List<GameObject> ();
		
		for( int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++ )
		{
			GameObject mem = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr otherbattUnitCtr = mem.GetComponent<BattleUnitCtr>();
			// Both tests must hold: same unitTeam as the caster and a life state other than DEAD.
			if( otherbattUnitCtr.unitTeam == battleUnitCtr.unitTeam && otherbattUnitCtr.unitLife != State.UNIT_LIFE.DEAD )
			{
				go_Target_List.Add( mem );
			}
		}
		
		return go_Target_List;
	}
	
	public override IEnumerator ActiveEffectA ( GameObject go_Attacker,  List<GameObject> go_Target_List,
	                                           A_SkillInfo aSkillInfo )
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		
		if ( go_Attacker == null || go_Target_List.Count == 0 )
			yield break;
		
		List<Model.AttackObjectInfo> attackInfoList = new List<Model.AttackObjectInfo>();
		for( int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
			// No heal or damage is set on these records. The buff itself is applied separately in
			// ActiveEffectB.
			attackInfo.heal = 0;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.BUFF;
			attackInfo.tfAttackRandPos = Vector3.zero;
			
			attackInfo.go_Target = go_Target;
			attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.skillInfo = aSkillInfo;
			attackInfoList.Add(attackInfo);	
		}
		
		GameObject go = GameObject.Instantiate( PrefabManager.Ins.PF_Skill_A_221091 ) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Skill_A_221091 sa = go.AddComponent< Skill_A_221091>();
		sa.attackObjectInfoList = attackInfoList;
		
		// Once the effect object is destroyed, Unity's overloaded null check returns true, ending
		// this wait, which yields one frame per pass.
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
		
		// skillLevel is captured before this 0.5 second delay, and the buff loop runs after it.
		yield return new WaitForSeconds( 0.5f );
		
		for( int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			// Any other attribute skips the unit, so the buff can reach fewer units than were
			// targeted.
			if ( buc._cardInfo.attribute != 130302 )
				continue;
			
			Model.BuffAndStaters buffAndStaters = new Model.BuffAndStaters();
			buffAndStaters.buffType = State.BUFF_TYPE.ATTACK_UP;
			// The level table is indexed from one: level 2 uses entry 1. A value2 of 20 gives
			// attackPercentage 0.2, and value1 becomes buffCount as is.
			buffAndStaters.attackPercentage = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1 ].value2 * 0.01f;
			
			buffAndStaters.buffCount = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1 ].value1;				
			
			buffAndStaters.originSkill = aSkillInfo._skillInfo;
			
			buc.ShowBuffMessage( buffAndStaters.buffType );
			buc.GetBuff( buffAndStaters );
		}
	}	
}
