/*
 * Shows the Sub effect on one buff target. Once Sub has been destroyed, it passes the buff info to
 * that target's BattleUnitCtr and removes itself. Skill_A_222009 creates these and sets
 * attackObjectInfo right after Instantiate.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222009 : MonoBehaviour
{
		GameObject goExplo;
		
		public Model.AttackObjectInfo attackObjectInfo{ get; set; }
		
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

				// Ends only when Sub has been destroyed. A battle ending during the wait does not
				// release it.
				while (goExplo != null) {
						yield return null;
				}


				if (attackObjectInfo.go_Attacker != null)
						attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
				
				
				Destroy(gameObject);
		}
}
