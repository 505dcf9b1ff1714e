/*
 * Puts one Skill_A_O_222013 effect on each target in attackObjectInfoList and then destroys
 * itself. Start waits for the list to be assigned and quits if the battle leaves GAMEPLAY first.
 * Only the first entry's attacker is checked: if it is missing or dead, nothing is spawned. Each
 * spawned object gets its own entry and delivers its own hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill_A_222013 : MonoBehaviour
{
		public List<Model.AttackObjectInfo> attackObjectInfoList{ get; set; }

		IEnumerator Start ()
		{
				
				while (attackObjectInfoList == null) {
						// 배틀 종료인 경우 에러 방지
						if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
						{
								Destroy(gameObject);
								yield break;
						}
						yield return null;
				}


				// Index 0 is read without a count check, so the assigned list must hold at least
				// one entry.
				if (attackObjectInfoList[0].go_Attacker == null) {
						Destroy(gameObject);
						yield break;
				}
				if (attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD) {
						Destroy(gameObject);
						yield break;
				}

				// 버프 초기화
				List<GameObject> buffList = new List<GameObject>();
				for (int i = 0; i < attackObjectInfoList.Count; i++) {
						Model.AttackObjectInfo aoi = attackObjectInfoList[i];
						GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_222013) as GameObject;
						// A zero local position and unit scale under each target keep the effect
						// on that unit as it moves.
						go.transform.parent = aoi.go_Target.transform;
						go.transform.localPosition = Vector3.zero;
						go.transform.localScale = Vector3.one;
						go.AddComponent<Skill_A_O_222013>().attackObjectInfo = aoi;
				}


				while(true)
				{
						// 배틀 종료인 경우 에러 방지
						if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
						{
								break;
						}

						int cnt = 0;
						for(int i=0; i<buffList.Count; i++)
						{
								GameObject go = buffList[i];
								if(go == null)
								{
										cnt++;
								}
						}
						if(cnt == buffList.Count)
						{
								break;
						}

						yield return null;
				}


				Destroy(gameObject);
		}
}
