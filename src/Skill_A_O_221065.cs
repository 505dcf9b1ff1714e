/*
 * Shows Sub1 and Sub2 together on a target and applies the hit once Sub2 is destroyed or the
 * battle leaves GAMEPLAY; Sub1 is never waited on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Skill_A_O_221065 : MonoBehaviour {
	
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
		
		goReady.SetActive (true);
		goExplo.SetActive (true);

		while (goExplo != null){
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;

			yield return null;
		}

		// The target may have died during the effect, so it is checked again; the hit still
		// applies when the loop ended by a state change.
		if (attackObjectInfo.go_Target != null) {
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr> ().AttackObjectReceived (attackObjectInfo);
		}

		Destroy (gameObject);
	}
}
