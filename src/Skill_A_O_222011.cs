/*
 * Flies to a target, plays a wind-up, then explodes and delivers the hit. After attackObjectInfo
 * arrives, the object is unparented and tweened over 0.1 s to the target's position plus
 * tfAttackRandPos. The Ready child then plays until it has been destroyed. Only then is Expo shown
 * and the info passed to the target. Neither the attacker nor the target's life state is checked
 * first.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222011 : MonoBehaviour
{
		GameObject goExpo;
		GameObject goReady;

		public Model.AttackObjectInfo attackObjectInfo{ get; set; }
		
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

				
				BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
				
				// Unparenting makes localPosition a world position, so the tween toward the world
				// target point lands on it.
				transform.parent = null;
				
				Vector3 targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z) + attackObjectInfo.tfAttackRandPos;
				Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
				parms.Prop("localPosition",  targetPos);
				Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(transform, 0.1f, parms);
				while (!tweener.isComplete) {
						yield return null;
				}

				goReady.SetActive(true);
				// No battle-state check in this wait, so the hit waits on Ready for as long as it
				// exists.
				while (goReady != null) {
						yield return null;
				}
				goExpo.SetActive(true);
				targetBuc.AttackObjectReceived(attackObjectInfo);
				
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
