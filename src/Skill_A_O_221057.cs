/*
 * Moves a skill effect onto its target and plays a two-stage effect there, applying the hit
 * between the stages. Start waits for attackObjectInfo, tweens to the target plus a random offset,
 * shows Sub1 until it is destroyed, then shows Sub2, delivers the hit and removes itself once Sub2
 * is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Skill_A_O_221057 : MonoBehaviour {

	public Model.AttackObjectInfo attackObjectInfo{ get; set; }

	GameObject goReady;
	GameObject goExplo;

	void Awake(){
		goReady = transform.FindChild ("Sub1").gameObject;
		goExplo = transform.FindChild ("Sub2").gameObject;
		
		goReady.SetActive (false);
		goExplo.SetActive (false);
	}

	IEnumerator Start () {
		while (attackObjectInfo == null) yield return null;
		
		if (attackObjectInfo.go_Target == null) {
			Destroy(gameObject);
			yield break;
		}
		
		BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		// Detaching makes localPosition equal to the world position, so the tween below ends
		// exactly on the target.
		transform.parent = null;
		
		Vector3 targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x
		                                , attackObjectInfo.go_Target.transform.position.y
		                                , attackObjectInfo.go_Target.transform.position.z)
			+ attackObjectInfo.tfAttackRandPos;
		
		TweenParms parms = new TweenParms().Prop("localPosition", targetPos);
		Tweener tweener = HOTween.To (transform, .1f, parms);
		while (!tweener.isComplete) {
			yield return null;
		}
		
		goReady.SetActive (true);
		
		// Unity's null check becomes true once Sub1 is destroyed; nothing in this class destroys
		// it.
		while (goReady != null){
			yield return null;
		}
		
		goExplo.SetActive (true);
		// targetBuc was fetched before the waits; if the target was destroyed meanwhile the hit
		// is skipped.
		if (targetBuc != null) targetBuc.AttackObjectReceived (attackObjectInfo);
		
		while (goExplo != null) {
			yield return null;
		}
		
		Destroy (gameObject);
	}
}
