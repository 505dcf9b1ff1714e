/*
 * Implements a single-target skill with a nine-shot attack and a delayed defence-down debuff.
 * GetTarget picks one enemy through LineChoice and RandomAttack. ActiveEffectA spawns the attack
 * effect under the attacker and waits for it to be destroyed. After a one-second wait,
 * ActiveEffectB debuffs the first target unless it reports immunity. Both coroutines stop unless
 * the battle is in GAMEPLAY when they start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221038 : I_SkillInfo
{
	public SkilId_221038 () : base()
	{

	}

	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr> ();
		if (battleUnitCtr == null) {
			Debug.Log ("battleUnitCtr == null");
			return null;
		}

		List<GameObject> list = new List<GameObject> ();
		// When RandomAttack returns null, the result is null rather than an empty list.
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
		// atk 1000 with value1 120 gives 1200, and a bufAttackPercentage of 0.5 raises it to 1800.
		attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);
		attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
		attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
		attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
		// shot_cnt is 9 here, against 1 in SkilId_221036.
		attackInfo.shot_cnt = 9;
		attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Target = go_Target;
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
		attackInfo.skillInfo = aSkillInfo;

		GameObject go = (GameObject)UnityEngine.Object.Instantiate (PrefabManager.Ins.PF_Skill_A_221038);
		go.transform.parent = go_Attacker.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		Skill_A_221038 sa = go.AddComponent<Skill_A_221038> ();
		sa.attackObjectInfo = attackInfo;

		// Returns only once the effect object has been destroyed.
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

		// The wait comes before the target is read, so the immunity check and the debuff use the
		// target's state one second later.
		yield return new WaitForSeconds (1.0f);

		GameObject go_Target = go_Target_List [0];     
		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr> ();

		// On immunity, the show effect plays until its "Sub" child is destroyed, then IRON_CURTAIN
		// is shown and no debuff is applied.
		if (buc.NotifyDebuffImunity ()) {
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
		// value3 20 becomes -0.2, and value2 sets buffCount.
		bas.deffencePercentage = -(aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value3 * 0.01f);
		bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2;
		bas.originSkill = aSkillInfo._skillInfo;

		buc.ShowBuffMessage (bas.buffType);
		buc.GetBuff (bas);
	}
}
