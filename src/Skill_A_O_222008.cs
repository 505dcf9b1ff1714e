/*
 * Shows the Sub effect and, once that object has been destroyed, passes attackObjectInfo to the
 * target's BattleUnitCtr and removes itself. The battle state is checked only once, right after
 * the info arrives.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222008 : I_SkillInfo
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
				
				// Ends only when Sub has been destroyed. There is no timeout or battle-state check
				// in this wait.
				while (goExplo != null) {
						yield return null;
				}
				
				
				// Only the attacker is null-checked; go_Target is used as it is.
				if (attackObjectInfo.go_Attacker != null)
						attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
				
				
				Destroy(gameObject);
		}
}
