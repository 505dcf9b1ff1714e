/*
 * Jumps straight to the target, plays "Explo", waits until it has been destroyed, then reports the
 * hit and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222007 : MonoBehaviour {
	private Transform tranUIRoot;
	private GameObject goExplo;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake() {
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		goExplo = transform.FindChild("Explo").gameObject;
		goExplo.SetActive(false);
	}

	IEnumerator Start() {
		while(attackObjectInfo == null){ yield return null; }
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){ Destroy(gameObject); yield break; };
		transform.parent = tranUIRoot;
		// The position is set after reparenting, so the world position matches the target under
		// the UI root.
		transform.position = attackObjectInfo.go_Target.transform.position;
		goExplo.SetActive(true);
		while(goExplo != null){ yield return null; }
		// The target may have been destroyed while the explosion played, so it is checked before
		// the hit is reported.
		if(attackObjectInfo.go_Target != null){
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		Destroy(gameObject);
	}
}
