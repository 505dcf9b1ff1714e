/*
 * Handles a single-phase skill that damages every living enemy. GetTarget collects living units of
 * other teams. ActiveEffectA builds one skill attack per living target, scaled by the caster's
 * attack and attack buff. It passes the list to a Skill_A_221081 component on a spawned effect and
 * yields until that effect is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221081 : I_SkillInfo 
{
	public SkilId_221081() : base()
	{
	}
	
	override public List<GameObject> GetTarget(GameObject go)
	{
		//Find target
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		
		if (battleUnitCtr == null)
		{
			print ("battleUnitCtr == null");
			return null;
		}
		
		List<GameObject> go_Target_List = new List<GameObject>();
		
		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject _go = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr _buc = _go.GetComponent<BattleUnitCtr>();
			
			if (_buc.unitTeam != battleUnitCtr.unitTeam && _buc.unitLife != State.UNIT_LIFE.DEAD)
			{
				go_Target_List.Add(_go);
			}
		}
		
		return go_Target_List;
	}
	
	override public IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		//게임 종료 시 아무런 동작을 하지 않는다. 
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		
		//타겟이 없으면 실행하지 않는다. 
		if(go_Attacker == null || go_Target_List.Count == 0) yield break;
		
		// Read only to decide where the effect object is parented.
		BattleUnitCtr attackerBuc 	= go_Attacker.GetComponent<BattleUnitCtr>();
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();
		
		for(int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			if(go_Target == null) continue;
			
			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();
			
			if(targetBuc.unitLife == State.UNIT_LIFE.DEAD) continue;
			
			AttackObjectInfo attackInfo = new AttackObjectInfo();
			float atk	= aSkillInfo._battleUnitCtr._cardInfo.atk;
			// value1 is a percentage of card attack: atk 800 with value1 120 gives 960 before the
			// attack buff is added.
			attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.skillInfo = aSkillInfo;
			
			attackInfoList.Add(attackInfo);
		}
		
		GameObject go = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_Skill_A_221081);
		
		// The effect is attached to a fixed slot on the opposing side of the battle background
		// rather than to the caster: a P2 caster uses p1_Position[4], and any other team uses
		// p2_Position[1].
		if(attackerBuc.unitTeam == State.UNIT_TEAM.P2)
			go.transform.parent = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform;
		else
			go.transform.parent = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[1].transform;
		
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		Skill_A_221081 sa = go.AddComponent<Skill_A_221081>();
		sa.attackObjectInfoList = attackInfoList;
		
		// Yields every frame until the effect object is destroyed, so the skill ends only when its
		// effect does.
		while(go != null)
		{
			yield return null;
		}
	}
}
