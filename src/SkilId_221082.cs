/*
 * Handles a skill that strikes one randomly chosen enemy and then stuns it. GetTarget asks the
 * caster's BattleUnitCtr for a random target on the line it chooses. ActiveEffectA builds a
 * nine-shot attack on that target and waits for the Skill_A_221082 effect to be destroyed.
 * ActiveEffectB applies STUN and also pulls the stunned unit's queued active skills out of its
 * team's skill stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221082 : I_SkillInfo 
{
	public SkilId_221082() : base()
	{
	}
	
	override public List<GameObject> GetTarget(GameObject go)
	{
		//Find target
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
		
		if (battleUnitCtr == null)
		{
			Debug.Log("battleUnitCtr == null");
			return null;
		}
		
		List<GameObject> go_Target_List = new List<GameObject>();
		
		// A null result from RandomAttack means no target was found, and the method then returns
		// null rather than an empty list.
		GameObject randomTarget = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());
		
		if (randomTarget == null)
		{
			Debug.Log("battleUnitCtr == null");
			return null;
		}
		
		go_Target_List.Add(randomTarget);
		
		return go_Target_List;
	}
	
	override public IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		//게임 종료 시 아무런 동작을 하지 않는다. 
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) yield break;
		
		//타겟이 없으면 실행하지 않는다. 
		if(go_Attacker == null || go_Target_List.Count == 0) yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		// Only the first entry is attacked, matching the single target that GetTarget returns.
		GameObject go_Target = go_Target_List[0];
		AttackObjectInfo attackInfo = new AttackObjectInfo();
		float atk				= aSkillInfo._battleUnitCtr._cardInfo.atk;
		attackInfo.atk				= atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
		attackInfo.atk 			+= attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;
		// Besides damage, this attack carries the caster's defence-pierce ratio and its card
		// attribute cast to ATTRIBUTE_TYPE.
		attackInfo.defencePierce	= aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
		attackInfo.cri 				= aSkillInfo._battleUnitCtr._cardInfo.cri;
		attackInfo.shot_cnt = 9;
		attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
		attackInfo.tfAttackRandPos = Vector3.zero;
		attackInfo.go_Attacker = go_Attacker;
		attackInfo.go_Target = go_Target;
		attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
		attackInfo.skillInfo = aSkillInfo;
		
		GameObject go = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_Skill_A_221082);
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Skill_A_221082 sa = go.AddComponent<Skill_A_221082>();
		sa.attackObjectInfo = attackInfo;
		
		while(go != null)
		{
			yield return null;
		}
	}
	
	override public IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(go_Attacker == null || go_Target_List.Count == 0) yield break;
		
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		
		for(int i = 0; i < go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			
			if(go_Target.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD) continue;
			
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			
			//BuffImunity
			if(buc.NotifyDebuffImunity())
			{
				StartCoroutine(ShowDebuffImunityEffect(go_Target));
				continue;
			}
			
			// value2 becomes the stun's buffCount; a raid boss gets half, so 4 becomes 2.
			float shockTime = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2;
			
			//Boss impact time half
			if(buc.unitType == State.UNIT_TYPE.RAID_BOSS)
			{
				buc.ShowBuffMessage(State.BUFF_TYPE.TIME_REMAIN_DOWN);
				shockTime *= 0.5f;
			}
			
			BuffAndStaters bas 			= new BuffAndStaters();
			bas.buffType 				= State.BUFF_TYPE.STUN;
			bas.isStun					= true;
			bas.buffCount 				= shockTime;
			bas.originSkill				= aSkillInfo._skillInfo;
			
			//Stun cancell
			List<GameObject> skillList;
			
			// The target's team decides which active-skill list is searched for the stunned unit's
			// skills.
			if(buc.unitTeam == State.UNIT_TEAM.P1)
				skillList	= BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP1;
			else
				skillList	= BattleDataManager.Ins.battleManager.battleSkillControl.goActiveSkillInfoListP2;
			
			for(int j = 0; j < skillList.Count; j++)
			{	
				GameObject tmp = skillList[j];
				
				if(tmp == null) continue;
				
				A_SkillInfo tagetASI = tmp.GetComponent<A_SkillInfo>();
				
				// Only skills owned by the stunned unit are touched, and SetStun is skipped when a
				// skill is already in STUN.
				if(tagetASI._battleUnitCtr == buc)
				{
					if(tagetASI.stateSkillCast != State.SKILL_STATE.STUN)
						tagetASI.SetStun();
					
					if(tagetASI._battleUnitCtr.unitTeam == State.UNIT_TEAM.P1)			//P1 skill stun
					{
						// For P1, the icon animation finishes, the skill leaves the stack and goes
						// IDLE, then the stack is rebuilt. Each step is awaited, so this coroutine
						// pauses here before the buff is applied.
						yield return StartCoroutine(tagetASI.skillIconBattleCtr.UseSkillIconAni());
						BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1SkillInStack(tagetASI);
						tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
						yield return StartCoroutine(BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillStackP1());
					}
					else if(buc.unitType != State.UNIT_TYPE.RAID_BOSS)		//Not P1
					{
						BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP2SkillInStack(tagetASI);
						tagetASI.stateStackState = State.SKILL_STACK_STATE.IDLE;
					}
				}
			}
			// Because the message and buff come after the stack cleanup, P1 targets show them only
			// once the animations end.
			buc.ShowBuffMessage(bas.buffType);
			buc.GetBuff(bas);
		}
	}
	
	/// <summary>
	/// Waits for the prefab's "Sub" child to be destroyed, then shows IRON_CURTAIN on the target.
	/// </summary>
	IEnumerator ShowDebuffImunityEffect(GameObject go_Target)
	{
		BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
		GameObject go = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_222012_BuffShow);
		
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		
		go.transform.parent = go_Target.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		
		while(goExplosion != null)
		{
			yield return null;
		}
		buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
	}
}
