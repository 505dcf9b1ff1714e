/*
 * Implements a single-target skill that attacks one enemy and then lowers its defence. GetTarget
 * picks the enemy through the caster's LineChoice and RandomAttack. ActiveEffectA spawns an attack
 * effect that carries the computed damage info. ActiveEffectB debuffs the same target. Both
 * coroutines use only the first entry of the target list, read level data from skillLevelInfo at
 * skill_lv minus one, and stop unless the battle is in GAMEPLAY.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221036 : I_SkillInfo
{
	public SkilId_221036 () : base()
	{
		
	}

	/// <summary>
	/// Returns a one-element list, or null when the caster has no BattleUnitCtr or RandomAttack
	/// finds no unit, so "no target" comes back as null rather than as an empty list.
	/// </summary>
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr> ();
		if (battleUnitCtr == null) {
			Debug.Log ("battleUnitCtr == null");
			return null;
		}

		List<GameObject> list = new List<GameObject> ();
		GameObject unit = battleUnitCtr.RandomAttack (battleUnitCtr.LineChoice ());
		if (unit == null) {
			Debug.Log ("battleUnitCtr == null");
			return null;
		}

		list.Add (unit);
		return list;
	}

	override public IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
			yield break;
		}
		if (go_Attacker == null || go_Target_List.Count == 0) {
			yield break;
		}
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		GameObject go_Target = go_Target_List [0];

		AttackObjectInfo attackInfo = new AttackObjectInfo ();
		float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
		// Damage is atk scaled by value1 as a percentage, then raised by the attack buff fraction:
		// atk 1000 with value1 150 gives 1500, and bufAttackPercentage 0.2 adds 300 for 1800.
		attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);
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

		GameObject go = (GameObject)UnityEngine.Object.Instantiate (PrefabManager.Ins.PF_Skill_A_221036);
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		Skill_A_221036 sa = go.AddComponent<Skill_A_221036> ();
		sa.attackObjectInfo = attackInfo;

		// Keeps the coroutine alive until the spawned effect object is destroyed, so a caller that
		// yields on it waits for the whole attack.
		while (go != null) {
			yield return null;
		}
	}

	override public IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
			yield break;
		}
		if (go_Attacker == null || go_Target_List.Count == 0) {
			yield break;
		}
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		GameObject go_Target = go_Target_List [0];
		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr> ();
		// An immune target gets the show effect instead. The routine waits for its "Sub" child to
		// be destroyed, shows IRON_CURTAIN, and ends without applying the debuff.
		if (buc.NotifyDebuffImunity()) {
			GameObject go = (GameObject)UnityEngine.Object.Instantiate (PrefabManager.Ins.PF_222012_BuffShow);
			GameObject goExplosion = go.transform.FindChild ("Sub").gameObject;
			go.transform.parent = go_Target.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			while (goExplosion != null) {
				yield return null;
			}
			buc.ShowBuffMessage (State.BUFF_TYPE.IRON_CURTAIN);
			yield break;
		}

		BuffAndStaters bas = new BuffAndStaters ();
		bas.buffType = State.BUFF_TYPE.DEFENCE_DOWN;
		// value3 becomes a negative fraction: value3 20 gives -0.2.
		bas.deffencePercentage = -(aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value3 * 0.01f);
		bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2;
		bas.originSkill = aSkillInfo._skillInfo;

		buc.ShowBuffMessage (bas.buffType);
		buc.GetBuff (bas);
	}
}
