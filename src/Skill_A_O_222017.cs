/*
 * Attaches the Sub effect to the target's CardMini child and passes attackObjectInfo to the target
 * as soon as the effect is shown. Start waits for the info and leaves if the battle ends first. It
 * skips the hit if the attacker is missing or dead. The object is destroyed once Sub is gone or
 * the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222017 : MonoBehaviour
{
		GameObject goExpo;

		public Model.AttackObjectInfo attackObjectInfo{ get; set; }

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
		
				
				// Zero local position and unit scale put the effect at CardMini's origin at its
				// scale, so it moves with the card.
				transform.parent = attackObjectInfo.go_Target.transform.FindChild("CardMini");
				transform.localPosition = Vector3.zero;
				transform.localScale = Vector3.one;
				
				goExpo.SetActive(true);
				
				// The hit is delivered when the effect starts, not after it ends.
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
