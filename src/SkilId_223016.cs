////
///스킬 지혜
///
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Skill that heals the ally with the lowest hp ratio and fills the attack gauge of every living
/// ally.
/// </summary>
public class SkilId_223016 : I_SkillInfo {

	#region implemented abstract members of I_SkillInfo

	public SkilId_223016 ()
	{
	}
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();									//공격자 공유 변수 캐싱
		if(battleUnitCtr == null)
		{
			Debug.LogError("스킬 지혜 사용자 BattleUnitCtr이 없습니다.");
		}


		//아 글쎄 이게 값형식 인지 참조형식 인지 말해 달라고 
		List<GameObject> go_Target_List = new List<GameObject>();								//타겟 게임오브젝트 콘테이너
		for(int i=0; i<BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject friendly = BattleDataManager.Ins.all_Unit_List[i];															//게임 오브젝트 캐싱
			BattleUnitCtr determineUnitCtr = friendly.GetComponent<BattleUnitCtr>();														//판테스트용 공유 변수 캐싱
			
			if(determineUnitCtr.unitTeam == battleUnitCtr.unitTeam && determineUnitCtr.unitLife != State.UNIT_LIFE.DEAD)	//판테스트
			{
				go_Target_List.Add (friendly);
			} 
		}

		return go_Target_List;

	}
	/// <summary>
	/// Heal target is chosen here from all living allies, not from go_Target_List, which only gets
	/// buff effects.
	/// </summary>
	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{

		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;

		BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();											//공격자 버닛 컨트롤 캐싱
		//체력이 가장 적은 우리팀 유닛 찾기
		GameObject go_RandAttackTarget = BattleDataManager.Ins.all_Unit_List			//전체 유닛중
			.Where(r=>r.GetComponent<BattleUnitCtr>().unitTeam == attackerBuc.unitTeam	//공격자 편이면서
			       && r.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD)	//살아있는 유닛이고 
			.OrderBy (r=>r.GetComponent<BattleUnitCtr>()._cardInfo.curhp / r.GetComponent<BattleUnitCtr>()._cardInfo.hp)
			.FirstOrDefault();																//일렬로 증렬 시킨 다음 가장 앞에 있는 수(체력이 가장 적은 유닛) 가져오기


		//타격정보 넣기
		Model.AttackObjectInfo healInfo = new Model.AttackObjectInfo();

		// Heal is value2 percent of the chosen ally's max hp, e.g. 2000 hp with value2 15 heals
		// 300; FirstOrDefault gives null when no ally lives, which would throw here.
		float value = go_RandAttackTarget.GetComponent<BattleUnitCtr>()._cardInfo.hp * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f);
		healInfo.go_Attacker = go_Attacker;
		healInfo.go_Target = go_RandAttackTarget;
		healInfo.heal = (int)value;
		healInfo.tfAttackRandPos = Vector3.zero;
		healInfo.shot_cnt = 1;
		healInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
		healInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;



		List<Model.AttackObjectInfo> buffInfoList = new List<Model.AttackObjectInfo>();

		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			Model.AttackObjectInfo aoi = new Model.AttackObjectInfo ();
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

		//구체 생성
		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223016) as GameObject;
		go.transform.parent = go_Attacker.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		Skill_A_223016 sa = go.AddComponent<Skill_A_223016>();														//연출 플레이
		sa.healObjectInfo = healInfo;
		sa.attackObjectInfoList = buffInfoList;

		while(go != null)																							//연출 끝날 때 까지 대기
		{
			yield return null;
		}
		print("_________________________________________지혜 연출 종료!!!");
	}
	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;

		for(int i=0; i<go_Target_List.Count; i++)
		{
			//타겟 별로 게이지 업 버프 주기
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();			//게이지 체움 용 캐싱
			// value1 is a percent of the gauge, e.g. 20 fills 0.2 of it.
			float reloadRatio = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f;	//value1 = 20 = 0.2 fill gauge
			go_Target.GetComponent<BattleUnitCtr>().battleUnitBottomInfoCtr.ReloadGaugeControll(reloadRatio);
			//버프가 들어갔음을 알려  
			targetBuc.ShowBuffMessage(State.BUFF_TYPE.GAUGE_UP);

		}
	}

	#endregion
}
