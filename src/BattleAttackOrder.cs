/*
 * Runs the battle's repeating action loop. StartBattleEventOrder replays idle animations and,
 * while the state is GAMEPLAY or SKILLCAST, starts one pass. Each pass waits a frame, counts the
 * living units on each team and, if both teams have survivors, runs a skill coroutine: an
 * automatic cast or a reserved skill. It then waits 0.05 s and calls StartBattleEventOrder again,
 * so the loop ends once the state leaves those two values. attackLoopFlag lets only one pass
 * proceed at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleAttackOrder : MonoBehaviour {
	bool attackLoopFlag = false;
	
	public void StartBattleEventOrder()
	{
		// 待机动画
		BattleUnitIdleAnimation ();
		
		// 战斗中进行循环、大战场战斗完结 - 小战场战斗完结 - 回放的时候退出循环
		if (BattleDataManager.Ins.battleState == State.BATTLE_STATE.GAMEPLAY || BattleDataManager.Ins.battleState == State.BATTLE_STATE.SKILLCAST) {
			//战斗序列进行中
			StartCoroutine (CalculateBattleEventOrder ());
		}
	}
	
	IEnumerator CalculateBattleEventOrder ()
	{
		yield return null;
		
		// A pass that finds another already running exits without calling back, so duplicate
		// starts collapse into one loop.
		if (attackLoopFlag){
			yield break;
		}
		
		attackLoopFlag = true;
		
		int p1_cnt = 0;
		int p2_cnt = 0;
		
		// 双方队伍存活检查,逆着检查，让NPC先攻击
		for (int i = BattleDataManager.Ins.all_Unit_List.Count - 1; i >= 0; i--) {
			switch (BattleDataManager.Ins.all_Unit_List [i].GetComponent<BattleUnitCtr> ().unitTeam) {
			case State.UNIT_TEAM.P1:
				if (BattleDataManager.Ins.all_Unit_List [i].GetComponent<BattleUnitCtr> ().unitLife != State.UNIT_LIFE.DEAD) {
					p1_cnt++;
				}
				break;
			case State.UNIT_TEAM.P2:
				if (BattleDataManager.Ins.all_Unit_List [i].GetComponent<BattleUnitCtr> ().unitLife != State.UNIT_LIFE.DEAD) {
					p2_cnt++;
				}
				break;
			}
		}
		BattleSkillControl battleSkillControl = BattleDataManager.Ins.battleManager.battleSkillControl;
		
		// If either team has no survivors, no skill is cast, but the loop still reschedules
		// itself.
		if (p1_cnt != 0 && p2_cnt != 0) {
			// 自動戰鬥開啓
			if (BattleDataManager.Ins.battlePlayerAutoSkill) {
				// In auto mode a reserved skill takes priority over the automatic cast.
				if (battleSkillControl.reservationSkillInfo == null) {
					// 没有预约技能时，自动释放技能
					yield return StartCoroutine(battleSkillControl.AutoCastingSkillForPlayer(State.UNIT_TEAM.P1));
				}
				else {
					// 有预约技能时，直接发动预约技能
					yield return StartCoroutine(battleSkillControl.ReservationSkillUse());
				}
			}
			else {
				// 有预约技能时，直接发动预约技能
				if (battleSkillControl.reservationSkillInfo != null) {
					yield return StartCoroutine(battleSkillControl.ReservationSkillUse());
				}
			}
		}
		
		// The flag is cleared before the wait, so the restart below can enter a new pass.
		attackLoopFlag = false;
		
		//frame skip
		yield return new WaitForSeconds (0.05f);
		
		// Each restart also starts new idle animation coroutines for every living unit.
		StartBattleEventOrder ();
	}
	

	void BattleUnitIdleAnimation ()
	{
		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++) {
			
			BattleUnitCtr battleUnitCtr = BattleDataManager.Ins.all_Unit_List [i].GetComponent<BattleUnitCtr> ();
			if (battleUnitCtr.unitLife != State.UNIT_LIFE.DEAD) {
				StartCoroutine (battleUnitCtr.battleUnitReaction.UnitIdleAnimation ());
			}
		}
	}
}
