/*
 * Implements a single-target skill that deals a nine-shot attack and then stuns the target.
 * GetTarget picks one enemy through LineChoice and RandomAttack. ActiveEffectA spawns a
 * scaled-down attack effect under the attacker and waits for it to be destroyed. If the target is
 * alive and not debuff-immune, ActiveEffectB stuns it and clears that unit's queued active skills
 * from its side's skill stack. Unlike ActiveEffectA, ActiveEffectB does not check the battle
 * state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221040 : I_SkillInfo
{
	public SkilId_221040 () : base()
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

		// Only the first entry is tested, so the list must hold at least one element.
		if (go_Attacker == null || go_Target_List [0] == null) {
			yield break;
		}
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		GameObject go_Target = go_Target_List [0];

		AttackObjectInfo attackInfo = new AttackObjectInfo ();
		float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
		attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);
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

		GameObject go = (GameObject)UnityEngine.Object.Instantiate (PrefabManager.Ins.PF_Skill_A_221040);
		go.transform.parent = go_Attacker.transform;
		// The effect is drawn at 80% of normal size.
		go.transform.localScale = Vector3.one * 0.8f;
		go.transform.localPosition = Vector3.zero;

		Skill_A_221040 sa = go.AddComponent<Skill_A_221040> ();
		sa.attackObjectInfo = attackInfo;
		while (go != null) {
			yield return null;
		}
	}

	override public IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (go_Attacker == null || go_Target_List [0] == null) {
			yield break;
		}
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		GameObject go_Target = go_Target_List [0];

		// A dead target gets neither the stun nor the immunity effect.
		if (go_Target.GetComponent<BattleUnitCtr> ().unitLife == State.UNIT_LIFE.DEAD) {
			yield break;
		}

		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr> ();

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

		// value2 is the stun duration. value2 4 stays 4, but a raid boss gets 2 after the halving
		// below, along with a TIME_REMAIN_DOWN message.
		float shockTime = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2;

		if(buc.unitType == State.UNIT_TYPE.RAID_BOSS) {
			buc.ShowBuffMessage (State.BUFF_TYPE.TIME_REMAIN_DOWN);
			shockTime *= 0.5f;
		}

		BuffAndStaters bas = new BuffAndStaters ();
		bas.buffType = State.BUFF_TYPE.STUN;
		bas.isStun = true;
		bas.buffCount = shockTime;
		bas.originSkill = aSkillInfo._skillInfo;

		// The stunned unit's pending skills are looked up in the list for its team: P1, or P2 for
		// any other team.
		List<GameObject> skillList;
		if (buc.unitTeam == State.UNIT_TEAM.P1) {
			skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP1;
		} else {
			skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP2;
		}

		// Every entry owned by the stunned unit is marked stunned. For P1, the icon animation is
		// awaited before the skill leaves the stack and returns to IDLE, so matches are handled
		// one after another. For P2, removal is immediate and is skipped for a raid boss, whose
		// entries are only marked.
		for (int i = 0; i < skillList.Count; i++) {
			GameObject tmp = skillList [i];
			// Empty slots in the skill list are skipped.
			if(tmp == null)
				continue;
			A_SkillInfo tagetASI = tmp.GetComponent<A_SkillInfo> ();
			if (tagetASI._battleUnitCtr == buc) {
				tagetASI.SetStun ();
				if (tagetASI._battleUnitCtr.unitTeam == State.UNIT_TEAM.P1) {
					yield return StartCoroutine (tagetASI.skillIconBattleCtr.UseSkillIconAni ());
					BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1SkillInStack (tagetASI);
					tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
				} else {
					if (buc.unitType != State.UNIT_TYPE.RAID_BOSS) {
						BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP2SkillInStack (tagetASI);
						tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
					}
				}
			}
		}

		// The stun is applied only after the stack is cleared, so a P1 target receives it after
		// every awaited icon animation.
		buc.ShowBuffMessage (bas.buffType);
		buc.GetBuff (bas);
	}
}
