/*
 * Defines a skill aimed at one enemy. GetTarget picks a single unit through the attacker's
 * LineChoice and RandomAttack. ActiveEffectA spawns a nine-shot attack effect on that target and
 * waits for it to be destroyed. ActiveEffectB makes the target bleed unless it is a raid boss or
 * debuff-immune.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221076 : I_SkillInfo {

	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr attBUC = go.GetComponent<BattleUnitCtr>();
		if(attBUC == null)
		{
			Debug.Log("battleUnitCtr == null");
			// Returns null rather than an empty list when the caster has no BattleUnitCtr or when
			// no target is found.
			return null;
		}
		
		List<GameObject> targetList = new List<GameObject>();


		GameObject target = attBUC.RandomAttack(attBUC.LineChoice());
		if(target == null)
		{
			Debug.Log("battleUnitCtr == null");
			return null;
		}

		targetList.Add(target);
		
		return targetList;
	}

	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		// Only the first list entry is used, so the list must hold at least one element.
		if(go_Attacker == null || go_Target_List[0] == null)
			yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		GameObject go_Target = go_Target_List[0];

		float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
		Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
		attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
		attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
		attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
		attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
		attackInfo.shot_cnt = 9;
		attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Target = go_Target;
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
		attackInfo.skillInfo = aSkillInfo;


		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221076) as GameObject;
		// This effect is parented to the target, not the caster, and placed 50 units below the
		// target's origin in local space.
		go.transform.parent = go_Target.transform;
		go.transform.localPosition = Vector3.down * 50.0f;
		go.transform.localScale = Vector3.one;

		Skill_A_221076 sa= go.AddComponent<Skill_A_221076>();
		sa.attackObjectInfo = attackInfo;


		while(go != null)
			yield return null;
	}
	
	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(go_Attacker == null || go_Target_List[0] == null)
			yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		GameObject go_Target = go_Target_List[0];
		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
		
		if(buc.unitType == State.UNIT_TYPE.RAID_BOSS)
		{
			buc.ShowBuffMessage(State.BUFF_TYPE.IMMUNITY);
			yield break;
		}

		// For immune units the cancel effect is awaited inline. The method waits until the Sub
		// child is destroyed, shows IRON_CURTAIN and stops without applying bleed.
		if(buc.NotifyDebuffImunity())
		{
			GameObject go = GameObject.Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
			GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
			go.transform.parent = go_Target.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			
			while(goExplosion != null)
				yield return null;
			
			buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
			yield break;

		}

		// There is no chance roll here, so bleed always lands on the remaining targets. It lasts
		// value2 and uses 1% of the target's card hp as damageOverTime.
		Model.BuffAndStaters bas = new Model.BuffAndStaters();
		bas.buffType = State.BUFF_TYPE.BLEEDING;
		bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2;		
		bas.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
		bas.originSkill = aSkillInfo._skillInfo;
		buc.ShowBuffMessage(bas.buffType);
		buc.GetBuff(bas);
	}
}
