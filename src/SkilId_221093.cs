/*
 * Gives living allies an attack-up buff. GetTarget returns every non-dead unit on the caster's
 * team. ActiveEffectA makes a BUFF record per unit, gives the list to the spawned effect under the
 * attacker and waits for its destruction. ActiveEffectB, after a 0.5 second delay, raises attack
 * on those units whose card attribute is 130303. Either coroutine ends at once when the battle is
 * not in GAMEPLAY, the attacker is null or no targets are given.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221093 : I_SkillInfo 
{
	public SkilId_221093()
	{
		
	}
	
	public override List<GameObject> GetTarget( GameObject go )
	{
		// A null result, rather than an empty list, signals a caster without a BattleUnitCtr.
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
			// Selection needs both the same team and a state other than DEAD, so fallen allies are
			// never included.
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
			// Zero heal and no damage: these records only drive the effect, while ActiveEffectB
			// applies the buff.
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
		
		GameObject go = GameObject.Instantiate( PrefabManager.Ins.PF_Skill_A_221093 ) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Skill_A_221093 sa = go.AddComponent< Skill_A_221093>();
		sa.attackObjectInfoList = attackInfoList;
		
		// Destroying the effect makes Unity's null comparison true, so the coroutine finishes with
		// the effect, checking every frame.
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
		
		// skillLevel is taken before this delay, and the buffs land half a second after the
		// coroutine starts.
		yield return new WaitForSeconds( 0.5f );
		
		for( int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			// Units with any other attribute are passed over, so targets can outnumber buffed
			// units.
			if ( buc._cardInfo.attribute != 130303 )
				continue;
			
			Model.BuffAndStaters buffAndStaters = new Model.BuffAndStaters();
			buffAndStaters.buffType = State.BUFF_TYPE.ATTACK_UP;
			// Entry skillLevel - 1 is used, so level 4 reads index 3. A value2 of 50 yields 0.5,
			// and value1 sets buffCount directly.
			buffAndStaters.attackPercentage = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1 ].value2 * 0.01f;
			
			buffAndStaters.buffCount = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1 ].value1;				
			
			buffAndStaters.originSkill = aSkillInfo._skillInfo;
			
			buc.ShowBuffMessage( buffAndStaters.buffType );
			buc.GetBuff( buffAndStaters );
		}
	}	
}
