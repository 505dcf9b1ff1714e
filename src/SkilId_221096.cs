/*
 * Single-target attack that also inflicts bleeding. GetTarget picks one unit through the caster's
 * line choice and random pick. ActiveEffectA sends a scaled ATTACK_SKILL record to an effect
 * spawned under the attacker and waits for it to vanish. ActiveEffectB, with no delay, tries to
 * put BLEEDING on the first target. It exits early for raid bosses and for targets that report
 * debuff immunity, showing a message in each case instead of the bleed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221096 : I_SkillInfo 
{
	public SkilId_221096()
	{
		
	}
	
	// 라인 선별 후 유닛이 공격할 대상
	public override List<GameObject> GetTarget( GameObject go )
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if( battleUnitCtr == null)
		{
			Debug.Log("battleUnitCtr == null");
			return null;
		}
		
		List<GameObject> go_Target_List = new List<GameObject> ();
		
		// 타겟이 몬스터 인지 플레이어 인지 검색
		GameObject attackTarget = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
		// No unit chosen means null is returned, not an empty list.
		if( attackTarget == null)
		{
			Debug.Log("battleUnitCtr == null");
			return null;
		}
		go_Target_List.Add(attackTarget);
		
		return go_Target_List;
	}
	
	public override IEnumerator ActiveEffectA ( GameObject go_Attacker,  List<GameObject> go_Target_List,
	                                           A_SkillInfo aSkillInfo )
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		
		if ( go_Attacker == null || go_Target_List.Count == 0 )
			yield break;
		
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		GameObject go_Target = go_Target_List[0];
		
		Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
		float attAdded = aSkillInfo._battleUnitCtr._cardInfo.atk;
		// Here value1 sets the damage percent. For example, atk 800 with value1 120 gives 960, and
		// a 0.25 attack buff ratio lifts it to 1200.
		attackInfo.atk = attAdded * 
			(aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1].value1 * 0.01f);
		attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;

		// Pierce comes from the caster's current buff ratio, not from the skill level table.
		attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
		attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
		attackInfo.shot_cnt = 1;
		attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.go_Target = go_Target;
		attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
		attackInfo.skillInfo = aSkillInfo;
		
		GameObject go = GameObject.Instantiate( PrefabManager.Ins.PF_Skill_A_221096 ) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Skill_A_221096 sa = go.AddComponent< Skill_A_221096>();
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
		
		if ( go_Attacker == null || go_Target_List == null )
			yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		// Only the first listed target is considered for the bleed.
		GameObject go_Target = go_Target_List[0];
		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
		// Raid bosses never bleed from this skill; they only show the IMMUNITY message.
		if (buc.unitType == State.UNIT_TYPE.RAID_BOSS)
		{
			buc.ShowBuffMessage(State.BUFF_TYPE.IMMUNITY );
			yield break;
		}
		// For an immune target, a show effect is spawned on it. The coroutine waits until that
		// effect's Sub child is destroyed, then shows IRON_CURTAIN, so the message follows the
		// effect.
		if( buc.NotifyDebuffImunity() )
		{
			GameObject poolObject = GameObject.Instantiate( PrefabManager.Ins.PF_222012_BuffShow ) as GameObject;
			GameObject goExplosion = poolObject.transform.FindChild("Sub").gameObject;
			poolObject.transform.parent = go_Target.transform;
			poolObject.transform.localScale = Vector3.one;
			poolObject.transform.localPosition = Vector3.zero;
			
			while( goExplosion != null )
				yield return null;
			
			buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN );
			yield break;
		}
		Model.BuffAndStaters buffAndStaters = new Model.BuffAndStaters();
		buffAndStaters.buffType = State.BUFF_TYPE.BLEEDING;
		
		// Duration comes from value2 here, while the attack-up skills take their count from
		// value1.
		buffAndStaters.buffCount = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1 ].value2;
		// The tick is one percent of the target's card hp, truncated, so hp 2350 gives 23.
		buffAndStaters.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
		
		
		buffAndStaters.originSkill = aSkillInfo._skillInfo;
		
		buc.ShowBuffMessage( buffAndStaters.buffType );
		buc.GetBuff( buffAndStaters );
	}	
}
