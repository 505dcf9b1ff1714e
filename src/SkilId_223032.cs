/*
 * Defines a support skill aimed at every living unit on the user's own team. ActiveEffectA builds
 * a single heal for the ally ranked first by curhp / hp, plus a zero-heal BUFF entry per target.
 * It hands both to a Skill_A_223032 component on a spawned prefab and waits until that object is
 * destroyed. ActiveEffectB then raises each target's reload gauge by a ratio taken from the level
 * data. Both effect methods stop at once outside GAMEPLAY, or when the attacker is null or the
 * target list is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

public class SkilId_223032 : I_SkillInfo
{
	public SkilId_223032 ()
	{
	}
	
	/// <summary>
	/// Returns null when go lacks a BattleUnitCtr. Otherwise it returns the same-team units not
	/// marked DEAD, which includes go itself when it is in all_Unit_List and alive.
	/// </summary>
	public override List<GameObject>GetTarget(GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		if(battleUnitCtr == null)
		{
			Debug.LogError("스킬 지혜 사용자 BattleUnitCtr이 없습니다.");
			return null;
		}
		
		List<GameObject> go_List = new List<GameObject>();
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject targetGO = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr target_BattleUnitCtr = targetGO.GetComponent<BattleUnitCtr>();
			
			if(target_BattleUnitCtr.unitTeam == battleUnitCtr.unitTeam && 
			   target_BattleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
			{
				go_List.Add(targetGO);
			}
		}
		
		return go_List;
	}
	
	public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo )
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		
		if(go_Attacker == null || go_Target_List.Count == 0)
		{
			yield break;
		}
		
		// skill_lv indexes skillLevelInfo as skill_lv - 1, so it must be at least 1.
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		
		BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();
		
		
		// The heal target is picked from all_Unit_List, not from go_Target_List. OrderBy is
		// stable, so tied ratios keep their list order.
		GameObject go_RandAttackTarget = BattleDataManager.Ins.all_Unit_List.Where(r => r.GetComponent<BattleUnitCtr>().unitTeam == attackerBuc.unitTeam &&
		                                                                           !(r.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)).OrderBy(r => r.GetComponent<BattleUnitCtr>()._cardInfo.curhp / r.GetComponent<BattleUnitCtr>()._cardInfo.hp).FirstOrDefault();
		
		
		//체력이 가장 낮은 타겟 치유
		AttackObjectInfo healInfo = new AttackObjectInfo();
		// The heal is value2 percent of max hp, truncated to int, so hp 1000 and value2 15 give
		// 150.
		float value = go_RandAttackTarget.GetComponent<BattleUnitCtr>()._cardInfo.hp * ((float)aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value2 * 0.01f);
		healInfo.go_Attacker = go_Attacker;
		healInfo.go_Target = go_RandAttackTarget;
		healInfo.heal = (int)value;
		healInfo.tfAttackRandPos = Vector3.zero;
		healInfo.shot_cnt = 1;
		healInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
		healInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;	
		
		//전체 지속치료
		List<AttackObjectInfo> buffInfoList = new List<AttackObjectInfo>();
		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			AttackObjectInfo aoi = new AttackObjectInfo();
			aoi.go_Attacker = go_Attacker;
			aoi.go_Target = go_Target;
			aoi.heal = 0;
			aoi.tfAttackRandPos = Vector3.zero;
			aoi.shot_cnt = 1;
			aoi.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			aoi.attackType = State.ATTACK_TYPE.BUFF;
			aoi.skillInfo = aSkillInfo;
			
			buffInfoList.Add(aoi);
		}

		
		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223032) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Skill_A_223032 sa = go.AddComponent<Skill_A_223032>();
		
		// The component gets the single heal and the per-target buff list as separate fields.
		sa.healObjectInfo = healInfo;
		sa.attackObjectInfoList = buffInfoList;
		
		while(go != null)
		{
			yield return null;
		}
		
		print("_________________________________________지혜 연출 종료!!!");
	}
	
	public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List,A_SkillInfo aSkillInfo )
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			yield break;
		
		if(go_Attacker == null || go_Target_List.Count == 0)
		{
			yield break;
		}
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();
			// value1 is a percent, so value1 = 40 gives a ratio of 0.4 for every target.
			float reloadRatio = (aSkillInfo._skillInfo.skillLevelInfo[skillLevel-1].value1 * 0.01f);
			
			go_Target.GetComponent<BattleUnitCtr>().battleUnitBottomInfoCtr.ReloadGaugeControll(reloadRatio);
			
			// The GAUGE_UP message is shown on each target after its gauge is changed.
			targetBuc.ShowBuffMessage(State.BUFF_TYPE.GAUGE_UP);
			
		}
	}
}
