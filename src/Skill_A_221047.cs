/*
 * Plays a two-row sweep attack against the opposing side. Start waits for the hit list, drops out
 * if the first entry's attacker is gone or dead, and splits the targets by row. It then spawns one
 * Skill_A_O_A_221047 effect per row, with start and end points taken from the battle background's
 * slot positions. It destroys itself once both spawned effects are gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class Skill_A_221047 : MonoBehaviour 
{
	public GameObject goAttacker;
	
	/// <summary>
	/// Filled by the spawner with one entry per target; Start reads index 0, so it must hold at
	/// least one entry before Start runs.
	/// </summary>
	public List<AttackObjectInfo> attackObejectInfoList = new List<AttackObjectInfo>();
	
	private Transform tranUIRoot;
	
	void Awake()
	{
		tranUIRoot = GameObject.Find("UIRoot").transform;
	}
	
	// Use this for initialization
	IEnumerator Start () 
	{
		#region Wait Loop
		// Polls each frame until the list is assigned, and gives up if the battle leaves GAMEPLAY
		// first.
		while(attackObejectInfoList == null)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}
		#endregion
		
		// Only the first entry's attacker is checked; when it is gone or dead, the whole skill is
		// cancelled before any effect spawns.
		if(attackObejectInfoList[0].go_Attacker == null){
			Destroy(gameObject);
			yield break;
		}
		
		if(attackObejectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD){
			Destroy(gameObject);
			yield break;
		}
		
		BattleUnitCtr attackerBuc = goAttacker.GetComponent<BattleUnitCtr>();
		
		List<AttackObjectInfo> oneLineAttackObjectInfo = new List<AttackObjectInfo>();
		List<AttackObjectInfo> twoLineAttackObejctInfo = new List<AttackObjectInfo>();
		
		for(int i = 0; i < attackObejectInfoList.Count; i++)
		{
			AttackObjectInfo aoi = attackObejectInfoList[i];
			BattleUnitCtr buc = aoi.go_Target.GetComponent<BattleUnitCtr>();
			// Targets in slots L1_1 to L1_3 go to the first-row effect and all others to the
			// second; a row with no targets still gets an effect carrying an empty list.
			if(buc.unitPosition == State.UNIT_POSITION.L1_1 || buc.unitPosition == State.UNIT_POSITION.L1_2 || buc.unitPosition == State.UNIT_POSITION.L1_3)
			{
				oneLineAttackObjectInfo.Add(aoi);
			}
			else
			{
				twoLineAttackObejctInfo.Add(aoi);
			}
		}
		
		
		BattleBgManager bgm = BattleDataManager.Ins.battleManager.battleBgManager;
		Vector3 tmpPos = new Vector3();
		
		GameObject goAttack1 = Instantiate(PrefabManager.Ins.PF_Skill_A_O_A_221047) as GameObject;
		goAttack1.transform.parent = tranUIRoot;
		goAttack1.transform.localPosition = Vector3.zero;
		goAttack1.transform.localScale = Vector3.one;
		Skill_A_O_A_221047 sao = goAttack1.AddComponent<Skill_A_O_A_221047>();
		sao.attackObjectInfoList = oneLineAttackObjectInfo;
		if(attackerBuc.unitTeam == State.UNIT_TEAM.P1)
		{
			// The row runs from slot 0 to slot 2 and is stretched 0.2 past each end and dropped
			// 0.3. For example, with slot 0 at (0,0,0) and slot 2 at (2,0,0), the direction is
			// (-1,0,0), giving start (-0.2,-0.3,0) and end (2.2,-0.3,0).
			tmpPos = (bgm.p2_Position[0].transform.position - bgm.p2_Position[2].transform.position).normalized;
			sao.startPos = bgm.p2_Position[0].transform.position + tmpPos * 0.2f + Vector3.down * 0.3f;
			sao.endPos = bgm.p2_Position[2].transform.position - tmpPos * 0.2f + Vector3.down * 0.3f;
		}
		else
		{
			// The mirror case targets the p1 slots and runs from slot 2 to slot 0.
			tmpPos = (bgm.p1_Position[2].transform.position - bgm.p1_Position[0].transform.position).normalized;
			sao.startPos = bgm.p1_Position[2].transform.position + tmpPos * 0.2f + Vector3.down * 0.3f;
			sao.endPos = bgm.p1_Position[0].transform.position - tmpPos * 0.2f + Vector3.down * 0.3f;
		}
		
		GameObject goAttack2 = Instantiate(PrefabManager.Ins.PF_Skill_A_O_A_221047) as GameObject;
		goAttack2.transform.parent = tranUIRoot;
		goAttack2.transform.localPosition = Vector3.zero;
		goAttack2.transform.localScale = Vector3.one;
		sao = goAttack2.AddComponent<Skill_A_O_A_221047>();
		sao.attackObjectInfoList = twoLineAttackObejctInfo;
		if(attackerBuc.unitTeam == State.UNIT_TEAM.P1)
		{
			// The second row runs from slot 5 to slot 3 on the p2 side, or from 3 to 5 on the p1
			// side, with the same padding.
			tmpPos = (bgm.p2_Position[5].transform.position - bgm.p2_Position[3].transform.position).normalized;
			sao.startPos = bgm.p2_Position[5].transform.position + tmpPos * 0.2f + Vector3.down * 0.3f;
			sao.endPos = bgm.p2_Position[3].transform.position - tmpPos * 0.2f + Vector3.down * 0.3f;
		}
		else
		{
			tmpPos = (bgm.p1_Position[3].transform.position - bgm.p1_Position[5].transform.position).normalized;
			sao.startPos = bgm.p1_Position[3].transform.position + tmpPos * 0.2f + Vector3.down * 0.3f;
			sao.endPos = bgm.p1_Position[5].transform.position - tmpPos * 0.2f + Vector3.down * 0.3f;
		}
		
		
		#region Wait Loop
        // A destroyed GameObject compares equal to null in Unity, so this loop ends once both
        // effects have destroyed themselves.
        while (goAttack1 != null || goAttack2 != null)
        {
            yield return null;
        }
		#endregion
		
		Destroy(gameObject);
	}
}
