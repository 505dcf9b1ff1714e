/*
 * Implements a skill that strikes a whole enemy row and may leave damage over time on the units it
 * hits. GetTarget uses the unit controller to pick one random enemy, takes that enemy's row, and
 * gathers every living opposing unit in that row from the battle's unit list. ActiveEffectA builds
 * one attack record per gathered target, hands them all to a spawned effect object, and waits
 * until that object is destroyed. ActiveEffectB rolls a damage-over-time debuff for each target,
 * skipping raid bosses and units that report debuff immunity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221017 : I_SkillInfo
{

	public SkilId_221017()
	{ }

	// 타겟 획득.
	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr buc = go.GetComponent<BattleUnitCtr>();

		if (buc == null)
			print("battleUnitCtr == null");

		List<GameObject> targetList = new List<GameObject>();

		// The random pick only decides which row is hit and is not itself returned; with no pick,
		// or a pick without a controller, the list comes back empty.
		GameObject targetGO = buc.RandomAttack(buc.LineChoice());

		State.UNIT_POSITION attackPose;

		// 공격 대상이 있을 경우(배틀 종료전에)
		if (targetGO != null)
		{
			// 공격 대상 타입 확인.
			BattleUnitCtr targetBuc = targetGO.GetComponent<BattleUnitCtr>();

			// 없을 리 없음..
			if (targetBuc != null)
			{
				attackPose = targetGO.GetComponent<BattleUnitCtr>().unitPosition;
			}
			else
				return targetList;
		}
		else
			return targetList;

		// Any unit on another team that is not dead is kept. The row test treats L1_1 to L1_3 as
		// the front row and every other position as the back row, so a back-row pick gathers only
		// L2_1 to L2_3 units.
		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject targeting = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr targetBuc = targeting.GetComponent<BattleUnitCtr>();

			// 아군  체크
			if (targetBuc.unitTeam != buc.unitTeam && targetBuc.unitLife != State.UNIT_LIFE.DEAD)
			{
				// 적군
				if (attackPose == State.UNIT_POSITION.L1_1 || attackPose == State.UNIT_POSITION.L1_2 || attackPose == State.UNIT_POSITION.L1_3) // 1열
				{
					if ((targetBuc.unitPosition == State.UNIT_POSITION.L1_1 || targetBuc.unitPosition == State.UNIT_POSITION.L1_2 || targetBuc.unitPosition == State.UNIT_POSITION.L1_3)) // 1열 체크
						targetList.Add(targeting);
				}
				else // 2열
				{
					if ((targetBuc.unitPosition == State.UNIT_POSITION.L2_1 || targetBuc.unitPosition == State.UNIT_POSITION.L2_2 || targetBuc.unitPosition == State.UNIT_POSITION.L2_3)) // 2열 체크
						targetList.Add(targeting);
				}
			}
		}

		return targetList;
	}


	// 스킬 효과
	public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		// Ends without effect once the battle has left the gameplay state or there is nothing to
		// hit.
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		if (go_Attacker == null || go_Target_List.Count == 0)
			yield break;

		// skill_lv is one-based: level 1 reads skillLevelInfo[0] below.
		int skillLevel = aSkillInfo._skillInfo.skill_lv;

		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();

		for (int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject goTarget = go_Target_List[i];

			AttackObjectInfo attackInfo = new AttackObjectInfo();

			// Basic Attack Damage
			float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;

			// value1 is a percentage of the card's attack, and the attack buff is added as a
			// fraction of that result: atk 1000 with value1 150 gives 1500, and a
			// bufAttackPercentage of 0.2 then adds 300 for 1800.
			attackInfo.atk = atk * ((aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1) * 0.01f);

			// Attack Up Buff.
			attackInfo.atk += (attackInfo.atk * (aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage));

			// 방어력 무시
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;

			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 4;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = goTarget;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;

			attackInfoList.Add(attackInfo);
		}

		// The effect is parented to the attacker and gets the whole list. The loop below then
		// polls every frame until the object is gone, so a caller that yields on this method
		// resumes only after the effect ends.
		GameObject goSkill = Instantiate(PrefabManager.Ins.PF_Skill_A_221017) as GameObject;
		goSkill.transform.parent = go_Attacker.transform;
		goSkill.transform.localPosition = Vector3.zero;
		goSkill.transform.localScale = Vector3.one;

		Skill_A_221017 aSkill = goSkill.AddComponent<Skill_A_221017>();
		aSkill.attackObjectInfoList = attackInfoList;
		aSkill.goAttacker = go_Attacker;
		aSkill.isReady = true;

		while (goSkill != null)
		{
			yield return null;
		}

		yield break;
	}

	// 패시브 효과
	public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if (go_Attacker == null || go_Target_List.Count == 0)
			yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;

		for (int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];

			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

			// 보스
			if (buc.unitType == State.UNIT_TYPE.RAID_BOSS)
				buc.ShowBuffMessage(State.BUFF_TYPE.IMMUNITY);
			else
			{
				// 디버프 면역 확인.
				if (buc.NotifyDebuffImunity())
				{
					// The cancel effect is started and not awaited, so the loop moves on to the
					// next target at once.
					StartCoroutine(ShowBuffCancelEffect(go_Target));
					continue;
				}

				// Random.Range with ints gives 0 to 99, and any roll above value2 skips. With
				// value2 30, rolls 0 through 30 apply the debuff, which is 31 of the 100 possible
				// rolls.
				int ratio = Random.Range(0, 100);

				// 확률 적용
				if (ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2)
					continue;

				// 버프 상태이상 생성.
				BuffAndStaters bas = new BuffAndStaters();
				bas.buffType = State.BUFF_TYPE.DOT_DAMAGE;
				// value3 becomes the buff count. Each tick is 1% of the target's card hp,
				// truncated to int: hp 2500 gives 25, and hp 99 gives 0.
				bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;
				bas.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
				bas.originSkill = aSkillInfo._skillInfo;

				buc.ShowBuffMessage(bas.buffType);

				// 디버프 적용
				buc.GetBuff(bas);
			}
		}

		yield break;
	}


	/// <summary>
	/// Plays the buff-show prefab on the target and waits until its child named Sub is destroyed.
	/// Only then does it show the IRON_CURTAIN message on that unit.
	/// </summary>
	IEnumerator ShowBuffCancelEffect(GameObject go_Target)
	{
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();

		GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		while (goExplosion != null)
		{
			yield return null;
		}

		targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);

	}





}
