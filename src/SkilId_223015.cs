///
////스킬 선견
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Skill whose targets are all living allies on the caster's team. ActiveEffectA hands one
/// AttackObjectInfo per target to a single effect object and waits for it to be destroyed.
/// ActiveEffectB gives every target DEFENCE_UP, then 0.1 seconds later gives every target
/// IRON_CURTAIN.
/// </summary>
public class SkilId_223015 : I_SkillInfo {

	#region implemented abstract members of I_SkillInfo

	public SkilId_223015 ()
	{
	}
	public override List<GameObject> GetTarget (GameObject go)
	{
		//버프를 받을 대상을 서치
		//생존 아군 전체를 대상으로 한다.
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();									//공격자 공유 변수 캐싱
		// The error is only logged; the method continues into the loop.
		if(battleUnitCtr == null)
		{
			Debug.LogError("스킬 선견 사용자 BattleUnitCtr이 없습니다.");
		}


		//아 글쎄 이게 값형식 인지 참조형식 인지 말해 달라고 
		List<GameObject> go_Target_List = new List<GameObject>();								//타겟 게임오브젝트 콘테이너
		for(int i=0; i<BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject friendly = BattleDataManager.Ins.all_Unit_List[i];															//게임 오브젝트 캐싱
			BattleUnitCtr determineUnitCtr = friendly.GetComponent<BattleUnitCtr>();														//판테스트용 공유 변수 캐싱
			
			if(determineUnitCtr.unitTeam == battleUnitCtr.unitTeam && determineUnitCtr.unitLife != State.UNIT_LIFE.DEAD )	//판테스트
			{
				go_Target_List.Add (friendly);
			} 
		}
		return go_Target_List;

	}
	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;

		// Every entry is a neutral BUFF with heal 0, differing only by target.
		List<Model.AttackObjectInfo> aoiList = new List<Model.AttackObjectInfo>();							//Atk Obj Info 리스트

		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];

			Model.AttackObjectInfo aoi = new Model.AttackObjectInfo ();											//타겟별 AOI 생성
			aoi.go_Target = go_Target; 					            												//aoi타겟정보 넣기
			aoi.go_Attacker = go_Attacker; 							
			aoi.attackType = State.ATTACK_TYPE.BUFF;
			aoi.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
			aoi.heal = 0;
			aoi.shot_cnt = 1;
			aoi.skillInfo = aSkillInfo;
			aoi.tfAttackRandPos = Vector3.zero;

			aoiList.Add(aoi);																					//리스트에 AOI 담기
		}

		// One effect object is parented to the attacker at zero local offset for the whole target
		// list.
		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223015) as GameObject;							//연출용 프리팹 생성
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Skill_A_223015 sa = go.AddComponent<Skill_A_223015>();
		sa.attackObjectInfoList = aoiList;
		// The coroutine ends only after the effect object has been destroyed.
		while(go != null)
		{
			yield return null;
		}
	}

	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;

		// The level indexes skillLevelInfo at skill_lv - 1. value1 gives the defence buff's count,
		// value2 the defence percentage, and value3 the IRON_CURTAIN count.
		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		{
			//타겟들에게 방어력 버프 주기
			for(int i=0; i<go_Target_List.Count; i++)
			{
				GameObject go_Target = go_Target_List[i];
				//defence Up
				Model.BuffAndStaters buffAndStaters = new Model.BuffAndStaters();
				{
					//넘겨줄 버프메세지에 정보 넣기
					buffAndStaters.buffType = State.BUFF_TYPE.DEFENCE_UP;
					// The percentage is stored as a fraction: value2 = 20 becomes 0.2.
					buffAndStaters.deffencePercentage = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f;
					buffAndStaters.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
					buffAndStaters.originSkill = aSkillInfo._skillInfo;
					//타겟 캐싱
					BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
					buc.ShowBuffMessage(buffAndStaters.buffType);
					//버프 메세지 넘기기
					buc.GetBuff(buffAndStaters);
				}
			}
		}

		// Every target gets DEFENCE_UP before any target gets IRON_CURTAIN, with 0.1 seconds
		// between the two passes.
		yield return new WaitForSeconds(0.1f);

		{
			//타겟들에게 아이언 커튼 버프주기
			for(int i=0; i<go_Target_List.Count; i++)
			{
				GameObject go_Target = go_Target_List[i];
				Model.BuffAndStaters buffAndStaters = new Model.BuffAndStaters();
				{
					buffAndStaters.buffType = State.BUFF_TYPE.IRON_CURTAIN;
					// IRON_CURTAIN takes its count from value3, separate from the defence buff's
					// value1.
					buffAndStaters.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3;
					buffAndStaters.originSkill = aSkillInfo._skillInfo;
					//타겟 캐싱
					BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
					buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
					//버프 메세지 넘기기
					buc.GetBuff(buffAndStaters);
				}
			}
		}
	}

	#endregion
}
