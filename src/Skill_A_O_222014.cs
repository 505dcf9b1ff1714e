/*
 * Flies to a target, plays a wind-up, then explodes and delivers the hit. After attackObjectInfo
 * arrives and the attacker is found alive, the object is unparented and tweened over 0.1 s
 * straight to the target's position, with no random offset. Ready then plays until it has been
 * destroyed. Expo is then shown and the info passed to the target. The object goes once Expo is
 * gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222014 : MonoBehaviour
{
		GameObject goExpo;
		GameObject goReady;

		public Model.AttackObjectInfo attackObjectInfo { get; set; }

		void Awake ()
		{
				goExpo = transform.FindChild("Expo").gameObject;
				goReady = transform.FindChild("Ready").gameObject;
				
				goExpo.SetActive(false);
				goReady.SetActive(false);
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

				transform.parent = null;

				// Aims at the target's exact world position. Because the object is unparented,
				// setting localPosition to this point places it there.
				Vector3 targetPos = attackObjectInfo.go_Target.transform.position;
				Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
				parms.Prop("localPosition",  targetPos);
				Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(transform, 0.1f, parms);
				
				while (!tweener.isComplete) {
						yield return null;
				}

				goReady.SetActive(true);
				// No battle-state check in this wait, so the hit is held until Ready has been
				// destroyed.
				while (goReady != null) {
						yield return null;
				}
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
