/*
 * Moves to the target, plays a ready effect, then an explosion, and reports the hit to the
 * target's BattleUnitCtr. It waits until an outside caller assigns attackObjectInfo, and it drops
 * out at once if there is no target. The ready child must be destroyed before the explosion and
 * the hit message happen, and the object destroys itself once the explosion object is gone or
 * gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;		// MODEL


public class Skill_A_O_221083 : MonoBehaviour {
	
	public AttackObjectInfo attackObjectInfo  { get; set; }	// 공격에 대한 정보 입니다.
	
	GameObject					goExpo;
	GameObject					goReady;

	void Awake(){
		goExpo =  transform.FindChild("Sub2").gameObject;
		goReady = transform.FindChild("Sub1").gameObject;
		
		goExpo.SetActive(false);
		goReady.SetActive(false);
	}
	
	// Use this for initialization
	IEnumerator Start () {

		while(attackObjectInfo == null){
			yield return null;
		}

		if(attackObjectInfo.go_Target == null){			// 타겟이 없으면 폭팔 쏠 필요 없으므로. 
			Destroy(this.gameObject);
			yield break;
		}
		
		// tfAttackRandPos holds the random offset stored by the attack, such as the one
		// Skill_A_O_221084 sets, so this hit lands on the same spot.
		Vector3 targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z) + attackObjectInfo.tfAttackRandPos;
		
		Tweener tween = HOTween.To(this.transform, 0.1f, new TweenParms().Prop("localPosition", targetPos));

		while(!tween.isComplete){
			yield return null;
		}
		
		goReady.SetActive(true);
		
		// Sub1 is not destroyed anywhere in this class, so the explosion waits until that happens
		// elsewhere.
		while(goReady != null){			// 기다림.
			yield return null;
		}

		goExpo.SetActive(true);

		// 타겟에게 공격 메시지를 전송합니다.
		if(attackObjectInfo.go_Target != null){
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		

		while(goExpo != null){					// 폭발 파티클이 종료 될때 까지 기다림

			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
				break;
			}
			yield return null;
		}
		
		Destroy(this.gameObject);
	}
}
