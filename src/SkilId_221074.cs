/*
 * Defines a skill that strikes every living enemy and may make each one bleed. GetTarget gathers
 * opposing units that are not DEAD. ActiveEffectA builds one single-shot attack record per target,
 * passes them to a spawned effect and waits until that effect is destroyed. ActiveEffectB then
 * rolls a bleed chance per target; raid bosses and debuff-immune units are spared and shown a
 * message instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221074 : I_SkillInfo {

	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr attBUC = go.GetComponent<BattleUnitCtr>();
		if(attBUC == null)
		{
			Debug.LogError("스킬 검의 윤무 사용자 BattleUnitCtr이 없습니다.");
		}
		
		List<GameObject> targetList = new List<GameObject>();
		
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject goTarget = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr targetBUC = goTarget.GetComponent<BattleUnitCtr>();
			
			if(targetBUC.unitTeam != attBUC.unitTeam &&
			   targetBUC.unitLife != State.UNIT_LIFE.DEAD)
			{
				targetList.Add(goTarget);
			}
		}
		
		return targetList;
	}

	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		if(go_Attacker == null)
			yield break;
		if(go_Target_List.Count == 0)
			yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		List<Model.AttackObjectInfo> aoiList = new List<Model.AttackObjectInfo>();

		for(int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();

			float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
			// Damage is the caster's atk times the level's value1 percent, then raised by the
			// caster's attack buff ratio. skill_lv counts from 1, so it must be at least 1.
			attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
				
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;

			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;

			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;

			attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;

			aoiList.Add(attackInfo);
		}

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221074) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
	
		Skill_A_221074 sa  = go.AddComponent<Skill_A_221074>();
		sa.attackObjectInfoList = aoiList;

		while(go != null)
			yield return null;
	}

	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(go_Attacker == null)
			yield break;
		
		if(go_Target_List.Count == 0)
			yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		for(int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			
			if(buc.unitType == State.UNIT_TYPE.RAID_BOSS)
			{
				buc.ShowBuffMessage(State.BUFF_TYPE.IMMUNITY);
			}
			else
			{
				// Random.Range with ints excludes the upper bound, giving 0 to 99. A target bleeds
				// only when the roll is at most value2, so a value2 of 30 succeeds on 31 of 100
				// rolls.
				int percentage = Random.Range(0,100);

				if(percentage > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2)
					continue;

				// The chance is rolled before the immunity check, so the cancel effect plays only
				// for immune targets the roll would have hit. It runs as a separate coroutine, so
				// this loop does not wait for it.
				if(buc.NotifyDebuffImunity())
				{
					StartCoroutine(ShowBuffCancelEffect(go_Target));
				}
				else
				{
					Model.BuffAndStaters bas = new Model.BuffAndStaters();
					bas.buffType = State.BUFF_TYPE.BLEEDING;
					bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;
					// Bleed lasts value3, and damageOverTime is 1% of the target's card hp,
					// truncated: hp 2550 gives 25.
					bas.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
					bas.originSkill = aSkillInfo._skillInfo;
					
					buc.ShowBuffMessage(bas.buffType);
					
					buc.GetBuff(bas);
				}
			}
		}
	}

	IEnumerator ShowBuffCancelEffect(GameObject go_Target)
	{
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
		
		GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
	
		// The child named Sub is kept. The wait below ends once that child is destroyed, and only
		// then is the IRON_CURTAIN message shown on the target.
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
