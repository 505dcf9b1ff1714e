/*
 * Defines a skill that picks at most two random living enemies and fires eight shots at each.
 * GetTarget keeps opposing units that are not DEAD and trims that list at random. ActiveEffectA
 * builds one attack record per kept target, hands them to a Skill_A_221022 component on a prefab
 * spawned under the attacker, and waits until that object is destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221022 : I_SkillInfo {

	public SkilId_221022()
	{
	}

	public override List<GameObject> GetTarget( GameObject go )
	{
		BattleUnitCtr greenEarth_BUC = go.GetComponent<BattleUnitCtr>();
		if(greenEarth_BUC == null)
		{
			Debug.LogError("스킬 속사포 사용자 BattleUnitCtr이 없습니다.");
		}
		// Reads the caster's team once before the loop and compares every unit against it.
		State.UNIT_TEAM unitTeam = greenEarth_BUC.unitTeam;
		List<GameObject> goList = new List<GameObject>();
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject go1 = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr buf = go1.GetComponent<BattleUnitCtr>();
			if(buf.unitTeam != unitTeam  && buf.unitLife != State.UNIT_LIFE.DEAD)
			{
				goList.Add(go1);
			}
		}
		// Two or fewer enemies are all returned unchanged.
		if(goList.Count < 3)
		{
			return goList;
		}
		else
		{
			// Drops random entries until two remain, so five enemies lose three. The survivors
			// keep their original relative order.
			while(goList.Count != 2)
			{
				int rand = UnityEngine.Random.Range(0, goList.Count);
				GameObject goTemp = goList[rand];
				goList.Remove(goTemp);
			}
			return goList;
		}
	}
	
	public override IEnumerator ActiveEffectA( GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)
			yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		List<Model.AttackObjectInfo> attackInfoList = new List<Model.AttackObjectInfo>();
		for(int i=0; i< go_Target_List.Count; ++i) {
			GameObject go_Target = go_Target_List[i];
			Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
			float key = aSkillInfo._battleUnitCtr._cardInfo.atk;
			// value1 is a percentage of card atk, and the buff ratio then scales the result, so
			// atk 800 with value1 50 and a 0.1 buff gives 440.
			attackInfo.atk = key * (((float)aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1) * 0.01f);
			attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
			attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
			attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
			attackInfo.shot_cnt = 8;
			attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
			attackInfo.tfAttackRandPos = Vector3.zero;
			attackInfo.go_Target = go_Target;
			attackInfo.go_Attacker = go_Attacker;
			attackInfo.attributeType  = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
			attackInfo.skillInfo = aSkillInfo;
			attackInfoList.Add(attackInfo);
		}
		
		GameObject go = UnityEngine.Object.Instantiate(PrefabManager.Ins.PF_Skill_A_221022) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Skill_A_221022 sa = go.AddComponent<Skill_A_221022>();
		sa.attackObjectInfoList = attackInfoList;
		// Stays alive frame by frame until the effect object is destroyed.
		while(go != null) {
			yield return null;
		}
	}
}
