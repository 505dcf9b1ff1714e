/*
 * Gives living allies an attack-up buff. GetTarget gathers every non-dead unit on the caster's
 * team from the battle's unit list. ActiveEffectA turns that list into one BUFF record per target,
 * spawns the skill effect under the attacker and waits for it. ActiveEffectB then raises attack
 * only on targets whose card attribute is 130302. Both coroutines stop unless the battle is in
 * GAMEPLAY and there is an attacker and at least one target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221090 : I_SkillInfo 
{
	public SkilId_221090()
	{

	}

	public override List<GameObject> GetTarget( GameObject go )
	{
		// When the caster has no BattleUnitCtr this returns null rather than an empty list, so
		// callers must check for null before using the result.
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
			// A unit is kept only if it is on the same team and is not DEAD. The caster itself
			// passes this test whenever it appears in the list.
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
			// These records carry zero heal and no damage value. The stat change itself happens in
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
					
		GameObject go = GameObject.Instantiate( PrefabManager.Ins.PF_Skill_A_221090 ) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Skill_A_221090 sa = go.AddComponent< Skill_A_221090>();
		sa.attackObjectInfoList = attackInfoList;
		
		// Unity's null check becomes true once the spawned object is destroyed, so this coroutine
		// lasts as long as the effect, checking once per frame.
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
		
		// The skill level is read before this half-second wait, and the buff is applied after it.
		yield return new WaitForSeconds( 0.5f );
		
		for( int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			// Units with any other attribute are skipped, so fewer units may be buffed than
			// GetTarget returned.
			if ( buc._cardInfo.attribute != 130302 )
				continue;
			
			Model.BuffAndStaters buffAndStaters = new Model.BuffAndStaters();
			buffAndStaters.buffType = State.BUFF_TYPE.ATTACK_UP;
			// Levels index from one, so level 3 reads entry 2. A value2 of 30 becomes an
			// attackPercentage of 0.3, and value1 is copied unchanged into buffCount.
			buffAndStaters.attackPercentage = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1 ].value2 * 0.01f;
			
			buffAndStaters.buffCount = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1 ].value1;				
			
			buffAndStaters.originSkill = aSkillInfo._skillInfo;
			
			buc.ShowBuffMessage( buffAndStaters.buffType );
			buc.GetBuff( buffAndStaters );
		}
	}	
}
