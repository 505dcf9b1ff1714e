/*
 * Single-target attack skill. GetTarget has the caster's BattleUnitCtr choose a line and a random
 * unit in it. ActiveEffectA builds one ATTACK_SKILL record with attack scaled by skill level and
 * buffs, defence pierce and the caster's crit. It gives that record to an effect spawned under the
 * attacker and waits until the effect is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221094 : I_SkillInfo 
{
	public SkilId_221094()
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
		// A null pick also returns null instead of an empty list.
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
		
		
		GameObject go = GameObject.Instantiate( PrefabManager.Ins.PF_Skill_A_221094 ) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
		float attAdded = aSkillInfo._battleUnitCtr._cardInfo.atk;
		// The caster's card atk is multiplied by value2 percent, then raised by the buff attack
		// ratio. For example, atk 1000 with value2 150 gives 1500, and a ratio of 0.2 adds 300 for
		// 1800.
		attackInfo.atk = attAdded * 
			(aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1].value2 * 0.01f);
		attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;

		// value1 is a percent, so 40 becomes a pierce of 0.4.
		attackInfo.defencePierce = aSkillInfo._skillInfo.skillLevelInfo[ skillLevel - 1].value1 * 0.01f;
		attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
		attackInfo.shot_cnt = 1;
		attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Target = go_Target;
		attackInfo.go_Attacker = go_Attacker;
		// The card attribute number is cast directly to the enum, so stored values must match
		// ATTRIBUTE_TYPE members.
		attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
		attackInfo.skillInfo = aSkillInfo;
		Skill_A_221094 sa = go.AddComponent< Skill_A_221094>();
		sa.attackObjectInfo = attackInfo;
		
		// The coroutine yields each frame until the effect object is destroyed.
		while( go != null )
		{
			yield return null;
		}
	}
}
