/*
 * Detaches from its parent and slides in 0.1s to the target's position plus the shared random
 * offset. It then shows "Ready" and waits until that child is destroyed, after which it shows
 * "Expo" and reports the hit. It destroys itself once "Expo" is gone or the battle leaves
 * GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_222002 : MonoBehaviour {
	private GameObject goExpo;
	private GameObject goReady;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake() {
		goExpo = transform.FindChild("Expo").gameObject; 
		goReady = transform.FindChild("Ready").gameObject;
		goExpo.SetActive(false); goReady.SetActive(false);
	}

	IEnumerator Start() {
		while(attackObjectInfo == null){
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){ Destroy(gameObject); yield break; };
			yield return null;
		}
		// With no parent, localPosition equals world position, so tweening localPosition to a
		// world-space target works.
		transform.parent = null;
		// tfAttackRandPos is the offset written by an earlier attack object such as
		// Skill_A_O_221105, so the hit lands where that shot aimed.
		Vector3 targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x , attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z) + attackObjectInfo.tfAttackRandPos;
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition" , targetPos);
		Tweener tweener = HOTween.To(transform , 0.1f , parms);
		while(!tweener.isComplete) yield return null;
		goReady.SetActive(true);
		while(goReady != null) yield return null;
		goExpo.SetActive(true);
		// The target can be destroyed during the waits above, so it is checked again before
		// reporting the hit.
		if(attackObjectInfo.go_Target != null){
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		while(goExpo != null){ 
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){ break; };
			yield return null;
		}
		Destroy(gameObject);
	}
}
