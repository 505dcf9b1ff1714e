/*
 * Shows the Sub explosion on the target once attackObjectInfo is set, then delivers the hit after
 * Sub is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Skill_A_O_221061 : MonoBehaviour {
	public Model.AttackObjectInfo attackObjectInfo{ get; set; }

	GameObject goExplo;
	
	void Awake(){
		goExplo = transform.FindChild ("Sub").gameObject;
		
		goExplo.SetActive (false);
	}
	
	IEnumerator Start () {

		while (attackObjectInfo == null) yield return null;
		
		if (attackObjectInfo.go_Target == null) {
			Destroy(gameObject);
			yield break;
		}
		
		goExplo.SetActive (true);
		
		// Leaving GAMEPLAY also ends this wait, and the hit below is still applied if the target
		// exists, so a battle ending mid-effect does not drop the damage.
		while (goExplo != null){
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;

			yield return null;
		}
		
		if (attackObjectInfo.go_Target != null) {
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived (attackObjectInfo);
		}
		
		Destroy (gameObject);
	}
}
