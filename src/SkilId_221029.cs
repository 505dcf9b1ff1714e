/*
 * Row-wide skill; GetTarget returns the attacker's LineChoice list unfiltered as the targets.
 * ActiveEffectA builds a one-shot AttackObjectInfo per target and spawns one effect on the
 * attacker. It gives that effect the three stage positions of the targeted row on the opposing
 * side. ActiveEffectB rolls a stun for each living target, halves its length on raid bosses, pulls
 * the stunned unit's skills out of its team's skill stack, and applies a STUN buff. Its loop
 * yields on P1 animations, so targets are handled one after another across frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221029 : I_SkillInfo {
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr buc = go.GetComponent<BattleUnitCtr>();
		if (buc == null) {
			print ("battleUnitCtr == null");
		}
		return buc.LineChoice();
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

		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();

		State.UNIT_POSITION pos = State.UNIT_POSITION.L1_1;

		for (int i = 0; i < go_Target_List.Count; i++) {
			GameObject goTarget = go_Target_List[i];
			AttackObjectInfo attackInfo = new AttackObjectInfo ();
			// pos is overwritten on each pass, so after the loop it holds the last target's
			// position, and that position alone selects the row below.
			pos = goTarget.GetComponent<BattleUnitCtr>().unitPosition;

			float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
			attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;

			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = goTarget;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;

			attackInfoList.Add(attackInfo);
		}

		GameObject goSkill = Instantiate (PrefabManager.Ins.PF_Skill_A_221029) as GameObject;
		goSkill.transform.parent = go_Attacker.transform;
		goSkill.transform.localPosition = Vector3.zero;
		goSkill.transform.localScale = Vector3.one;

		Skill_A_221029 sa = goSkill.AddComponent<Skill_A_221029> ();
		sa.targetPosition = new Vector3[3];
		BattleBgManager bgm = BattleDataManager.Ins.battleManager.battleBgManager;

		// A P1 attacker aims at p2_Position, and any other team aims at p1_Position. Positions
		// L1_1 to L1_3 pick slots 0 to 2, and any other position picks slots 3 to 5.
		if (go_Attacker.GetComponent<BattleUnitCtr> ().unitTeam == State.UNIT_TEAM.P1) {
			if (pos == State.UNIT_POSITION.L1_1 || pos == State.UNIT_POSITION.L1_2 || pos == State.UNIT_POSITION.L1_3) {
				sa.targetPosition [0] = bgm.p2_Position [0].transform.position;
				sa.targetPosition [1] = bgm.p2_Position [1].transform.position;
				sa.targetPosition [2] = bgm.p2_Position [2].transform.position;
			} else {
				sa.targetPosition [0] = bgm.p2_Position [3].transform.position;
				sa.targetPosition [1] = bgm.p2_Position [4].transform.position;
				sa.targetPosition [2] = bgm.p2_Position [5].transform.position;
			}
		} else {
			if (pos == State.UNIT_POSITION.L1_1 || pos == State.UNIT_POSITION.L1_2 || pos == State.UNIT_POSITION.L1_3) {
				sa.targetPosition [0] = bgm.p1_Position [0].transform.position;
				sa.targetPosition [1] = bgm.p1_Position [1].transform.position;
				sa.targetPosition [2] = bgm.p1_Position [2].transform.position;
			} else {
				sa.targetPosition [0] = bgm.p1_Position [3].transform.position;
				sa.targetPosition [1] = bgm.p1_Position [4].transform.position;
				sa.targetPosition [2] = bgm.p1_Position [5].transform.position;
			}
		}

		sa.attackObjectInfoList = attackInfoList;

		// Ends only after the spawned effect is destroyed.
		while(goSkill != null){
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

		for (int i = 0; i < go_Target_List.Count; i++) {
			GameObject go_Target = go_Target_List [i];

			if (go_Target.GetComponent<BattleUnitCtr> ().unitLife == State.UNIT_LIFE.DEAD) {
				continue;
			}
			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr> ();

			if (targetBuc.NotifyDebuffImunity ()) {
				StartCoroutine (ShowDebuffImunityEffect (go_Target));
				continue;
			}

			// Random.Range with ints excludes the upper bound, so stunPer is 0 to 99. The stun
			// lands when value2 is at least stunPer: value2 30 succeeds on 31 of 100 rolls, and
			// value2 99 or more always succeeds.
			int stunPer = Random.Range (0, 100);
			if (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value2 < stunPer) {
				continue;
			}
			

			// value3 is the stun length, and a raid boss gets half of it, so 4 becomes 2.
			float frozenTime = aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value3 ;
			if (targetBuc.unitType == State.UNIT_TYPE.RAID_BOSS) {
				targetBuc.ShowBuffMessage (State.BUFF_TYPE.TIME_REMAIN_DOWN);
				frozenTime *= 0.5f;
			}
			BuffAndStaters bas = new BuffAndStaters ();
			bas.buffType = State.BUFF_TYPE.STUN;
			bas.isStun = true;
			bas.buffCount = frozenTime;
			bas.originSkill = aSkillInfo._skillInfo;

			// Searches the active-skill list of the stunned unit's own team for skills owned by
			// that unit, so they can be stunned and removed from the stack.
			List<GameObject> skillList;
			if (targetBuc.unitTeam == State.UNIT_TEAM.P1) {
				skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP1;
			} else {
				skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP2;
			}
			for (int j = 0; j < skillList.Count; j++) {
				GameObject tmp = skillList[j];
				if (tmp == null) continue;

                A_SkillInfo tagetASI = tmp.GetComponent<A_SkillInfo>();
				if (tagetASI._battleUnitCtr == targetBuc) {
					// SetStun is called only when the skill is not already in the STUN state.
					if(tagetASI.stateSkillCast != State.SKILL_STATE.STUN){
						tagetASI.SetStun();
					}
					if(tagetASI._battleUnitCtr.unitTeam == State.UNIT_TEAM.P1){
						// For P1, the icon animation finishes before the skill leaves the stack.
						// The stack refresh is also awaited before the next skill or target is
						// handled.
						yield return StartCoroutine(tagetASI.skillIconBattleCtr.UseSkillIconAni());
						BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1SkillInStack (tagetASI);
						tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
						yield return StartCoroutine(BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillStackP1 ());
					}else{
						// A P2 raid boss keeps its stacked skills, and only the SetStun above
						// applies to them.
						if(targetBuc.unitType != State.UNIT_TYPE.RAID_BOSS){
							BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP2SkillInStack (tagetASI);
							tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
						}
					}
				}
            }
			
			// The buff is applied after the stack cleanup, so for P1 targets it lands only once
			// those animations end.
			targetBuc.ShowBuffMessage(bas.buffType);
			targetBuc.GetBuff (bas);
		}
	}
	/// <summary>
	/// Started with StartCoroutine and not awaited, so the stun loop moves on to the next target.
	/// This waits for the Sub child to be destroyed, then shows IRON_CURTAIN.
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
