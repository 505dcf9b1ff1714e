/*
 * Gives living allies an attack-up buff. GetTarget collects every non-dead unit sharing the
 * caster's team. ActiveEffectA wraps each in a BUFF record, attaches the list to the spawned
 * effect under the attacker and waits until that object is gone. ActiveEffectB waits half a
 * second, then buffs only units whose card attribute is 130303. Both coroutines return immediately
 * outside GAMEPLAY, without an attacker, or when the list is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221092 : I_SkillInfo 
{
	public SkilId_221092()
	{
		
	}
	
	public override List<GameObject> GetTarget( GameObject go )
	{
		// Null is returned, not an empty list, when the caster lacks a BattleUnitCtr.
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
			// Only units on the caster's team that are not DEAD are added. The caster counts too
			// when it is in the unit list.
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
			// These BUFF records deal no damage and heal zero. ActiveEffectB makes the stat
			// change.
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
		
		GameObject go = GameObject.Instantiate( PrefabManager.Ins.PF_Skill_A_221092 ) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Skill_A_221092 sa = go.AddComponent< Skill_A_221092>();
		sa.attackObjectInfoList = attackInfoList;
		
		// The loop checks once a frame until the effect object is destroyed, at which point Unity
		// reports it as null.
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
		
		// The level is read before the half-second wait, and the buff is applied after it.
		yield return new WaitForSeconds( 0.5f );
		
		for( int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			// This attribute filter can leave some targeted units unbuffed.
			if ( buc._cardInfo.attribute != 130303 )
				continue;
			
			Model.BuffAndStaters buffAndStaters = new Model.BuffAndStaters();
			buffAndStaters.buffType = State.BUFF_TYPE.ATTACK_UP;
			// Index skillLevel - 1 means level 1 reads entry 0. A value2 of 40 becomes
			// attackPercentage 0.4, and value1 goes straight into buffCount.
			buffAndStaters.attackPercentage = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1 ].value2 * 0.01f;
			
			buffAndStaters.buffCount = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1 ].value1;				
			
			buffAndStaters.originSkill = aSkillInfo._skillInfo;
			
			buc.ShowBuffMessage( buffAndStaters.buffType );
			buc.GetBuff( buffAndStaters );
		}
	}	
}
