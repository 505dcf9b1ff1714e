////
///스킬 구호
///
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Skill whose targets are living allies standing in L1 positions. ActiveEffectA packs one
/// AttackObjectInfo per target into a list and hands it to a single effect object. ActiveEffectB
/// gives each target a heal-over-time buff.
/// </summary>
public class SkilId_223014 : I_SkillInfo {

	#region implemented abstract members of I_SkillInfo

	public SkilId_223014 ()
	{
	}
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();											//공격자 공유 변수 캐싱
		// Here a missing component is only logged; the method does not return, and the loop below
		// still runs.
		if(battleUnitCtr == null)
		{
			print("battleUnitCtr == null");
		}


		//아 글쎄 이게 값형식 인지 참조형식 인지 말해 달라고 
		List<GameObject> go_Target_List = new List<GameObject>();								//타겟 게임오브젝트 콘테이너
		for(int i=0; i<BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject friendly = BattleDataManager.Ins.all_Unit_List[i];														//게임 오브젝트 캐싱
			BattleUnitCtr determineUnitCtr = friendly.GetComponent<BattleUnitCtr>();												//판테스트용 공유 변수 캐싱

			if(determineUnitCtr.unitTeam == battleUnitCtr.unitTeam && determineUnitCtr.unitLife != State.UNIT_LIFE.DEAD)			//판테스트1
			{
				// Only L1_1, L1_2 and L1_3 qualify, so allies in any other position are left out
				// and the list may be empty.
				switch(determineUnitCtr.unitPosition)
				{
				case State.UNIT_POSITION.L1_1:
				case State.UNIT_POSITION.L1_2:
				case State.UNIT_POSITION.L1_3:
					go_Target_List.Add (friendly);
					break;
				}
			}
		}
		return go_Target_List;

	}
	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;

		List<Model.AttackObjectInfo> aoiList = new List<Model.AttackObjectInfo>();
		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];

			Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();

			//타격정보 넣기
			attackInfo.heal = 0; 
			attackInfo.shot_cnt = 1;
			attackInfo.attackType = State.ATTACK_TYPE.BUFF;
			attackInfo.tfAttackRandPos = Vector3.zero;

			attackInfo.go_Target = go_Target; 					            	//atack정보에 타겟정보 넣기
			attackInfo.go_Attacker = go_Attacker; 

			attackInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;

			attackInfo.skillInfo = aSkillInfo;
			aoiList.Add(attackInfo);
		}

		// One effect object serves the whole target list, unlike the per-target objects of the
		// enemy-wide skill.
		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223014) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		Skill_A_223014 sa = go.AddComponent<Skill_A_223014>();
		sa.attackObjectInfoList = aoiList;
		// The coroutine completes only once the effect object has been destroyed.
		while(go != null)
		{
			yield return null;
		}
	}




	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			// Null entries are skipped, so a target removed since selection gets no buff.
			if(go_Target == null)continue;
			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();						//체력 회복 용 캐싱
			//Heal Over Time
			Model.BuffAndStaters buffAndStaters = new Model.BuffAndStaters();
			{
				//넘겨줄 버프메세지에 정보 넣기
				buffAndStaters.buffType = State.BUFF_TYPE.DOT_HEAL;
				// value1 sets how many ticks the buff lasts.
				buffAndStaters.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
				// The total heal is max hp × value2 percent, spread evenly over buffCount ticks
				// and truncated. With hp 1000, value2 30 and value1 4: 1000 × 0.3 / 4 = 75 per
				// tick.
				buffAndStaters.healOverTime = (int)(targetBuc._cardInfo.hp * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f) / buffAndStaters.buffCount);
				buffAndStaters.originSkill = aSkillInfo._skillInfo;

				//타겟 캐싱
				BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
				// The message is shown before GetBuff hands the buff to the unit.
				buc.ShowBuffMessage(buffAndStaters.buffType);
				//버프 메세지 넘기기
				buc.GetBuff(buffAndStaters);
			}
		}
	}

	#endregion
}
