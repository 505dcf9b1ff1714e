/*
 * Implements a skill that hits every living enemy and may make each one bleed. GetTarget gathers
 * units from all_Unit_List that are on another team and not DEAD. ActiveEffectA builds one attack
 * info per target and hands the whole list to a single spawned effect. ActiveEffectB rolls the
 * bleed chance for each target separately. Level data come from skillLevelInfo at skill_lv minus
 * one: value1 scales damage, value2 is the bleed chance and value3 the bleed duration.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221037 : I_SkillInfo
{
	public SkilId_221037 () : base()
	{

	}

	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr userBUC = go.GetComponent<BattleUnitCtr> ();
		if (userBUC == null) {
			Debug.LogError ("스킬 제노사이드 커터 사용자 BattleUnitCtr이 없습니다.");
		}
		List<GameObject> goList = new List<GameObject> ();
		foreach (GameObject item in BattleDataManager.Ins.all_Unit_List) {
			BattleUnitCtr buc = item.GetComponent<BattleUnitCtr> ();
			// The result may be empty when no living enemy remains, and the effect coroutines then
			// stop at their Count check.
			if (buc.unitTeam != userBUC.unitTeam && buc.unitLife != State.UNIT_LIFE.DEAD) {
				goList.Add (item);
			}
		}
		return goList;
	}

	override public IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		// Unlike ActiveEffectB, this also runs while the battle is in PAUSE.
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY && BattleDataManager.Ins.battleState != State.BATTLE_STATE.PAUSE) {
			yield break;
		}
		if (go_Attacker == null || go_Target_List.Count == 0) {
			yield break;
		}
		int skillLevel = aSkillInfo._skillInfo.skill_lv;

		List<AttackObjectInfo> attackObjectInfoList = new List<AttackObjectInfo> ();
		for (int i = 0; i < go_Target_List.Count; i++) {
			GameObject go_Target = go_Target_List [i];

			AttackObjectInfo attackInfo = new AttackObjectInfo ();
			float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
			// Every target gets the same damage: atk times value1 percent, plus the caster's
			// attack buff fraction on top.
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

			attackObjectInfoList.Add (attackInfo);
		}

		GameObject go = (GameObject)UnityEngine.Object.Instantiate (PrefabManager.Ins.PF_Skill_A_221037);
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		Skill_A_221037 sa = go.AddComponent<Skill_A_221037> ();
		// A single effect object serves all targets through this list.
		sa.attackObjectInfoList = attackObjectInfoList;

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

		for (int i = 0; i < go_Target_List.Count; i++) {
			GameObject go_Target = go_Target_List [i];     
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr> ();

			// 보스는 바로 면역 걸림
			if (buc.unitType == State.UNIT_TYPE.RAID_BOSS) {
				// Only the message is shown for this target; the roll, the immunity check and the
				// bleed are all skipped.
				buc.ShowBuffMessage (State.BUFF_TYPE.IMMUNITY);
				continue;
			}

			// Random.Range with int bounds yields 0 to 99 and the test is inclusive, so value2 30
			// passes on 31 of 100 rolls.
			int percentage = UnityEngine.Random.Range (0, 100);
			if (percentage <= aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2) {
				if (buc.NotifyDebuffImunity ()) {
					// The cancel effect runs as its own coroutine, so the loop moves to the next
					// target without waiting for it.
					StartCoroutine (ShowBuffCancelEffect (go_Target));
					continue;
				}

				BuffAndStaters bas = new BuffAndStaters ();
				bas.buffType = State.BUFF_TYPE.BLEEDING;
				bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value3;
				// damageOverTime is 1% of the target's hp, truncated: hp 5000 gives 50, and hp 99
				// gives 0.
				bas.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
				bas.originSkill = aSkillInfo._skillInfo;

				buc.ShowBuffMessage (bas.buffType);
				buc.GetBuff (bas);
			}
		}
	}

	/// <summary>
	/// Plays the show effect on the target, waits until its "Sub" child is destroyed, then shows
	/// IRON_CURTAIN.
	/// </summary>
	IEnumerator ShowBuffCancelEffect (GameObject go_Target)
	{
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr> ();
		GameObject go = (GameObject)UnityEngine.Object.Instantiate (PrefabManager.Ins.PF_222012_BuffShow);
		GameObject goExplosion = go.transform.FindChild ("Sub").gameObject;
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		while (goExplosion != null) {
			yield return null;
		}

		targetBUC.ShowBuffMessage (State.BUFF_TYPE.IRON_CURTAIN);
	}
}
