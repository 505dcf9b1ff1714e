/*
 * Implements a skill that sends three shockwaves along one enemy row and may stun the units they
 * hit. GetTarget returns the unit controller's line choice unchanged. ActiveEffectA reads the row
 * from the first target and picks the three matching slot transforms on the opposing side. It
 * fires a shot toward the middle slot, spawns one shockwave per slot a second later, and waits
 * until all of them are destroyed. ActiveEffectB rolls a stun for each living target, halves its
 * length on raid bosses, and pulls the stunned unit's pending skill out of its team's stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221018 : I_SkillInfo
{

	public SkilId_221018()
	{ }

	// 타겟 획득.
	public override List<GameObject> GetTarget(GameObject go)
	{
		BattleUnitCtr buc = go.GetComponent<BattleUnitCtr>();
		if (buc == null)
			print("battleUnitCtr == null");

		return buc.LineChoice();
	}


	// 스킬 효과
	public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{

		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		if (go_Attacker == null || go_Target_List.Count == 0)
			yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		// Only the first target's position picks the row. Positions L1_1 to L1_3 mean the front
		// row; any other position means the back row.
		State.UNIT_POSITION attackPos = go_Target_List[0].GetComponent<BattleUnitCtr>().unitPosition;

		Transform[] targetPosition = new Transform[3];

		// 공격 위치.
		BattleUnitCtr attackerBUC = go_Attacker.GetComponent<BattleUnitCtr>();
		// A P1 attacker aims at p2_Position and a P2 attacker aims at p1_Position. Slots 0 to 2
		// are the front row and slots 3 to 5 the back row, so targetPosition ends up holding one
		// row's three slots in order.
		if (attackerBUC.unitTeam == State.UNIT_TEAM.P1)
		{
			if (attackPos == State.UNIT_POSITION.L1_1 || attackPos == State.UNIT_POSITION.L1_2 || attackPos == State.UNIT_POSITION.L1_3)
			{
				targetPosition[0] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[0].transform;
				targetPosition[1] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[1].transform;
				targetPosition[2] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[2].transform;
			}
			else
			{
				targetPosition[0] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[3].transform;
				targetPosition[1] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[4].transform;
				targetPosition[2] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[5].transform;
			}
		}
		else if (attackerBUC.unitTeam == State.UNIT_TEAM.P2)
		{
			if (attackPos == State.UNIT_POSITION.L1_1 || attackPos == State.UNIT_POSITION.L1_2 || attackPos == State.UNIT_POSITION.L1_3)
			{
				targetPosition[0] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[0].transform;
				targetPosition[1] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[1].transform;
				targetPosition[2] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[2].transform;
			}
			else
			{
				targetPosition[0] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[3].transform;
				targetPosition[1] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform;
				targetPosition[2] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[5].transform;
			}
		}

		// Checked after the slots are chosen but before anything spawns, so a dead attacker spawns
		// nothing.
		if (attackerBUC.unitLife == State.UNIT_LIFE.DEAD)
			yield break;

		// 포탄을 転がす.
		GameObject goShoot = Instantiate(PrefabManager.Ins.PF_Skill_S_O_221018) as GameObject;
		goShoot.transform.parent = go_Attacker.transform;
		goShoot.transform.localScale = Vector3.one;
		// The shot starts 80 units above the attacker and is aimed at the middle slot,
		// targetPosition[1].
		goShoot.transform.localPosition = new Vector3(0.0f, 80.0f, 0.0f);
		Skill_S_O_221018 sso = goShoot.AddComponent<Skill_S_O_221018>();
		sso.tranAttacker = go_Attacker.transform;
		sso.tranTarget = targetPosition[1];
		sso.goAttacker = go_Attacker;

		// The shockwaves start only one second after the shot is launched.
		yield return new WaitForSeconds(1.0f);


		// 미리 만들어서... 위치 지정.
		List<GameObject> goShockwaveList = new List<GameObject>();


		// cnt runs alongside i and names the slot being filled. It is compared to position enum
		// values: cnt itself for the front row, cnt + 3 for the back row.
		int cnt = 0;
		for (int i = 0; i < targetPosition.Length; i++)
		{
			Transform tmp = targetPosition[i];
			AttackObjectInfo attackInfo = new AttackObjectInfo();

			// Basic Attack Damage
			float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;

			// Every wave deals the same damage: value1 percent of card attack, plus the buff
			// share. For example, atk 800 with value1 120 gives 960, and a buff of 0.25 raises it
			// to 1200.
			attackInfo.atk = atk * ((aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1) * 0.01f);

			// Attack Up Buff.
			attackInfo.atk += (attackInfo.atk * (aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage));

			// 방어력 무시
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;

			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.skillInfo = aSkillInfo;

			// 1열 공격
			if (attackPos == State.UNIT_POSITION.L1_1 || attackPos == State.UNIT_POSITION.L1_2 || attackPos == State.UNIT_POSITION.L1_3)
			{
				for (int j = 0; j < go_Target_List.Count; j++)
				{
					GameObject targetObj = go_Target_List[j];

					// Takes the first living target whose position value equals cnt, so each wave
					// is aimed at no more than one unit.
					if (targetObj.GetComponent<BattleUnitCtr>().unitPosition == (State.UNIT_POSITION)cnt
						&& targetObj.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD)
					{
						attackInfo.go_Target = targetObj;
						break;
					}
				}
			}
			else
			{
				for (int j = 0; j < go_Target_List.Count; j++)
				{
					GameObject targetObj = go_Target_List[j];

					if (targetObj.GetComponent<BattleUnitCtr>().unitPosition == (State.UNIT_POSITION)cnt + 3
						&& targetObj.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD)
					{
						attackInfo.go_Target = targetObj;
						break;
					}
				}
			}

			// An empty slot, or one whose unit is dead, still gets a wave, aimed at the slot's own
			// object.
			if (attackInfo.go_Target == null)
			{
				attackInfo.go_Target = tmp.gameObject;
			}

			// Every wave is parented to the middle slot at local zero, and only the first, with
			// cnt 0, starts at zero scale. Waves spawn 0.2 seconds apart, so the three take about
			// 0.6 seconds after the one-second wait.
			GameObject goShokwave = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221018) as GameObject;
			goShokwave.transform.parent = targetPosition[1];

			if (cnt != 0)
				goShokwave.transform.localScale = Vector3.one;
			else
				goShokwave.transform.localScale = Vector3.zero;

			goShokwave.transform.localPosition = Vector2.zero;
			goShokwave.AddComponent<Skill_A_O_221018>().attackObjectInfo = attackInfo;
			goShockwaveList.Add(goShokwave);

			// 딜레이.
			yield return new WaitForSeconds(0.2f);
			cnt++;
		}

		int shockwaveCnt = 0;

		// Each frame counts destroyed waves and then resets the count. The method returns only
		// once every wave object in the list is gone.
		while (true)
		{
			for(int i = 0; i < goShockwaveList.Count; i++)
			{
				GameObject shockwave = goShockwaveList[i];

				if(shockwave == null)
				{
					shockwaveCnt++;
				}
			}

			if(shockwaveCnt == goShockwaveList.Count)
			{
				break;
			}

			shockwaveCnt = 0;
			yield return null;
		}




	}

	// 패시브 효과
	public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		// Unlike the passive in a damage-over-time skill, this one also stops if the battle has
		// left gameplay.
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		if (go_Attacker == null || go_Target_List.Count == 0)
			yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;

		for (int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];

			// Dead targets are skipped before the immunity check, so they show no effect.
			if (go_Target.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
				continue;

			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

			// 디버프 면역 확인.
			if (buc.NotifyDebuffImunity())
			{
				// Immune units get a cancel effect that is not awaited, and they get no stun roll.
				StartCoroutine(ShowDebuffImunityEffect(go_Target));
				continue;
			}

			// Rolls 0 to 99, and the stun lands when the roll is at most value2. With value2 50,
			// it lands on 51 of the 100 rolls.
			int stunPer = Random.Range(0, 100);

			// 확률 적용
			if (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 < stunPer)
				continue;

			// 기본 정지 시간
			float shockTime = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;

			// 보스냐?
			if (buc.unitType == State.UNIT_TYPE.RAID_BOSS)
			{
				// alert보여주고
				buc.ShowBuffMessage(State.BUFF_TYPE.TIME_REMAIN_DOWN);

				// 시간 절반 깎아주고
				shockTime *= 0.5f;
			}

			// 버프 상태이상 생성.
			BuffAndStaters bas = new BuffAndStaters();
			bas.buffType = State.BUFF_TYPE.STUN;
			bas.isStun = true;
			// buffCount holds the stun length from value3, halved above for raid bosses, so 3
			// becomes 1.5.
			bas.buffCount = shockTime;
			bas.originSkill = aSkillInfo._skillInfo;

			// 스킬 매니져
			List<GameObject> skillList;

			// The stunned unit's own team list is searched, because that team's skill entries are
			// the ones tied to this unit.
			if (buc.unitTeam == State.UNIT_TEAM.P1)
				skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP1;
			else
				skillList = BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP2;

			// Null entries are skipped. SetStun is called on each skill owned by the stunned unit,
			// unless that skill is already in the stun state.
			for (int j = 0; j < skillList.Count; j++)
			{
				GameObject tmp = skillList[j];
				if (tmp == null)
					continue;

				A_SkillInfo tagetASI = tmp.GetComponent<A_SkillInfo>();

				// 적 수만큼 스킬을 돌려서..그 중에 내가 찾는 대상과 같은 경우(죽음....)
				if (tagetASI._battleUnitCtr == buc)
				{
					if (tagetASI.stateSkillCast != State.SKILL_STATE.STUN)
					{
						tagetASI.SetStun();
					}

					// For P1, the icon animation and the stack update are both awaited, so this
					// coroutine pauses for each stunned P1 unit. A P2 skill is removed from the
					// stack at once, and a P2 raid boss keeps its stacked skill.
					if (tagetASI._battleUnitCtr.unitTeam == State.UNIT_TEAM.P1)
					{
						yield return StartCoroutine(tagetASI.skillIconBattleCtr.UseSkillIconAni());
						BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1SkillInStack(tagetASI);
						tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;

						yield return StartCoroutine(BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillStackP1());
					}
					else if (buc.unitType != State.UNIT_TYPE.RAID_BOSS)
					{
						BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP2SkillInStack(tagetASI);
						tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
					}

				}
			}

			// The message and the buff come after the stack work, once for each stunned target.
			buc.ShowBuffMessage(bas.buffType);

			// 적 스턴 적용
			buc.GetBuff(bas);
		}

		yield break;
	}

	/// <summary>
	/// Shows the buff-show prefab on an immune target and waits for its Sub child to be destroyed.
	/// Only then does it show the IRON_CURTAIN message.
	/// </summary>
	IEnumerator ShowDebuffImunityEffect(GameObject go_Target)
	{
		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
		GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		while (goExplosion != null)
		{
			yield return null;
		}

		buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
	}
}
