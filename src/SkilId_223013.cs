//////
///스킬 섬멸, 병법
/// 
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Skill whose targets are every living unit on the other team. ActiveEffectA gives each target its
/// own effect object and waits for all of them to finish. ActiveEffectB removes the targets' buffs
/// by chance.
/// </summary>
public class SkilId_223013 : I_SkillInfo {

	#region implemented abstract members of I_SkillInfo

	public SkilId_223013 ()
	{
	}
	/// <summary>
	/// Returns null when the caller has no BattleUnitCtr. Otherwise it returns a list, possibly
	/// empty, of units that are on a different team from the caller and not DEAD.
	/// </summary>
	public override List<GameObject> GetTarget (GameObject go)
	{
		BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();									//공격자 공유 변수 캐싱
		if(battleUnitCtr == null)
		{
			print("battleUnitCtr == null");
			return null;	//공격 대상이 없습니다.
		}

		//아 글쎄 이게 값형식 인지 참조형식 인지 말해 달라고 
		List<GameObject> go_Target_List = new List<GameObject>();								//타겟 게임오브젝트 콘테이너
		for(int i=0; i<BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject enemy = BattleDataManager.Ins.all_Unit_List[i];																			//게임 오브젝트 캐싱
			BattleUnitCtr determineUnitCtr = enemy.GetComponent<BattleUnitCtr>();															//판테스트용 공유 변수 캐싱

			if(determineUnitCtr.unitTeam != battleUnitCtr.unitTeam && determineUnitCtr.unitLife != State.UNIT_LIFE.DEAD)	//판테스트
			{
				go_Target_List.Add (enemy);
			} 
		}
		return go_Target_List;
	}
	public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;

		List<GameObject> goSkillList = new List<GameObject>();
		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];

			// Each target gets its own effect object. It is parented to the attacker at zero local
			// offset, so it starts at the attacker's position.
			GameObject goO = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223013) as GameObject;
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

			Skill_A_O_223013 sa = goO.AddComponent<Skill_A_O_223013>();
			sa.attackObjectInfo = attackInfo;

			goSkillList.Add(goO);
		}

		// Waits until every spawned effect object is gone, since Unity's == null is true for
		// destroyed objects. endCnt counts destroyed objects on each pass and is reset before the
		// next frame. With 3 objects and only 1 destroyed, endCnt is 1, not 3, so the loop yields
		// and recounts from 0.
		int endCnt = 0;
		while (true) {
			for(int i=0; i<goSkillList.Count; i++)
			{
				GameObject go = goSkillList[i];
				if(go == null)
				{
					endCnt++;
				}
			}

			if(endCnt == goSkillList.Count)
			{
				break;
			}
			else
			{
				endCnt = 0;
				yield return null;
			}
		}
	}

	public override IEnumerator ActiveEffectB (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
	{    //스킬 정보로 해야
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)yield break;
		if(go_Attacker == null || go_Target_List.Count == 0)yield break;

		int skillLevel = aSkillInfo._skillInfo.skill_lv;
		for(int i=0; i<go_Target_List.Count; i++)
		{
			GameObject go_Target = go_Target_List[i];
			BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
			// A target that reports debuff immunity keeps its buffs. Instead, a separate coroutine
			// plays the immunity display on it.
			if(buc.NotifyDebuffImunity())
			{
				StartCoroutine(BuffCancel(go_Target));
				continue;
			}
			// Random.Range(int, int) excludes the upper bound, so ratio is 0..99. The target is
			// skipped when ratio > value1. With value1 = 30, buffs are removed for ratios 0..30,
			// which is 31 chances in 100.
			int ratio = Random.Range(0, 100);
			// skillLevelInfo is indexed by skill_lv - 1, so level 1 reads entry 0.
			if(ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1)continue;
			buc.UnitDeleteBuff();
			buc.ShowBuffMessage(State.BUFF_TYPE.BUFF_CANCELLATION);
		}
		// After all targets are processed, the coroutine waits one more second before it
		// completes.
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Spawns the immunity display on the target and waits until its "Sub" child has been
	/// destroyed. Only then does it show the IRON_CURTAIN message on the target.
	/// </summary>
	private IEnumerator BuffCancel(GameObject goTarget)
	{
		BattleUnitCtr buc = goTarget.GetComponent<BattleUnitCtr>();
		GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
		GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
		go.transform.parent = goTarget.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		// A destroyed child compares equal to null, so this polls once per frame until the child
		// is destroyed.
		while(goExplosion != null)
		{
			yield return null;
		}
		buc.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);

	}

	#endregion
}
