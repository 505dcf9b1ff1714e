/*
 * Moves to the target's position plus the shared random offset and plays the "Expo" child. It
 * reports the hit to the target's BattleUnitCtr at once, then destroys itself when "Expo" has been
 * destroyed or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_222003 : MonoBehaviour {
	private GameObject goExpo;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake() {
		goExpo = transform.FindChild("Expo").gameObject;
		goExpo.SetActive(false);
	}

	IEnumerator Start() {
		while(attackObjectInfo == null){ 
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){ Destroy(gameObject); yield break; };
			yield return null; 
		}
		// Clearing the parent makes the localPosition tween below operate in world space.
		transform.parent = null;
			
		Vector3 targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x , attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z) + attackObjectInfo.tfAttackRandPos;
			
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition" , targetPos);
		Tweener tweener = HOTween.To(transform , 0.1f , parms);
		
		while(!tweener.isComplete) yield return null;
		goExpo.SetActive(true);
		
		// The target is re-checked because it may have been destroyed during the 0.1s move.
		if(attackObjectInfo.go_Target != null){
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		// Unity's == reports a destroyed "Expo" as null, which ends the wait.
		while(goExpo != null) { 
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){ break; };
			yield return null; 
		}
		Destroy(gameObject);
	}
}
