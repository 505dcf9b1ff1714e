/*
 * Flies a projectile to a point near its target, plays a ready effect and then an explosion,
 * applying the hit when the explosion starts. Start waits for attackObjectInfo, tweens over 0.1
 * seconds, waits for Sub1 to be destroyed, shows Sub2 and hits, then removes itself after Sub2 is
 * gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Skill_A_O_221064 : MonoBehaviour {
	
	public Model.AttackObjectInfo attackObjectInfo{ get; set; }
	
	GameObject goExpo;
	GameObject goReady;
	
	void Awake(){
		goExpo = transform.FindChild ("Sub2").gameObject;
		goReady = transform.FindChild ("Sub1").gameObject;
		
		goExpo.SetActive (false);
		goReady.SetActive (false);
	}
	
	IEnumerator Start () {

		//attackObjectInfo이 설정 될 때까지 기다린다.
		while (attackObjectInfo==null)yield return null;
		
		if (attackObjectInfo.go_Target == null) {
			Destroy(gameObject);
			yield break;
		}
		
		// Example: a target at (2, 0, 5) with tfAttackRandPos (0.3, 0, 0) gives an end point of
		// (2.3, 0, 5).
		Vector3 targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x                                //발사체가 타겟에 도착해서 폭발하는 위치는 타겟으로부터 좌우로 약간 랜덤하게 
		                                , attackObjectInfo.go_Target.transform.position.y
		                                , attackObjectInfo.go_Target.transform.position.z)
			+ attackObjectInfo.tfAttackRandPos;
		
		TweenParms parms = new TweenParms().Prop("localPosition", targetPos);
		Tweener tweener = HOTween.To (transform, .1f, parms);
		while (!tweener.isComplete) { yield return null; }
		
		goReady.SetActive (true);
		
		while (goReady != null) yield return null;
		
		goExpo.SetActive (true);
		
		// The target is checked again because it may have been destroyed during the ready effect.
		if (attackObjectInfo.go_Target != null)
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived (attackObjectInfo);
		
		while (goExpo != null){
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;

			yield return null;
		}

		Destroy (gameObject);
	}
}
