/*
 * Shows one explosion on a target and then applies the attack. Awake hides the Sub child. Start
 * waits for attackObjectInfo, activates Sub, and waits until Sub is destroyed or the battle leaves
 * GAMEPLAY. It then calls AttackObjectReceived on the target if the target still exists, and
 * finally destroys itself.
 */
using UnityEngine;
using System.Collections;
using State;
using System.Collections.Generic;
using Model;

public class Skill_A_O_223025 : MonoBehaviour {
	GameObject goExplo;

	public AttackObjectInfo attackObjectInfo { get; set; }

	
	void Awake() {
		goExplo = transform.FindChild("Sub").gameObject;
		goExplo.SetActive(false);
	}


	IEnumerator Start() {
		while (attackObjectInfo == null) {
			yield return null;
		}
		
		if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) {
			Destroy(this.gameObject);
			yield break;
		}
		
		goExplo.SetActive(true);
		// Unity's == reports a destroyed Sub as null, and that ends this loop.
		while (goExplo != null) {
			if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) {
				break;
			}
			yield return null;
		}

		// The target may be destroyed during the wait, so it is checked before use.
		if (attackObjectInfo.go_Target != null) {
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		Destroy(this.gameObject);
	}
}
