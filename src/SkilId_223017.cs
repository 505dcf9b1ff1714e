////
///스킬 메딕의 손길
///
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Skill that removes all debuffs from the living ally carrying the most debuffs.
/// </summary>
public class SkilId_223017 : I_SkillInfo {

	#region implemented abstract members of I_SkillInfo

	public SkilId_223017 ()
	{
	}
	/// <summary>
	/// Returns null rather than an empty list when the caster has no controller or no ally is
	/// alive, so callers must check for null.
	/// </summary>
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();									//공격자 공유 변수 캐싱
		if(battleUnitCtr == null)
		{
			return null;																								//스킬 사용자 BattleUnitCtr이 없습니다. 
		}
		
		
		//아 글쎄 이게 값형식 인지 참조형식 인지 말해 달라고 
		List<GameObject> go_Target_List = new List<GameObject>();								//타겟 게임오브젝트 콘테이너

		//디버프가 가장 많은 아군 찾기
		GameObject go_RandAttackTarget = BattleDataManager.Ins.all_Unit_List			//전체 유닛중
			.Where(r=>r.GetComponent<BattleUnitCtr>().unitTeam == battleUnitCtr.unitTeam	//공격자 편이면서
			       && r.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD)	//살아있는 유닛이고 
			.OrderByDescending (r=>r.GetComponent<BattleUnitCtr>().UnitDeBuffCnt())
			.FirstOrDefault();																//일렬로 정렬 시킨 다음 가장 앞에 있는 수(디버프가 가장 많은 유닛) 가져오기

		if(go_RandAttackTarget == null)
		{
			return null;																								//자기 편이 없을 시
		}
		
		go_Target_List.Add (go_RandAttackTarget);																		//리스트에 타겟 추가


		return go_Target_List;

	}
	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;



		GameObject go_Target = go_Target_List[0];												//타격정보 넣기

		//구체 생성
		GameObject goO = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223017) as GameObject;
		goO.transform.parent = go_Attacker.transform;
		goO.transform.localPosition = Vector3.zero;
		goO.transform.localScale = Vector3.one;
		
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

		Skill_A_O_223017 sa = goO.AddComponent<Skill_A_O_223017>();
		sa.attackObjectInfo = attackInfo;

		while (goO != null) {
			yield return null;
		}
		print ("◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑메딕의 손길 종료◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑◑");
	}
	/// <summary>
	/// Only the first list entry is used; the one second wait runs before the removal so the
	/// message follows the effect.
	/// </summary>
	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;


		yield return new WaitForSeconds(1f);


		BattleUnitCtr buc = go_Target_List[0].GetComponent<BattleUnitCtr>();
		buc.ShowBuffMessage(State.BUFF_TYPE.DEBUFF_CANCELLATION);
		buc.UnitDeleteDebuff();

	}

	#endregion
}
