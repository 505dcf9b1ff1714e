/*
 * Handles a skill that marks every living enemy and, after a pause, lowers their defence.
 * GetTarget collects living units of other teams. ActiveEffectA sends a zero-heal BUFF-type
 * AttackObjectInfo per target to a Skill_A_221083 component and waits for its effect to be
 * destroyed. ActiveEffectB waits one second, then gives each target DEFENCE_DOWN unless it is
 * debuff-immune.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
	
public class SkilId_221083 : I_SkillInfo 
{
	public SkilId_221083() : base()
	{
	}
	
	override public List<GameObject> GetTarget(GameObject go)
	{
		//Find target
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		
		if (battleUnitCtr == null)
		{
			Debug.LogError("스킬 진형파괴 사용자 BattleUnitCtr이 없습니다.");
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
		
		// Each entry carries no attack value, zero heal and a neutral attribute, and the list goes
		// to the effect component as is.
		List<AttackObjectInfo> attackInfoList = new List<AttackObjectInfo>();
		
		for(int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			AttackObjectInfo aoi = new AttackObjectInfo();
			aoi.heal = 0;
			aoi.shot_cnt = 1;
			aoi.attackType = State.ATTACK_TYPE.BUFF;
			aoi.tfAttackRandPos = Vector3.zero;
			aoi.go_Target = go_Target;
			aoi.go_Attacker = go_Attacker;
			aoi.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			aoi.skillInfo = aSkillInfo;
			attackInfoList.Add(aoi);
		}
		
		GameObject go = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_Skill_A_221083);
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.AddComponent<Skill_A_221083>().attackObjectInfoList = attackInfoList;
		
		// Waits until the effect object is destroyed before control returns to the caller.
		while(go != null)
		{
			yield return null;
		}
	}
	
	override public IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		//게임 종료 시 아무런 동작을 하지 않는다. 
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		
		//타겟이 없으면 실행하지 않는다. 
		if(go_Attacker == null || go_Target_List.Count == 0) yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		//Wait
		yield return new WaitForSeconds(1.0f);
		
		//Buff 부여  Def
		for(int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			
			//BuffImunity
			if(buc.NotifyDebuffImunity())
			{
				StartCoroutine(ShowBuffCancelEffect(go_Target));
				continue;
			}
			
			BuffAndStaters bas 			= new BuffAndStaters();
			bas.buffType 				= State.BUFF_TYPE.DEFENCE_DOWN;
			// value2 is a percentage stored as a negative fraction, so value2 25 gives
			// deffencePercentage -0.25.
			bas.deffencePercentage		= -(aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f);
			// Here value1 is the duration count, not a damage percentage as in the damage skills.
			bas.buffCount 				= aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
			bas.originSkill				= aSkillInfo._skillInfo;
			
			buc.ShowBuffMessage(bas.buffType);
			buc.GetBuff(bas);
		}
	}
	
	/// <summary>
	/// Spawns the buff-show prefab on the target, waits until its "Sub" child is destroyed, then
	/// shows the IRON_CURTAIN message.
	/// </summary>
	IEnumerator ShowBuffCancelEffect(GameObject go_Target)
	{
		BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
		GameObject go = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_222012_BuffShow);
		
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		
		while(goExplosion != null)
		{
			yield return null;
		}
		targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
	}
}
