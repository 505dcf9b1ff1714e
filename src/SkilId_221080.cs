/*
 * Handles a skill that hits every living enemy and may then make each one bleed. GetTarget
 * collects the targets. ActiveEffectA hands one attack per living target to a Skill_A_221080
 * component on a spawned effect and waits until that effect is gone. ActiveEffectB rolls a bleed
 * debuff for each target. Both effect coroutines stop at once unless the battle is in GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221080 : I_SkillInfo
{
	public SkilId_221080() : base()
	{
	}

	/// <summary>
	/// Returns null only when the caster has no BattleUnitCtr. With no living enemies it returns an
	/// empty list, which the effect methods treat as nothing to do.
	/// </summary>
	override public List<GameObject> GetTarget(GameObject go)
	{
		//Find target
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		
		if (battleUnitCtr == null)
		{
			print ("battleUnitCtr == null");
			return null;
		}
		
		List<GameObject> go_Target_List = new List<GameObject>();
		
		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject _go = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr _buc = _go.GetComponent<BattleUnitCtr>();
			
			// Team and life are the only filters, so every living unit not on the caster's team
			// becomes a target.
			if (_buc.unitTeam != battleUnitCtr.unitTeam && _buc.unitLife != State.UNIT_LIFE.DEAD)
			{
				go_Target_List.Add(_go);
			}
		}
		
		return go_Target_List;
	}
	
	override public IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		//게임 종료 시 아무런 동작을 하지 않는다. 
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		
		//타겟이 없으면 실행하지 않는다. 
		if(go_Attacker == null || go_Target_List.Count == 0) yield break;
		
		// skill_lv is 1-based, so level 1 reads skillLevelInfo[0].
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();
		
		for(int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			if(go_Target == null) continue;
			
			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();
			
			if(targetBuc.unitLife == State.UNIT_LIFE.DEAD) continue;
			
			AttackObjectInfo attackInfo = new AttackObjectInfo();
			float atk	= aSkillInfo._battleUnitCtr._cardInfo.atk;
			// value1 is a percentage of the caster's card attack; for example, atk 1000 with
			// value1 150 gives 1500.
			attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
			// The attack buff is a fraction added on top: with bufAttackPercentage 0.2, the 1500
			// above becomes 1800.
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.skillInfo = aSkillInfo;
			
			attackInfoList.Add(attackInfo);
		}
		
		GameObject go = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_Skill_A_221080);
		go.transform.parent = go_Attacker.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		Skill_A_221080 sa = go.AddComponent<Skill_A_221080>();
		sa.attackObjectInfoList = attackInfoList;
		
		// Unity's overloaded null check turns true once the effect object is destroyed, so this
		// yields every frame until then and the caller waits for the whole effect.
		while(go != null)
		{
			yield return null;
		}
	}
	
	override public IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		//게임 종료 시 아무런 동작을 하지 않는다. 
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		
		//타겟이 없으면 실행하지 않는다. 
		if(go_Attacker == null || go_Target_List.Count == 0) yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		for(int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			if(go_Target == null) continue;
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			if(buc.unitLife == State.UNIT_LIFE.DEAD) continue;
			
			// Raid bosses are immune to this bleed and only get the immunity message.
			if(buc.unitType == State.UNIT_TYPE.RAID_BOSS)
			{
				buc.ShowBuffMessage(State.BUFF_TYPE.IMMUNITY);
				continue;
			}
			
			//Debuff 부여 실패 확률 체크. 
			int percentage = Random.Range(0, 100);
			
			// With ints, Random.Range excludes 100, so the roll runs from 0 to 99 and the debuff
			// applies when it is at most value2; value2 30 succeeds on 31 of 100 rolls.
			if(percentage > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2) continue;
			
			// The cancel display for an immune target is started without waiting, and the loop
			// moves on.
			if(buc.NotifyDebuffImunity())
			{
				StartCoroutine(ShowBuffCancelEffect(go_Target));
				continue;
			}
			
			BuffAndStaters bas 			= new BuffAndStaters();
			bas.buffType 				= State.BUFF_TYPE.BLEEDING;
			bas.buffCount 				= aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;
			// Bleed damage per tick is 1% of the target's card hp, truncated; hp 2550 gives 25.
			bas.damageOverTime		 	= (int)(buc._cardInfo.hp * 0.01f);
			bas.originSkill				= aSkillInfo._skillInfo;
			
			buc.ShowBuffMessage(bas.buffType);
			buc.GetBuff(bas);
		}
	}
	
	/// <summary>
	/// Spawns the buff-show prefab on the target, waits until its "Sub" child is destroyed, then
	/// shows IRON_CURTAIN on the target.
	/// </summary>
	IEnumerator ShowBuffCancelEffect(GameObject go_Target)
	{
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
		GameObject go = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_222012_BuffShow);
		
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		
		while(goExplosion != null)
		{
			yield return null;
		}
		targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
	}
}
