/*
 * Implements a skill that fires three shots one after another and then two volleys of bullets
 * across one enemy row. GetTarget returns the unit controller's line choice unchanged.
 * ActiveEffectA picks the row from the first target and the three matching slots on the opposing
 * side, then plays each shot until it is destroyed. After that it spawns six bullets, one per slot
 * per volley, and waits until all of them are gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221019 : I_SkillInfo
{

	public SkilId_221019()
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
		State.UNIT_POSITION attackPos = go_Target_List[0].GetComponent<BattleUnitCtr>().unitPosition;

		Transform[] targetPosition = new Transform[3];

		// 공격 위치.
		BattleUnitCtr attackerBUC = go_Attacker.GetComponent<BattleUnitCtr>();
		if (attackerBUC.unitTeam == State.UNIT_TEAM.P1)
		{
			// Here the back row is tested first: L2_1 to L2_3 select slots 3 to 5, and any other
			// position selects slots 0 to 2.
			if (attackPos == State.UNIT_POSITION.L2_1 || attackPos == State.UNIT_POSITION.L2_2 || attackPos == State.UNIT_POSITION.L2_3)
			{
				targetPosition[0] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[3].transform;
				targetPosition[1] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[4].transform;
				targetPosition[2] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[5].transform;
			}
			else
			{
				targetPosition[0] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[0].transform;
				targetPosition[1] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[1].transform;
				targetPosition[2] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[2].transform;
			}
		}
		else if (attackerBUC.unitTeam == State.UNIT_TEAM.P2)
		{
			if (attackPos == State.UNIT_POSITION.L2_1 || attackPos == State.UNIT_POSITION.L2_2 || attackPos == State.UNIT_POSITION.L2_3)
			{
				targetPosition[0] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[3].transform;
				targetPosition[1] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform;
				targetPosition[2] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[5].transform;
			}
			else
			{
				targetPosition[0] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[0].transform;
				targetPosition[1] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[1].transform;
				targetPosition[2] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[2].transform;
			}
		}

		// A dead attacker stops here, before any shot is spawned.
		if (attackerBUC.unitLife == State.UNIT_LIFE.DEAD)
			yield break;

		// 포탄을 転がす.
		for (int i = 0; i < 3; i++)
		{
			// The three shots run in sequence: each is spawned at the attacker and polled until
			// destroyed before the next one starts.
			GameObject goShoot = Instantiate(PrefabManager.Ins.PF_Skill_S_O_221019) as GameObject;
			Skill_S_O_221019 sso = goShoot.AddComponent<Skill_S_O_221019>();
			sso.goAttacker = go_Attacker;
			goShoot.transform.parent = go_Attacker.transform;
			goShoot.transform.localScale = Vector3.one;
			goShoot.transform.localPosition = Vector3.zero;

			while (goShoot != null)
			{
				yield return null;
			}
		}

		// 총알을 曰射しろ
		List<GameObject> bulletList = new List<GameObject>();
		// Two volleys over the same three slots make six bullets. cnt restarts at 0 in each
		// volley, so it names the slot again.
		for (int j = 0; j < 2; j++)
		{
			int cnt = 0;
			for (int i = 0; i < targetPosition.Length; i++)
			{
				Transform tmp = targetPosition[i];
				AttackObjectInfo attackInfo = new AttackObjectInfo();

				// Basic Attack Damage
				float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;

				// Each bullet takes half the usual share: atk 1000 with value1 150 gives 750
				// before the buff, so the two volleys on one slot total 1500.
				attackInfo.atk = atk * 0.5f * ((aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1) * 0.01f);

				// Attack Up Buff.
				attackInfo.atk += (attackInfo.atk * (aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage));

				// 방어력 무시
				attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;

				attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
				attackInfo.shot_cnt = 1;
				attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
				attackInfo.tfAttackRandPos = Vector3.zero;
				attackInfo.go_Target = null;
				attackInfo.go_Attacker = go_Attacker;
				attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
				attackInfo.skillInfo = aSkillInfo;

				if (attackPos == State.UNIT_POSITION.L2_1 || attackPos == State.UNIT_POSITION.L2_2 || attackPos == State.UNIT_POSITION.L2_3)
				{
					for (int k = 0; k < go_Target_List.Count; k++)
					{
						GameObject targetObj = go_Target_List[k];

						// A unit is picked only if it is alive when its bullet is made. The back
						// row compares against cnt + 3, the front row against cnt.
						if (targetObj.GetComponent<BattleUnitCtr>().unitPosition == (State.UNIT_POSITION)cnt + 3
							&& targetObj.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD)
						{
							attackInfo.go_Target = targetObj;
							break;
						}
					}

				}
				else
				{

					for (int k = 0; k < go_Target_List.Count; k++)
					{
						GameObject targetObj = go_Target_List[k];

						if (targetObj.GetComponent<BattleUnitCtr>().unitPosition == (State.UNIT_POSITION)cnt
							&& targetObj.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD)
						{
							attackInfo.go_Target = targetObj;
							break;
						}
					}
				}

				// With no living unit in the slot, the bullet is aimed at the slot object itself.
				if (attackInfo.go_Target == null)
				{
					attackInfo.go_Target = tmp.gameObject;
				}

				GameObject goBullet = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221019) as GameObject;
				// Each bullet is parented to its own slot at local zero. Bullets spawn 0.2 seconds
				// apart, about 1.2 seconds for all six.
				goBullet.transform.parent = tmp;
				goBullet.transform.localScale = Vector3.one;
				goBullet.transform.localPosition = Vector3.zero;
				goBullet.AddComponent<Skill_A_O_221019>().attackObjectInfo = attackInfo;
				bulletList.Add(goBullet);

				// 딜레이.
				yield return new WaitForSeconds(0.2f);
				cnt++;
			}
		}

		int bulletCnt = 0;

		// Polls every frame, counting destroyed bullets from zero each time, and ends once every
		// bullet in the list is gone.
		while (true)
		{
			for(int i = 0; i < bulletList.Count; i++)
			{
				GameObject go = bulletList[i];

				if(go == null)
				{
					bulletCnt++;
				}
			}

			if(bulletCnt == bulletList.Count)
			{
				break;
			}

			bulletCnt = 0;
			yield return null;
		}
	}
}
