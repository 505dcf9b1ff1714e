/*
 * Single-target skill. GetTarget picks one unit by passing the user's LineChoice result to
 * RandomAttack. ActiveEffectA hands a 12-shot AttackObjectInfo to an effect spawned under the
 * attacker's CardMini child. ActiveEffectB puts a damage-over-time debuff on the same first
 * target. Both coroutines stop at once outside GAMEPLAY or with no attacker or targets. Both read
 * the row skillLevelInfo[skill_lv - 1], so skill_lv counts from 1. Raid bosses only get an
 * IMMUNITY message, and debuff-immune units get the immunity animation instead of the debuff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221025 : I_SkillInfo
{
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr buc = go.GetComponent<BattleUnitCtr> ();
		if (buc == null) {
			Debug.Log ("battleUnitCtr == null");
			// Returns null rather than an empty list, so callers must check for null before using
			// the result.
			return null;
		}
		List<GameObject> targetList = new List<GameObject> (); 
		GameObject target = buc.RandomAttack (buc.LineChoice());

		if (target == null) {
			Debug.Log ("battleUnitCtr == null");
			return null;
		}
		targetList.Add (target);
		return targetList;
	}

	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
			yield break;
		}
		if (go_Attacker == null || go_Target_List.Count == 0) {
			yield break;
		}

		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		GameObject go_Target = go_Target_List[0];
		AttackObjectInfo attackInfo = new AttackObjectInfo ();
		float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
		// value1 is a percent of card attack, and the buff then adds a fraction of that result:
		// atk 1000 with value1 150 gives 1500, and bufAttackPercentage 0.2 raises it to 1800.
		attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);
		attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
		attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
		attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
		attackInfo.shot_cnt = 12;
		attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;

		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Target = go_Target;
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
		attackInfo.skillInfo = aSkillInfo;

		GameObject goFlame = Instantiate(PrefabManager.Ins.PF_Skill_A_221025) as GameObject;
		goFlame.transform.parent = go_Attacker.transform.FindChild("CardMini");
		goFlame.transform.localPosition = Vector3.zero;
		goFlame.transform.localScale = Vector3.one;


		Skill_A_221025 sa = goFlame.AddComponent<Skill_A_221025>();
		sa.attackObjectInfo = attackInfo;

		// Unity reports a destroyed object as null, so the coroutine stays open until the spawned
		// effect removes itself, and anything yielding on it waits for the whole effect.
		while(goFlame != null){
			yield return null;
		}
	}

	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
			yield break;
		}
		if (go_Attacker == null || go_Target_List.Count == 0) {
			yield break;
		}

		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		GameObject go_Target = go_Target_List[0];

		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr> ();
		if (buc.unitType == State.UNIT_TYPE.RAID_BOSS) {
			buc.ShowBuffMessage (State.BUFF_TYPE.IMMUNITY);
			yield break;
		}

		if (buc.NotifyDebuffImunity ()) {
			StartCoroutine (ShowDebuffImunityEffect (go_Target));
			yield break;
		}

		BuffAndStaters bas = new BuffAndStaters ();
		bas.buffType = State.BUFF_TYPE.DOT_DAMAGE;
		bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2;
		// Tick damage is 1% of the target's own hp, truncated to an int: hp 2500 gives 25, and any
		// hp under 100 gives 0.
		bas.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
		bas.originSkill = aSkillInfo._skillInfo;

		buc.ShowBuffMessage (bas.buffType);
		buc.GetBuff (bas);

	}
	/// <summary>
	/// Started without being awaited, so ActiveEffectB returns at once. This waits until the
	/// prefab's Sub child is destroyed, then shows the IRON_CURTAIN message.
	/// </summary>
	IEnumerator ShowDebuffImunityEffect(GameObject go_Target){
		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr> ();
		GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
		GameObject goExplosion = go.transform.FindChild ("Sub").gameObject;
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		while(goExplosion != null){
			yield return null;
		}
		buc.ShowBuffMessage (State.BUFF_TYPE.IRON_CURTAIN);
	}
}
