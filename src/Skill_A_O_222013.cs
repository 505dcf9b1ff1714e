/*
 * Shows the Sub effect on a target, waits for it to end, then passes attackObjectInfo to the
 * target and removes itself. Skill_A_222013 spawns one of these per entry. If the battle ends
 * during the wait, the loop stops early, and the info is still delivered if the target exists.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222013 : MonoBehaviour
{
		GameObject goExplo;

		public Model.AttackObjectInfo attackObjectInfo { get; set; }

		void Awake ()
		{
				goExplo = transform.FindChild("Sub").gameObject;
				goExplo.SetActive(false);
		}

		IEnumerator Start ()
		{
				while (attackObjectInfo == null) {
						yield return null;
				}
				
				// 배틀 종료인 경우 에러 방지
				if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
				{
						Destroy(gameObject);
						yield break;
				}


				goExplo.SetActive(true);
				
				while (goExplo != null) {
						// 배틀 종료인 경우 에러 방지
						if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
						{
								break;
						}

						yield return null;
				}
		

				if (attackObjectInfo.go_Target != null)
						attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
				
				
				Destroy(gameObject);
		}
}
