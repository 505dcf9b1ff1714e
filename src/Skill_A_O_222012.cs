/*
 * Attaches the Sub effect to the target's CardMini child and delivers the hit at the moment the
 * effect is shown. Start waits for attackObjectInfo and leaves if the battle ends first. It drops
 * the hit if the attacker is missing or dead. The object is destroyed once Sub is gone or the
 * battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222012 : MonoBehaviour
{
		GameObject goExpo;

		public Model.AttackObjectInfo attackObjectInfo { get; set; }

		void Awake ()
		{
				goExpo = transform.FindChild("Sub").gameObject;
				goExpo.SetActive(false);
		}

		IEnumerator Start ()
		{
				while (attackObjectInfo == null) {
						// 배틀 종료인 경우 에러 방지
						if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
						{
								Destroy(gameObject);
								yield break;
						}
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
		

				// If the target has no CardMini child, FindChild returns null, and this object
				// becomes a root at the world origin.
				transform.parent = attackObjectInfo.go_Target.transform.FindChild("CardMini");
				transform.localPosition = Vector3.zero;
				transform.localScale = Vector3.one;
				
				goExpo.SetActive(true);
				
				attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
				
				while(goExpo != null){
						// 배틀 종료인 경우 에러 방지
						if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
						{
								break;
						}
						yield return null;
				}
		
				Destroy(gameObject);
		}
}
