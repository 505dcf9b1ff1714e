/*
 * Single-target skill that strikes twice. GetTarget picks one enemy the same way as 221069,
 * through the caster's LineChoice and RandomAttack, and returns null if there is none.
 * ActiveEffectA fills one ATTACK_SKILL AttackObjectInfo with shot_cnt 2 and attaches it to an
 * effect object on the attacker. It then polls every frame until that object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// info=SkilID_221071
/// 경전차 - 다발 / 공격
/// contents = 경전차의 공격력으로 2회 공격을 합니다.
/// </summary>
public class SkilId_221071 : I_SkillInfo {
	
	public SkilId_221071()
	{ }

	/// <summary>
	/// SkilId_221071 스킬 대상고르기 
	/// </summary>
	/// <returns>The target.</returns>
	/// <param name="go">Go.</param>
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if(battleUnitCtr == null)
		{ 
			Debug.Log("battleUnitCtr == null");
			return null;
		}
		
		List<GameObject> go_List = new List<GameObject>();
		// A null enemy means there is nothing to hit, so the method returns null rather than an
		// empty list.
		GameObject go_Enemy = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
		
		if(go_Enemy == null)
		{
			Debug.Log("battleUnitCtr == null");
			return null;
		}
		
		
		go_List.Add(go_Enemy);
		return go_List;
	}

	/// <summary>
	/// Skil Id_221071 스킬 액티브a 
	/// </summary>
	/// <param name="go_Attacker">Go_ attacker.</param>
	/// <param name="go_Target_List">Go_ target_ list.</param>
	/// <param name="aSkillInfo">A skill info.</param>
	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{ yield break; }
		if(go_Attacker == null || go_Target_List.Count == 0)
		{ yield break; }		
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
		
		Model.AttackObjectInfo aoi = new Model.AttackObjectInfo();
		aoi.go_Attacker = go_Attacker;
		aoi.go_Target = go_Target_List[0];
		// Here the damage percentage comes from value1, and defence pierce comes from the caster's
		// buff rather than the level table. For example, atk 120, value1 50 and
		// bufAttackPercentage 0.2 give 60, then 60 + 12 = 72.
		aoi.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
		aoi.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
		aoi.atk += aoi.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
		aoi.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
		aoi.shot_cnt = 2;
		aoi.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
		aoi.tfAttackRandPos = Vector3.zero;
		aoi.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
		aoi.skillInfo = aSkillInfo;
		
		// attackList holds the spawned effect objects that the wait loop below watches, and here
		// it only ever gets one.
		List<GameObject> attackList = new List<GameObject>();
		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_221071) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Skill_A_221071 sa = go.AddComponent<Skill_A_221071>();
		sa.attackObjectInfo = aoi;
	
		attackList.Add(go);
		
		// cnt keeps its value between frames. With the single entry it stays 0 while the object
		// exists and becomes 1 in the frame the object is found destroyed, because Unity then
		// reports it as null. That matches attackList.Count and ends the wait.
		int cnt = 0;
		
		while(true)
		{
			for(int i = 0; i < attackList.Count; i ++)
			{
				GameObject attack = attackList[i];
				if(attack == null)
				{
					cnt ++;
				}
			}
			
			if(cnt == attackList.Count)
			{
				break;
			}		
				yield return null;
		}
	}
}
