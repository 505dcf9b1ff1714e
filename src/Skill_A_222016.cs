/*
 * Spawns a Skill_A_O_222016 under this object and passes it attackObjectInfo. It destroys itself
 * once that object is gone or the battle leaves GAMEPLAY. Nothing is spawned if the attacker is
 * missing or dead.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_222016 : MonoBehaviour
{
		public Model.AttackObjectInfo attackObjectInfo{ get; set; }

		IEnumerator Start()
		{
				if (attackObjectInfo == null) {
						yield return null;
				}
				
				if (attackObjectInfo.go_Attacker == null) {
						Destroy(gameObject);
						yield break;
				}
				if (attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD) {
						Destroy(gameObject);
						yield break;
				}

				// 화살 생성기
				GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_222016) as GameObject;
				// Skill_A_O_222016 moves itself under the battle UI root in its own Start, so it
				// does not stay a child of this object.
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.AddComponent<Skill_A_O_222016>().attackObjectInfo = attackObjectInfo;

				while(go != null)
				{
						// 배틀 종료인 경우 에러 방지
						if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
						{
								break;
						}
						yield return null;
				}

				Destroy (gameObject);
		}
}
