/*
 * Implements a skill that strikes up to three random living enemies. GetTarget collects units on
 * other teams that are not DEAD and, when four or more exist, drops random ones until three
 * remain. ActiveEffectA builds a three-shot attack info for each chosen target and passes the list
 * to one effect object placed under UIRoot instead of under the attacker. The coroutine ends when
 * that object is destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221039 : I_SkillInfo
{
	public SkilId_221039 () : base()
	{

	}

	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr userBUC = go.GetComponent<BattleUnitCtr> ();
		if (userBUC == null) {
			Debug.LogError ("스킬 지원사격 사용자 BattleUnitCtr이 없습니다.");
		}

		State.UNIT_TEAM userTeam = userBUC.unitTeam;
		List<GameObject> goList = new List<GameObject> ();
		foreach (GameObject item in BattleDataManager.Ins.all_Unit_List) {
			BattleUnitCtr buc = item.GetComponent<BattleUnitCtr> ();
			if (buc.unitTeam != userTeam && buc.unitLife != State.UNIT_LIFE.DEAD) {
				goList.Add (item);
			}
		}
		// Three or fewer enemies are all returned, possibly none. Five enemies lose two random
		// entries.
		if (goList.Count < 4) {
			return goList;
		} else {
			GameObject temp;
			while (goList.Count != 3) {
				// With int bounds the upper limit is excluded, so randNum is always a valid index
				// into the shrinking list.
				int randNum = UnityEngine.Random.Range (0, goList.Count);
				temp = goList [randNum];
				goList.Remove (temp);
			}
			return goList;
		}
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

		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo> ();
		for (int i = 0; i < go_Target_List.Count; i++) {
			GameObject go_Target = go_Target_List [i];

			AttackObjectInfo attackInfo = new AttackObjectInfo ();
			float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
			attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 3;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;

			attackInfoList.Add (attackInfo);
		}

		GameObject go = (GameObject)UnityEngine.Object.Instantiate (PrefabManager.Ins.PF_Skill_A_221039);
		// Parented to the scene object named UIRoot, so the zero local position is that root's
		// origin rather than the attacker's.
		go.transform.parent = UnityEngine.GameObject.Find ("UIRoot").transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		Skill_A_221039 sa = go.AddComponent<Skill_A_221039> ();
		sa.attackObjectInfoList = attackInfoList;

		// Holds the coroutine until the effect object is destroyed.
		while (go != null) {
			yield return null;
		}
	}
}
